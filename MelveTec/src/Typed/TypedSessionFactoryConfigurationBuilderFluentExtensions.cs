/*
 * Fluent setters for a configuration builder. Each of the three ConnectTo overloads replaces the
 * connection info, so the last call wins, and WithRevisionListener sets the listener. Every method
 * returns the same builder typed as TBuilder, so chained calls keep the concrete builder type and
 * its own extensions.
 */
using NHibernate.Envers;

namespace MelveTec.Typed
{
	public static class TypedSessionFactoryConfigurationBuilderFluentExtensions
	{
		public static TBuilder ConnectTo<TBuilder>(this TBuilder builder, string connectionName)
			where TBuilder : TypedSessionFactoryConfigurationBuilder
		{
			// ReSharper disable once CompareNonConstrainedGenericWithNull
			if (builder == null)
			{
				throw new System.ArgumentNullException("builder");
			}
			if (string.IsNullOrEmpty(connectionName))
			{
				throw new System.ArgumentNullException("connectionName");
			}

			// Looks up the named connection setting and casts it to ConnectionInfo.
			builder._connectionInfo = (ConnectionInfo)Database.GetInternalConnectionStringSetting(connectionName);
			return builder;
		}

		public static TBuilder ConnectTo<TBuilder>(this TBuilder builder, ConnectionInfo connectonInfo)
			where TBuilder : TypedSessionFactoryConfigurationBuilder
		{
			// ReSharper disable once CompareNonConstrainedGenericWithNull
			if (builder == null)
			{
				throw new System.ArgumentNullException("builder");
			}
			if (connectonInfo == null)
			{
				throw new System.ArgumentNullException("connectonInfo");
			}

			builder._connectionInfo = connectonInfo;
			return builder;
		}

		/// <summary>
		/// Only the builder is checked here; databaseType and connectionString go to the
		/// ConnectionInfo constructor as given.
		/// </summary>
		public static TBuilder ConnectTo<TBuilder>(this TBuilder builder, string databaseType, string connectionString)
			where TBuilder : TypedSessionFactoryConfigurationBuilder
		{
			// ReSharper disable once CompareNonConstrainedGenericWithNull
			if (builder == null)
			{
				throw new System.ArgumentNullException("builder");
			}

			builder._connectionInfo = new ConnectionInfo(databaseType, connectionString);
			return builder;
		}


		/// <summary>
		/// Available only on builders that also implement
		/// ITypedSessionFactoryConfigurationAuditBuilder; a second call replaces the first
		/// listener.
		/// </summary>
		public static TBuilder WithRevisionListener<TBuilder>(this TBuilder builder, IRevisionListener revisionListener)
			where TBuilder : TypedSessionFactoryConfigurationBuilder, ITypedSessionFactoryConfigurationAuditBuilder
		{
			// ReSharper disable once CompareNonConstrainedGenericWithNull
			if (builder == null)
			{
				throw new System.ArgumentNullException("builder");
			}
			if (revisionListener == null)
			{
				throw new System.ArgumentNullException("revisionListener");
			}

			builder._revisionListener = revisionListener;
			return builder;
		}
	}
}
