/*
 * Says whether composite filters combine with And or Or.
 */
namespace BelriZo.Business
{
    public enum CompositeFilterOperation
    {
        And = 0,
        Or = 1
    }
}
