using System;

namespace Pleasant.Licensing.Data.Segments
{
    /// <summary>
    /// The identifier of one installation, sent with an activation request.
    /// </summary>
    public class InstallKey : DataSegment
    {
        public const string ValueKey = "InstallKey";

        public Guid? Value
        {
            get { return NullableGetter(ValueKey, Guid.Parse); }
            set { NullableSetter(ValueKey, value); }
        }
    }
}
