/*
 * Lazily loaded ActiveRecord master key record; its members come from MasterKeyBase.
 */
using Castle.ActiveRecord;

namespace BelriZo.Data
{
    [ActiveRecord(Lazy = true)]
    public class MasterKey : MasterKeyBase
    {
    }
}
