/*
 * Runs NHibernate's default post-load handling first, then lets a loaded entity implementing
 * IPostLoadEventListener react to the same event.
 */
using NHibernate.Event;

namespace MelveTec.Events
{
    class PostLoadEventListener : NHibernate.Event.Default.DefaultPostLoadEventListener
    {
        public override void OnPostLoad(PostLoadEvent e)
        {
            base.OnPostLoad(e);
            if (e.Entity is IPostLoadEventListener)
                (e.Entity as IPostLoadEventListener).OnPostLoad(e);
        }
    }
}
