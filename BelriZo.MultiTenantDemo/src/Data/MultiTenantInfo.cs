using Castle.ActiveRecord;
using BelriZo.MultiTenantDemo.Data.Model;

namespace BelriZo.MultiTenantDemo.Data
{
    /// <summary>
    /// A tenant of the demo: its host, its proxy's web and SSH ports, its database's name and when it was created.
    /// </summary>
    [ActiveRecord(Lazy = true)]
    public class MultiTenantInfo : MultiTenantInfoBase
    {
    }
}
