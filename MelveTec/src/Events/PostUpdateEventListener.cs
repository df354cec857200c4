/*
 * Forwards NHibernate post-update events to the updated entity when the entity itself implements
 * IPostUpdateEventListener. The async version runs synchronously and returns a completed task.
 */
using NHibernate.Event;

namespace MelveTec.Events
{
    public class PostUpdateEventListener : IPostUpdateEventListener
    {
        public System.Threading.Tasks.Task OnPostUpdateAsync(PostUpdateEvent e, System.Threading.CancellationToken cancellationToken)
        {
            OnPostUpdate(e);
            return System.Threading.Tasks.Task.CompletedTask;
        }

        public void OnPostUpdate(PostUpdateEvent e)
        {
            if (e.Entity is IPostUpdateEventListener)
            {
                (e.Entity as IPostUpdateEventListener).OnPostUpdate(e);
            }
        }
    }
}
