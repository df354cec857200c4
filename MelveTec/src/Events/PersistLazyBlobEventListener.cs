/*
 * Before NHibernate inserts or updates an entity, any LazyBlob values in its state that are not
 * yet persisted are persisted. The listener never vetoes the operation. The async entry points run
 * the same work synchronously.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using NHibernate.Event;

using MelveTec.Types;
using MelveTec;
using Pleasant.Extensions;

namespace MelveTec.Events
{
    class PersistLazyBlobEventListener : IPreInsertEventListener, IPreUpdateEventListener
    {
        public System.Threading.Tasks.Task<bool> OnPreInsertAsync(PreInsertEvent @event, System.Threading.CancellationToken cancellationToken)
        {
            return System.Threading.Tasks.Task.FromResult(OnPreInsert(@event));
        }

        public System.Threading.Tasks.Task<bool> OnPreUpdateAsync(PreUpdateEvent @event, System.Threading.CancellationToken cancellationToken)
        {
            return System.Threading.Tasks.Task.FromResult(OnPreUpdate(@event));
        }

        public bool OnPreInsert(PreInsertEvent @event)
        {
            PersistLazyBlobs(@event.State);
            // Returning false lets the insert go ahead; true would veto it.
            return false;
        }

        public bool OnPreUpdate(PreUpdateEvent @event)
        {
            PersistLazyBlobs(@event.State);
            return false;
        }

        private static void PersistLazyBlobs(IEnumerable<object> state)
        {
            // Only LazyBlob objects held directly in the entity's property state are persisted,
            // and ones already persisted are skipped.
            state.OfType<LazyBlob>().Where(blob => !blob.IsPersisted).ForEach(x =>
            {
               x.Persist();   
            });
        }
    }
}
