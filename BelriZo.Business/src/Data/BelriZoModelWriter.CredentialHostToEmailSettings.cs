 #pragma warning disable 1591 // Ignore "Missing XML Comment" warning

namespace BelriZo.Business.Data
{
    using System;
    using MelveTec.Typed;
    using System.Linq;

    internal sealed partial class BelriZoModelWriter : TypedWriter, IBelriZoModelWriter
    {
        /// <summary>
        /// Each entity type gets the same group of explicit implementations, repeated in the same
        /// order: query entry points, reads, proxy and audit history, writes, then table locks.
        /// When adding a member to IBelriZoModelReaderBase, IBelriZoModelReader,
        /// IBelriZoModelWriterBase or IBelriZoModelWriter, add it for every type in this class.
        /// Otherwise the class no longer satisfies those interfaces.
        /// </summary>
        NHibernate.ICriteria BelriZo.Business.Data.IBelriZoModelReaderBase.CredentialHostCriteriaQuery()
        {
            // An NHibernate ICriteria only describes a query. Nothing is fetched until the caller
            // runs it, for example with List or UniqueResult, so restrictions and ordering can be
            // added first. The entity is named by its interface ICredentialHost rather than by a
            // concrete class.
            return this.Criteria<ICredentialHost>();
        }

        /// <summary>
        /// No criteria or filter is passed, so the base List&lt;T&gt; alone decides which
        /// ICredentialHost rows appear and in what order. The IReadOnlyList return type gives
        /// callers indexing and Count, but no Add or Remove through this interface.
        /// </summary>
        System.Collections.Generic.IReadOnlyList<global::BelriZo.Business.Data.ICredentialHost> BelriZo.Business.Data.IBelriZoModelReaderBase.ListCredentialHosts()
        {
            return this.List<ICredentialHost>();
        }

        /// <summary>
        /// Answers an existence question through the base Any&lt;T&gt; instead of calling
        /// CountCredentialHosts and comparing the result with zero.
        /// </summary>
        bool BelriZo.Business.Data.IBelriZoModelReaderBase.AnyCredentialHosts()
        {
            return this.Any<ICredentialHost>();
        }

        /// <summary>
        /// The count is a long, so totals above int.MaxValue (2,147,483,647) come back without
        /// overflow. Callers that narrow it to int must check the range first.
        /// </summary>
        long BelriZo.Business.Data.IBelriZoModelReaderBase.CountCredentialHosts()
        {
            return this.Count<ICredentialHost>();
        }

        /// <summary>
        /// This overload takes no id. Which host it yields, and what happens when the table holds
        /// zero or several rows, is settled entirely by the parameterless Single&lt;T&gt;() in the
        /// base.
        /// </summary>
        ICredentialHost BelriZo.Business.Data.IBelriZoModelReaderBase.SingleCredentialHost()
        {
            return this.Single<ICredentialHost>();
        }

        /// <summary>
        /// Forwards the id without checking it. The behaviour for an id with no matching row comes
        /// from Single&lt;T&gt;(Guid). The only difference from SingleOrDefaultCredentialHost below
        /// is which base method receives the id.
        /// </summary>
        ICredentialHost BelriZo.Business.Data.IBelriZoModelReaderBase.SingleCredentialHost(Guid id)
        {
            return this.Single<ICredentialHost>(id);
        }

        ICredentialHost BelriZo.Business.Data.IBelriZoModelReaderBase.SingleOrDefaultCredentialHost(Guid id)
        {
            return this.SingleOrDefault<ICredentialHost>(id);
        }

        /// <summary>
        /// Hands out a new entity typed as ICredentialHost, so callers never name the implementing
        /// class. New&lt;T&gt;() decides whether the object is already attached to a session or
        /// still needs Create, Save or Merge.
        /// </summary>
        ICredentialHost BelriZo.Business.Data.IBelriZoModelReaderBase.NewCredentialHost()
        {
            return New<ICredentialHost>();
        }

        /// <summary>
        /// Belongs to IBelriZoModelReader, as do the revision members after it, while the reads
        /// above belong to IBelriZoModelReaderBase. The id goes to GetProxy&lt;T&gt; unchanged, and
        /// any check against stored rows is left to that method.
        /// </summary>
        ICredentialHost BelriZo.Business.Data.IBelriZoModelReader.CredentialHostProxy(Guid id)
        {
           return this.GetProxy<ICredentialHost>(id);
        }

        /// <summary>
        /// Revision numbers come back as long, the type that SingleCredentialHostAtRevision and
        /// QueryCredentialHostsAtRevision accept. Each value in this sequence can therefore be
        /// passed straight to them for the same id.
        /// </summary>
        System.Collections.Generic.IEnumerable<long> BelriZo.Business.Data.IBelriZoModelReader.GetCredentialHostRevisions(Guid id)
        {
            return this.GetRevisions<ICredentialHost>(id);
        }

        /// <summary>
        /// Traced: if GetCredentialHostRevisions(id) yields 3 and 7, calling this with (id, 7)
        /// sends exactly that pair to SingleAtRevision&lt;ICredentialHost&gt;, which decides what
        /// is returned for revision 7.
        /// </summary>
        ICredentialHost BelriZo.Business.Data.IBelriZoModelReader.SingleCredentialHostAtRevision(Guid id, long revision)
        {
            return this.SingleAtRevision<ICredentialHost>(id, revision);
        }

        /// <summary>
        /// Returns an NHibernate.Envers IAuditQuery that the caller can refine and then execute.
        /// Both flags are bool and are passed by position, entitiesOnly then includeDeleted.
        /// Swapping them here or at a call site still compiles but changes the query.
        /// </summary>
        NHibernate.Envers.Query.IAuditQuery BelriZo.Business.Data.IBelriZoModelReader.QueryRevisionsOfCredentialHosts(bool entitiesOnly, bool includeDeleted)
        {
            return this.QueryRevisionsOfType<ICredentialHost>(entitiesOnly, includeDeleted);
        }

        /// <summary>
        /// The revision number and includeUnchanged reach QueryTypeAtRevision&lt;T&gt; unchanged. A
        /// number taken from GetCredentialHostRevisions fits the revision parameter directly, with
        /// no conversion.
        /// </summary>
        NHibernate.Envers.Query.IAuditQuery BelriZo.Business.Data.IBelriZoModelReader.QueryCredentialHostsAtRevision(long revision, bool includeUnchanged)
        {
            return this.QueryTypeAtRevision<ICredentialHost>(revision, includeUnchanged);
        }

        /// <summary>
        /// The unqualified Create binds to a Create on the class or its base, never to this method.
        /// Explicit interface implementations are invisible to ordinary member lookup, so the call
        /// cannot recurse. The same holds for every forwarding call below, with or without "this.".
        /// </summary>
        void BelriZo.Business.Data.IBelriZoModelWriterBase.Create(ICredentialHost entity)
        {
              Create(entity);
        }

        /// <summary>
        /// The entity is forwarded as given, null included, because nothing here checks it. Delete
        /// below follows the same pattern, and only the base Update decides what an unsaved or
        /// detached entity means.
        /// </summary>
        void BelriZo.Business.Data.IBelriZoModelWriterBase.Update(ICredentialHost entity)
        {
              Update(entity);
        }

        void BelriZo.Business.Data.IBelriZoModelWriterBase.Delete(ICredentialHost entity)
        {
              Delete(entity);
        }

        /// <summary>
        /// A bare Guid carries no type, so the type argument alone selects ICredentialHost as the
        /// entity type. Copying this member for another type without changing it would delete by
        /// that id from the wrong entity.
        /// </summary>
        void BelriZo.Business.Data.IBelriZoModelWriterBase.DeleteCredentialHostById(Guid id)
        {
              DeleteById<ICredentialHost>(id);
        }

        /// <summary>
        /// Lets the caller choose the new entity's id. The single-argument Create from
        /// IBelriZoModelWriterBase passes no id and leaves it to the base.
        /// </summary>
        void BelriZo.Business.Data.IBelriZoModelWriter.Create(ICredentialHost entity, Guid id)
        {
              this.Create(entity, id);
        }

        /// <summary>
        /// Each AndFlush member mirrors a plain member (Create, Create with id, Update, Save,
        /// Merge, Delete, DeleteById) and forwards to the base method with the matching AndFlush
        /// name. Whether a write flushes is therefore decided by which interface member the caller
        /// picks, not by a setting.
        /// </summary>
        void BelriZo.Business.Data.IBelriZoModelWriter.CreateAndFlush(ICredentialHost entity)
        {
              this.CreateAndFlush(entity);
        }

        void BelriZo.Business.Data.IBelriZoModelWriter.CreateAndFlush(ICredentialHost entity, Guid id)
        {
              this.CreateAndFlush(entity, id);
        }

        void BelriZo.Business.Data.IBelriZoModelWriter.UpdateAndFlush(ICredentialHost entity)
        {
              this.UpdateAndFlush(entity);
        }

        /// <summary>
        /// How Save differs from Create and Update is settled by the base Save, because this member
        /// only forwards the entity.
        /// </summary>
        void BelriZo.Business.Data.IBelriZoModelWriter.Save(ICredentialHost entity)
        {
              Save(entity);
        }

        /// <summary>
        /// The type argument is written out, which pins the generic SaveAndFlush to
        /// ICredentialHost. CreateAndFlush above leaves the choice to overload resolution and, if
        /// generic, to inference from the parameter's declared type, which is also ICredentialHost.
        /// </summary>
        void BelriZo.Business.Data.IBelriZoModelWriter.SaveAndFlush(ICredentialHost entity)
        {
              this.SaveAndFlush<ICredentialHost>(entity);
        }

        /// <summary>
        /// Merge and MergeAndFlush are the only writer members for this type that return a value.
        /// The object from the base call is handed back untouched, so callers get whatever instance
        /// the base returns; this code never compares it with the argument.
        /// </summary>
        ICredentialHost BelriZo.Business.Data.IBelriZoModelWriter.Merge(ICredentialHost entity)
        {
                return Merge<ICredentialHost>(entity);
        }

        ICredentialHost BelriZo.Business.Data.IBelriZoModelWriter.MergeAndFlush(ICredentialHost entity)
        {
                return this.MergeAndFlush<ICredentialHost>(entity);
        }

        void BelriZo.Business.Data.IBelriZoModelWriter.DeleteAndFlush(ICredentialHost entity)
        {
              DeleteAndFlush(entity);
        }

        void BelriZo.Business.Data.IBelriZoModelWriter.DeleteCredentialHostByIdAndFlush(Guid id)
        {
              DeleteByIdAndFlush<ICredentialHost>(id);
        }

        /// <summary>
        /// Same as calling LockCredentialHostTable(TableLockLevel.Normal). The default level is
        /// written out in this overload rather than shared, so changing it affects only
        /// ICredentialHost.
        /// </summary>
        void BelriZo.Business.Data.IBelriZoModelWriter.LockCredentialHostTable()
        {
            Lock<ICredentialHost>(MelveTec.TableLockLevel.Normal);
        }

        /// <summary>
        /// Any TableLockLevel the caller passes reaches the same Lock&lt;T&gt; as the parameterless
        /// overload, without validation, with ICredentialHost as the type argument.
        /// </summary>
        void BelriZo.Business.Data.IBelriZoModelWriter.LockCredentialHostTable(MelveTec.TableLockLevel lockLevel)
        {
            Lock<ICredentialHost>(lockLevel);
        }

        /// <summary>
        /// The expression-bodied getter runs Linq&lt;T&gt;() on every read, so two reads of
        /// CredentialObjects make two separate calls; keep the IQueryable in a local to compose one
        /// query. IQueryable comes from the System.Linq import. The global:: prefix makes the type
        /// name resolve from the root namespace.
        /// </summary>
        IQueryable<global::BelriZo.Business.Data.ICredentialObject> BelriZo.Business.Data.IBelriZoModelReaderBase.CredentialObjects => Linq<global::BelriZo.Business.Data.ICredentialObject>();

        NHibernate.ICriteria BelriZo.Business.Data.IBelriZoModelReaderBase.CredentialObjectCriteriaQuery()
        {
            return this.Criteria<ICredentialObject>();
        }

        System.Collections.Generic.IReadOnlyList<global::BelriZo.Business.Data.ICredentialObject> BelriZo.Business.Data.IBelriZoModelReaderBase.ListCredentialObjects()
        {
            return this.List<ICredentialObject>();
        }

        bool BelriZo.Business.Data.IBelriZoModelReaderBase.AnyCredentialObjects()
        {
            return this.Any<ICredentialObject>();
        }

        long BelriZo.Business.Data.IBelriZoModelReaderBase.CountCredentialObjects()
        {
            return this.Count<ICredentialObject>();
        }

        /// <summary>
        /// This parameterless Single and the id overload below share a name but reach different
        /// base methods, Single&lt;T&gt;() and Single&lt;T&gt;(Guid). Overload resolution picks
        /// between them by argument count.
        /// </summary>
        ICredentialObject BelriZo.Business.Data.IBelriZoModelReaderBase.SingleCredentialObject()
        {
            return this.Single<ICredentialObject>();
        }

        ICredentialObject BelriZo.Business.Data.IBelriZoModelReaderBase.SingleCredentialObject(Guid id)
        {
            return this.Single<ICredentialObject>(id);
        }

        ICredentialObject BelriZo.Business.Data.IBelriZoModelReaderBase.SingleOrDefaultCredentialObject(Guid id)
        {
            return this.SingleOrDefault<ICredentialObject>(id);
        }

        ICredentialObject BelriZo.Business.Data.IBelriZoModelReaderBase.NewCredentialObject()
        {
            return New<ICredentialObject>();
        }

        ICredentialObject BelriZo.Business.Data.IBelriZoModelReader.CredentialObjectProxy(Guid id)
        {
           return this.GetProxy<ICredentialObject>(id);
        }

        /// <summary>
        /// Each element is a revision number that can be handed to SingleCredentialObjectAtRevision
        /// together with the same id.
        /// </summary>
        System.Collections.Generic.IEnumerable<long> BelriZo.Business.Data.IBelriZoModelReader.GetCredentialObjectRevisions(Guid id)
        {
            return this.GetRevisions<ICredentialObject>(id);
        }

        /// <summary>
        /// Arguments keep the order id, revision, matching the order they have on the interface
        /// member.
        /// </summary>
        ICredentialObject BelriZo.Business.Data.IBelriZoModelReader.SingleCredentialObjectAtRevision(Guid id, long revision)
        {
            return this.SingleAtRevision<ICredentialObject>(id, revision);
        }

        NHibernate.Envers.Query.IAuditQuery BelriZo.Business.Data.IBelriZoModelReader.QueryRevisionsOfCredentialObjects(bool entitiesOnly, bool includeDeleted)
        {
            return this.QueryRevisionsOfType<ICredentialObject>(entitiesOnly, includeDeleted);
        }

        NHibernate.Envers.Query.IAuditQuery BelriZo.Business.Data.IBelriZoModelReader.QueryCredentialObjectsAtRevision(long revision, bool includeUnchanged)
        {
            return this.QueryTypeAtRevision<ICredentialObject>(revision, includeUnchanged);
        }

        void BelriZo.Business.Data.IBelriZoModelWriterBase.Create(ICredentialObject entity)
        {
              Create(entity);
        }

        void BelriZo.Business.Data.IBelriZoModelWriterBase.Update(ICredentialObject entity)
        {
              Update(entity);
        }

        void BelriZo.Business.Data.IBelriZoModelWriterBase.Delete(ICredentialObject entity)
        {
              Delete(entity);
        }

        /// <summary>
        /// Deleting by id needs no loaded ICredentialObject. The type argument supplies the entity
        /// type that the Guid alone cannot.
        /// </summary>
        void BelriZo.Business.Data.IBelriZoModelWriterBase.DeleteCredentialObjectById(Guid id)
        {
              DeleteById<ICredentialObject>(id);
        }

        void BelriZo.Business.Data.IBelriZoModelWriter.Create(ICredentialObject entity, Guid id)
        {
              this.Create(entity, id);
        }

        void BelriZo.Business.Data.IBelriZoModelWriter.CreateAndFlush(ICredentialObject entity)
        {
              this.CreateAndFlush(entity);
        }

        void BelriZo.Business.Data.IBelriZoModelWriter.CreateAndFlush(ICredentialObject entity, Guid id)
        {
              // Combines the caller-chosen id of Create(entity, id) with the flushing of
              // CreateAndFlush. Both two-argument overloads are members of IBelriZoModelWriter.
              this.CreateAndFlush(entity, id);
        }

        void BelriZo.Business.Data.IBelriZoModelWriter.UpdateAndFlush(ICredentialObject entity)
        {
              this.UpdateAndFlush(entity);
        }

        void BelriZo.Business.Data.IBelriZoModelWriter.Save(ICredentialObject entity)
        {
              Save(entity);
        }

        void BelriZo.Business.Data.IBelriZoModelWriter.SaveAndFlush(ICredentialObject entity)
        {
              this.SaveAndFlush<ICredentialObject>(entity);
        }

        ICredentialObject BelriZo.Business.Data.IBelriZoModelWriter.Merge(ICredentialObject entity)
        {
                return Merge<ICredentialObject>(entity);
        }

        ICredentialObject BelriZo.Business.Data.IBelriZoModelWriter.MergeAndFlush(ICredentialObject entity)
        {
                // The explicit type argument lets the base result be returned as ICredentialObject
                // without a cast, exactly as Merge does above.
                return this.MergeAndFlush<ICredentialObject>(entity);
        }

        void BelriZo.Business.Data.IBelriZoModelWriter.DeleteAndFlush(ICredentialObject entity)
        {
              DeleteAndFlush(entity);
        }

        void BelriZo.Business.Data.IBelriZoModelWriter.DeleteCredentialObjectByIdAndFlush(Guid id)
        {
              DeleteByIdAndFlush<ICredentialObject>(id);
        }

        void BelriZo.Business.Data.IBelriZoModelWriter.LockCredentialObjectTable()
        {
            // Normal is the level used when the caller names none. Pass a TableLockLevel to the
            // overload below for any other level.
            Lock<ICredentialObject>(MelveTec.TableLockLevel.Normal);
        }

        void BelriZo.Business.Data.IBelriZoModelWriter.LockCredentialObjectTable(MelveTec.TableLockLevel lockLevel)
        {
            Lock<ICredentialObject>(lockLevel);
        }

        /// <summary>
        /// ICredentialObjectVisibility is pluralised as CredentialObjectVisibilities here and in
        /// the List, Any, Count and query-revision members, while single-entity members keep
        /// CredentialObjectVisibility. The getter runs Linq&lt;T&gt;() anew on each read.
        /// </summary>
        IQueryable<global::BelriZo.Business.Data.ICredentialObjectVisibility> BelriZo.Business.Data.IBelriZoModelReaderBase.CredentialObjectVisibilities => Linq<global::BelriZo.Business.Data.ICredentialObjectVisibility>();

        NHibernate.ICriteria BelriZo.Business.Data.IBelriZoModelReaderBase.CredentialObjectVisibilityCriteriaQuery()
        {
            return this.Criteria<ICredentialObjectVisibility>();
        }

        System.Collections.Generic.IReadOnlyList<global::BelriZo.Business.Data.ICredentialObjectVisibility> BelriZo.Business.Data.IBelriZoModelReaderBase.ListCredentialObjectVisibilities()
        {
            return this.List<ICredentialObjectVisibility>();
        }

        bool BelriZo.Business.Data.IBelriZoModelReaderBase.AnyCredentialObjectVisibilities()
        {
            return this.Any<ICredentialObjectVisibility>();
        }

        long BelriZo.Business.Data.IBelriZoModelReaderBase.CountCredentialObjectVisibilities()
        {
            return this.Count<ICredentialObjectVisibility>();
        }

        ICredentialObjectVisibility BelriZo.Business.Data.IBelriZoModelReaderBase.SingleCredentialObjectVisibility()
        {
            return this.Single<ICredentialObjectVisibility>();
        }

        ICredentialObjectVisibility BelriZo.Business.Data.IBelriZoModelReaderBase.SingleCredentialObjectVisibility(Guid id)
        {
            return this.Single<ICredentialObjectVisibility>(id);
        }

        /// <summary>
        /// Handles the id the same way as SingleCredentialObjectVisibility(Guid) above. The two
        /// differ only in routing to SingleOrDefault&lt;T&gt; rather than Single&lt;T&gt;, so
        /// callers choose the missing-row behaviour by the member they call.
        /// </summary>
        ICredentialObjectVisibility BelriZo.Business.Data.IBelriZoModelReaderBase.SingleOrDefaultCredentialObjectVisibility(Guid id)
        {
            return this.SingleOrDefault<ICredentialObjectVisibility>(id);
        }

        ICredentialObjectVisibility BelriZo.Business.Data.IBelriZoModelReaderBase.NewCredentialObjectVisibility()
        {
            return New<ICredentialObjectVisibility>();
        }

        ICredentialObjectVisibility BelriZo.Business.Data.IBelriZoModelReader.CredentialObjectVisibilityProxy(Guid id)
        {
           return this.GetProxy<ICredentialObjectVisibility>(id);
        }

        System.Collections.Generic.IEnumerable<long> BelriZo.Business.Data.IBelriZoModelReader.GetCredentialObjectVisibilityRevisions(Guid id)
        {
            return this.GetRevisions<ICredentialObjectVisibility>(id);
        }

        /// <summary>
        /// Nothing here checks that the revision number is one
        /// GetCredentialObjectVisibilityRevisions listed for this id. Both values go to
        /// SingleAtRevision&lt;T&gt; as given.
        /// </summary>
        ICredentialObjectVisibility BelriZo.Business.Data.IBelriZoModelReader.SingleCredentialObjectVisibilityAtRevision(Guid id, long revision)
        {
            return this.SingleAtRevision<ICredentialObjectVisibility>(id, revision);
        }

        NHibernate.Envers.Query.IAuditQuery BelriZo.Business.Data.IBelriZoModelReader.QueryRevisionsOfCredentialObjectVisibilities(bool entitiesOnly, bool includeDeleted)
        {
            return this.QueryRevisionsOfType<ICredentialObjectVisibility>(entitiesOnly, includeDeleted);
        }

        NHibernate.Envers.Query.IAuditQuery BelriZo.Business.Data.IBelriZoModelReader.QueryCredentialObjectVisibilitiesAtRevision(long revision, bool includeUnchanged)
        {
            return this.QueryTypeAtRevision<ICredentialObjectVisibility>(revision, includeUnchanged);
        }

        void BelriZo.Business.Data.IBelriZoModelWriterBase.Create(ICredentialObjectVisibility entity)
        {
              Create(entity);
        }

        void BelriZo.Business.Data.IBelriZoModelWriterBase.Update(ICredentialObjectVisibility entity)
        {
              Update(entity);
        }

        void BelriZo.Business.Data.IBelriZoModelWriterBase.Delete(ICredentialObjectVisibility entity)
        {
              Delete(entity);
        }

        void BelriZo.Business.Data.IBelriZoModelWriterBase.DeleteCredentialObjectVisibilityById(Guid id)
        {
              DeleteById<ICredentialObjectVisibility>(id);
        }

        void BelriZo.Business.Data.IBelriZoModelWriter.Create(ICredentialObjectVisibility entity, Guid id)
        {
              // The caller's id is forwarded alongside the entity. Two calls with the same id
              // reach the base unchanged, and only the base Create decides the outcome.
              this.Create(entity, id);
        }

        void BelriZo.Business.Data.IBelriZoModelWriter.CreateAndFlush(ICredentialObjectVisibility entity)
        {
              this.CreateAndFlush(entity);
        }

        void BelriZo.Business.Data.IBelriZoModelWriter.CreateAndFlush(ICredentialObjectVisibility entity, Guid id)
        {
              this.CreateAndFlush(entity, id);
        }

        void BelriZo.Business.Data.IBelriZoModelWriter.UpdateAndFlush(ICredentialObjectVisibility entity)
        {
              this.UpdateAndFlush(entity);
        }

        void BelriZo.Business.Data.IBelriZoModelWriter.Save(ICredentialObjectVisibility entity)
        {
              Save(entity);
        }

        void BelriZo.Business.Data.IBelriZoModelWriter.SaveAndFlush(ICredentialObjectVisibility entity)
        {
              // In this class SaveAndFlush, Merge and MergeAndFlush always write the type argument
              // out, while Create, Update, Delete and their flushing forms rely on the argument's
              // type.
              this.SaveAndFlush<ICredentialObjectVisibility>(entity);
        }

        ICredentialObjectVisibility BelriZo.Business.Data.IBelriZoModelWriter.Merge(ICredentialObjectVisibility entity)
        {
                return Merge<ICredentialObjectVisibility>(entity);
        }

        ICredentialObjectVisibility BelriZo.Business.Data.IBelriZoModelWriter.MergeAndFlush(ICredentialObjectVisibility entity)
        {
                return this.MergeAndFlush<ICredentialObjectVisibility>(entity);
        }

        void BelriZo.Business.Data.IBelriZoModelWriter.DeleteAndFlush(ICredentialObjectVisibility entity)
        {
              DeleteAndFlush(entity);
        }

        void BelriZo.Business.Data.IBelriZoModelWriter.DeleteCredentialObjectVisibilityByIdAndFlush(Guid id)
        {
              DeleteByIdAndFlush<ICredentialObjectVisibility>(id);
        }

        void BelriZo.Business.Data.IBelriZoModelWriter.LockCredentialObjectVisibilityTable()
        {
            // Passes ICredentialObjectVisibility as the type argument, so this member and
            // LockCredentialObjectTable reach Lock<T> with different types at the same Normal
            // level.
            Lock<ICredentialObjectVisibility>(MelveTec.TableLockLevel.Normal);
        }

        void BelriZo.Business.Data.IBelriZoModelWriter.LockCredentialObjectVisibilityTable(MelveTec.TableLockLevel lockLevel)
        {
            Lock<ICredentialObjectVisibility>(lockLevel);
        }

        /// <summary>
        /// ICredObjAction keeps its abbreviated stem throughout, as in CredObjActions,
        /// ListCredObjActions and LockCredObjActionTable. When changing this group, search for
        /// CredObjAction rather than the longer CredentialObject forms.
        /// </summary>
        IQueryable<global::BelriZo.Business.Data.ICredObjAction> BelriZo.Business.Data.IBelriZoModelReaderBase.CredObjActions => Linq<global::BelriZo.Business.Data.ICredObjAction>();

        NHibernate.ICriteria BelriZo.Business.Data.IBelriZoModelReaderBase.CredObjActionCriteriaQuery()
        {
            return this.Criteria<ICredObjAction>();
        }

        System.Collections.Generic.IReadOnlyList<global::BelriZo.Business.Data.ICredObjAction> BelriZo.Business.Data.IBelriZoModelReaderBase.ListCredObjActions()
        {
            return this.List<ICredObjAction>();
        }

        bool BelriZo.Business.Data.IBelriZoModelReaderBase.AnyCredObjActions()
        {
            return this.Any<ICredObjAction>();
        }

        long BelriZo.Business.Data.IBelriZoModelReaderBase.CountCredObjActions()
        {
            return this.Count<ICredObjAction>();
        }

        ICredObjAction BelriZo.Business.Data.IBelriZoModelReaderBase.SingleCredObjAction()
        {
            return this.Single<ICredObjAction>();
        }

        ICredObjAction BelriZo.Business.Data.IBelriZoModelReaderBase.SingleCredObjAction(Guid id)
        {
            return this.Single<ICredObjAction>(id);
        }

        ICredObjAction BelriZo.Business.Data.IBelriZoModelReaderBase.SingleOrDefaultCredObjAction(Guid id)
        {
            return this.SingleOrDefault<ICredObjAction>(id);
        }

        ICredObjAction BelriZo.Business.Data.IBelriZoModelReaderBase.NewCredObjAction()
        {
            return New<ICredObjAction>();
        }

        ICredObjAction BelriZo.Business.Data.IBelriZoModelReader.CredObjActionProxy(Guid id)
        {
           return this.GetProxy<ICredObjAction>(id);
        }

        System.Collections.Generic.IEnumerable<long> BelriZo.Business.Data.IBelriZoModelReader.GetCredObjActionRevisions(Guid id)
        {
            return this.GetRevisions<ICredObjAction>(id);
        }

        ICredObjAction BelriZo.Business.Data.IBelriZoModelReader.SingleCredObjActionAtRevision(Guid id, long revision)
        {
            return this.SingleAtRevision<ICredObjAction>(id, revision);
        }

        /// <summary>
        /// entitiesOnly and includeDeleted are handed over unchanged. Nothing here applies a
        /// default, so both must be chosen at each call.
        /// </summary>
        NHibernate.Envers.Query.IAuditQuery BelriZo.Business.Data.IBelriZoModelReader.QueryRevisionsOfCredObjActions(bool entitiesOnly, bool includeDeleted)
        {
            return this.QueryRevisionsOfType<ICredObjAction>(entitiesOnly, includeDeleted);
        }

        NHibernate.Envers.Query.IAuditQuery BelriZo.Business.Data.IBelriZoModelReader.QueryCredObjActionsAtRevision(long revision, bool includeUnchanged)
        {
            return this.QueryTypeAtRevision<ICredObjAction>(revision, includeUnchanged);
        }

        void BelriZo.Business.Data.IBelriZoModelWriterBase.Create(ICredObjAction entity)
        {
              Create(entity);
        }

        void BelriZo.Business.Data.IBelriZoModelWriterBase.Update(ICredObjAction entity)
        {
              Update(entity);
        }

        void BelriZo.Business.Data.IBelriZoModelWriterBase.Delete(ICredObjAction entity)
        {
              Delete(entity);
        }

        void BelriZo.Business.Data.IBelriZoModelWriterBase.DeleteCredObjActionById(Guid id)
        {
              // Both id-based deletes in this group, this one and DeleteCredObjActionByIdAndFlush,
              // rely on the type argument to reach ICredObjAction. The Guid is forwarded
              // unchecked.
              DeleteById<ICredObjAction>(id);
        }

        void BelriZo.Business.Data.IBelriZoModelWriter.Create(ICredObjAction entity, Guid id)
        {
              this.Create(entity, id);
        }

        void BelriZo.Business.Data.IBelriZoModelWriter.CreateAndFlush(ICredObjAction entity)
        {
              this.CreateAndFlush(entity);
        }

        void BelriZo.Business.Data.IBelriZoModelWriter.CreateAndFlush(ICredObjAction entity, Guid id)
        {
              this.CreateAndFlush(entity, id);
        }

        void BelriZo.Business.Data.IBelriZoModelWriter.UpdateAndFlush(ICredObjAction entity)
        {
              this.UpdateAndFlush(entity);
        }

        void BelriZo.Business.Data.IBelriZoModelWriter.Save(ICredObjAction entity)
        {
              Save(entity);
        }

        void BelriZo.Business.Data.IBelriZoModelWriter.SaveAndFlush(ICredObjAction entity)
        {
              this.SaveAndFlush<ICredObjAction>(entity);
        }

        ICredObjAction BelriZo.Business.Data.IBelriZoModelWriter.Merge(ICredObjAction entity)
        {
                // The explicit type argument makes the base Merge return ICredObjAction directly,
                // so no cast is needed before returning.
                return Merge<ICredObjAction>(entity);
        }

        ICredObjAction BelriZo.Business.Data.IBelriZoModelWriter.MergeAndFlush(ICredObjAction entity)
        {
                return this.MergeAndFlush<ICredObjAction>(entity);
        }

        void BelriZo.Business.Data.IBelriZoModelWriter.DeleteAndFlush(ICredObjAction entity)
        {
              DeleteAndFlush(entity);
        }

        void BelriZo.Business.Data.IBelriZoModelWriter.DeleteCredObjActionByIdAndFlush(Guid id)
        {
              DeleteByIdAndFlush<ICredObjAction>(id);
        }

        void BelriZo.Business.Data.IBelriZoModelWriter.LockCredObjActionTable()
        {
            // Takes the Normal level for ICredObjAction. Callers wanting another level use the
            // overload that accepts a TableLockLevel.
            Lock<ICredObjAction>(MelveTec.TableLockLevel.Normal);
        }

        void BelriZo.Business.Data.IBelriZoModelWriter.LockCredObjActionTable(MelveTec.TableLockLevel lockLevel)
        {
            Lock<ICredObjAction>(lockLevel);
        }

        /// <summary>
        /// CustomFields has no setter and returns a fresh Linq&lt;ICustomField&gt;() result on each
        /// read. LINQ operators applied to one result build new queries rather than changing later
        /// reads.
        /// </summary>
        IQueryable<global::BelriZo.Business.Data.ICustomField> BelriZo.Business.Data.IBelriZoModelReaderBase.CustomFields => Linq<global::BelriZo.Business.Data.ICustomField>();

        NHibernate.ICriteria BelriZo.Business.Data.IBelriZoModelReaderBase.CustomFieldCriteriaQuery()
        {
            return this.Criteria<ICustomField>();
        }

        System.Collections.Generic.IReadOnlyList<global::BelriZo.Business.Data.ICustomField> BelriZo.Business.Data.IBelriZoModelReaderBase.ListCustomFields()
        {
            return this.List<ICustomField>();
        }

        bool BelriZo.Business.Data.IBelriZoModelReaderBase.AnyCustomFields()
        {
            return this.Any<ICustomField>();
        }

        /// <summary>
        /// Like every Count member here, this returns long, so totals for ICustomField are not
        /// limited to the int range.
        /// </summary>
        long BelriZo.Business.Data.IBelriZoModelReaderBase.CountCustomFields()
        {
            return this.Count<ICustomField>();
        }

        ICustomField BelriZo.Business.Data.IBelriZoModelReaderBase.SingleCustomField()
        {
            return this.Single<ICustomField>();
        }

        ICustomField BelriZo.Business.Data.IBelriZoModelReaderBase.SingleCustomField(Guid id)
        {
            return this.Single<ICustomField>(id);
        }

        ICustomField BelriZo.Business.Data.IBelriZoModelReaderBase.SingleOrDefaultCustomField(Guid id)
        {
            return this.SingleOrDefault<ICustomField>(id);
        }

        ICustomField BelriZo.Business.Data.IBelriZoModelReaderBase.NewCustomField()
        {
            return New<ICustomField>();
        }

        ICustomField BelriZo.Business.Data.IBelriZoModelReader.CustomFieldProxy(Guid id)
        {
           return this.GetProxy<ICustomField>(id);
        }

        System.Collections.Generic.IEnumerable<long> BelriZo.Business.Data.IBelriZoModelReader.GetCustomFieldRevisions(Guid id)
        {
            return this.GetRevisions<ICustomField>(id);
        }

        ICustomField BelriZo.Business.Data.IBelriZoModelReader.SingleCustomFieldAtRevision(Guid id, long revision)
        {
            return this.SingleAtRevision<ICustomField>(id, revision);
        }

        NHibernate.Envers.Query.IAuditQuery BelriZo.Business.Data.IBelriZoModelReader.QueryRevisionsOfCustomFields(bool entitiesOnly, bool includeDeleted)
        {
            return this.QueryRevisionsOfType<ICustomField>(entitiesOnly, includeDeleted);
        }

        NHibernate.Envers.Query.IAuditQuery BelriZo.Business.Data.IBelriZoModelReader.QueryCustomFieldsAtRevision(long revision, bool includeUnchanged)
        {
            return this.QueryTypeAtRevision<ICustomField>(revision, includeUnchanged);
        }

        void BelriZo.Business.Data.IBelriZoModelWriterBase.Create(ICustomField entity)
        {
              Create(entity);
        }

        void BelriZo.Business.Data.IBelriZoModelWriterBase.Update(ICustomField entity)
        {
              Update(entity);
        }

        void BelriZo.Business.Data.IBelriZoModelWriterBase.Delete(ICustomField entity)
        {
              Delete(entity);
        }

        void BelriZo.Business.Data.IBelriZoModelWriterBase.DeleteCustomFieldById(Guid id)
        {
              // The Guid does not identify a type on its own; the type argument ICustomField does.
              // Keep the two in step when copying this member for another entity.
              DeleteById<ICustomField>(id);
        }

        void BelriZo.Business.Data.IBelriZoModelWriter.Create(ICustomField entity, Guid id)
        {
              this.Create(entity, id);
        }

        void BelriZo.Business.Data.IBelriZoModelWriter.CreateAndFlush(ICustomField entity)
        {
              this.CreateAndFlush(entity);
        }

        void BelriZo.Business.Data.IBelriZoModelWriter.CreateAndFlush(ICustomField entity, Guid id)
        {
              this.CreateAndFlush(entity, id);
        }

        void BelriZo.Business.Data.IBelriZoModelWriter.UpdateAndFlush(ICustomField entity)
        {
              this.UpdateAndFlush(entity);
        }

        void BelriZo.Business.Data.IBelriZoModelWriter.Save(ICustomField entity)
        {
              Save(entity);
        }

        void BelriZo.Business.Data.IBelriZoModelWriter.SaveAndFlush(ICustomField entity)
        {
              // The explicit ICustomField type argument fixes which generic SaveAndFlush runs,
              // whatever overloads the base also offers.
              this.SaveAndFlush<ICustomField>(entity);
        }

        ICustomField BelriZo.Business.Data.IBelriZoModelWriter.Merge(ICustomField entity)
        {
                return Merge<ICustomField>(entity);
        }

        ICustomField BelriZo.Business.Data.IBelriZoModelWriter.MergeAndFlush(ICustomField entity)
        {
                return this.MergeAndFlush<ICustomField>(entity);
        }

        void BelriZo.Business.Data.IBelriZoModelWriter.DeleteAndFlush(ICustomField entity)
        {
              // Takes a loaded entity, unlike DeleteCustomFieldByIdAndFlush below, which needs
              // only the id plus the explicit type argument.
              DeleteAndFlush(entity);
        }

        void BelriZo.Business.Data.IBelriZoModelWriter.DeleteCustomFieldByIdAndFlush(Guid id)
        {
              DeleteByIdAndFlush<ICustomField>(id);
        }

        void BelriZo.Business.Data.IBelriZoModelWriter.LockCustomFieldTable()
        {
            // Normal is written out here, as in the other parameterless lock members, so each
            // entity's default level can be changed independently.
            Lock<ICustomField>(MelveTec.TableLockLevel.Normal);
        }

        void BelriZo.Business.Data.IBelriZoModelWriter.LockCustomFieldTable(MelveTec.TableLockLevel lockLevel)
        {
            Lock<ICustomField>(lockLevel);
        }

        /// <summary>
        /// IEmailDetails is already plural in form, so list-style and single-entity members share
        /// the stem EmailDetails. ListEmailDetails, CountEmailDetails, SingleEmailDetails and this
        /// property differ only by prefix.
        /// </summary>
        IQueryable<global::BelriZo.Business.Data.IEmailDetails> BelriZo.Business.Data.IBelriZoModelReaderBase.EmailDetails => Linq<global::BelriZo.Business.Data.IEmailDetails>();

        NHibernate.ICriteria BelriZo.Business.Data.IBelriZoModelReaderBase.EmailDetailsCriteriaQuery()
        {
            return this.Criteria<IEmailDetails>();
        }

        System.Collections.Generic.IReadOnlyList<global::BelriZo.Business.Data.IEmailDetails> BelriZo.Business.Data.IBelriZoModelReaderBase.ListEmailDetails()
        {
            return this.List<IEmailDetails>();
        }

        bool BelriZo.Business.Data.IBelriZoModelReaderBase.AnyEmailDetails()
        {
            return this.Any<IEmailDetails>();
        }

        long BelriZo.Business.Data.IBelriZoModelReaderBase.CountEmailDetails()
        {
            return this.Count<IEmailDetails>();
        }

        /// <summary>
        /// With no id, SingleEmailDetails() relies on Single&lt;T&gt;() alone. Unlike the id
        /// overload below, nothing here identifies which IEmailDetails row is meant.
        /// </summary>
        IEmailDetails BelriZo.Business.Data.IBelriZoModelReaderBase.SingleEmailDetails()
        {
            return this.Single<IEmailDetails>();
        }

        IEmailDetails BelriZo.Business.Data.IBelriZoModelReaderBase.SingleEmailDetails(Guid id)
        {
            return this.Single<IEmailDetails>(id);
        }

        IEmailDetails BelriZo.Business.Data.IBelriZoModelReaderBase.SingleOrDefaultEmailDetails(Guid id)
        {
            return this.SingleOrDefault<IEmailDetails>(id);
        }

        IEmailDetails BelriZo.Business.Data.IBelriZoModelReaderBase.NewEmailDetails()
        {
            return New<IEmailDetails>();
        }

        /// <summary>
        /// Forwards the id to GetProxy&lt;IEmailDetails&gt;; what the returned object holds before
        /// first use is up to that method.
        /// </summary>
        IEmailDetails BelriZo.Business.Data.IBelriZoModelReader.EmailDetailsProxy(Guid id)
        {
           return this.GetProxy<IEmailDetails>(id);
        }

        System.Collections.Generic.IEnumerable<long> BelriZo.Business.Data.IBelriZoModelReader.GetEmailDetailsRevisions(Guid id)
        {
            return this.GetRevisions<IEmailDetails>(id);
        }

        IEmailDetails BelriZo.Business.Data.IBelriZoModelReader.SingleEmailDetailsAtRevision(Guid id, long revision)
        {
            return this.SingleAtRevision<IEmailDetails>(id, revision);
        }

        /// <summary>
        /// QueryRevisionsOfEmailDetails and QueryEmailDetailsAtRevision return Envers IAuditQuery
        /// objects that the caller still has to execute. Both forward their arguments in declared
        /// order.
        /// </summary>
        NHibernate.Envers.Query.IAuditQuery BelriZo.Business.Data.IBelriZoModelReader.QueryRevisionsOfEmailDetails(bool entitiesOnly, bool includeDeleted)
        {
            return this.QueryRevisionsOfType<IEmailDetails>(entitiesOnly, includeDeleted);
        }

        NHibernate.Envers.Query.IAuditQuery BelriZo.Business.Data.IBelriZoModelReader.QueryEmailDetailsAtRevision(long revision, bool includeUnchanged)
        {
            return this.QueryTypeAtRevision<IEmailDetails>(revision, includeUnchanged);
        }

        void BelriZo.Business.Data.IBelriZoModelWriterBase.Create(IEmailDetails entity)
        {
              Create(entity);
        }

        void BelriZo.Business.Data.IBelriZoModelWriterBase.Update(IEmailDetails entity)
        {
              Update(entity);
        }

        void BelriZo.Business.Data.IBelriZoModelWriterBase.Delete(IEmailDetails entity)
        {
              Delete(entity);
        }

        void BelriZo.Business.Data.IBelriZoModelWriterBase.DeleteEmailDetailsById(Guid id)
        {
              // As in every DeleteById member here, the type argument, not the Guid, selects
              // IEmailDetails.
              DeleteById<IEmailDetails>(id);
        }

        void BelriZo.Business.Data.IBelriZoModelWriter.Create(IEmailDetails entity, Guid id)
        {
              this.Create(entity, id);
        }

        void BelriZo.Business.Data.IBelriZoModelWriter.CreateAndFlush(IEmailDetails entity)
        {
              this.CreateAndFlush(entity);
        }

        void BelriZo.Business.Data.IBelriZoModelWriter.CreateAndFlush(IEmailDetails entity, Guid id)
        {
              this.CreateAndFlush(entity, id);
        }

        void BelriZo.Business.Data.IBelriZoModelWriter.UpdateAndFlush(IEmailDetails entity)
        {
              this.UpdateAndFlush(entity);
        }

        void BelriZo.Business.Data.IBelriZoModelWriter.Save(IEmailDetails entity)
        {
              Save(entity);
        }

        void BelriZo.Business.Data.IBelriZoModelWriter.SaveAndFlush(IEmailDetails entity)
        {
              this.SaveAndFlush<IEmailDetails>(entity);
        }

        IEmailDetails BelriZo.Business.Data.IBelriZoModelWriter.Merge(IEmailDetails entity)
        {
                return Merge<IEmailDetails>(entity);
        }

        IEmailDetails BelriZo.Business.Data.IBelriZoModelWriter.MergeAndFlush(IEmailDetails entity)
        {
                // The result of the base MergeAndFlush is returned as is, typed as IEmailDetails
                // through the explicit type argument.
                return this.MergeAndFlush<IEmailDetails>(entity);
        }

        void BelriZo.Business.Data.IBelriZoModelWriter.DeleteAndFlush(IEmailDetails entity)
        {
              DeleteAndFlush(entity);
        }

        void BelriZo.Business.Data.IBelriZoModelWriter.DeleteEmailDetailsByIdAndFlush(Guid id)
        {
              DeleteByIdAndFlush<IEmailDetails>(id);
        }

        void BelriZo.Business.Data.IBelriZoModelWriter.LockEmailDetailsTable()
        {
            // Locks at the Normal level with IEmailDetails as the type argument. The overload
            // below takes any other TableLockLevel.
            Lock<IEmailDetails>(MelveTec.TableLockLevel.Normal);
        }

        void BelriZo.Business.Data.IBelriZoModelWriter.LockEmailDetailsTable(MelveTec.TableLockLevel lockLevel)
        {
            Lock<IEmailDetails>(lockLevel);
        }

        /// <summary>
        /// IEmailSettings, like IEmailDetails, uses one stem for singular and plural, so this
        /// property, ListEmailSettings, CountEmailSettings and SingleEmailSettings share the name
        /// EmailSettings. The getter calls Linq&lt;IEmailSettings&gt;() on each read.
        /// </summary>
        IQueryable<global::BelriZo.Business.Data.IEmailSettings> BelriZo.Business.Data.IBelriZoModelReaderBase.EmailSettings => Linq<global::BelriZo.Business.Data.IEmailSettings>();

        NHibernate.ICriteria BelriZo.Business.Data.IBelriZoModelReaderBase.EmailSettingsCriteriaQuery()
        {
            return this.Criteria<IEmailSettings>();
        }

        System.Collections.Generic.IReadOnlyList<global::BelriZo.Business.Data.IEmailSettings> BelriZo.Business.Data.IBelriZoModelReaderBase.ListEmailSettings()
        {
            return this.List<IEmailSettings>();
        }

        bool BelriZo.Business.Data.IBelriZoModelReaderBase.AnyEmailSettings()
        {
            return this.Any<IEmailSettings>();
        }

        long BelriZo.Business.Data.IBelriZoModelReaderBase.CountEmailSettings()
        {
            return this.Count<IEmailSettings>();
        }

        /// <summary>
        /// The call without arguments reaches Single&lt;T&gt;(), while the Guid overload below
        /// reaches Single&lt;T&gt;(Guid); neither checks anything before forwarding.
        /// </summary>
        IEmailSettings BelriZo.Business.Data.IBelriZoModelReaderBase.SingleEmailSettings()
        {
            return this.Single<IEmailSettings>();
        }

        IEmailSettings BelriZo.Business.Data.IBelriZoModelReaderBase.SingleEmailSettings(Guid id)
        {
            return this.Single<IEmailSettings>(id);
        }

        /// <summary>
        /// Differs from SingleEmailSettings(Guid) only in calling SingleOrDefault&lt;T&gt;. The id
        /// is passed through unchanged.
        /// </summary>
        IEmailSettings BelriZo.Business.Data.IBelriZoModelReaderBase.SingleOrDefaultEmailSettings(Guid id)
        {
            return this.SingleOrDefault<IEmailSettings>(id);
        }

        /// <summary>
        /// Callers receive the new object through the IEmailSettings interface; any state it starts
        /// with comes from New&lt;T&gt;().
        /// </summary>
        IEmailSettings BelriZo.Business.Data.IBelriZoModelReaderBase.NewEmailSettings()
        {
            return New<IEmailSettings>();
        }

        IEmailSettings BelriZo.Business.Data.IBelriZoModelReader.EmailSettingsProxy(Guid id)
        {
           return this.GetProxy<IEmailSettings>(id);
        }

        /// <summary>
        /// The long values returned here are the revision numbers that
        /// SingleEmailSettingsAtRevision and QueryEmailSettingsAtRevision expect.
        /// </summary>
        System.Collections.Generic.IEnumerable<long> BelriZo.Business.Data.IBelriZoModelReader.GetEmailSettingsRevisions(Guid id)
        {
            return this.GetRevisions<IEmailSettings>(id);
        }

        IEmailSettings BelriZo.Business.Data.IBelriZoModelReader.SingleEmailSettingsAtRevision(Guid id, long revision)
        {
            return this.SingleAtRevision<IEmailSettings>(id, revision);
        }

        /// <summary>
        /// Both bool flags travel by position, entitiesOnly first. A swap at the call site compiles
        /// and silently alters the audit query.
        /// </summary>
        NHibernate.Envers.Query.IAuditQuery BelriZo.Business.Data.IBelriZoModelReader.QueryRevisionsOfEmailSettings(bool entitiesOnly, bool includeDeleted)
        {
            return this.QueryRevisionsOfType<IEmailSettings>(entitiesOnly, includeDeleted);
        }

        NHibernate.Envers.Query.IAuditQuery BelriZo.Business.Data.IBelriZoModelReader.QueryEmailSettingsAtRevision(long revision, bool includeUnchanged)
        {
            return this.QueryTypeAtRevision<IEmailSettings>(revision, includeUnchanged);
        }

        /// <summary>
        /// Forwards the IEmailSettings entity unchanged to the class's Create, binding the same way
        /// as for the other entity types.
        /// </summary>
        void BelriZo.Business.Data.IBelriZoModelWriterBase.Create(IEmailSettings entity)
        {
              Create(entity);
        }
    }
}

#pragma warning restore 1591
