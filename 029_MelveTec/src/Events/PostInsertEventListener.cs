using NHibernate.Event;

namespace MelveTec.Events
{
    /// <summary>
    /// Forwards post-insert events to entities that handle them themselves.
    /// </summary>
    public class PostInsertEventListener : IPostInsertEventListener
    {
        public void OnPostInsert(PostInsertEvent e)
        {
            if (e.Entity is IPostInsertEventListener)
            {
                (e.Entity as IPostInsertEventListener).OnPostInsert(e);
            }
        }
    }
}
