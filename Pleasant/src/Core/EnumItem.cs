namespace Pleasant.Core
{
	/// <summary>
	/// An enum value with the name it is shown under, for lists to pick from.
	/// </summary>
	public class EnumItem
	{
		public EnumItem(object @object, string name)
		{
			Object = @object;
			Name = name;
		}

		public object Object { get; }

		public string Name { get; }
	}
}
