/*
 * Forwards NHibernate post-delete events to the deleted entity when the entity itself implements
 * IPostDeleteEventListener. The async version runs synchronously and returns a completed task.
 */
using NHibernate.Event;

namespace MelveTec.Events
{
    public class PostDeleteEventListener : IPostDeleteEventListener
    {
        public System.Threading.Tasks.Task OnPostDeleteAsync(PostDeleteEvent e, System.Threading.CancellationToken cancellationToken)
        {
            OnPostDelete(e);
            return System.Threading.Tasks.Task.CompletedTask;
        }

        public void OnPostDelete(PostDeleteEvent e)
        {
            if (e.Entity is IPostDeleteEventListener)
            {
                (e.Entity as IPostDeleteEventListener).OnPostDelete(e);
            }
        }
    }
}
