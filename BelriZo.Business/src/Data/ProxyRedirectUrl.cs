/*
 * Concrete lazy-loaded record of a redirect URL tied to one proxy session record.
 */
namespace BelriZo.Business.Data
{
    [global::Castle.ActiveRecord.ActiveRecordAttribute(Lazy=true)]
    public class ProxyRedirectUrl : ProxyRedirectUrlBase
    {
        public ProxyRedirectUrl()
        {
        }
    }
}
