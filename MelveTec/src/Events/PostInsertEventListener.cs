/*
 * Forwards NHibernate post-insert events to the inserted entity when the entity itself implements
 * IPostInsertEventListener. The async version runs synchronously and returns a completed task.
 */
using NHibernate.Event;

namespace MelveTec.Events
{
    public class PostInsertEventListener : IPostInsertEventListener
    {
        public System.Threading.Tasks.Task OnPostInsertAsync(PostInsertEvent e, System.Threading.CancellationToken cancellationToken)
        {
            OnPostInsert(e);
            return System.Threading.Tasks.Task.CompletedTask;
        }

        public void OnPostInsert(PostInsertEvent e)
        {
            if (e.Entity is IPostInsertEventListener)
            {
                (e.Entity as IPostInsertEventListener).OnPostInsert(e);
            }
        }
    }
}
