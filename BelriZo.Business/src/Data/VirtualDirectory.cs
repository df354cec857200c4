using Castle.ActiveRecord;

namespace BelriZo.Business.Data
{
    /// <summary>
    /// Concrete class for VirtualDirectoryBase
    /// </summary>
    [ActiveRecord(Lazy = true)]
    public class VirtualDirectory : VirtualDirectoryBase
    {
    }
}
