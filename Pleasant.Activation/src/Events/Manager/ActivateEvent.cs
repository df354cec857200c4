/*
 * Raised after an activation response is accepted with an activation id.
 */
namespace Pleasant.Activation.Events.Manager
{
    public class ActivateEvent : ActivationEventBase
    {
    }
}
