/*
 * Concrete lazy-loaded ActiveRecord entity storing one required binary blob per row.
 */
namespace BelriZo.Business.Data
{
    [global::Castle.ActiveRecord.ActiveRecordAttribute(Lazy=true)]
    public class ProxyData : ProxyDataBase
    {
        public ProxyData()
        {
        }
    }
}
