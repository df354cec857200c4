using System.Threading;
using System.Threading.Tasks;
using NHibernate.Event;

namespace MelveTec.Events
{
    /// <summary>
    /// Forwards pre-insert events to entities that handle them themselves; an entity answering
    /// true vetoes the insert.
    /// </summary>
    public class PreInsertEventListener : IPreInsertEventListener
    {
        public bool OnPreInsert(PreInsertEvent e)
        {
            var entity = e.Entity as IPreInsertEventListener;
            return entity != null && entity.OnPreInsert(e);
        }

        public Task<bool> OnPreInsertAsync(PreInsertEvent e, CancellationToken cancellationToken)
        {
            return Task.FromResult(OnPreInsert(e));
        }
    }

    /// <summary>
    /// Forwards pre-update events to entities that handle them themselves.
    /// </summary>
    public class PreUpdateEventListener : IPreUpdateEventListener
    {
        public bool OnPreUpdate(PreUpdateEvent e)
        {
            var entity = e.Entity as IPreUpdateEventListener;
            return entity != null && entity.OnPreUpdate(e);
        }

        public Task<bool> OnPreUpdateAsync(PreUpdateEvent e, CancellationToken cancellationToken)
        {
            return Task.FromResult(OnPreUpdate(e));
        }
    }

    /// <summary>
    /// Forwards pre-delete events to entities that handle them themselves.
    /// </summary>
    public class PreDeleteEventListener : IPreDeleteEventListener
    {
        public bool OnPreDelete(PreDeleteEvent e)
        {
            var entity = e.Entity as IPreDeleteEventListener;
            return entity != null && entity.OnPreDelete(e);
        }

        public Task<bool> OnPreDeleteAsync(PreDeleteEvent e, CancellationToken cancellationToken)
        {
            return Task.FromResult(OnPreDelete(e));
        }
    }
}
