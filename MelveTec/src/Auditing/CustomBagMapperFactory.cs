/*
 * Creates CustomBagCollectionMapper instances for a given bag and item type, so Envers can audit
 * collections of that custom type.
 */
using System.Collections.Generic;
using NHibernate.Envers.Entities.Mapper;
using NHibernate.Envers.Entities.Mapper.Relation;

namespace MelveTec.Auditing
{
    internal class CustomBagMapperFactory<TBag, TItem> : ICustomCollectionMapperFactory
        where TBag : IList<TItem>
    {
        public IPropertyMapper Create(IEnversProxyFactory enversProxyFactory,
            CommonCollectionMapperData commonCollectionMapperData, MiddleComponentData elementComponentData,
            MiddleComponentData indexComponentData, bool embeddableElementType)
        {
            // indexComponentData is not passed on, and embeddableElementType goes into the
            // mapper's revisionTypeInId parameter.
            return new CustomBagCollectionMapper<TBag, TItem>(enversProxyFactory, commonCollectionMapperData, typeof(TBag),
                elementComponentData, embeddableElementType);
        }
    }
}
