/*
 * Lists bulk role actions; members take implicit values 0 to 7 in declaration order.
 */
namespace BeltaTor.Enterprise.Mvc.Models.Role
{
    public enum BulkRoleActionType
    {
        AddSubRole,
        RemoveSubRole,
        AddPermission,
        RemovePermission,
        AddUser,
        RemoveUser,
        DeleteRole,
        SyncRole 
    }
}
