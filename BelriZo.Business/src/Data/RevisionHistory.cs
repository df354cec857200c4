using Castle.ActiveRecord;

namespace BelriZo.Business.Data
{
    /// <summary>
    /// Concrete class for RevisionHistoryBase
    /// </summary>
    [ActiveRecord(Lazy = true)]
    public class RevisionHistory : RevisionHistoryBase
    {
    }
}
