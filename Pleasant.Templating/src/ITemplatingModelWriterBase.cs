using System;
using MelveTec.Typed;
using Pleasant.DependencyInjection;

namespace Pleasant.Templating 
{
	/// <summary>
	/// The writer base will provide methods to insert, update, delete the entities.
	/// </summary>
	[Injectable(InjectableCardinality.Default)]
	public interface ITemplatingModelWriterBase 
        : IWriterBase
		, ITemplatingModelReaderBase
		, System.IDisposable
	{
		/// <summary>
		/// These operations take effect on the next flush or commit, not at once.
		/// </summary>
		void Create(ITemplate entity);
		void Update(ITemplate entity);
		void Delete(ITemplate entity);
		/// <summary>
		/// Deletes by id; the adapter loads the entity first.
		/// </summary>
		void DeleteTemplateById(Guid id);

		void Create(ITemplateContent entity);
		void Update(ITemplateContent entity);
		void Delete(ITemplateContent entity);
		void DeleteTemplateContentById(Guid id);
	}
}
