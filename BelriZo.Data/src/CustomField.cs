/*
 * Lazily loaded base of a joined-table hierarchy extended by the application and user field types.
 */
using Castle.ActiveRecord;

namespace BelriZo.Data
{
    [JoinedBase,
     ActiveRecord(Lazy = true)]
    public class CustomField : CustomFieldBase
    {
    }
}
