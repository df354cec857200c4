/*
 * Extension overloads that let an IDatabaseFactory build a Database from a ConnectionInfo or from
 * a configuration ConnectionStringSettings. Each overload first throws ArgumentNullException on a
 * null argument. Both then unpack their argument into the factory's own Create(type, connection
 * string) call, and the settings overload passes ProviderName as the database type.
 */
using System;
using System.Configuration;

namespace MelveTec
{
    public static class IDatabaseFactoryExtensions
    {
        public static Database Create(this IDatabaseFactory factory, ConnectionInfo connectionInfo)
        {
            if (factory == null)
            {
                throw new ArgumentNullException("factory");
            }
            if (connectionInfo == null)
            {
                throw new ArgumentNullException("connectionInfo");
            }
            return factory.Create(connectionInfo.DatabaseType, connectionInfo.ConnectionString);
        }

        public static Database Create(this IDatabaseFactory factory, ConnectionStringSettings connectionString)
        {
            if (factory == null)
            {
                throw new ArgumentNullException("factory");
            }
            if (connectionString == null)
            {
                throw new ArgumentNullException("connectionString");
            }
            return factory.Create(connectionString.ProviderName, connectionString.ConnectionString);
        }
    }
}
