/*
 * Maps the generic data-access operations that BelriZoModelWriter inherits from TypedWriter onto
 * the per-entity members of the BelriZo reader and writer interfaces. It covers UserPreferences,
 * VersionNumber, User, Role, UserPolicy, UserOptions, UserDirectory, VirtualDirectory and
 * VirtualFile. Every body is a single call that closes a generic base method over one entity
 * interface, passes the caller's arguments through unchanged and returns the base result as is. No
 * field or other state is declared in this part, so session handling, flushing, locking and error
 * behaviour all come from TypedWriter. Query members sit on IBelriZoModelReaderBase and proxies on
 * IBelriZoModelReader, while the writes are split between IBelriZoModelWriterBase and
 * IBelriZoModelWriter.
 */
namespace BelriZo.Business.Data
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using NHibernate;
    using NHibernate.Criterion;
    using NHibernate.Envers.Query;
    using NHibernate.Linq;
    using MelveTec;
    using MelveTec.Typed;
    using BeltaTor.Model;
    using Pleasant.VirtualFileSystem;
    using Pleasant.Processing.Database;
    using Pleasant.Templating;

    internal sealed partial class BelriZoModelWriter
    :
        TypedWriter,
        IBelriZoModelWriter,
        IIdentityModelWriter,
        IVirtualFileSystemModelWriter,
        IProcessingModelWriter,
        ITemplatingModelWriter
    {
#region Query methods

#region UserPreferences

        /// <summary>
        /// Every member in this class is an explicit interface implementation, so it can only be
        /// reached through the interface type, never through a BelriZoModelWriter reference. Inside
        /// these bodies, `this.X(...)` resolves to the inherited TypedWriter member of the same
        /// name, not back to the interface member. That is why the one-line forwards do not
        /// recurse. If any of them were made public and non-explicit with the same signature, that
        /// resolution would change.
        /// </summary>
        IQueryable<global::BelriZo.Business.Data.IUserPreferences> IBelriZoModelReaderBase.UserPreferences
        {
            // Nothing is cached in this class. Each read of the property calls
            // Linq<IUserPreferences>() again, so a caller that needs the same query twice should
            // keep the returned IQueryable and compose its filters on that.
            get { return this.Linq<global::BelriZo.Business.Data.IUserPreferences>(); }
        }

        /// <summary>
        /// Offers the NHibernate Criteria API as an alternative to the LINQ property above. Before
        /// List or UniqueResult runs the returned ICriteria, restrictions and orderings from
        /// NHibernate.Criterion, imported at the top of the file, can be added to it.
        /// </summary>
        ICriteria IBelriZoModelReaderBase.UserPreferencesCriteriaQuery()
        {
            return this.Criteria<global::BelriZo.Business.Data.IUserPreferences>();
        }

        /// <summary>
        /// Passes no filter to List&lt;IUserPreferences&gt;(), so the result is the base's
        /// unfiltered list for this type. To narrow it, query through UserPreferences or
        /// UserPreferencesCriteriaQuery instead. The IReadOnlyList return type offers callers no
        /// Add or Remove through this interface.
        /// </summary>
        IReadOnlyList<global::BelriZo.Business.Data.IUserPreferences> IBelriZoModelReaderBase.ListUserPreferences()
        {
            return this.List<global::BelriZo.Business.Data.IUserPreferences>();
        }

        /// <summary>
        /// Answers whether any record exists without returning one. When only presence matters,
        /// call this rather than comparing CountUserPreferences() with zero.
        /// </summary>
        Boolean IBelriZoModelReaderBase.AnyUserPreferences()
        {
            return this.Any<global::BelriZo.Business.Data.IUserPreferences>();
        }

        /// <summary>
        /// The count is typed Int64 at the interface, so narrowing it to Int32 needs a range check.
        /// For example, an unchecked cast of 3,000,000,000 yields -1,294,967,296.
        /// </summary>
        Int64 IBelriZoModelReaderBase.CountUserPreferences()
        {
            return this.Count<global::BelriZo.Business.Data.IUserPreferences>();
        }

        /// <summary>
        /// This overload passes no key. Which record comes back, and what happens when the table
        /// holds zero or several, is decided entirely by Single&lt;IUserPreferences&gt;() in the
        /// base. The id overload below is the one that targets a specific record.
        /// </summary>
        global::BelriZo.Business.Data.IUserPreferences IBelriZoModelReaderBase.SingleUserPreferences()
        {
            return this.Single<global::BelriZo.Business.Data.IUserPreferences>();
        }

        /// <summary>
        /// Looks the record up by primary key through Single&lt;T&gt;(id). It and
        /// SingleOrDefaultUserPreferences differ only in which base method they call, so any
        /// difference in how an absent id is handled comes from Single versus SingleOrDefault in
        /// TypedWriter.
        /// </summary>
        global::BelriZo.Business.Data.IUserPreferences IBelriZoModelReaderBase.SingleUserPreferences(Guid id)
        {
            return this.Single<global::BelriZo.Business.Data.IUserPreferences>(id);
        }

        global::BelriZo.Business.Data.IUserPreferences IBelriZoModelReaderBase.SingleOrDefaultUserPreferences(Guid id)
        {
            return this.SingleOrDefault<global::BelriZo.Business.Data.IUserPreferences>(id);
        }

        /// <summary>
        /// Construction is delegated to New&lt;IUserPreferences&gt;(), so callers see only the
        /// interface type. This forward stores nothing. Writing the new instance goes through the
        /// Create, Save or Merge forwards below.
        /// </summary>
        global::BelriZo.Business.Data.IUserPreferences IBelriZoModelReaderBase.NewUserPreferences()
        {
            return this.New<global::BelriZo.Business.Data.IUserPreferences>();
        }

        /// <summary>
        /// Proxy access is declared on IBelriZoModelReader, not on IBelriZoModelReaderBase, so code
        /// typed against the base reader interface cannot obtain proxies.
        /// </summary>
        global::BelriZo.Business.Data.IUserPreferences IBelriZoModelReader.UserPreferencesProxy(Guid id)
        {
            // Goes through GetProxy rather than Single. This is the member to use when a reference
            // by id is wanted, for example to set an association, without taking the
            // SingleUserPreferences(id) path.
            return this.GetProxy<global::BelriZo.Business.Data.IUserPreferences>(id);
        }

        /// <summary>
        /// The four writes on IBelriZoModelWriterBase (Create, Update, Delete, DeleteById) are the
        /// minimal set. Id-supplied creates, the AndFlush variants, Save, Merge and table locks
        /// live only on IBelriZoModelWriter, for this type and every other type in this class.
        /// </summary>
        void IBelriZoModelWriterBase.Create(global::BelriZo.Business.Data.IUserPreferences entity)
        {
            // No type argument is written, so the compiler picks the base Create overload from the
            // static type of entity, here IUserPreferences. The same holds for Update, Delete,
            // Save, Merge and every other entity-typed forward in this file.
            this.Create(entity);
        }

        void IBelriZoModelWriterBase.Update(global::BelriZo.Business.Data.IUserPreferences entity)
        {
            // Update and Delete take the entity instance, so the caller must already hold it, for
            // example from SingleUserPreferences or the LINQ property. DeleteUserPreferencesById
            // below removes by key instead.
            this.Update(entity);
        }

        void IBelriZoModelWriterBase.Delete(global::BelriZo.Business.Data.IUserPreferences entity)
        {
            this.Delete(entity);
        }

        /// <summary>
        /// A Guid carries no entity type, so the type argument must be spelled out for DeleteById
        /// to know which entity type to target. DeleteById(id) alone would give the compiler
        /// nothing from which to infer it.
        /// </summary>
        void IBelriZoModelWriterBase.DeleteUserPreferencesById(Guid id)
        {
            this.DeleteById<global::BelriZo.Business.Data.IUserPreferences>(id);
        }

        /// <summary>
        /// The caller chooses the primary key instead of leaving it to the base. An id already used
        /// by another IUserPreferences record is passed through unchanged, so any duplicate check
        /// lies in Create(entity, id) or the database.
        /// </summary>
        void IBelriZoModelWriter.Create(global::BelriZo.Business.Data.IUserPreferences entity, Guid id)
        {
            this.Create(entity, id);
        }

        /// <summary>
        /// The AndFlush forwards call different base methods from their plain counterparts.
        /// Switching a call site between Create and CreateAndFlush therefore changes which
        /// TypedWriter method runs, not just a setting.
        /// </summary>
        void IBelriZoModelWriter.CreateAndFlush(global::BelriZo.Business.Data.IUserPreferences entity)
        {
            this.CreateAndFlush(entity);
        }

        /// <summary>
        /// Combines the caller-chosen key of Create(entity, id) with the flush variant. Both
        /// arguments reach CreateAndFlush(entity, id) unchanged.
        /// </summary>
        void IBelriZoModelWriter.CreateAndFlush(global::BelriZo.Business.Data.IUserPreferences entity, Guid id)
        {
            this.CreateAndFlush(entity, id);
        }

        void IBelriZoModelWriter.UpdateAndFlush(global::BelriZo.Business.Data.IUserPreferences entity)
        {
            this.UpdateAndFlush(entity);
        }

        /// <summary>
        /// Save is a separate base call from Create and Update. This forward inspects nothing on
        /// the entity before handing it over.
        /// </summary>
        void IBelriZoModelWriter.Save(global::BelriZo.Business.Data.IUserPreferences entity)
        {
            this.Save(entity);
        }

        void IBelriZoModelWriter.SaveAndFlush(global::BelriZo.Business.Data.IUserPreferences entity)
        {
            this.SaveAndFlush(entity);
        }

        /// <summary>
        /// The base result is returned as is, and this class keeps no reference to either the
        /// argument or the result. A caller that needs the merged state should use the value
        /// returned here.
        /// </summary>
        global::BelriZo.Business.Data.IUserPreferences IBelriZoModelWriter.Merge(global::BelriZo.Business.Data.IUserPreferences entity)
        {
            return this.Merge(entity);
        }

        global::BelriZo.Business.Data.IUserPreferences IBelriZoModelWriter.MergeAndFlush(global::BelriZo.Business.Data.IUserPreferences entity)
        {
            return this.MergeAndFlush(entity);
        }

        void IBelriZoModelWriter.DeleteAndFlush(global::BelriZo.Business.Data.IUserPreferences entity)
        {
            this.DeleteAndFlush(entity);
        }

        /// <summary>
        /// Like DeleteUserPreferencesById, this spells out the type argument. An id with no
        /// matching record is passed straight to DeleteByIdAndFlush, which decides the outcome.
        /// </summary>
        void IBelriZoModelWriter.DeleteUserPreferencesByIdAndFlush(Guid id)
        {
            this.DeleteByIdAndFlush<global::BelriZo.Business.Data.IUserPreferences>(id);
        }

        /// <summary>
        /// The parameterless overload leaves the lock level to Lock&lt;IUserPreferences&gt;() in
        /// the base. Use the TableLockLevel overload below when a specific level is needed. Nothing
        /// here releases the lock or limits how long it lasts.
        /// </summary>
        void IBelriZoModelWriter.LockUserPreferencesTable()
        {
            this.Lock<global::BelriZo.Business.Data.IUserPreferences>();
        }

        void IBelriZoModelWriter.LockUserPreferencesTable(TableLockLevel lockLevel)
        {
            this.Lock<global::BelriZo.Business.Data.IUserPreferences>(lockLevel);
        }
#endregion

#region VersionNumber

        /// <summary>
        /// VersionNumber is the only type in this class that also exposes revision history
        /// (GetRevisions, SingleAtRevision and the two audit queries). Adding history for another
        /// type means adding the matching members to IBelriZoModelReader and forwarding them the
        /// same way.
        /// </summary>
        IQueryable<global::BelriZo.Business.Data.IVersionNumber> IBelriZoModelReaderBase.VersionNumbers
        {
            // The property takes the plural VersionNumbers while single-record members use
            // VersionNumber, matching the names declared on IBelriZoModelReaderBase. As with the
            // other query properties, each read calls Linq again.
            get { return this.Linq<global::BelriZo.Business.Data.IVersionNumber>(); }
        }

        ICriteria IBelriZoModelReaderBase.VersionNumberCriteriaQuery()
        {
            return this.Criteria<global::BelriZo.Business.Data.IVersionNumber>();
        }

        IReadOnlyList<global::BelriZo.Business.Data.IVersionNumber> IBelriZoModelReaderBase.ListVersionNumbers()
        {
            return this.List<global::BelriZo.Business.Data.IVersionNumber>();
        }

        Boolean IBelriZoModelReaderBase.AnyVersionNumbers()
        {
            return this.Any<global::BelriZo.Business.Data.IVersionNumber>();
        }

        /// <summary>
        /// Same Int64 count as for the other types. A revision history kept for VersionNumber does
        /// not enter this number, which comes from Count&lt;IVersionNumber&gt;() alone.
        /// </summary>
        Int64 IBelriZoModelReaderBase.CountVersionNumbers()
        {
            return this.Count<global::BelriZo.Business.Data.IVersionNumber>();
        }

        global::BelriZo.Business.Data.IVersionNumber IBelriZoModelReaderBase.SingleVersionNumber()
        {
            return this.Single<global::BelriZo.Business.Data.IVersionNumber>();
        }

        global::BelriZo.Business.Data.IVersionNumber IBelriZoModelReaderBase.SingleVersionNumber(Guid id)
        {
            return this.Single<global::BelriZo.Business.Data.IVersionNumber>(id);
        }

        global::BelriZo.Business.Data.IVersionNumber IBelriZoModelReaderBase.SingleOrDefaultVersionNumber(Guid id)
        {
            return this.SingleOrDefault<global::BelriZo.Business.Data.IVersionNumber>(id);
        }

        global::BelriZo.Business.Data.IVersionNumber IBelriZoModelReaderBase.NewVersionNumber()
        {
            return this.New<global::BelriZo.Business.Data.IVersionNumber>();
        }

        global::BelriZo.Business.Data.IVersionNumber IBelriZoModelReader.VersionNumberProxy(Guid id)
        {
            return this.GetProxy<global::BelriZo.Business.Data.IVersionNumber>(id);
        }

        /// <summary>
        /// Returns the Int64 revision numbers recorded for one VersionNumber id, as produced by
        /// GetRevisions in the base. These numbers are the values SingleVersionNumberAtRevision and
        /// QueryVersionNumbersAtRevision take as their revision argument, so a history view can
        /// read this list first and then fetch one state per entry.
        /// </summary>
        IEnumerable<Int64> IBelriZoModelReader.GetVersionNumberRevisions(Guid id)
        {
            return this.GetRevisions<global::BelriZo.Business.Data.IVersionNumber>(id);
        }

        /// <summary>
        /// Both arguments go to SingleAtRevision unchanged. The id must belong to a VersionNumber,
        /// and the revision should come from GetVersionNumberRevisions, because nothing here checks
        /// that the record existed at that revision.
        /// </summary>
        global::BelriZo.Business.Data.IVersionNumber IBelriZoModelReader.SingleVersionNumberAtRevision(Guid id, Int64 revision)
        {
            return this.SingleAtRevision<global::BelriZo.Business.Data.IVersionNumber>(id, revision);
        }

        /// <summary>
        /// Builds an NHibernate Envers IAuditQuery across all revisions of VersionNumber.
        /// entitiesOnly and includeDeleted reach QueryRevisionsOfType in that order, and both are
        /// Boolean, so swapping them at a call site compiles but asks a different question.
        /// </summary>
        IAuditQuery IBelriZoModelReader.QueryRevisionsOfVersionNumbers(Boolean entitiesOnly, Boolean includeDeleted)
        {
            return this.QueryRevisionsOfType<global::BelriZo.Business.Data.IVersionNumber>(entitiesOnly, includeDeleted);
        }

        /// <summary>
        /// Returns an IAuditQuery for VersionNumber state at one revision, and this forward does
        /// not execute it, so callers can add Envers criteria before fetching results.
        /// includeUnchanged is passed straight through to QueryTypeAtRevision.
        /// </summary>
        IAuditQuery IBelriZoModelReader.QueryVersionNumbersAtRevision(Int64 revision, Boolean includeUnchanged)
        {
            return this.QueryTypeAtRevision<global::BelriZo.Business.Data.IVersionNumber>(revision, includeUnchanged);
        }

        /// <summary>
        /// The VersionNumber writes have the same shape as those for UserPreferences. Whether a
        /// write here produces a new entry for GetVersionNumberRevisions is decided outside these
        /// forwards.
        /// </summary>
        void IBelriZoModelWriterBase.Create(global::BelriZo.Business.Data.IVersionNumber entity)
        {
            this.Create(entity);
        }

        void IBelriZoModelWriterBase.Update(global::BelriZo.Business.Data.IVersionNumber entity)
        {
            this.Update(entity);
        }

        void IBelriZoModelWriterBase.Delete(global::BelriZo.Business.Data.IVersionNumber entity)
        {
            this.Delete(entity);
        }

        void IBelriZoModelWriterBase.DeleteVersionNumberById(Guid id)
        {
            this.DeleteById<global::BelriZo.Business.Data.IVersionNumber>(id);
        }

        void IBelriZoModelWriter.Create(global::BelriZo.Business.Data.IVersionNumber entity, Guid id)
        {
            this.Create(entity, id);
        }

        void IBelriZoModelWriter.CreateAndFlush(global::BelriZo.Business.Data.IVersionNumber entity)
        {
            this.CreateAndFlush(entity);
        }

        void IBelriZoModelWriter.CreateAndFlush(global::BelriZo.Business.Data.IVersionNumber entity, Guid id)
        {
            this.CreateAndFlush(entity, id);
        }

        void IBelriZoModelWriter.UpdateAndFlush(global::BelriZo.Business.Data.IVersionNumber entity)
        {
            this.UpdateAndFlush(entity);
        }

        void IBelriZoModelWriter.Save(global::BelriZo.Business.Data.IVersionNumber entity)
        {
            this.Save(entity);
        }

        void IBelriZoModelWriter.SaveAndFlush(global::BelriZo.Business.Data.IVersionNumber entity)
        {
            this.SaveAndFlush(entity);
        }

        global::BelriZo.Business.Data.IVersionNumber IBelriZoModelWriter.Merge(global::BelriZo.Business.Data.IVersionNumber entity)
        {
            return this.Merge(entity);
        }

        global::BelriZo.Business.Data.IVersionNumber IBelriZoModelWriter.MergeAndFlush(global::BelriZo.Business.Data.IVersionNumber entity)
        {
            return this.MergeAndFlush(entity);
        }

        void IBelriZoModelWriter.DeleteAndFlush(global::BelriZo.Business.Data.IVersionNumber entity)
        {
            this.DeleteAndFlush(entity);
        }

        void IBelriZoModelWriter.DeleteVersionNumberByIdAndFlush(Guid id)
        {
            this.DeleteByIdAndFlush<global::BelriZo.Business.Data.IVersionNumber>(id);
        }

        void IBelriZoModelWriter.LockVersionNumberTable()
        {
            // Locking the VersionNumber table uses the same Lock<T> path as every other type.
            // Nothing here coordinates the lock with the revision queries above.
            this.Lock<global::BelriZo.Business.Data.IVersionNumber>();
        }

        void IBelriZoModelWriter.LockVersionNumberTable(TableLockLevel lockLevel)
        {
            this.Lock<global::BelriZo.Business.Data.IVersionNumber>(lockLevel);
        }
#endregion
#region User

        /// <summary>
        /// The User, Role, UserPolicy, UserOptions and UserDirectory regions follow the
        /// UserPreferences pattern exactly, with no revision members. Keep the set of members in
        /// step with IBelriZoModelReaderBase and IBelriZoModelWriter when adding a type.
        /// </summary>
        IQueryable<global::BelriZo.Business.Data.IUser> IBelriZoModelReaderBase.Users
        {
            // Users is the LINQ entry point for IUser. Any filter belongs on this IQueryable or on
            // UserCriteriaQuery, because ListUsers takes no arguments.
            get { return this.Linq<global::BelriZo.Business.Data.IUser>(); }
        }

        ICriteria IBelriZoModelReaderBase.UserCriteriaQuery()
        {
            return this.Criteria<global::BelriZo.Business.Data.IUser>();
        }

        IReadOnlyList<global::BelriZo.Business.Data.IUser> IBelriZoModelReaderBase.ListUsers()
        {
            return this.List<global::BelriZo.Business.Data.IUser>();
        }

        Boolean IBelriZoModelReaderBase.AnyUsers()
        {
            return this.Any<global::BelriZo.Business.Data.IUser>();
        }

        Int64 IBelriZoModelReaderBase.CountUsers()
        {
            return this.Count<global::BelriZo.Business.Data.IUser>();
        }

        global::BelriZo.Business.Data.IUser IBelriZoModelReaderBase.SingleUser()
        {
            return this.Single<global::BelriZo.Business.Data.IUser>();
        }

        /// <summary>
        /// The keyed lookups narrow by id alone. SingleUser() above passes no key, so it narrows by
        /// nothing in this forward.
        /// </summary>
        global::BelriZo.Business.Data.IUser IBelriZoModelReaderBase.SingleUser(Guid id)
        {
            return this.Single<global::BelriZo.Business.Data.IUser>(id);
        }

        global::BelriZo.Business.Data.IUser IBelriZoModelReaderBase.SingleOrDefaultUser(Guid id)
        {
            return this.SingleOrDefault<global::BelriZo.Business.Data.IUser>(id);
        }

        global::BelriZo.Business.Data.IUser IBelriZoModelReaderBase.NewUser()
        {
            return this.New<global::BelriZo.Business.Data.IUser>();
        }

        /// <summary>
        /// Returns a reference obtained through GetProxy&lt;IUser&gt; rather than the Single path,
        /// for code that needs a user by id without calling SingleUser(id).
        /// </summary>
        global::BelriZo.Business.Data.IUser IBelriZoModelReader.UserProxy(Guid id)
        {
            return this.GetProxy<global::BelriZo.Business.Data.IUser>(id);
        }

        void IBelriZoModelWriterBase.Create(global::BelriZo.Business.Data.IUser entity)
        {
            this.Create(entity);
        }

        void IBelriZoModelWriterBase.Update(global::BelriZo.Business.Data.IUser entity)
        {
            this.Update(entity);
        }

        void IBelriZoModelWriterBase.Delete(global::BelriZo.Business.Data.IUser entity)
        {
            this.Delete(entity);
        }

        /// <summary>
        /// Removes by key without the caller fetching the IUser first. Nothing in this forward
        /// looks at records that refer to the user.
        /// </summary>
        void IBelriZoModelWriterBase.DeleteUserById(Guid id)
        {
            this.DeleteById<global::BelriZo.Business.Data.IUser>(id);
        }

        /// <summary>
        /// The caller-supplied id goes to the base Create(entity, id) unchanged. Any rule on which
        /// keys are acceptable for users lives there, not here.
        /// </summary>
        void IBelriZoModelWriter.Create(global::BelriZo.Business.Data.IUser entity, Guid id)
        {
            this.Create(entity, id);
        }

        void IBelriZoModelWriter.CreateAndFlush(global::BelriZo.Business.Data.IUser entity)
        {
            this.CreateAndFlush(entity);
        }

        void IBelriZoModelWriter.CreateAndFlush(global::BelriZo.Business.Data.IUser entity, Guid id)
        {
            this.CreateAndFlush(entity, id);
        }

        void IBelriZoModelWriter.UpdateAndFlush(global::BelriZo.Business.Data.IUser entity)
        {
            this.UpdateAndFlush(entity);
        }

        void IBelriZoModelWriter.Save(global::BelriZo.Business.Data.IUser entity)
        {
            this.Save(entity);
        }

        void IBelriZoModelWriter.SaveAndFlush(global::BelriZo.Business.Data.IUser entity)
        {
            this.SaveAndFlush(entity);
        }

        global::BelriZo.Business.Data.IUser IBelriZoModelWriter.Merge(global::BelriZo.Business.Data.IUser entity)
        {
            return this.Merge(entity);
        }

        global::BelriZo.Business.Data.IUser IBelriZoModelWriter.MergeAndFlush(global::BelriZo.Business.Data.IUser entity)
        {
            return this.MergeAndFlush(entity);
        }

        void IBelriZoModelWriter.DeleteAndFlush(global::BelriZo.Business.Data.IUser entity)
        {
            this.DeleteAndFlush(entity);
        }

        void IBelriZoModelWriter.DeleteUserByIdAndFlush(Guid id)
        {
            this.DeleteByIdAndFlush<global::BelriZo.Business.Data.IUser>(id);
        }

        /// <summary>
        /// Same lock path as the other types. The parameterless overload and the TableLockLevel
        /// overload differ only in whether a level is passed to Lock&lt;IUser&gt;.
        /// </summary>
        void IBelriZoModelWriter.LockUserTable()
        {
            this.Lock<global::BelriZo.Business.Data.IUser>();
        }

        void IBelriZoModelWriter.LockUserTable(TableLockLevel lockLevel)
        {
            this.Lock<global::BelriZo.Business.Data.IUser>(lockLevel);
        }
#endregion
#region Role

        IQueryable<global::BelriZo.Business.Data.IRole> IBelriZoModelReaderBase.Roles
        {
            // Roles, ListRoles, AnyRoles and CountRoles use the plural. SingleRole, NewRole and
            // RoleProxy use the singular, so both spellings must be searched when tracing role
            // access.
            get { return this.Linq<global::BelriZo.Business.Data.IRole>(); }
        }

        ICriteria IBelriZoModelReaderBase.RoleCriteriaQuery()
        {
            return this.Criteria<global::BelriZo.Business.Data.IRole>();
        }

        IReadOnlyList<global::BelriZo.Business.Data.IRole> IBelriZoModelReaderBase.ListRoles()
        {
            return this.List<global::BelriZo.Business.Data.IRole>();
        }

        Boolean IBelriZoModelReaderBase.AnyRoles()
        {
            return this.Any<global::BelriZo.Business.Data.IRole>();
        }

        Int64 IBelriZoModelReaderBase.CountRoles()
        {
            return this.Count<global::BelriZo.Business.Data.IRole>();
        }

        global::BelriZo.Business.Data.IRole IBelriZoModelReaderBase.SingleRole()
        {
            return this.Single<global::BelriZo.Business.Data.IRole>();
        }

        global::BelriZo.Business.Data.IRole IBelriZoModelReaderBase.SingleRole(Guid id)
        {
            // Keyed lookup for one IRole. The id is not checked here, so an empty or unknown Guid
            // reaches Single<IRole>(id) as given.
            return this.Single<global::BelriZo.Business.Data.IRole>(id);
        }

        global::BelriZo.Business.Data.IRole IBelriZoModelReaderBase.SingleOrDefaultRole(Guid id)
        {
            return this.SingleOrDefault<global::BelriZo.Business.Data.IRole>(id);
        }

        global::BelriZo.Business.Data.IRole IBelriZoModelReaderBase.NewRole()
        {
            return this.New<global::BelriZo.Business.Data.IRole>();
        }

        global::BelriZo.Business.Data.IRole IBelriZoModelReader.RoleProxy(Guid id)
        {
            return this.GetProxy<global::BelriZo.Business.Data.IRole>(id);
        }

        void IBelriZoModelWriterBase.Create(global::BelriZo.Business.Data.IRole entity)
        {
            this.Create(entity);
        }

        void IBelriZoModelWriterBase.Update(global::BelriZo.Business.Data.IRole entity)
        {
            this.Update(entity);
        }

        void IBelriZoModelWriterBase.Delete(global::BelriZo.Business.Data.IRole entity)
        {
            this.Delete(entity);
        }

        /// <summary>
        /// Key-based delete for IRole. The type argument is spelled out because the Guid alone
        /// gives the compiler nothing to infer it from.
        /// </summary>
        void IBelriZoModelWriterBase.DeleteRoleById(Guid id)
        {
            this.DeleteById<global::BelriZo.Business.Data.IRole>(id);
        }

        void IBelriZoModelWriter.Create(global::BelriZo.Business.Data.IRole entity, Guid id)
        {
            this.Create(entity, id);
        }

        void IBelriZoModelWriter.CreateAndFlush(global::BelriZo.Business.Data.IRole entity)
        {
            this.CreateAndFlush(entity);
        }

        /// <summary>
        /// Combines the caller-chosen key with the flush variant. Both entity and id reach
        /// CreateAndFlush(entity, id) unchanged.
        /// </summary>
        void IBelriZoModelWriter.CreateAndFlush(global::BelriZo.Business.Data.IRole entity, Guid id)
        {
            this.CreateAndFlush(entity, id);
        }

        void IBelriZoModelWriter.UpdateAndFlush(global::BelriZo.Business.Data.IRole entity)
        {
            this.UpdateAndFlush(entity);
        }

        void IBelriZoModelWriter.Save(global::BelriZo.Business.Data.IRole entity)
        {
            this.Save(entity);
        }

        void IBelriZoModelWriter.SaveAndFlush(global::BelriZo.Business.Data.IRole entity)
        {
            this.SaveAndFlush(entity);
        }

        global::BelriZo.Business.Data.IRole IBelriZoModelWriter.Merge(global::BelriZo.Business.Data.IRole entity)
        {
            return this.Merge(entity);
        }

        global::BelriZo.Business.Data.IRole IBelriZoModelWriter.MergeAndFlush(global::BelriZo.Business.Data.IRole entity)
        {
            // Returns the base MergeAndFlush result directly. As with Merge, this class keeps no
            // reference to the returned role.
            return this.MergeAndFlush(entity);
        }

        void IBelriZoModelWriter.DeleteAndFlush(global::BelriZo.Business.Data.IRole entity)
        {
            this.DeleteAndFlush(entity);
        }

        void IBelriZoModelWriter.DeleteRoleByIdAndFlush(Guid id)
        {
            this.DeleteByIdAndFlush<global::BelriZo.Business.Data.IRole>(id);
        }

        void IBelriZoModelWriter.LockRoleTable()
        {
            this.Lock<global::BelriZo.Business.Data.IRole>();
        }

        /// <summary>
        /// The lock level is passed through unchanged. Its meaning for the role table is defined by
        /// Lock&lt;IRole&gt;(lockLevel) in the base.
        /// </summary>
        void IBelriZoModelWriter.LockRoleTable(TableLockLevel lockLevel)
        {
            this.Lock<global::BelriZo.Business.Data.IRole>(lockLevel);
        }
#endregion
#region UserPolicy

        IQueryable<global::BelriZo.Business.Data.IUserPolicy> IBelriZoModelReaderBase.UserPolicies
        {
            // Plural members use the UserPolicies spelling while single-record members use
            // UserPolicy, matching the interface declarations.
            get { return this.Linq<global::BelriZo.Business.Data.IUserPolicy>(); }
        }

        ICriteria IBelriZoModelReaderBase.UserPolicyCriteriaQuery()
        {
            return this.Criteria<global::BelriZo.Business.Data.IUserPolicy>();
        }

        IReadOnlyList<global::BelriZo.Business.Data.IUserPolicy> IBelriZoModelReaderBase.ListUserPolicies()
        {
            return this.List<global::BelriZo.Business.Data.IUserPolicy>();
        }

        Boolean IBelriZoModelReaderBase.AnyUserPolicies()
        {
            return this.Any<global::BelriZo.Business.Data.IUserPolicy>();
        }

        Int64 IBelriZoModelReaderBase.CountUserPolicies()
        {
            return this.Count<global::BelriZo.Business.Data.IUserPolicy>();
        }

        global::BelriZo.Business.Data.IUserPolicy IBelriZoModelReaderBase.SingleUserPolicy()
        {
            // The unkeyed SingleUserPolicy() leaves all selection to the base. Code that knows
            // which policy it wants should pass the id to the overload below.
            return this.Single<global::BelriZo.Business.Data.IUserPolicy>();
        }

        global::BelriZo.Business.Data.IUserPolicy IBelriZoModelReaderBase.SingleUserPolicy(Guid id)
        {
            return this.Single<global::BelriZo.Business.Data.IUserPolicy>(id);
        }

        global::BelriZo.Business.Data.IUserPolicy IBelriZoModelReaderBase.SingleOrDefaultUserPolicy(Guid id)
        {
            return this.SingleOrDefault<global::BelriZo.Business.Data.IUserPolicy>(id);
        }

        global::BelriZo.Business.Data.IUserPolicy IBelriZoModelReaderBase.NewUserPolicy()
        {
            return this.New<global::BelriZo.Business.Data.IUserPolicy>();
        }

        global::BelriZo.Business.Data.IUserPolicy IBelriZoModelReader.UserPolicyProxy(Guid id)
        {
            return this.GetProxy<global::BelriZo.Business.Data.IUserPolicy>(id);
        }

        void IBelriZoModelWriterBase.Create(global::BelriZo.Business.Data.IUserPolicy entity)
        {
            this.Create(entity);
        }

        void IBelriZoModelWriterBase.Update(global::BelriZo.Business.Data.IUserPolicy entity)
        {
            this.Update(entity);
        }

        void IBelriZoModelWriterBase.Delete(global::BelriZo.Business.Data.IUserPolicy entity)
        {
            this.Delete(entity);
        }

        /// <summary>
        /// Key-based delete for IUserPolicy with the type argument spelled out. Nothing here checks
        /// for users that depend on the policy.
        /// </summary>
        void IBelriZoModelWriterBase.DeleteUserPolicyById(Guid id)
        {
            this.DeleteById<global::BelriZo.Business.Data.IUserPolicy>(id);
        }

        void IBelriZoModelWriter.Create(global::BelriZo.Business.Data.IUserPolicy entity, Guid id)
        {
            this.Create(entity, id);
        }

        void IBelriZoModelWriter.CreateAndFlush(global::BelriZo.Business.Data.IUserPolicy entity)
        {
            this.CreateAndFlush(entity);
        }

        void IBelriZoModelWriter.CreateAndFlush(global::BelriZo.Business.Data.IUserPolicy entity, Guid id)
        {
            this.CreateAndFlush(entity, id);
        }

        void IBelriZoModelWriter.UpdateAndFlush(global::BelriZo.Business.Data.IUserPolicy entity)
        {
            this.UpdateAndFlush(entity);
        }

        void IBelriZoModelWriter.Save(global::BelriZo.Business.Data.IUserPolicy entity)
        {
            this.Save(entity);
        }

        void IBelriZoModelWriter.SaveAndFlush(global::BelriZo.Business.Data.IUserPolicy entity)
        {
            // Save followed by a flush is one base call, SaveAndFlush. This forward performs no
            // separate Save and Flush steps of its own.
            this.SaveAndFlush(entity);
        }

        global::BelriZo.Business.Data.IUserPolicy IBelriZoModelWriter.Merge(global::BelriZo.Business.Data.IUserPolicy entity)
        {
            return this.Merge(entity);
        }

        global::BelriZo.Business.Data.IUserPolicy IBelriZoModelWriter.MergeAndFlush(global::BelriZo.Business.Data.IUserPolicy entity)
        {
            return this.MergeAndFlush(entity);
        }

        void IBelriZoModelWriter.DeleteAndFlush(global::BelriZo.Business.Data.IUserPolicy entity)
        {
            this.DeleteAndFlush(entity);
        }

        void IBelriZoModelWriter.DeleteUserPolicyByIdAndFlush(Guid id)
        {
            this.DeleteByIdAndFlush<global::BelriZo.Business.Data.IUserPolicy>(id);
        }

        void IBelriZoModelWriter.LockUserPolicyTable()
        {
            // Locks the UserPolicy table through Lock<IUserPolicy>() with no level, leaving the
            // default to the base.
            this.Lock<global::BelriZo.Business.Data.IUserPolicy>();
        }

        void IBelriZoModelWriter.LockUserPolicyTable(TableLockLevel lockLevel)
        {
            this.Lock<global::BelriZo.Business.Data.IUserPolicy>(lockLevel);
        }
#endregion
#region UserOptions

        IQueryable<global::BelriZo.Business.Data.IUserOptions> IBelriZoModelReaderBase.UserOptions
        {
            get { return this.Linq<global::BelriZo.Business.Data.IUserOptions>(); }
        }

        ICriteria IBelriZoModelReaderBase.UserOptionsCriteriaQuery()
        {
            return this.Criteria<global::BelriZo.Business.Data.IUserOptions>();
        }

        IReadOnlyList<global::BelriZo.Business.Data.IUserOptions> IBelriZoModelReaderBase.ListUserOptions()
        {
            return this.List<global::BelriZo.Business.Data.IUserOptions>();
        }

        Boolean IBelriZoModelReaderBase.AnyUserOptions()
        {
            return this.Any<global::BelriZo.Business.Data.IUserOptions>();
        }

        Int64 IBelriZoModelReaderBase.CountUserOptions()
        {
            return this.Count<global::BelriZo.Business.Data.IUserOptions>();
        }

        global::BelriZo.Business.Data.IUserOptions IBelriZoModelReaderBase.SingleUserOptions()
        {
            // SingleUserOptions keeps the same spelling for both overloads. Passing an id selects
            // the keyed lookup, while the parameterless form defers all selection to
            // Single<IUserOptions>().
            return this.Single<global::BelriZo.Business.Data.IUserOptions>();
        }

        global::BelriZo.Business.Data.IUserOptions IBelriZoModelReaderBase.SingleUserOptions(Guid id)
        {
            return this.Single<global::BelriZo.Business.Data.IUserOptions>(id);
        }

        global::BelriZo.Business.Data.IUserOptions IBelriZoModelReaderBase.SingleOrDefaultUserOptions(Guid id)
        {
            return this.SingleOrDefault<global::BelriZo.Business.Data.IUserOptions>(id);
        }

        global::BelriZo.Business.Data.IUserOptions IBelriZoModelReaderBase.NewUserOptions()
        {
            return this.New<global::BelriZo.Business.Data.IUserOptions>();
        }

        global::BelriZo.Business.Data.IUserOptions IBelriZoModelReader.UserOptionsProxy(Guid id)
        {
            return this.GetProxy<global::BelriZo.Business.Data.IUserOptions>(id);
        }

        void IBelriZoModelWriterBase.Create(global::BelriZo.Business.Data.IUserOptions entity)
        {
            this.Create(entity);
        }

        void IBelriZoModelWriterBase.Update(global::BelriZo.Business.Data.IUserOptions entity)
        {
            this.Update(entity);
        }

        void IBelriZoModelWriterBase.Delete(global::BelriZo.Business.Data.IUserOptions entity)
        {
            this.Delete(entity);
        }

        void IBelriZoModelWriterBase.DeleteUserOptionsById(Guid id)
        {
            // Key-based delete for IUserOptions. The member name DeleteUserOptionsById keeps the
            // unpluralised type name like the rest of this region.
            this.DeleteById<global::BelriZo.Business.Data.IUserOptions>(id);
        }

        void IBelriZoModelWriter.Create(global::BelriZo.Business.Data.IUserOptions entity, Guid id)
        {
            this.Create(entity, id);
        }

        void IBelriZoModelWriter.CreateAndFlush(global::BelriZo.Business.Data.IUserOptions entity)
        {
            this.CreateAndFlush(entity);
        }

        void IBelriZoModelWriter.CreateAndFlush(global::BelriZo.Business.Data.IUserOptions entity, Guid id)
        {
            this.CreateAndFlush(entity, id);
        }

        void IBelriZoModelWriter.UpdateAndFlush(global::BelriZo.Business.Data.IUserOptions entity)
        {
            this.UpdateAndFlush(entity);
        }

        void IBelriZoModelWriter.Save(global::BelriZo.Business.Data.IUserOptions entity)
        {
            this.Save(entity);
        }

        void IBelriZoModelWriter.SaveAndFlush(global::BelriZo.Business.Data.IUserOptions entity)
        {
            this.SaveAndFlush(entity);
        }

        global::BelriZo.Business.Data.IUserOptions IBelriZoModelWriter.Merge(global::BelriZo.Business.Data.IUserOptions entity)
        {
            // Merge for IUserOptions returns the base result unchanged, typed as the same
            // interface.
            return this.Merge(entity);
        }

        global::BelriZo.Business.Data.IUserOptions IBelriZoModelWriter.MergeAndFlush(global::BelriZo.Business.Data.IUserOptions entity)
        {
            return this.MergeAndFlush(entity);
        }

        void IBelriZoModelWriter.DeleteAndFlush(global::BelriZo.Business.Data.IUserOptions entity)
        {
            this.DeleteAndFlush(entity);
        }

        void IBelriZoModelWriter.DeleteUserOptionsByIdAndFlush(Guid id)
        {
            this.DeleteByIdAndFlush<global::BelriZo.Business.Data.IUserOptions>(id);
        }

        void IBelriZoModelWriter.LockUserOptionsTable()
        {
            // Parameterless table lock for IUserOptions. The level is left to the base
            // Lock<IUserOptions>().
            this.Lock<global::BelriZo.Business.Data.IUserOptions>();
        }

        void IBelriZoModelWriter.LockUserOptionsTable(TableLockLevel lockLevel)
        {
            this.Lock<global::BelriZo.Business.Data.IUserOptions>(lockLevel);
        }
#endregion
#region UserDirectory

        IQueryable<global::BelriZo.Business.Data.IUserDirectory> IBelriZoModelReaderBase.UserDirectories
        {
            // Plural members use UserDirectories and single-record members use UserDirectory. The
            // LINQ property is rebuilt through Linq<IUserDirectory>() on every read.
            get { return this.Linq<global::BelriZo.Business.Data.IUserDirectory>(); }
        }

        ICriteria IBelriZoModelReaderBase.UserDirectoryCriteriaQuery()
        {
            return this.Criteria<global::BelriZo.Business.Data.IUserDirectory>();
        }

        IReadOnlyList<global::BelriZo.Business.Data.IUserDirectory> IBelriZoModelReaderBase.ListUserDirectories()
        {
            return this.List<global::BelriZo.Business.Data.IUserDirectory>();
        }

        Boolean IBelriZoModelReaderBase.AnyUserDirectories()
        {
            return this.Any<global::BelriZo.Business.Data.IUserDirectory>();
        }

        Int64 IBelriZoModelReaderBase.CountUserDirectories()
        {
            return this.Count<global::BelriZo.Business.Data.IUserDirectory>();
        }

        global::BelriZo.Business.Data.IUserDirectory IBelriZoModelReaderBase.SingleUserDirectory()
        {
            return this.Single<global::BelriZo.Business.Data.IUserDirectory>();
        }

        global::BelriZo.Business.Data.IUserDirectory IBelriZoModelReaderBase.SingleUserDirectory(Guid id)
        {
            return this.Single<global::BelriZo.Business.Data.IUserDirectory>(id);
        }

        global::BelriZo.Business.Data.IUserDirectory IBelriZoModelReaderBase.SingleOrDefaultUserDirectory(Guid id)
        {
            // Returns whatever SingleOrDefault<IUserDirectory>(id) yields for an absent id. This
            // forward adds no fallback of its own.
            return this.SingleOrDefault<global::BelriZo.Business.Data.IUserDirectory>(id);
        }

        global::BelriZo.Business.Data.IUserDirectory IBelriZoModelReaderBase.NewUserDirectory()
        {
            return this.New<global::BelriZo.Business.Data.IUserDirectory>();
        }

        global::BelriZo.Business.Data.IUserDirectory IBelriZoModelReader.UserDirectoryProxy(Guid id)
        {
            return this.GetProxy<global::BelriZo.Business.Data.IUserDirectory>(id);
        }

        void IBelriZoModelWriterBase.Create(global::BelriZo.Business.Data.IUserDirectory entity)
        {
            this.Create(entity);
        }

        void IBelriZoModelWriterBase.Update(global::BelriZo.Business.Data.IUserDirectory entity)
        {
            this.Update(entity);
        }

        void IBelriZoModelWriterBase.Delete(global::BelriZo.Business.Data.IUserDirectory entity)
        {
            this.Delete(entity);
        }

        void IBelriZoModelWriterBase.DeleteUserDirectoryById(Guid id)
        {
            // Key-based delete for IUserDirectory, with the type argument written out because a
            // Guid does not identify the entity type.
            this.DeleteById<global::BelriZo.Business.Data.IUserDirectory>(id);
        }

        void IBelriZoModelWriter.Create(global::BelriZo.Business.Data.IUserDirectory entity, Guid id)
        {
            this.Create(entity, id);
        }

        void IBelriZoModelWriter.CreateAndFlush(global::BelriZo.Business.Data.IUserDirectory entity)
        {
            this.CreateAndFlush(entity);
        }

        void IBelriZoModelWriter.CreateAndFlush(global::BelriZo.Business.Data.IUserDirectory entity, Guid id)
        {
            this.CreateAndFlush(entity, id);
        }

        void IBelriZoModelWriter.UpdateAndFlush(global::BelriZo.Business.Data.IUserDirectory entity)
        {
            this.UpdateAndFlush(entity);
        }

        void IBelriZoModelWriter.Save(global::BelriZo.Business.Data.IUserDirectory entity)
        {
            this.Save(entity);
        }

        void IBelriZoModelWriter.SaveAndFlush(global::BelriZo.Business.Data.IUserDirectory entity)
        {
            this.SaveAndFlush(entity);
        }

        global::BelriZo.Business.Data.IUserDirectory IBelriZoModelWriter.Merge(global::BelriZo.Business.Data.IUserDirectory entity)
        {
            return this.Merge(entity);
        }

        global::BelriZo.Business.Data.IUserDirectory IBelriZoModelWriter.MergeAndFlush(global::BelriZo.Business.Data.IUserDirectory entity)
        {
            return this.MergeAndFlush(entity);
        }

        void IBelriZoModelWriter.DeleteAndFlush(global::BelriZo.Business.Data.IUserDirectory entity)
        {
            this.DeleteAndFlush(entity);
        }

        void IBelriZoModelWriter.DeleteUserDirectoryByIdAndFlush(Guid id)
        {
            // Flushing key-based delete for IUserDirectory. The id is not validated before it is
            // passed on.
            this.DeleteByIdAndFlush<global::BelriZo.Business.Data.IUserDirectory>(id);
        }

        void IBelriZoModelWriter.LockUserDirectoryTable()
        {
            this.Lock<global::BelriZo.Business.Data.IUserDirectory>();
        }

        void IBelriZoModelWriter.LockUserDirectoryTable(TableLockLevel lockLevel)
        {
            this.Lock<global::BelriZo.Business.Data.IUserDirectory>(lockLevel);
        }
#endregion

#region VirtualDirectory

        /// <summary>
        /// VirtualDirectory is read through the BelriZo.Business.Data type, which maps to the same
        /// entity as the Pleasant.VirtualFileSystem one that the writer base takes.
        /// </summary>
        IQueryable<global::BelriZo.Business.Data.IVirtualDirectory> IBelriZoModelReaderBase.VirtualDirectories
        {
            // The read side, including New and Proxy, returns the BelriZo.Business.Data interface.
            // Instances obtained here therefore already have the type that the id-supplied create,
            // flush, Save and Merge forwards on IBelriZoModelWriter take.
            get { return this.Linq<global::BelriZo.Business.Data.IVirtualDirectory>(); }
        }

        ICriteria IBelriZoModelReaderBase.VirtualDirectoryCriteriaQuery()
        {
            return this.Criteria<global::BelriZo.Business.Data.IVirtualDirectory>();
        }

        IReadOnlyList<global::BelriZo.Business.Data.IVirtualDirectory> IBelriZoModelReaderBase.ListVirtualDirectories()
        {
            return this.List<global::BelriZo.Business.Data.IVirtualDirectory>();
        }

        Boolean IBelriZoModelReaderBase.AnyVirtualDirectories()
        {
            return this.Any<global::BelriZo.Business.Data.IVirtualDirectory>();
        }

        Int64 IBelriZoModelReaderBase.CountVirtualDirectories()
        {
            return this.Count<global::BelriZo.Business.Data.IVirtualDirectory>();
        }

        global::BelriZo.Business.Data.IVirtualDirectory IBelriZoModelReaderBase.SingleVirtualDirectory()
        {
            return this.Single<global::BelriZo.Business.Data.IVirtualDirectory>();
        }

        global::BelriZo.Business.Data.IVirtualDirectory IBelriZoModelReaderBase.SingleVirtualDirectory(Guid id)
        {
            return this.Single<global::BelriZo.Business.Data.IVirtualDirectory>(id);
        }

        global::BelriZo.Business.Data.IVirtualDirectory IBelriZoModelReaderBase.SingleOrDefaultVirtualDirectory(Guid id)
        {
            return this.SingleOrDefault<global::BelriZo.Business.Data.IVirtualDirectory>(id);
        }

        global::BelriZo.Business.Data.IVirtualDirectory IBelriZoModelReaderBase.NewVirtualDirectory()
        {
            return this.New<global::BelriZo.Business.Data.IVirtualDirectory>();
        }

        global::BelriZo.Business.Data.IVirtualDirectory IBelriZoModelReader.VirtualDirectoryProxy(Guid id)
        {
            return this.GetProxy<global::BelriZo.Business.Data.IVirtualDirectory>(id);
        }

        /// <summary>
        /// The basic writes on IBelriZoModelWriterBase take the Pleasant.VirtualFileSystem
        /// interface instead. The base Create overload is therefore chosen for that static type,
        /// not for the BelriZo.Business.Data one used on the read side.
        /// </summary>
        void IBelriZoModelWriterBase.Create(global::Pleasant.VirtualFileSystem.IVirtualDirectory entity)
        {
            this.Create(entity);
        }

        void IBelriZoModelWriterBase.Update(global::Pleasant.VirtualFileSystem.IVirtualDirectory entity)
        {
            this.Update(entity);
        }

        void IBelriZoModelWriterBase.Delete(global::Pleasant.VirtualFileSystem.IVirtualDirectory entity)
        {
            this.Delete(entity);
        }

        /// <summary>
        /// The key-based delete is closed over the Pleasant.VirtualFileSystem type.
        /// DeleteVirtualDirectoryByIdAndFlush and both table locks below use the same type
        /// argument.
        /// </summary>
        void IBelriZoModelWriterBase.DeleteVirtualDirectoryById(Guid id)
        {
            this.DeleteById<global::Pleasant.VirtualFileSystem.IVirtualDirectory>(id);
        }

        /// <summary>
        /// From here the entity-typed writes switch to the BelriZo.Business.Data interface, so
        /// overload resolution in these bodies sees that type. The id-based delete and the locks
        /// keep the Pleasant one.
        /// </summary>
        void IBelriZoModelWriter.Create(global::BelriZo.Business.Data.IVirtualDirectory entity, Guid id)
        {
            this.Create(entity, id);
        }

        void IBelriZoModelWriter.CreateAndFlush(global::BelriZo.Business.Data.IVirtualDirectory entity)
        {
            this.CreateAndFlush(entity);
        }

        void IBelriZoModelWriter.CreateAndFlush(global::BelriZo.Business.Data.IVirtualDirectory entity, Guid id)
        {
            this.CreateAndFlush(entity, id);
        }

        void IBelriZoModelWriter.UpdateAndFlush(global::BelriZo.Business.Data.IVirtualDirectory entity)
        {
            this.UpdateAndFlush(entity);
        }

        void IBelriZoModelWriter.Save(global::BelriZo.Business.Data.IVirtualDirectory entity)
        {
            this.Save(entity);
        }

        void IBelriZoModelWriter.SaveAndFlush(global::BelriZo.Business.Data.IVirtualDirectory entity)
        {
            this.SaveAndFlush(entity);
        }

        global::BelriZo.Business.Data.IVirtualDirectory IBelriZoModelWriter.Merge(global::BelriZo.Business.Data.IVirtualDirectory entity)
        {
            // Merge and MergeAndFlush return the BelriZo.Business.Data type, matching what the
            // read members hand out.
            return this.Merge(entity);
        }

        global::BelriZo.Business.Data.IVirtualDirectory IBelriZoModelWriter.MergeAndFlush(global::BelriZo.Business.Data.IVirtualDirectory entity)
        {
            return this.MergeAndFlush(entity);
        }

        void IBelriZoModelWriter.DeleteAndFlush(global::BelriZo.Business.Data.IVirtualDirectory entity)
        {
            this.DeleteAndFlush(entity);
        }

        void IBelriZoModelWriter.DeleteVirtualDirectoryByIdAndFlush(Guid id)
        {
            this.DeleteByIdAndFlush<global::Pleasant.VirtualFileSystem.IVirtualDirectory>(id);
        }

        /// <summary>
        /// Both lock overloads name the Pleasant.VirtualFileSystem type, in line with the key-based
        /// deletes rather than with the read members.
        /// </summary>
        void IBelriZoModelWriter.LockVirtualDirectoryTable()
        {
            this.Lock<global::Pleasant.VirtualFileSystem.IVirtualDirectory>();
        }

        void IBelriZoModelWriter.LockVirtualDirectoryTable(TableLockLevel lockLevel)
        {
            this.Lock<global::Pleasant.VirtualFileSystem.IVirtualDirectory>(lockLevel);
        }
#endregion

#region VirtualFile

        /// <summary>
        /// The VirtualFile region covers query members only: no Single, New, Proxy, write or lock
        /// forwards are declared here. The member names use the spelling VirtualFilves, as declared
        /// on IBelriZoModelReaderBase.
        /// </summary>
        IQueryable<IVirtualFile> IBelriZoModelReaderBase.VirtualFilves
        {
            // IVirtualFile is written without a namespace, unlike every other entity type here. It
            // binds through the enclosing namespace and the using directives at the top, so adding
            // a type with the same name in one of those namespaces can change what it refers to or
            // make it ambiguous.
            get { return this.Linq<IVirtualFile>(); }
        }

        /// <summary>
        /// This region has no keyed lookup, so fetching one file by id means adding a restriction
        /// to this ICriteria or a Where on VirtualFilves.
        /// </summary>
        ICriteria IBelriZoModelReaderBase.VirtualFileCriteriaQuery()
        {
            return this.Criteria<IVirtualFile>();
        }

        IReadOnlyList<IVirtualFile> IBelriZoModelReaderBase.ListVirtualFilves()
        {
            // Passes no filter, so the list covers the whole file table. Narrow through the
            // criteria query or the LINQ property when only some files are needed.
            return this.List<IVirtualFile>();
        }

        Boolean IBelriZoModelReaderBase.AnyVirtualFilves()
        {
            // Existence check over all files. It takes no arguments, so it cannot answer whether a
            // particular file exists.
            return this.Any<IVirtualFile>();
        }

        Int64 IBelriZoModelReaderBase.CountVirtualFilves()
        {
            // Int64, like every other Count member in this class. The same range check applies
            // before narrowing it to Int32.
            return this.Count<IVirtualFile>();
        }
#endregion
#endregion
    }
}
