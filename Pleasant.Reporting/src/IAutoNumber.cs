using SelviTia.Support;
using Castle.ActiveRecord;

namespace Pleasant.Reporting
{
    /// <summary>
    /// Provides persistence for atomic, guaranteed non-conflicting series numbers
    /// </summary>
    public interface IAutoNumber : IActiveRecordBase
    {
        /// <summary>
        /// The sequence name is the table key, so each sequence has one row.
        /// </summary>
        string SequenceName { get; set; }
        /// <summary>
        /// This holds the value still to be handed out, not the last one issued.
        /// </summary>
        int Next { get; set; }
    }
}
