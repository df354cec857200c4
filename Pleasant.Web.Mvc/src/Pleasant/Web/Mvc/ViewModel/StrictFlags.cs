using System;

namespace Pleasant.Web.Mvc.ViewModel
{
    /// <summary>
    /// Marked as Flags so that more strictness options can be combined with the current one.
    /// </summary>
    [Flags]
    public enum StrictFlags
    {
        None=0,

        /// <summary>
        /// All public members of the ViewModel must be mapped by the view
        /// </summary>
        AllPublicsMustBeMapped=1,
    }
}
