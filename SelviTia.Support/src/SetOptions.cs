namespace SelviTia.Support
{
    public enum BooleanOrDefault
    {
        Default,
        True,
        False,
        No = False,
        _false = False
    }

    /// <summary>
    /// Options of a generated SetX(value, options) setter. Unless Bidirectional is False, the
    /// setter also keeps the collection on the other side of the relation in step.
    /// </summary>
    public class SetOptions
    {
        public static readonly SetOptions Default = new SetOptions(BooleanOrDefault.Default);

        /// <summary>
        /// Sets this side only, for callers that update the other side themselves.
        /// </summary>
        public static readonly SetOptions OneSide = new SetOptions(BooleanOrDefault.False);

        public BooleanOrDefault Bidirectional { get; private set; }

        public SetOptions(BooleanOrDefault bidirectional)
        {
            Bidirectional = bidirectional;
        }
    }
}
