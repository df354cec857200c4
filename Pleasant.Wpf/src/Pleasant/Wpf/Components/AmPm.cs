/*
 * Two values for the halves of a twelve-hour clock: AM and PM.
 */
namespace Pleasant.Wpf.Components
{
    public enum AmPm
    {
        AM,
        PM
    }
}
