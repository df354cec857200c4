/*
 * Passes a domain event to each handler that Service.GetAll yields for IDomainEventHandler of that
 * event type, one after another.
 */
using  CommonServiceLocator;
using  Pleasant.DependencyInjection;

namespace  Pleasant.Events.Domain
{
    public   class  DomainEvents
    {
        public   static   void  Raise < T >(T args) where T :   IDomainEvent  {
            // With no locator provider set, the event is dropped without error.
            if   (!ServiceLocator .IsLocationProviderSet){
                return  ;
            }
               var  handlers = Service . GetAll < IDomainEventHandler < T >>();
            foreach   (var  handler  in  handlers){
                handler . Handle (args);
            }
        }
    }
}
