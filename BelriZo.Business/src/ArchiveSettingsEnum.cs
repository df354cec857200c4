/*
 * Lists archive setting choices: user, role, their restores, no change.
 */
namespace BelriZo.Business
{
    public enum ArchiveSettingsEnum
    {
        User = 0,
        Role = 1,
        UserRestore = 2,
        RoleRestore = 3,
        NoChange = 4
    }
}
