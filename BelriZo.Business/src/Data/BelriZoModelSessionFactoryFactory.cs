/*
 * Builds model session factories from a configuration, calling the injected delegate on every
 * Build to obtain the session factory services passed in.
 */
using System;
using MelveTec.Typed;

namespace BelriZo.Business.Data
{
    public class BelriZoModelSessionFactoryFactory
    {
        public BelriZoModelSessionFactoryFactory(Func<TypedSessionFactoryServices> sessionFactoryServicesFactory)
        {
            SessionFactoryServicesFactory = sessionFactoryServicesFactory;
        }

        /// <summary>
        /// Kept as a delegate so services are produced per Build, not at construction.
        /// </summary>
        private Func<TypedSessionFactoryServices> SessionFactoryServicesFactory { get; }

        public IBelriZoModelSessionFactory Build(BelriZoModelSessionFactoryConfiguration config)
        {
            return new BelriZoModelSessionFactory(SessionFactoryServicesFactory.Invoke(), config);
        }
    }
}
