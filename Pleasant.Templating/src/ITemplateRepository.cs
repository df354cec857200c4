/*
 * Storage contract for templates that creates, loads by id or by layout and data type, saves,
 * deletes, lists as a query and marks one template active by id.
 */
namespace Pleasant.Templating
{
    using System;
    using System.Linq;
    using DependencyInjection;

    [Injectable(InjectableCardinality.None)]
    public interface ITemplateRepository
    {
        ITemplate New(Type layoutType, Type dataType);
        ITemplate Load(Guid id);
        ITemplate Load(Type layoutType, Type dataType);
        void Save(ITemplate template);
        void SetActive(Guid id);
        IQueryable<ITemplate> List();
        IQueryable<ITemplate> List(Type layoutType, Type dataType);
        void Delete(ITemplate template);
        void Delete(Guid id);
    }
}
