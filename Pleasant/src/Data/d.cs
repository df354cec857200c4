namespace Pleasant.Data
{
    /// <summary>A pair of values, as data for a report or a binding.</summary>
    public class d<T1, T2>
    {
        public d(T1 item1, T2 item2)
        {
            Item1 = item1;
            Item2 = item2;
        }

        public T1 Item1 { get; private set; }
        public T2 Item2 { get; private set; }
    }
}
