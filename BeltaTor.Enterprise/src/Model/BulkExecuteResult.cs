/*
 * Outcome of a bulk execute step for one entity: its name, a success flag and an optional message.
 * The factory methods fill these for roles or users; Passed leaves Message null.
 */
namespace BeltaTor.Enterprise.Model
{
    using BeltaTor.Model;
    
    public class BulkExecuteResult
    {
        public string Name { get; set; }

        public bool Success { get; set; }

        public string Message { get; set; }
        
        internal static BulkExecuteResult Passed(IRole role)
        {
            return new BulkExecuteResult { Name = role.Name, Success = true };
        }

        internal static BulkExecuteResult Passed(IUser user)
        {
            return new BulkExecuteResult { Name = user.UserName, Success = true };
        }

        internal static BulkExecuteResult Failure(IRole role, string message)
        {
            // A null role still yields a result, named with a placeholder, so a batch can report
            // it instead of throwing; the user overload below does the same.
            return new BulkExecuteResult { Name = role?.Name ?? "<unknown role>", Success = false, Message = message };
        }

        internal static BulkExecuteResult Failure(IUser user, string message)
        {
            return new BulkExecuteResult { Name = user?.UserName ?? "<unknown user>", Success = false, Message = message };
        }
    }
}
