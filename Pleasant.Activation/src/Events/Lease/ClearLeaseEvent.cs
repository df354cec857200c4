/*
 * Marker event with no data; subscribers react to its type alone.
 */
namespace Pleasant.Activation.Events.Lease
{
    public class ClearLeaseEvent : ActivationEventBase
    {
    }
}
