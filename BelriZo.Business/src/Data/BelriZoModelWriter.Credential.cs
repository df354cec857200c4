/*
 * Adds the Credential members to BelriZoModelWriter. Every member forwards in one call to a
 * generic helper of the class, passing ICredential as the entity type, and holds no state between
 * calls. The reader side spans LINQ and criteria queries, list, any, count, single and proxy
 * reads, plus NHibernate.Envers revision history keyed by Int64 numbers. The writer side spans
 * create, update, save, merge, delete and table locks. Callers through the Base interfaces get
 * only the plain reads and the create, update and delete forms.
 */
using Castle.Components.DictionaryAdapter;
using MelveTec;
using BeltaTor.Model;
using Pleasant.Licensing;
using Pleasant.Processing.Database;
using Pleasant.Templating;
using Pleasant.VirtualFileSystem;
using System;
using System.Collections.Generic;
using System.Linq;
using NHibernate;
using NHibernate.Criterion;
using NHibernate.Envers.Query;

namespace BelriZo.Business.Data
{
    internal partial class BelriZoModelWriter : IBelriZoModelWriter
    {
        System.Linq.IQueryable<ICredential> IBelriZoModelReaderBase.Credentials
        {
            // Every read of this property calls Linq<ICredential>() and hands back a deferred
            // IQueryable.
            get { return Linq<ICredential>(); }
        }
        ICriteria IBelriZoModelReaderBase.CredentialCriteriaQuery()
        {
            // The caller receives an unexecuted ICriteria and runs it with List or UniqueResult
            // after adding restrictions.
            return Criteria<ICredential>();
        }
        IReadOnlyList<ICredential> IBelriZoModelReaderBase.ListCredentials()
        {
            return List<ICredential>();
        }
        bool IBelriZoModelReaderBase.AnyCredentials()
        {
            return Any<ICredential>();
        }
        Int64 IBelriZoModelReaderBase.CountCredentials()
        {
            return Count<ICredential>();
        }
        ICredential IBelriZoModelReaderBase.SingleCredential()
        {
            return Single<ICredential>();
        }
        ICredential IBelriZoModelReaderBase.SingleCredential(Guid id)
        {
            // Differs from the parameterless SingleCredential above only in passing the id through
            // to Single<ICredential>.
            return Single<ICredential>(id);
        }
        ICredential IBelriZoModelReaderBase.SingleOrDefaultCredential(Guid id)
        {
            return SingleOrDefault<ICredential>(id);
        }
        ICredential IBelriZoModelReaderBase.NewCredential()
        {
            return New<ICredential>();
        }
        ICredential IBelriZoModelReader.CredentialProxy(Guid id)
        {
            return GetProxy<ICredential>(id);
        }
        IEnumerable<Int64> IBelriZoModelReader.GetCredentialRevisions(Guid id)
        {
            // Revision numbers come back as IEnumerable<Int64>, ready to pair with the same id in
            // SingleCredentialAtRevision.
            return GetRevisions<ICredential>(id);
        }
        ICredential IBelriZoModelReader.SingleCredentialAtRevision(Guid id, Int64 revision)
        {
            return SingleAtRevision<ICredential>(id, revision);
        }
        IAuditQuery IBelriZoModelReader.QueryRevisionsOfCredentials(bool entitiesOnly, bool includeDeleted)
        {
            // The two bool flags are forwarded by position, in the order given.
            return QueryRevisionsOfType<ICredential>(entitiesOnly, includeDeleted);
        }
        IAuditQuery IBelriZoModelReader.QueryCredentialsAtRevision(Int64 revision, bool includeUnchanged)
        {
            return QueryTypeAtRevision<ICredential>(revision, includeUnchanged);
        }
        void IBelriZoModelWriterBase.Create(ICredential entity)
        {
            Create(entity);
        }
        void IBelriZoModelWriterBase.Update(ICredential entity)
        {
            Update(entity);
        }
        void IBelriZoModelWriterBase.Delete(ICredential entity)
        {
            Delete(entity);
        }
        void IBelriZoModelWriterBase.DeleteCredentialById(Guid id)
        {
            // Written with an explicit ICredential because the Guid carries no type for inference.
            DeleteById<ICredential>(id);
        }
        void IBelriZoModelWriter.Create(ICredential entity, Guid id)
        {
            // The same-named call cannot loop back here: explicit implementations are not found by
            // simple name, so Create binds to the class's own overload.
            Create(entity, id);
        }
        void IBelriZoModelWriter.CreateAndFlush(ICredential entity)
        {
            CreateAndFlush(entity);
        }
        void IBelriZoModelWriter.CreateAndFlush(ICredential entity, Guid id)
        {
            CreateAndFlush(entity, id);
        }
        void IBelriZoModelWriter.UpdateAndFlush(ICredential entity)
        {
            UpdateAndFlush(entity);
        }
        void IBelriZoModelWriter.Save(ICredential entity)
        {
            Save(entity);
        }
        void IBelriZoModelWriter.SaveAndFlush(ICredential entity)
        {
            SaveAndFlush(entity);
        }
        ICredential IBelriZoModelWriter.Merge(ICredential entity)
        {
            return Merge(entity);
        }
        ICredential IBelriZoModelWriter.MergeAndFlush(ICredential entity)
        {
            // Returns MergeAndFlush's result rather than the argument.
            return MergeAndFlush(entity);
        }
        void IBelriZoModelWriter.DeleteAndFlush(ICredential entity)
        {
            DeleteAndFlush(entity);
        }
        void IBelriZoModelWriter.DeleteCredentialByIdAndFlush(Guid id)
        {
            DeleteByIdAndFlush<ICredential>(id);
        }
        void IBelriZoModelWriter.LockCredentialTable()
        {
            Lock<ICredential>();
        }
        void IBelriZoModelWriter.LockCredentialTable(TableLockLevel lockLevel)
        {
            // Forwards lockLevel unchanged.
            Lock<ICredential>(lockLevel);
        }
    }
}
