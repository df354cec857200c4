using Castle.ActiveRecord;

namespace BelriZo.Business.Data
{
    /// <summary>
    /// Concrete class for SmtpConfigBase
    /// </summary>
    [ActiveRecord(Lazy = true)]
    public class SmtpConfig : SmtpConfigBase
    {
    }
}
