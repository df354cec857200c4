using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using NHibernate.Collection.Generic;
using NHibernate.Envers;
using NHibernate.Envers.Entities.Mapper.Relation;
using NHibernate.Envers.Query;
using NHibernate.Util;
using SelviTia.Support;
using SelviTia.Support.Wpf;
using EnversConfiguration = NHibernate.Envers.Configuration.AuditConfiguration;

namespace MelveTec.Auditing
{
	/// <summary>
	/// The entity that numbers and dates revisions; a model names it in its ModelInformation.
	/// </summary>
	public interface IRevisionEntity
	{
		long RevisionNumber { get; }
		DateTime RevisionDate { get; }
	}

	/// <summary>
	/// Turns on the audit history of a model's audited types in an NHibernate configuration.
	/// </summary>
	public static class AuditingConfiguration
	{
		public static void InitAuditing(NHibernate.Cfg.Configuration configuration, ModelInformation modelInformation)
		{
			InitAuditing(configuration, modelInformation, null);
		}

		/// <summary>
		/// Audits each of modelInformation.AuditTypes under its revision entity; observable bags and
		/// lists of the audited types are recorded through the custom collection mappers. Does
		/// nothing for a model without audited types.
		/// </summary>
		public static void InitAuditing(NHibernate.Cfg.Configuration configuration, ModelInformation modelInformation, IRevisionListener revisionListener)
		{
			if (!modelInformation.AuditTypes.Any())
			{
				return;
			}
			if (modelInformation.RevisionEntity == null)
			{
				throw new InvalidOperationException("A model with audited types must name its revision entity.");
			}
			var audit = new EnversConfiguration(modelInformation.RevisionEntity.EntityType, modelInformation.RevisionEntity.RevisionDateProperty, revisionListener);
			configuration.BuildMappings();
			foreach (var type in modelInformation.AuditTypes)
			{
				audit.Audit(type);
				var mapping = configuration.GetClassMapping(type);
				foreach (var collection in mapping == null ? Enumerable.Empty<NHibernate.Mapping.Collection>() : mapping.PropertyClosureIterator.Select(p => p.Value).OfType<NHibernate.Mapping.Collection>())
				{
					var collectionType = collection.TypeName == null ? null : ReflectHelper.ClassForName(collection.TypeName);
					var factory = collectionType == null ? null : MapperFactoryFor(collectionType);
					if (factory != null)
					{
						audit.SetCollectionMapperFactory(collectionType, factory);
					}
				}
			}
			audit.Integrate(configuration);
		}

		private static ICustomCollectionMapperFactory MapperFactoryFor(Type collectionType)
		{
			if (!collectionType.IsGenericType)
			{
				return null;
			}
			var definition = collectionType.GetGenericTypeDefinition();
			var item = collectionType.GetGenericArguments()[0];
			Type factory = null;
			if (definition == typeof(ObservableBagType<>))
			{
				factory = typeof(CustomBagMapperFactory<,>).MakeGenericType(typeof(PersistentObservableBag<>).MakeGenericType(item), item);
			}
			else if (definition == typeof(ObservableIdentifierBagType<>))
			{
				factory = typeof(CustomBagMapperFactory<,>).MakeGenericType(typeof(PersistentObservableIdentifierBag<>).MakeGenericType(item), item);
			}
			else if (definition == typeof(ObservableListType<>))
			{
				factory = typeof(CustomListMapperFactory<,>).MakeGenericType(typeof(PersistentObservableList<>).MakeGenericType(item), item);
			}
			return factory == null ? null : (ICustomCollectionMapperFactory)Activator.CreateInstance(factory);
		}
	}

	/// <summary>
	/// An audited entity as it was at a revision.
	/// </summary>
	public class Revision<T>
	{
		public Revision(T item, IRevisionEntity revisionEntity, RevisionType revisionType)
		{
			Item = item;
			RevisionEntity = revisionEntity;
			RevisionNumber = revisionEntity.RevisionNumber;
			RevisionDate = new DateTimeOffset(DateTime.SpecifyKind(revisionEntity.RevisionDate, DateTimeKind.Utc));
			RevisionType = revisionType;
		}

		public T Item { get; private set; }
		/// <summary>The model's revision entity (who made the change, for instance).</summary>
		public IRevisionEntity RevisionEntity { get; private set; }
		public long RevisionNumber { get; private set; }
		public DateTimeOffset RevisionDate { get; private set; }
		public RevisionType RevisionType { get; private set; }
	}

	public static class AuditQueryExtensions
	{
		/// <summary>
		/// The rows of a revisions-of-entity query that selects more than the entities: each
		/// entity with its revision.
		/// </summary>
		public static IEnumerable<Revision<T>> GetResultsAsRevisions<T>(this IAuditQuery query)
		{
			return query.GetResultList().Cast<object[]>()
				.Select(row => new Revision<T>((T)row[0], (IRevisionEntity)row[1], (RevisionType)row[2]));
		}
	}
}
