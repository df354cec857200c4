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
