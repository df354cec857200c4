using Castle.ActiveRecord;

namespace BelriZo.Business.Data
{
    /// <summary>
    /// Concrete class for ResetUserBase
    /// </summary>
    [ActiveRecord(Lazy = true)]
    public class ResetUser : ResetUserBase
    {
    }
}
