/*
 * Common base that lets the activation events be raised as domain events.
 */
using Pleasant.Events.Domain;

namespace Pleasant.Activation.Events
{
    public abstract class ActivationEventBase : IDomainEvent
    {
    }
}
