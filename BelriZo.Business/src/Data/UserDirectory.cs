using Castle.ActiveRecord;

namespace BelriZo.Business.Data
{
    /// <summary>
    /// Concrete class for UserDirectoryBase
    /// </summary>
    [ActiveRecord(Lazy = true)]
    public class UserDirectory : UserDirectoryBase
    {
    }
}
