/*
 * Entry kinds with fixed numbers: root level 0, drive 1, directory 2, file 3.
 */
namespace Pleasant.Wpf.Components
{
    public enum EntryType
    {
        RootLevel = 0,
        Drive = 1,
        Dir = 2,
        File = 3
    }
}
