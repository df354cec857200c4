/*
 * Stores and loads ITemplate records through a database repository, but only when the engine
 * registry has an engine for ITemplate. Without one, New and Load(layoutType, dataType) fall back
 * to unsaved in-memory templates, and the other operations throw TemplatingException. Lookups by
 * layout and data type go through MatchedList. Every template handed out from the database has
 * first passed CanLoad and had UpdateParts called. Saving an active template, or calling
 * SetActive, clears Active on every other template with the same layout and data type pair.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NHibernate.Linq;
using MelveTec;
using Pleasant.Extensions;
using SelviTia.Support;

namespace Pleasant.Templating
{
    public class DbTemplateRepository : ITemplateRepository
    {
        /// <summary>
        /// Consulted on every call rather than once, so an engine registered after construction is
        /// used by later calls.
        /// </summary>
        private IDatabaseEngineRegistry _engineRegistry;

        public DbTemplateRepository(IDatabaseEngineRegistry engineRegistry)
        {
            if (engineRegistry == null)
            {
                throw new ArgumentNullException("engineRegistry");
            }
            _engineRegistry = engineRegistry;
        }

        /// <summary>
        /// A null dataType is allowed and marks a layout-only template; only layoutType is
        /// required.
        /// </summary>
        public ITemplate New(Type layoutType, Type dataType)
        {
            if (layoutType == null)
            {
                throw new ArgumentNullException("layoutType");
            }
            var template = _engineRegistry.HasEngineFor<ITemplate>() ? EntityFactory.Create<ITemplate>() : new Template();
            template.DataType = dataType;
            template.LayoutType = layoutType;
            return template;
        }

        /// <summary>
        /// Single throws when no row or more than one row has this id. CanLoad rejects rows whose
        /// stored type names no longer resolve to types.
        /// </summary>
        public ITemplate Load(Guid id)
        {
            if (!_engineRegistry.HasEngineFor<ITemplate>())
            {
                throw new TemplatingException("Unable to load template from DB. No DB engine registered.");
            }
            using (var database = new DataScope(RepoSource.Inherit<ITemplate>()))
            {
                // FetchMany loads Parts eagerly inside the scope, so the parts can be read after
                // the scope is disposed.
                var template = database.Repository.Linq<ITemplate>()
                    .FetchMany(t => t.Parts)
                    .Single(t => t.Id == id);
                if (!CanLoad(template))
                {
                    throw new TemplatingException("Unable to load template. Unknown layout or data type.");
                }
                template.UpdateParts();
                return template;
            }
        }

        /// <summary>
        /// Returns the one active match from the database. SingleOrDefault throws if more than one
        /// match is active. With no match, or with no engine, it builds an unsaved active default
        /// instead.
        /// </summary>
        public ITemplate Load(Type layoutType, Type dataType)
        {
            if (layoutType == null)
            {
                throw new ArgumentNullException("layoutType");
            }
            ITemplate template;
            if (_engineRegistry.HasEngineFor<ITemplate>())
            {
                using (var database = new DataScope(RepoSource.Inherit<ITemplate>()))
                {
                    template = MatchedList(layoutType, dataType)
                        .SingleOrDefault(t => t.Active);
                    if (template != null)
                    {
                        template.UpdateParts();
                        return template;
                    }
                }
            }
            template = New(layoutType, dataType);
            template.Active = true;
            // For example, a TemplateLayout.Name of "Invoice" and a TemplateData.Name of "Order"
            // give "Default Invoice for Order". With a null dataType the name stays "Default
            // Invoice".
            template.Name = "Default " + template.TemplateLayout.Name;
            if (dataType != null)
            {
                template.Name = template.Name + " for " + template.TemplateData.Name;
            }
            return template;
        }

        public void Save(ITemplate template)
        {
            if (!_engineRegistry.HasEngineFor<ITemplate>())
            {
                throw new TemplatingException("Unable to save template to DB. No DB engine registered.");
            }
            // The save and the sibling updates in SetActive share this transaction scope.
            // FlushAndComplete runs last, after both steps.
            using (var database = new TransactionDataScope(RepoSource.Inherit<ITemplate>()))
            {
                database.Repository.Save(template);
                if (template.Active)
                {
                    SetActive(template);
                }
                database.FlushAndComplete();
            }
        }

        /// <summary>
        /// Load(id) throws before anything is changed if the id is missing or its types do not
        /// resolve.
        /// </summary>
        public void SetActive(Guid id)
        {
            if (!_engineRegistry.HasEngineFor<ITemplate>())
            {
                throw new TemplatingException("Unable to save template to DB. No DB engine registered.");
            }
            using (var database = new TransactionDataScope(RepoSource.Inherit<ITemplate>()))
            {
                var template = Load(id);
                SetActive(template);
                database.FlushAndComplete();
            }
        }

        /// <summary>
        /// Returns every loadable template ordered by name. AsQueryable wraps the in-memory list,
        /// so any further query operators run in memory rather than in the database.
        /// </summary>
        public IQueryable<ITemplate> List()
        {
            if (!_engineRegistry.HasEngineFor<ITemplate>())
            {
                throw new TemplatingException("Unable to fetch list of templates. No DB engine registered.");
            }
            using (var database = new DataScope(RepoSource.Inherit<ITemplate>()))
            {
                // Materialize to protect against repository disposal later in foreach.
                var list = database.Repository.Linq<ITemplate>()
                    .FetchMany(t => t.Parts)
                    .OrderBy(t => t.Name)
                    .ToList();
                // Drops rows whose layout or data type no longer resolves, so callers never
                // receive a template with a null LayoutType.
                list.RemoveMatching(t => !CanLoad(t));
                list.ForEach(t => t.UpdateParts());
                return list.AsQueryable();
            }
        }

        public IQueryable<ITemplate> List(Type layoutType, Type dataType)
        {
            if (!_engineRegistry.HasEngineFor<ITemplate>())
            {
                throw new TemplatingException("Unable to fetch list of templates. No DB engine registered.");
            }
            if (layoutType == null)
            {
                throw new ArgumentNullException("layoutType");
            }
            using (var database = new DataScope(RepoSource.Inherit<ITemplate>()))
            {
                // Materialize to protect against repository disposal later in foreach.
                var list = MatchedList(layoutType, dataType)
                    .ToList();
                list.RemoveMatching(t => !CanLoad(t));
                list.ForEach(t => t.UpdateParts());
                return list.AsQueryable();
            }
        }

        /// <summary>
        /// Deletes by Id only, so an unsaved template with an empty Id fails in Delete(Guid).
        /// </summary>
        public void Delete(ITemplate template)
        {
            if (template == null)
            {
                throw new ArgumentNullException("template");
            }
            Delete(template.Id);
        }

        public void Delete(Guid id)
        {
            if (!_engineRegistry.HasEngineFor<ITemplate>())
            {
                throw new TemplatingException("Unable to delete template. No DB engine registered.");
            }
            // An empty Guid is treated as never saved, so there is nothing to delete.
            if (id == Guid.Empty)
            {
                throw new TemplatingException("Unable to delete unsaved or transient template.");
            }
            DataRepository.DeleteById<ITemplate>(id);
        }

        /// <summary>
        /// Sets each template sharing the layout and data type to Active only when it equals the
        /// given one, and saves each one. For example, with matches A, B and C and B given, A and C
        /// become inactive and B becomes active.
        /// </summary>
        private static void SetActive(ITemplate template)
        {
            using (var database = new DataScope(RepoSource.Inherit<ITemplate>()))
            {
                var templates = MatchedList(template.LayoutType, template.DataType);
                foreach (var t in templates)
                {
                    t.Active = template.Equals(t);
                    database.Repository.Save(t);
                }
            }
        }

        /// <summary>
        /// Builds a deferred, name-ordered query on the layout type string. A null dataType matches
        /// only rows whose DataTypeString is null, so layout-only templates are never mixed with
        /// data-specific ones.
        /// </summary>
        private static IQueryable<ITemplate> MatchedList(Type layoutType, Type dataType)
        {
            using (var database = new DataScope(RepoSource.Inherit<ITemplate>()))
            {
                // Comparing against SimpleAssemblyQualifiedName means the stored strings must use
                // that same form.
                var list = database.Repository.Linq<ITemplate>()
                    .FetchMany(t => t.Parts)
                    .OrderBy(t => t.Name)
                    .Where(t => t.LayoutTypeString == layoutType.SimpleAssemblyQualifiedName());
                if (dataType != null)
                {
                    list = list
                        .Where(t => t.DataTypeString == dataType.SimpleAssemblyQualifiedName());
                }
                else
                {
                    list = list
                        .Where(t => t.DataTypeString == null);
                }
                return list;
            }
        }

        /// <summary>
        /// The layout type must resolve. A data type string may be absent, but if it is present it
        /// must resolve. For example, a stored data type whose class was removed gives a null
        /// DataType, and the template is rejected.
        /// </summary>
        protected virtual bool CanLoad(ITemplate template)
        {
            return
                template.LayoutType != null &&
                (template.DataTypeString == null || template.DataType != null);
        }
    }
}
