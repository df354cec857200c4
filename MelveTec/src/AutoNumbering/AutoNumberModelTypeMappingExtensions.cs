using System;
using Pleasant.DependencyInjection;
using MelveTec.Typed;

namespace MelveTec.AutoNumbering {
	/// <summary>
	/// This class holds various extension methods creating session factory mappings from this model.
	/// </summary>
	///
	public static class AutoNumberModelTypeMappingExtensions {
		/// <summary>
		/// Registers an <see cref="MelveTec.AutoNumbering.IAutoNumberModelSessionFactory" /> using this type mapping.
		/// </summary>
		/// <param name="typeMappings">The type mapping collection</param>
		/// <param name="configBuilder">A func used to generate the session factory configuration</param>
		/// <exception cref="System.ArgumentNullException">
		/// <paramref name="configBuilder"/> is <c>null</c>.
		/// </exception>
		///
		public static void RegisterAutoNumberModel( this TypeMappingCollection typeMappings, Func<AutoNumberModelSessionFactoryConfigurationBuilder,AutoNumberModelSessionFactoryConfiguration> configBuilder ) {
			// Checked before a builder is created so a null func fails with the parameter name.
			if ( configBuilder == null ) throw new ArgumentNullException( "configBuilder" );
			// A new builder per call, since each builder instance can only be used once to
			// retrieve a configuration.
			Register( typeMappings, configBuilder( new AutoNumberModelSessionFactoryConfigurationBuilder() ) );
		}

		/// <summary>
		/// Registers an <see cref="MelveTec.AutoNumbering.IAutoNumberModelSessionFactory" /> using this type mapping.
		/// </summary>
		/// <param name="typeMappings">The type mapping collection</param>
		/// <param name="configuration">The session factory configuration</param>
		///
		public static void RegisterAutoNumberModel( this TypeMappingCollection typeMappings, AutoNumberModelSessionFactoryConfiguration configuration ) {
			// The configuration is passed on as given; both public overloads end in the same
			// private registration.
			Register( typeMappings, configuration );
		}


		/// <summary>
		/// Single registration point so both overloads register the same factory type.
		/// </summary>
		private static void Register( TypeMappingCollection typeMappings, AutoNumberModelSessionFactoryConfiguration configuration ) {
			TypedSessionFactoryRegistrationGenerator.Register<AutoNumberModelSessionFactory>( typeMappings, configuration );
		}
	}
}
