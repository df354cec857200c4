/*
 * Concrete lazy-loaded proxy session entity; deleting it cascades to its URL rows.
 */
namespace BelriZo.Business.Data
{
    [global::Castle.ActiveRecord.ActiveRecordAttribute(Lazy=true)]
    public class ProxySessionRecord : ProxySessionRecordBase
    {
        public ProxySessionRecord()
        {
        }
    }
}
