/*
 * Raised after the server confirms deactivation and local state is cleared.
 */
namespace Pleasant.Activation.Events.Manager
{
    public class DeactivateEvent : ActivationEventBase
    {
    }
}
