/*
 * Collects connection info and a revision listener and copies them into a new configuration of
 * type T. Build fails without connection info, while the listener may stay null.
 */
using System;
using NHibernate.Envers;

namespace MelveTec.Typed
{
	public abstract class TypedSessionFactoryConfigurationBuilder
	{
		internal ConnectionInfo _connectionInfo;
		internal IRevisionListener _revisionListener;

		/// <summary>
		/// The internal constructor keeps subclasses of the base type inside this assembly.
		/// </summary>
		internal TypedSessionFactoryConfigurationBuilder()
		{
		}
	}

	public abstract class TypedSessionFactoryConfigurationBuilder<T> : TypedSessionFactoryConfigurationBuilder
		where T : TypedSessionFactoryConfiguration, new()
	{
		public T Build()
		{
			if (_connectionInfo == null)
			{
				throw new InvalidOperationException("Connection info must configured prior to building the " + typeof(T).Name);
			}

			var configuration = new T();
			configuration.ConnectionInfo = _connectionInfo;
			configuration.RevisionListener = _revisionListener;

			return configuration;
		}

		public static implicit operator T(TypedSessionFactoryConfigurationBuilder<T> builder)
		{
			return builder.Build();
		}
	}
}
