using Castle.ActiveRecord;

namespace BelriZo.Business.Data
{
    /// <summary>
    /// Concrete class for SshServerKeyHashBase
    /// </summary>
    [ActiveRecord(Lazy = true)]
    public class SshServerKeyHash : SshServerKeyHashBase
    {
    }
}
