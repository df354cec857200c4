/*
 * The kinds an alert can have; AlertMessage uses Error when no kind is given.
 */
namespace Pleasant.Web.Mvc.AlertMessenger
{
    public enum AlertMessageType
    {
		Alert = 0,
		Error = 1,
        Success = 2,
        Info = 3
    }
}
