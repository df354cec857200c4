using NHibernate.Proxy;

namespace SelviTia.Support
{
    public static class EntityHelper
    {
        /// <summary>
        /// Reference equality that sees through a loaded NHibernate proxy, so a proxy and the
        /// entity it stands for are equal.
        /// </summary>
        public static bool EntityReferenceEquals(this object a, object b)
        {
            if (ReferenceEquals(a, b))
                return true;
            if (a == null || b == null)
                return false;
            return ReferenceEquals(Unproxy(a), Unproxy(b));
        }

        static object Unproxy(object entity)
        {
            var proxy = entity as INHibernateProxy;
            if (proxy == null || proxy.HibernateLazyInitializer.IsUninitialized)
                return entity;
            return proxy.HibernateLazyInitializer.GetImplementation();
        }
    }
}
