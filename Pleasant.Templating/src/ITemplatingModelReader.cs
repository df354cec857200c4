using System;
using NHibernate;
using MelveTec.Typed;
using Pleasant.DependencyInjection;

namespace Pleasant.Templating
{
	/// <summary>
	/// The reader interface will provide methods to read the entities, not modify them.
	/// </summary>
	[Injectable(InjectableCardinality.Default)]
	public interface ITemplatingModelReader 
		: IReader
		, System.IDisposable
		, ITemplatingModelReaderBase
	{
		/// <summary>
		/// Returns a proxy for the id that the repository's GetProxy supplies, rather than a loaded
		/// template.
		/// </summary>
		ITemplate TemplateProxy(Guid id);
		ITemplateContent TemplateContentProxy(Guid id);
	}
}
