using MelveTec.Typed;

namespace MelveTec.AutoNumbering {
	/// <summary>
	/// This class holds various functionality used to specify the configuration options for an entity-specific session factory.  Each instance
	/// can only be used once to retrieve a configuration.
	/// </summary>
	/// <seealso cref="MelveTec.Typed.TypedSessionFactoryConfigurationBuilder" />
	///
	public sealed class AutoNumberModelSessionFactoryConfigurationBuilder : TypedSessionFactoryConfigurationBuilder<AutoNumberModelSessionFactoryConfiguration> { }
}
