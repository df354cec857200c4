/*
 * Marker base for identity domain events, adding no members beyond IDomainEvent.
 */
using System.Security.Principal;
using Pleasant.Events.Domain;
using BeltaTor.Events.Directory;

namespace BeltaTor.Events
{
    public abstract class IdentityEventBase : IDomainEvent
    {
        protected IdentityEventBase() { }
    }
}
