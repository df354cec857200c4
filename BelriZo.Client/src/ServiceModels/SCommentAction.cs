/*
 * JSON body naming the action whose comment requirement is being checked.
 */
namespace BelriZo.Client.ServiceModels
{
    public class SCommentAction
    {
        public string ActionName { get; set; }
    }
}
