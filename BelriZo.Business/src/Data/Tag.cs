using Castle.ActiveRecord;

namespace BelriZo.Business.Data
{
    /// <summary>
    /// Concrete class for TagBase
    /// </summary>
    [ActiveRecord(Lazy = true)]
    public class Tag : TagBase
    {
    }
}
