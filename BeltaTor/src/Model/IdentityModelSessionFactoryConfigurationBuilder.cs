/*
 * Builder for IdentityModelSessionFactoryConfiguration, using only what the typed base builder
 * provides.
 */
using Pleasant;
using MelveTec.Typed;
using SelviTia.Support;

namespace BeltaTor.Model {
	public sealed class
		IdentityModelSessionFactoryConfigurationBuilder
	:
		TypedSessionFactoryConfigurationBuilder<IdentityModelSessionFactoryConfiguration>
	{
	}
}
