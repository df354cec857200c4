/*
 * Stamps modification and creation times on IModellerRecordBase entities as NHibernate flushes
 * them, skipping deleted entries and entities with no changed property. The async handler just
 * runs the synchronous one.
 */
using System.Linq;
using NHibernate.Event;
using static Pleasant.Core.Dtz;
using Pleasant.Extensions;

namespace MelveTec.Events
{
	public class SetTimeEventListener : IFlushEntityEventListener
	{
		public System.Threading.Tasks.Task OnFlushEntityAsync(FlushEntityEvent @event, System.Threading.CancellationToken cancellationToken)
		{
			OnFlushEntity(@event);
			return System.Threading.Tasks.Task.CompletedTask;
		}

		public void OnFlushEntity(FlushEntityEvent @event)
		{
			object entity = @event.Entity;
			var entry = @event.EntityEntry;
			if (entry.Status == NHibernate.Engine.Status.Deleted)
			{
				return;
			}
			var trackable = entity as IModellerRecordBase;
			if (trackable == null)
			{
				return;
			}
			if (HasDirtyProperties(@event))
			{
				UpdateEntityDates(trackable);
			}
		}

		/// <summary>
		/// A transient entity counts as dirty. Otherwise each mapped property's loaded value is
		/// compared with its current value, skipping lazy properties that were never fetched.
		/// </summary>
		private bool HasDirtyProperties(FlushEntityEvent @event)
		{
			var session = @event.Session;
			var entry = @event.EntityEntry;
			object entity = @event.Entity;
			if (!entry.ExistsInDatabase)
			{
				return true;
			}
			if (!entry.RequiresDirtyCheck(entity) || entry.LoadedState == null)
			{
				return false;
			}
			var persister = entry.Persister;
			var currentState = persister.GetPropertyValues(entity);
			var loadedState = entry.LoadedState;
			var dirtyProperties = persister.EntityMetamodel.Properties
				.Where((property, i) => !NHibernate.Intercept.LazyPropertyInitializer.UnfetchedProperty.Equals(currentState[i]) &&
				property.Type.IsDirty(loadedState[i], currentState[i], session));
			return dirtyProperties.Any();
		}

		private void UpdateEntityDates(IModellerRecordBase trackable)
		{
			var now = NowAndHere.StartOfSecond.DTO;
			trackable.RecordModifiedAt = now;
			// Both fields get the same timestamp on the first save; later saves move only
			// RecordModifiedAt.
			if (!trackable.RecordCreatedAt.HasValue)
			{
				trackable.RecordCreatedAt = now;
			}
		}
	}
}
