/*
 * Casts a modeller record to a requested record type, after checking that EntityFactory has a
 * mapping for that type and that the instance is of the mapped type.
 */
using System;
using SelviTia.Support;

namespace BeltaTor.Model
{
	internal static class EntityExtensions
	{
		/// <summary>
		/// Converts the entity into the specified type
		/// </summary>
		/// <typeparam name="T">The type of the T.</typeparam>
		/// <param name="entity">The entity.</param>
		/// <exception cref="System.ArgumentException"></exception>
		public static T Convert<T>(this IModellerRecordBase entity) where T : class, IModellerRecordBase
		{
			// A null entity returns null rather than throwing, so callers must null-check the
			// result.
			if (entity == null)
			{
				return null;
			}

			if (!EntityFactory.IsTypeRegistered(typeof(T)))
			{
				throw new ArgumentException("EntityFactory does not contain a mapping for " + typeof(T).FullName);
			}

			// The type EntityFactory maps for T is tested, not T itself, so a T instance that is
			// not of that mapped type fails here.
			if (!EntityFactory.GetRegisteredType<T>().IsInstanceOfType(entity))
			{
				throw new ArgumentTypeException("Entity being converted may not have been created with EntityFactory.", nameof(entity), EntityFactory.GetRegisteredType<T>(), entity.GetType());
			}

			var result = entity as T;
			if (result == null)
			{
				throw new ArgumentOutOfRangeException(nameof(entity), $"Unable to convert {entity.GetType().FullName} to {typeof(T).FullName}. Please make sure that the instance of {entity.GetType().FullName} was created using EntityFactory");
			}
			return result;
		}
	}
}
