using Castle.ActiveRecord;

namespace BelriZo.Business.Data
{
    /// <summary>
    /// Concrete class for SettingBase
    /// </summary>
    [ActiveRecord(Lazy = true)]
    public class Setting : SettingBase
    {
    }
}
