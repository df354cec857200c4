/*
 * Configuration type for the identity-model session factory; it adds nothing to its base.
 */
using Pleasant;
using MelveTec.Typed;
using SelviTia.Support;

namespace BeltaTor.Model {
	public sealed class
		IdentityModelSessionFactoryConfiguration
	:
		TypedSessionFactoryConfiguration
	{
	}
}
