/*
 * Lazily loaded ActiveRecord type whose mapping and members come from its base class.
 */
using Castle.ActiveRecord;

namespace BelriZo.Data
{
    [ActiveRecord(Lazy = true)]
    public class CustomApplicationField : CustomApplicationFieldBase
    {
    }
}
