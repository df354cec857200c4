/*
 * Runs NHibernate's default pre-load handling first, then lets an entity implementing
 * IPreLoadEventListener react to the same event.
 */
using NHibernate.Event;

namespace MelveTec.Events
{
    class PreLoadEventListener : NHibernate.Event.Default.DefaultPreLoadEventListener
    {
        public override void OnPreLoad(PreLoadEvent e)
        {
            base.OnPreLoad(e);
            if (e.Entity is IPreLoadEventListener)
                (e.Entity as IPreLoadEventListener).OnPreLoad(e);
        }
    }
}
