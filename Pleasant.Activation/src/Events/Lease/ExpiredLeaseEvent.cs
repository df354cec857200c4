/*
 * Raised when a lease loaded from the store has already expired.
 */
namespace Pleasant.Activation.Events.Lease
{
    public class ExpiredLeaseEvent : ActivationEventBase
    {
    }
}
