/*
 * Declares the full writer contract. It joins IWriter, the base write operations and the complete
 * reader, so one writer can both read and modify. For each of the two entity types it adds
 * create-with-id, flushing variants of create, update, save, merge and delete, and table locks.
 * The AndFlush members pair an operation with a flush; the DataRepository adapter calls the
 * repository's flushing methods, or Flush after Delete.
 */
using System;
using NHibernate;
using MelveTec;
using MelveTec.Typed;
using Pleasant.DependencyInjection;

namespace Pleasant.Templating
{
	/// <summary>
	/// The writer interface will provide methods to insert, update, delete and read the entities.
	/// </summary>
	[Injectable(InjectableCardinality.Default)]
	public interface ITemplatingModelWriter 
        : IWriter
        , ITemplatingModelWriterBase
        , System.IDisposable
        , ITemplatingModelReader
	{ 
		void Create(ITemplate entity, Guid id);
		void CreateAndFlush(ITemplate entity);
		void CreateAndFlush(ITemplate entity, Guid id);
		void UpdateAndFlush(ITemplate entity);
		void Save(ITemplate entity);
		void SaveAndFlush(ITemplate entity);
		ITemplate Merge(ITemplate entity);
		ITemplate MergeAndFlush(ITemplate entity);
		void DeleteAndFlush(ITemplate entity);
		void DeleteTemplateByIdAndFlush(Guid id);

		/// <summary>
		/// Table locks come in a parameterless form and a form taking a TableLockLevel; the adapter
		/// maps the parameterless one to Write.
		/// </summary>
		void LockTemplateTable();
		void LockTemplateTable(TableLockLevel lockLevel);

		void Create(ITemplateContent entity, Guid id);
		void CreateAndFlush(ITemplateContent entity);
		void CreateAndFlush(ITemplateContent entity, Guid id);
		void UpdateAndFlush(ITemplateContent entity);
		void Save(ITemplateContent entity);
		void SaveAndFlush(ITemplateContent entity);
		ITemplateContent Merge(ITemplateContent entity);
		ITemplateContent MergeAndFlush(ITemplateContent entity);
		void DeleteAndFlush(ITemplateContent entity);
		void DeleteTemplateContentByIdAndFlush(Guid id);

		void LockTemplateContentTable();
		void LockTemplateContentTable(TableLockLevel lockLevel);
	}
}
