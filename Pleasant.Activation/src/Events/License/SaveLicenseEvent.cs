/*
 * Marker event with no data; only its type carries meaning.
 */
namespace Pleasant.Activation.Events.License
{
    public class SaveLicenseEvent : ActivationEventBase
    {
    }
}
