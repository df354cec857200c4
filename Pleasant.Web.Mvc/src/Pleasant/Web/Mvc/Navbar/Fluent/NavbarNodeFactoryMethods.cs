/*
 * Fluent extension methods that set a value on any NavbarNodeFactory subtype and hand back the
 * same instance typed as T, so a chain keeps the subtype's own methods.
 */
using System;

namespace Pleasant.Web.Mvc.Navbar.Fluent
{
    public static class NavbarNodeFactoryMethods
    {
        #region Methods (4)

        // Public Methods (4) 

        public static T WithId<T>(this T factory, string id) where T : NavbarNodeFactory
        {
            // An empty id fails the same way as null, with ArgumentNullException rather than
            // ArgumentException.
            if (string.IsNullOrEmpty(id))
            {
                throw new ArgumentNullException("id");
            }

            factory.Id = id;

            return factory;
        }

        public static T WithDescription<T>(this T factory, string description) where T : NavbarNodeFactory
        {
            // No check: null or empty descriptions are stored as given.
            factory.Description = description;

            return factory;
        }
        
        public static T WithPosition<T>(this T factory, NavbarPostion position) where T : NavbarNodeFactory
        {
            // NavbarPostion is compared to null, so it is a reference type whose values, such as
            // First and Last, are objects.
            if (position == null)
            {
                throw new ArgumentNullException("position");
            }

            factory.Position = position;

            return factory;
        }

        public static T AddWrapper<T>(this T factory, NavbarNodeWrapperFactory wrapperFactory) where T : NavbarNodeFactory
        {
            if (wrapperFactory == null)
            {
                throw new ArgumentNullException("wrapperFactory");
            }

            // Wrapper factories accumulate in call order, and no call removes or replaces an
            // earlier one.
            factory.WrapperFactories.Add(wrapperFactory);

            return factory;
        }
        #endregion Methods
    }
}
