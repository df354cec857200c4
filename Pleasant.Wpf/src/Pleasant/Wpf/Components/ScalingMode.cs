/*
 * Three named scaling choices a caller can select between.
 */
namespace Pleasant.Wpf.Components
{
    public enum ScalingMode
    {
        ScaleLayout,
        ScaleResolution,
        ScaleDisallowedNotImplementedYet
    }
}
