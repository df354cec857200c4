/*
 * Text comparison operators available to a single filter condition.
 */
namespace BelriZo.Business
{
    public enum FilterOperation
    {
        Contains = 0,
        DoesNotContain = 1,
        IsEqualTo = 2,
        IsNotEqualTo = 3,
        StartsWith = 4,
        EndsWith = 5,
    }
}
