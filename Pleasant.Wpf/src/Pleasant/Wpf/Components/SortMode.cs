/*
 * Sort orders by description or by value, each ascending or descending.
 */
namespace Pleasant.Wpf.Components
{
    public enum SortMode
    {
        DescriptionAscending,
        DescriptionDescending,
        ValueAscending,
        ValueDescending
    }
}
