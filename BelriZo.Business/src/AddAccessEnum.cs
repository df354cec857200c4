/*
 * Distinguishes adding access for users from adding it for roles.
 */
namespace BelriZo.Business
{
    public enum AddAccessEnum
    {
        Users = 0,
        Roles = 1
    }
}
