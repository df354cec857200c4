/*
 * Lists bulk user actions; members take implicit values 0 to 7 in declaration order.
 */
namespace BeltaTor.Enterprise.Mvc.Models.User
{
    public enum BulkActionType
    {
        EnableUser,
        DisableUser,
        AddRoles,
        RemoveRoles,
        ExpireUserPassword,
        SetPolicy,
        DeleteUser,
        SyncUser 
    }
}
