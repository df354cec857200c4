using Castle.ActiveRecord;

namespace BelriZo.Business.Data
{
    /// <summary>
    /// Concrete class for VirtualFileBase
    /// </summary>
    [ActiveRecord(Lazy = true)]
    public class VirtualFile : VirtualFileBase
    {
    }
}
