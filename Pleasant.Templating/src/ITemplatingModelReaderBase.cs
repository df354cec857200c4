/*
 * Declares the read-side contract for the two entity types, ITemplate and ITemplateContent, as
 * parallel member sets. Each set has a LINQ query root, a criteria query, list, any and count,
 * single lookups, and a factory for new instances. ITemplatingModelWriterBase extends this
 * interface, so every writer also offers these reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NHibernate;
using MelveTec.Typed;
using Pleasant.DependencyInjection;

namespace Pleasant.Templating
{
	/// <summary>
	/// The reader base interface will provide methods to read the entities, not modify them.
	/// </summary>
	[Injectable(InjectableCardinality.Default)]
	public interface ITemplatingModelReaderBase 
		: IReaderBase
		, System.IDisposable
	{
		IQueryable<ITemplate> Templates { get; }
		ICriteria TemplateCriteriaQuery();

		IReadOnlyList<ITemplate> ListTemplates();
		bool AnyTemplates();
		long CountTemplates();

		ITemplate SingleTemplate();
		/// <summary>
		/// In the DataRepository adapter, this overload returns a new instance when no entity
		/// matches. SingleOrDefaultTemplate returns the lookup result as it is.
		/// </summary>
		ITemplate SingleTemplate(Guid id);
		ITemplate SingleOrDefaultTemplate(Guid id);
		ITemplate NewTemplate();
		
		IQueryable<ITemplateContent> TemplateContents { get; }
		ICriteria TemplateContentCriteriaQuery();

		IReadOnlyList<ITemplateContent> ListTemplateContents();
		bool AnyTemplateContents();
		long CountTemplateContents();

		ITemplateContent SingleTemplateContent();
		ITemplateContent SingleTemplateContent(Guid id);
		ITemplateContent SingleOrDefaultTemplateContent(Guid id);
		ITemplateContent NewTemplateContent();
		
	}
}
