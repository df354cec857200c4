/*
 * Two placements for an adorner, inside or outside its element.
 */
namespace Pleasant.Wpf.Core
{
    public enum AdornerPlacement
    {
        Inside,
        Outside
    }
}
