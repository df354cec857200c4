using System;
using Castle.ActiveRecord;
using SelviTia.Support.UserTypes;

namespace BelriZo.Business.Data
{
    /// <summary>
    /// Concrete class for AccessRowBase
    /// </summary>
    [ActiveRecord(Lazy = true)]
    public class AccessRow : AccessRowBase
    {
    }
}
