using Castle.ActiveRecord;

namespace BelriZo.Business.Data
{
    /// <summary>
    /// Concrete class for VirtualFileDataBase
    /// </summary>
    [ActiveRecord(Lazy = true)]
    public class VirtualFileData : VirtualFileDataBase
    {
    }
}
