/*
 * Casts an object to T after checking that EntityFactory has a type registered for T and that the
 * object is an instance of that registered type. Null input is returned as null without any
 * checks.
 */
using SelviTia.Support;
using Remotion.Linq.Utilities;
using System;

namespace BeltaTor.Model
{
    internal static class EntityConverter
    {
        public static T Convert<T>(object entity) where T : class
        {
            if (entity == null)
            {
                return null;
            }
            // An unregistered T raises an ArgumentException that names T.
            if (!EntityFactory.IsTypeRegistered(typeof(T)))
            {
                throw new ArgumentException("EntityFactory does not contain a mapping for " + typeof(T).FullName);
            }
            // The check uses the registered concrete type rather than T itself. An object that
            // implements T but is not of the factory's type is therefore rejected, and both types
            // are named in the error.
            if (!EntityFactory.GetRegisteredType<T>().IsInstanceOfType(entity))
            {
                throw new ArgumentTypeException("Entity being converted may not have been created with EntityFactory.",
                "entity",
                EntityFactory.GetRegisteredType<T>(),
                entity.GetType());
            }
            var result = entity as T;
            if (entity == null)
            {
                throw new ArgumentOutOfRangeException("entity", string.Format("Unable to convert {0} to {1}. Please make sure that the instance of {0} was created using EntityFactory", entity.GetType().FullName, typeof(T).FullName));
            }
            return result;
        }
    }
}
