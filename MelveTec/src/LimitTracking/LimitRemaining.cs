using System;
using Pleasant;

namespace MelveTec.LimitTracking
{
    /// <summary>
    /// Provides a method for maintaining limited attribute counts.
    /// </summary>
    [Castle.ActiveRecord.ActiveRecord(Lazy=true)]
    public class LimitRemaining : LimitRemainingBase
    {
    }
}
