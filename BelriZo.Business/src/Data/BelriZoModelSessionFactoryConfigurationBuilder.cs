/*
 * A builder yielding BelriZoModelSessionFactoryConfiguration that has no members of its own and
 * also declares ITypedSessionFactoryConfigurationAuditBuilder.
 */
using MelveTec.Typed;

namespace BelriZo.Business.Data
{
    public sealed class BelriZoModelSessionFactoryConfigurationBuilder : TypedSessionFactoryConfigurationBuilder<BelriZoModelSessionFactoryConfiguration>, ITypedSessionFactoryConfigurationAuditBuilder
    {
        public BelriZoModelSessionFactoryConfigurationBuilder()
        {
        }
    }
}
