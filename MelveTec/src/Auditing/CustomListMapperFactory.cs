/*
 * Records and restores NHibernate Envers audit history for entity properties whose collection type
 * implements IList<TItem>. The factory builds a CustomListCollectionMapper for that list type.
 * When saving, the mapper enumerates old and new contents by casting them to the list type and
 * hands each changed element to the element component mapper. When reading, it returns a
 * CustomListCollectionInitializer that creates an empty list of the same type and fills it from
 * the audit rows of the requested revision. Mapper and initializer share one MiddleComponentData,
 * which finds and maps each element.
 */
namespace MelveTec.Auditing
{
  using System;
  using System.Collections;
  using System.Collections.Generic;

  using NHibernate.Envers.Configuration;
  using NHibernate.Envers.Entities;
  using NHibernate.Envers.Entities.Mapper;
  using NHibernate.Envers.Entities.Mapper.Relation;
  using NHibernate.Envers.Entities.Mapper.Relation.Lazy.Initializor;
  using NHibernate.Envers.Entities.Mapper.Relation.Query;
  using NHibernate.Envers.Reader;

  using NHibernate.Engine;

  using NHibernate.Collection;

  /// <summary>
  /// The type constraint lets both generic classes below cast collections to TList and call Add on
  /// them.
  /// </summary>
  internal class CustomListMapperFactory<TList, TItem> : ICustomCollectionMapperFactory where TList : IList<TItem>
  {
    public IPropertyMapper Create(IEnversProxyFactory enversProxyFactory, CommonCollectionMapperData commonCollectionMapperData, MiddleComponentData elementComponentData, MiddleComponentData indexComponentData, bool embeddableElementType)
    {
      return new CustomListCollectionMapper<TList, TItem>(enversProxyFactory, commonCollectionMapperData, typeof(TList), elementComponentData, embeddableElementType);
    }
  }
  internal class CustomListCollectionInitializer<TCustomList, TItem> : AbstractCollectionInitializor<TCustomList> where TCustomList : IList<TItem>
  {
    /// <summary>
    /// Tells the initializer where the element sits in each audit row and how to turn it back into
    /// an object.
    /// </summary>
    private readonly MiddleComponentData _elementComponentData;

    public CustomListCollectionInitializer(AuditConfiguration verCfg, IAuditReaderImplementor versionsReader, IRelationQueryGenerator queryGenerator, object primaryKey, long revision, bool removed, MiddleComponentData elementComponentData) : base(verCfg, versionsReader, queryGenerator, primaryKey, revision, removed)
    {
      this._elementComponentData = elementComponentData;
    }

    /// <summary>
    /// The collection type of the entity's property (a persistent observable list or bag), built over a plain
    /// list so that it counts as loaded: the revision's items are added to it without a session.
    /// </summary>
    protected override TCustomList InitializeCollection(int size)
    {
      return (TCustomList)Activator.CreateInstance(typeof(TCustomList), null, new List<TItem>(size));
    }

    protected override void AddToCollection(TCustomList collection, object collectionRow)
    {
      // Each row is a list of columns, and ComponentIndex picks the element's entry: with index 1,
      // a row [ownerId, element] yields element.
      var elementData = ((IList)collectionRow)[this._elementComponentData.ComponentIndex];

      // A dictionary holds a component or entity stored as a property map, which the component
      // mapper rebuilds as of this revision. Any other value is a plain element cast straight to
      // TItem, and a value of another type throws InvalidCastException.
      var objectData = elementData as IDictionary;
      TItem data;
      if (objectData != null)
        data = (TItem)this._elementComponentData.ComponentMapper.MapToObjectFromFullMap(EntityInstantiator, objectData, null, Revision);
      else
        data = (TItem)elementData;

      collection.Add(data);
    }
  }

  /// <summary>
  /// For versioning non-standard (not java.util.{List, Set, Map} implementations) collections.
  /// </summary>
  [Serializable]
  internal class CustomListCollectionMapper<TCustomList, TItem> : AbstractCollectionMapper where TCustomList : IList<TItem>
  {
    private readonly MiddleComponentData _elementComponentData;

    public CustomListCollectionMapper(IEnversProxyFactory enversProxyFactory, CommonCollectionMapperData commonCollectionMapperData, Type proxyType, MiddleComponentData elementComponentData, bool revisionTypeInId) : base(enversProxyFactory, commonCollectionMapperData, proxyType, false, revisionTypeInId)
    {
      this._elementComponentData = elementComponentData;
    }

    protected override IEnumerable GetNewCollectionContent(IPersistentCollection newCollection)
    {
      // Envers enumerates this to find added and removed elements; the cast throws if the
      // persistent collection does not implement the list type.
      return (TCustomList)newCollection;
    }

    protected override IEnumerable GetOldCollectionContent(object oldCollection)
    {
      return (TCustomList)oldCollection;
    }

    /// <summary>
    /// Changes arrive as plain elements, and each element is written to the audit
    /// data.
    /// </summary>
    protected override void MapToMapFromObject(ISessionImplementor session, IDictionary<string, object> idData, IDictionary<string, object> data, object changed)
    {
      var objData = changed;
      this._elementComponentData.ComponentMapper.MapToMapFromObject(session, idData, data, objData);
    }

    protected override IInitializor GetInitializor(AuditConfiguration verCfg, IAuditReaderImplementor versionsReader, object primaryKey, long revision, bool removed)
    {
      // The query generator from the shared collection data selects this owner's element rows at
      // the given revision.
      return new CustomListCollectionInitializer<TCustomList, TItem>(verCfg, versionsReader, this.CommonCollectionMapperData.QueryGenerator, primaryKey, revision, removed, this._elementComponentData);
    }
  }
}
