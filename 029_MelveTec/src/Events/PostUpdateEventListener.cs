using NHibernate.Event;

namespace MelveTec.Events
{
    /// <summary>
    /// Forwards post-update events to entities that handle them themselves.
    /// </summary>
    public class PostUpdateEventListener : IPostUpdateEventListener
    {
        public void OnPostUpdate(PostUpdateEvent e)
        {
            if (e.Entity is IPostUpdateEventListener)
            {
                (e.Entity as IPostUpdateEventListener).OnPostUpdate(e);
            }
        }
    }
}
