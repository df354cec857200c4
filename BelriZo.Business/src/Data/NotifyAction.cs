/*
 * Concrete notify action record, loaded lazily, adding nothing to its base class.
 */
using Castle.ActiveRecord;
using Pleasant;

namespace BelriZo.Business.Data
{
    [ActiveRecord(Lazy=true)]
    public class NotifyAction : NotifyActionBase
    {
        public NotifyAction()
        {
        }
    }
}
