using System;

using SelviTia.Support.Wpf;

namespace MelveTec.LimitTracking
{
    public interface ILimitTracker
    {
        string Hash { get; set; }

        Guid Id { get; set; }

        string Key { get; set; }

        IObservableList<ILimitRemaining> LimitRemainings { get; }

        /// <summary>
        /// Consumption happens through Increment rather than by setting a count directly.
        /// </summary>
        void Increment();
    }

    public interface ILimitRemaining
    {
        int Consumed { get; set; }

        Guid Id { get; set; }

        string Key { get; set; }

        /// <summary>
        /// Trackers and remainings link many-to-many; each side lists the other.
        /// </summary>
        IObservableList<ILimitTracker> LimitTrackers { get; }
    }
}

namespace MelveTec.LimitTracking
{
    using System.Linq;
    using Castle.ActiveRecord;
    using Pleasant.DependencyInjection;

    /// <summary>
    /// Tracks what consumes limited counts; each linked LimitRemaining counts one use per Increment.
    /// </summary>
    [ActiveRecord(Lazy = true)]
    public class LimitTracker : LimitTrackerBase
    {
        /// <summary>
        /// Adds amount to the consumed count of each descriptor's key, creating the count at zero
        /// when it is new, in one transaction of the limit tracking model. A descriptor with a
        /// limit refuses a count that would go past it, and nothing is written then.
        /// </summary>
        public static void Increment(int amount, params LimitDescriptor[] descriptors)
        {
            using (var writer = Service.Get<ILimitTrackingModelSessionFactory>().CreateWriter())
            {
                writer.LockLimitRemainingTable(TableLockLevel.Write);
                foreach (var descriptor in descriptors)
                {
                    var remaining = writer.LimitRemainings.SingleOrDefault(r => r.Key == descriptor.Key);
                    if (remaining == null)
                    {
                        remaining = writer.NewLimitRemaining();
                        remaining.Key = descriptor.Key;
                        writer.Create(remaining);
                    }
                    if (descriptor.Limit.HasValue && remaining.Consumed + amount > descriptor.Limit.Value)
                    {
                        throw new InvalidOperationException(string.Format("The limit of {0} for {1} has been reached.", descriptor.Limit.Value, descriptor.Description ?? descriptor.Key));
                    }
                    remaining.Consumed += amount;
                }
                writer.FlushAndCommit();
            }
        }
    }
}
