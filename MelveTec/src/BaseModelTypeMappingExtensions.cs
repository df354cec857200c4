using System;
using Pleasant.DependencyInjection;
using MelveTec.Typed;

namespace MelveTec {
	/// <summary>
	/// This class holds various extension methods creating session factory mappings from this model.
	/// </summary>
	///
	public static class BaseModelTypeMappingExtensions {
		/// <summary>
		/// Registers an <see cref="MelveTec.IBaseModelSessionFactory" /> using this type mapping.
		/// </summary>
		/// <param name="typeMappings">The type mapping collection</param>
		/// <param name="configBuilder">A func used to generate the session factory configuration</param>
		/// <exception cref="System.ArgumentNullException">
		/// <paramref name="configBuilder"/> is <c>null</c>.
		/// </exception>
		///
		public static void RegisterBaseModel( this TypeMappingCollection typeMappings, Func<BaseModelSessionFactoryConfigurationBuilder,BaseModelSessionFactoryConfiguration> configBuilder ) {
			// Checked before a builder is created so a null func fails with the parameter name.
			if ( configBuilder == null ) throw new ArgumentNullException( "configBuilder" );
			// A new builder per call, since each builder instance can only be used once to
			// retrieve a configuration.
			Register( typeMappings, configBuilder( new BaseModelSessionFactoryConfigurationBuilder() ) );
		}

		/// <summary>
		/// Registers an <see cref="MelveTec.IBaseModelSessionFactory" /> using this type mapping.
		/// </summary>
		/// <param name="typeMappings">The type mapping collection</param>
		/// <param name="configuration">The session factory configuration</param>
		///
		public static void RegisterBaseModel( this TypeMappingCollection typeMappings, BaseModelSessionFactoryConfiguration configuration ) {
			// The configuration is passed on as given; both overloads end in the same private
			// registration.
			Register( typeMappings, configuration );
		}


		/// <summary>
		/// Single registration point so both overloads register the same factory type.
		/// </summary>
		private static void Register( TypeMappingCollection typeMappings, BaseModelSessionFactoryConfiguration configuration ) {
			TypedSessionFactoryRegistrationGenerator.Register<BaseModelSessionFactory>( typeMappings, configuration );
		}
	}
}
