using Castle.ActiveRecord;

namespace BelriZo.Business.Data
{
    /// <summary>
    /// Concrete class for SysLogBase
    /// </summary>
    [ActiveRecord(Lazy = true)]
    public class SysLog : SysLogBase
    {
    }
}
