namespace Pleasant.Events.Domain
{
	/// <summary>An event that <see cref="DomainEvents.Raise{T}"/> hands to its registered handlers.</summary>
	public interface IDomainEvent
	{
	}

	public interface IDomainEventHandler<T> where T : IDomainEvent
	{
		void Handle(T args);
	}
}
