using System;
using NHibernate;
using NHibernate.Bytecode;
using NHibernate.Engine;
using NHibernate.Proxy;
using NHibernate.Proxy.DynamicProxy;

namespace SelviTia.Support
{
    /// <summary>
    /// NHibernate's "proxyfactory.factory_class": lazy proxies intercepted by ModellerInterceptor,
    /// so PropertyChanged listeners on a proxy hear the loaded entity.
    /// </summary>
    public class ModellerProxyFactoryFactory : DefaultProxyFactoryFactory, IProxyFactoryFactory
    {
        /// <summary>
        /// Hides the base method. NHibernate still reaches it, because the class lists
        /// IProxyFactoryFactory again and that maps the interface method here.
        /// </summary>
        public new IProxyFactory BuildProxyFactory()
        {
            return new ModellerProxyFactory();
        }
    }

    public class ModellerProxyFactory : DefaultProxyFactory
    {
        static readonly ProxyFactory _factory = new ProxyFactory();

        public override INHibernateProxy GetProxy(object id, ISessionImplementor session)
        {
            try
            {
                var initializer = new ModellerInterceptor(EntityName, PersistentClass, id, GetIdentifierMethod, SetIdentifierMethod, ComponentIdType, session, OverridesEquals);
                // A class proxy derives from the mapped class. Otherwise the first interface is
                // the base and all of them are implemented, so Interfaces needs at least one
                // entry.
                return (INHibernateProxy)_factory.CreateProxy(IsClassProxy ? PersistentClass : Interfaces[0], initializer, Interfaces);
            }
            catch (Exception ex)
            {
                throw new HibernateException("Creating a proxy instance failed", ex);
            }
        }
    }
}
