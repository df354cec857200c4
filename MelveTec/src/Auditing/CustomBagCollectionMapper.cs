/*
 * Envers collection mapper for a list-based custom bag type TCustomBag holding TItem. It supplies
 * the current and previous contents that are compared to find changes, passes per-element mapping
 * to the element component, and returns an initializer that rebuilds the bag when a historical
 * revision is read.
 */
using System.Collections;
using System.Collections.Generic;
using NHibernate.Collection;
using NHibernate.Engine;
using NHibernate.Envers.Configuration;
using NHibernate.Envers.Entities.Mapper.Relation;
using NHibernate.Envers.Entities.Mapper.Relation.Lazy.Initializor;
using NHibernate.Envers.Reader;

namespace MelveTec.Auditing
{
    [System.Serializable]
    internal class CustomBagCollectionMapper<TCustomBag, TItem> : AbstractCollectionMapper
        where TCustomBag : IList<TItem>
    {
        private readonly MiddleComponentData _elementComponentData;

        public CustomBagCollectionMapper(IEnversProxyFactory enversProxyFactory, CommonCollectionMapperData commonCollectionMapperData,
            System.Type proxyType, MiddleComponentData elementComponentData, bool revisionTypeInId) :
            base(enversProxyFactory, commonCollectionMapperData, proxyType, false, revisionTypeInId)
        {
            _elementComponentData = elementComponentData;
        }

        protected override IEnumerable GetNewCollectionContent(IPersistentCollection newCollection)
        {
            // Assumes the persistent collection for this property also implements TCustomBag; any
            // other type throws InvalidCastException.
            return (TCustomBag)newCollection;
        }

        protected override IEnumerable GetOldCollectionContent(object oldCollection)
        {
            if (oldCollection == null)
            {
                // A missing old collection gives null, not an empty sequence.
                return null;
            }
            // A dictionary contributes its keys as the elements; any other object is enumerated
            // directly and must implement IEnumerable, or the cast throws.
            var dictionary = oldCollection as IDictionary;
            if (dictionary != null)
            {
                return dictionary.Keys;
            }
            return (IEnumerable)oldCollection;
        }

        protected override void MapToMapFromObject(ISessionImplementor session, IDictionary<string, object> idData,
            IDictionary<string, object> data, object changed)
        {
            // Each element's columns are written by the element component's own mapper.
            _elementComponentData.ComponentMapper.MapToMapFromObject(session, idData, data, changed);
        }

        protected override IInitializor GetInitializor(AuditConfiguration verCfg, IAuditReaderImplementor versionsReader,
            object primaryKey, long revision, bool removed)
        {
            // The initializer uses the shared query generator to load the bag's elements for this
            // owner key at the given revision.
            return new CustomListCollectionInitializer<TCustomBag, TItem>(verCfg, versionsReader,
                CommonCollectionMapperData.QueryGenerator, primaryKey, revision, removed, _elementComponentData);
        }
    }
}
