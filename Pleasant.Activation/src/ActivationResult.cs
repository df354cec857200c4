/*
 * Outcome of an activation or deactivation call, set only through its factories: Succeeded builds
 * a new success with no message each time, and Failed carries the given message.
 */
namespace Pleasant.Activation
{
    public class ActivationResult
    {
        public bool Success { get; private set; }
        public string ErrorMessage { get; private set; }

        public static ActivationResult Succeeded
        {
            get
            {
                return new ActivationResult() { Success = true };
            }
        }

        public static ActivationResult Failed(string errorMessage)
        {
            return new ActivationResult()
            {
                Success = false,
                ErrorMessage = errorMessage
            };
        }
    }
}
