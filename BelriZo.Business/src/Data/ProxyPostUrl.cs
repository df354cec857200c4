/*
 * Concrete lazy-loaded record of a posted URL tied to one proxy session record.
 */
namespace BelriZo.Business.Data
{
    [global::Castle.ActiveRecord.ActiveRecordAttribute(Lazy=true)]
    public class ProxyPostUrl : ProxyPostUrlBase
    {
        public ProxyPostUrl()
        {
        }
    }
}
