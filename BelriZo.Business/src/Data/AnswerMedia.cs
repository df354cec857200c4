using System;
using Castle.ActiveRecord;
using SelviTia.Support.Wpf;

namespace BelriZo.Business.Data
{
    /// <summary>
    /// Concrete class for AnswerMediaBase
    /// </summary>
    [ActiveRecord(Lazy = true)]
    public class AnswerMedia : AnswerMediaBase
    {
    }
}
