/*
 * Maps the model reader and writer interfaces onto the single repository field _repo, one block of
 * members per entity interface: config rules, credentials, credential access tokens, credential
 * groups, credential hosts and credential objects. Nearly every member hands its arguments to the
 * matching generic repository call, with the entity interface as the type argument, and returns
 * whatever comes back, so _repo is the only state these members share. Reads expose LINQ roots,
 * criteria, read-only lists, existence checks, counts, single lookups, new instances and proxies.
 * Writes cover create, update, save, merge and delete, with flushing variants, delete-by-id and
 * table locks.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using NHibernate;
using NHibernate.Criterion;
using NHibernate.Envers.Query;
using MelveTec;
using MelveTec.Typed;

#pragma warning disable CS0618

namespace BelriZo.Business.Data
{
	internal sealed partial class DataRepositoryBelriZoModelWriter : IBelriZoModelWriter
	{
        IAuditQuery IBelriZoModelReader.QueryRevisionsOfConfigRules(bool entitiesOnly, bool includeDeleted)
        {
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }

        IAuditQuery IBelriZoModelReader.QueryConfigRulesAtRevision(long revision, bool includeUnchanged)
        {
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }


        /// <summary>
        /// Explicit interface implementation, so it is reachable only through an
        /// IBelriZoModelWriterBase reference, not through the class itself; the repository decides
        /// the id here, while the overload taking a Guid passes one in.
        /// </summary>
        void IBelriZoModelWriterBase.Create(IConfigRule entity)
        {
            _repo.Create(entity);
        }

        void IBelriZoModelWriterBase.Update(IConfigRule entity)
        {
            _repo.Update(entity);
        }

        void IBelriZoModelWriterBase.Delete(IConfigRule entity)
        {
            _repo.Delete(entity);
        }

        /// <summary>
        /// Delete-by-id is two repository calls: Single&lt;IConfigRule&gt;(id) loads the entity,
        /// and Delete receives exactly what that lookup returned. There is no check in between, so
        /// an unmatched id behaves however Single behaves for it.
        /// </summary>
        void IBelriZoModelWriterBase.DeleteConfigRuleById(Guid id)
        {
            var instance = _repo.Single<IConfigRule>(id);
            _repo.Delete(instance);
        }

        /// <summary>
        /// The caller supplies the identifier, and it goes to _repo.Create unchanged alongside the
        /// entity.
        /// </summary>
        void IBelriZoModelWriter.Create(IConfigRule entity, Guid id)
        {
            _repo.Create(entity, id);
        }

        /// <summary>
        /// One repository call covers both creating and flushing; this member adds no ordering of
        /// its own.
        /// </summary>
        void IBelriZoModelWriter.CreateAndFlush(IConfigRule entity)
        {
            _repo.CreateAndFlush(entity);
        }

        void IBelriZoModelWriter.CreateAndFlush(IConfigRule entity, Guid id)
        {
            _repo.CreateAndFlush(entity, id);
        }

        void IBelriZoModelWriter.UpdateAndFlush(IConfigRule entity)
        {
            _repo.UpdateAndFlush(entity);
        }

        void IBelriZoModelWriter.Save(IConfigRule entity)
        {
            _repo.Save(entity);
        }

        void IBelriZoModelWriter.SaveAndFlush(IConfigRule entity)
        {
            _repo.SaveAndFlush(entity);
        }

        /// <summary>
        /// Returns the repository's result rather than the argument, so callers should continue
        /// with the returned instance and not assume it is the one they passed in.
        /// </summary>
        IConfigRule IBelriZoModelWriter.Merge(IConfigRule entity)
        {
            return _repo.Merge(entity);
        }

        IConfigRule IBelriZoModelWriter.MergeAndFlush(IConfigRule entity)
        {
            return _repo.MergeAndFlush(entity);
        }

        void IBelriZoModelWriter.DeleteAndFlush(IConfigRule entity)
        {
            _repo.DeleteAndFlush(entity);
        }

        /// <summary>
        /// Unlike DeleteAndFlush, which is a single repository call, this runs lookup, Delete and
        /// Flush as three calls in that order. The Flush runs only after both earlier calls return,
        /// and it is skipped if either throws.
        /// </summary>
        void IBelriZoModelWriter.DeleteConfigRuleByIdAndFlush(Guid id)
        {
            var instance = _repo.Single<IConfigRule>(id);
            _repo.Delete(instance);
            _repo.Flush();
        }

        /// <summary>
        /// The parameterless overload fixes the lock level at TableLockLevel.Write; use the
        /// overload below to ask for another level.
        /// </summary>
        void IBelriZoModelWriter.LockConfigRuleTable()
        {
            _repo.Lock<IConfigRule>(TableLockLevel.Write);
        }

        /// <summary>
        /// Passes the caller's lock level straight through to the repository for the IConfigRule
        /// table.
        /// </summary>
        void IBelriZoModelWriter.LockConfigRuleTable(TableLockLevel lockLevel)
        {
            _repo.Lock<IConfigRule>(lockLevel);
        }
        /// <summary>
        /// Each read of this property calls _repo.Linq again, and nothing is cached here, so
        /// callers compose their own Where or Select clauses on the returned root.
        /// </summary>
        IQueryable<ICredential> IBelriZoModelReaderBase.Credentials
        {
            get { return _repo.Linq<ICredential>(); }
        }

        /// <summary>
        /// Returns an NHibernate ICriteria rooted at ICredential, to which callers add restrictions
        /// such as those from NHibernate.Criterion.
        /// </summary>
        ICriteria IBelriZoModelReaderBase.CredentialCriteriaQuery()
        {
            return _repo.Criteria<ICredential>();
        }
        /// <summary>
        /// ReadOnlyCollection wraps the list from _repo.List rather than copying it, so callers
        /// cannot add or remove items through it. If the repository returned null, the
        /// ReadOnlyCollection constructor would throw ArgumentNullException.
        /// </summary>
        IReadOnlyList<ICredential> IBelriZoModelReaderBase.ListCredentials()
        {
            return new ReadOnlyCollection<ICredential>(_repo.List<ICredential>());
        }

        bool IBelriZoModelReaderBase.AnyCredentials()
        {
            return _repo.Any<ICredential>();
        }

        /// <summary>
        /// The count comes back as a long, so very large tables do not overflow an int.
        /// </summary>
        long IBelriZoModelReaderBase.CountCredentials()
        {
            return _repo.Count<ICredential>();
        }

        /// <summary>
        /// Takes no id, so it returns whatever _repo.Single yields for the whole ICredential set.
        /// </summary>
        ICredential IBelriZoModelReaderBase.SingleCredential()
        {
            return _repo.Single<ICredential>();
        }

        /// <summary>
        /// Falls back with ??: if SingleOrDefault finds no credential for the id, the result of
        /// _repo.New&lt;ICredential&gt;() is returned instead of null. For example, an unknown Guid
        /// yields a new instance whose id is not the one that was asked for.
        /// </summary>
        ICredential IBelriZoModelReaderBase.SingleCredential(Guid id)
        {
            return _repo.SingleOrDefault<ICredential>(id) ?? _repo.New<ICredential>();
        }

        /// <summary>
        /// Unlike SingleCredential(Guid), this has no fallback, so callers must handle a null
        /// result.
        /// </summary>
        ICredential IBelriZoModelReaderBase.SingleOrDefaultCredential(Guid id)
        {
            return _repo.SingleOrDefault<ICredential>(id);
        }

        ICredential IBelriZoModelReaderBase.NewCredential()
        {
            return _repo.New<ICredential>();
        }

        /// <summary>
        /// Asks the repository for a proxy by id instead of running a query, so no existence check
        /// is made here.
        /// </summary>
        ICredential IBelriZoModelReader.CredentialProxy(Guid id)
        {
            return _repo.GetProxy<ICredential>(id);
        }

        IEnumerable<long> IBelriZoModelReader.GetCredentialRevisions(Guid id)
        {
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }

        ICredential IBelriZoModelReader.SingleCredentialAtRevision(Guid id, long revision)
        {
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }

        IAuditQuery IBelriZoModelReader.QueryRevisionsOfCredentials(bool entitiesOnly, bool includeDeleted)
        {
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }

        IAuditQuery IBelriZoModelReader.QueryCredentialsAtRevision(long revision, bool includeUnchanged)
        {
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }


        /// <summary>
        /// The credential writer members below mirror the config-rule ones: each forwards to the
        /// same-named _repo call with ICredential as the entity type.
        /// </summary>
        void IBelriZoModelWriterBase.Create(ICredential entity)
        {
            _repo.Create(entity);
        }

        void IBelriZoModelWriterBase.Update(ICredential entity)
        {
            _repo.Update(entity);
        }

        void IBelriZoModelWriterBase.Delete(ICredential entity)
        {
            _repo.Delete(entity);
        }

        /// <summary>
        /// Same lookup-then-delete pair as for config rules; no flush follows, so when the deletion
        /// reaches storage is left to the repository.
        /// </summary>
        void IBelriZoModelWriterBase.DeleteCredentialById(Guid id)
        {
            var instance = _repo.Single<ICredential>(id);
            _repo.Delete(instance);
        }

        void IBelriZoModelWriter.Create(ICredential entity, Guid id)
        {
            _repo.Create(entity, id);
        }

        void IBelriZoModelWriter.CreateAndFlush(ICredential entity)
        {
            _repo.CreateAndFlush(entity);
        }

        void IBelriZoModelWriter.CreateAndFlush(ICredential entity, Guid id)
        {
            _repo.CreateAndFlush(entity, id);
        }

        void IBelriZoModelWriter.UpdateAndFlush(ICredential entity)
        {
            _repo.UpdateAndFlush(entity);
        }

        void IBelriZoModelWriter.Save(ICredential entity)
        {
            _repo.Save(entity);
        }

        void IBelriZoModelWriter.SaveAndFlush(ICredential entity)
        {
            // Saving and flushing are one repository call here, in contrast to the three-step
            // delete-by-id-and-flush below.
            _repo.SaveAndFlush(entity);
        }

        ICredential IBelriZoModelWriter.Merge(ICredential entity)
        {
            return _repo.Merge(entity);
        }

        ICredential IBelriZoModelWriter.MergeAndFlush(ICredential entity)
        {
            return _repo.MergeAndFlush(entity);
        }

        void IBelriZoModelWriter.DeleteAndFlush(ICredential entity)
        {
            _repo.DeleteAndFlush(entity);
        }

        /// <summary>
        /// Three calls in order: lookup, Delete, then an explicit Flush; a failing lookup stops the
        /// sequence before anything is deleted or flushed.
        /// </summary>
        void IBelriZoModelWriter.DeleteCredentialByIdAndFlush(Guid id)
        {
            var instance = _repo.Single<ICredential>(id);
            _repo.Delete(instance);
            _repo.Flush();
        }

        /// <summary>
        /// Write is the default level when the caller gives none.
        /// </summary>
        void IBelriZoModelWriter.LockCredentialTable()
        {
            _repo.Lock<ICredential>(TableLockLevel.Write);
        }

        void IBelriZoModelWriter.LockCredentialTable(TableLockLevel lockLevel)
        {
            _repo.Lock<ICredential>(lockLevel);
        }
        /// <summary>
        /// The access-token members follow the credential pattern, with ICredentialAccessToken as
        /// the type argument for every repository call in this block.
        /// </summary>
        IQueryable<ICredentialAccessToken> IBelriZoModelReaderBase.CredentialAccessTokens
        {
            get { return _repo.Linq<ICredentialAccessToken>(); }
        }

        ICriteria IBelriZoModelReaderBase.CredentialAccessTokenCriteriaQuery()
        {
            return _repo.Criteria<ICredentialAccessToken>();
        }
        /// <summary>
        /// The returned wrapper is read-only over the repository's list, which is not copied.
        /// </summary>
        IReadOnlyList<ICredentialAccessToken> IBelriZoModelReaderBase.ListCredentialAccessTokens()
        {
            return new ReadOnlyCollection<ICredentialAccessToken>(_repo.List<ICredentialAccessToken>());
        }

        bool IBelriZoModelReaderBase.AnyCredentialAccessTokens()
        {
            return _repo.Any<ICredentialAccessToken>();
        }

        long IBelriZoModelReaderBase.CountCredentialAccessTokens()
        {
            return _repo.Count<ICredentialAccessToken>();
        }

        ICredentialAccessToken IBelriZoModelReaderBase.SingleCredentialAccessToken()
        {
            return _repo.Single<ICredentialAccessToken>();
        }

        /// <summary>
        /// If no token matches the id, a fresh _repo.New&lt;ICredentialAccessToken&gt;() is
        /// returned, so the result is never null from the lookup path.
        /// SingleOrDefaultCredentialAccessToken is the variant that can return null.
        /// </summary>
        ICredentialAccessToken IBelriZoModelReaderBase.SingleCredentialAccessToken(Guid id)
        {
            return _repo.SingleOrDefault<ICredentialAccessToken>(id) ?? _repo.New<ICredentialAccessToken>();
        }

        ICredentialAccessToken IBelriZoModelReaderBase.SingleOrDefaultCredentialAccessToken(Guid id)
        {
            return _repo.SingleOrDefault<ICredentialAccessToken>(id);
        }

        ICredentialAccessToken IBelriZoModelReaderBase.NewCredentialAccessToken()
        {
            return _repo.New<ICredentialAccessToken>();
        }

        /// <summary>
        /// Returns the repository's proxy for the id without loading it.
        /// </summary>
        ICredentialAccessToken IBelriZoModelReader.CredentialAccessTokenProxy(Guid id)
        {
            return _repo.GetProxy<ICredentialAccessToken>(id);
        }


        void IBelriZoModelWriterBase.Create(ICredentialAccessToken entity)
        {
            _repo.Create(entity);
        }

        void IBelriZoModelWriterBase.Update(ICredentialAccessToken entity)
        {
            _repo.Update(entity);
        }

        void IBelriZoModelWriterBase.Delete(ICredentialAccessToken entity)
        {
            _repo.Delete(entity);
        }

        /// <summary>
        /// Passes the result of Single straight to Delete, as the other delete-by-id members do.
        /// </summary>
        void IBelriZoModelWriterBase.DeleteCredentialAccessTokenById(Guid id)
        {
            var instance = _repo.Single<ICredentialAccessToken>(id);
            _repo.Delete(instance);
        }

        void IBelriZoModelWriter.Create(ICredentialAccessToken entity, Guid id)
        {
            _repo.Create(entity, id);
        }

        void IBelriZoModelWriter.CreateAndFlush(ICredentialAccessToken entity)
        {
            _repo.CreateAndFlush(entity);
        }

        void IBelriZoModelWriter.CreateAndFlush(ICredentialAccessToken entity, Guid id)
        {
            _repo.CreateAndFlush(entity, id);
        }

        void IBelriZoModelWriter.UpdateAndFlush(ICredentialAccessToken entity)
        {
            _repo.UpdateAndFlush(entity);
        }

        void IBelriZoModelWriter.Save(ICredentialAccessToken entity)
        {
            _repo.Save(entity);
        }

        void IBelriZoModelWriter.SaveAndFlush(ICredentialAccessToken entity)
        {
            _repo.SaveAndFlush(entity);
        }

        /// <summary>
        /// The caller gets back the repository's merge result, which need not be the object passed
        /// in.
        /// </summary>
        ICredentialAccessToken IBelriZoModelWriter.Merge(ICredentialAccessToken entity)
        {
            return _repo.Merge(entity);
        }

        ICredentialAccessToken IBelriZoModelWriter.MergeAndFlush(ICredentialAccessToken entity)
        {
            return _repo.MergeAndFlush(entity);
        }

        void IBelriZoModelWriter.DeleteAndFlush(ICredentialAccessToken entity)
        {
            _repo.DeleteAndFlush(entity);
        }

        /// <summary>
        /// Deletes and then flushes explicitly within this call, after the lookup by id succeeds.
        /// </summary>
        void IBelriZoModelWriter.DeleteCredentialAccessTokenByIdAndFlush(Guid id)
        {
            var instance = _repo.Single<ICredentialAccessToken>(id);
            _repo.Delete(instance);
            _repo.Flush();
        }

        void IBelriZoModelWriter.LockCredentialAccessTokenTable()
        {
            _repo.Lock<ICredentialAccessToken>(TableLockLevel.Write);
        }

        /// <summary>
        /// The lock level is caller-chosen; the parameterless overload uses Write.
        /// </summary>
        void IBelriZoModelWriter.LockCredentialAccessTokenTable(TableLockLevel lockLevel)
        {
            _repo.Lock<ICredentialAccessToken>(lockLevel);
        }
        /// <summary>
        /// The credential-group block repeats the same reader and writer shape, typed to
        /// ICredentialGroup.
        /// </summary>
        IQueryable<ICredentialGroup> IBelriZoModelReaderBase.CredentialGroups
        {
            get { return _repo.Linq<ICredentialGroup>(); }
        }

        ICriteria IBelriZoModelReaderBase.CredentialGroupCriteriaQuery()
        {
            return _repo.Criteria<ICredentialGroup>();
        }
        /// <summary>
        /// Wraps, without copying, the list from _repo.List&lt;ICredentialGroup&gt;().
        /// </summary>
        IReadOnlyList<ICredentialGroup> IBelriZoModelReaderBase.ListCredentialGroups()
        {
            return new ReadOnlyCollection<ICredentialGroup>(_repo.List<ICredentialGroup>());
        }

        bool IBelriZoModelReaderBase.AnyCredentialGroups()
        {
            return _repo.Any<ICredentialGroup>();
        }

        long IBelriZoModelReaderBase.CountCredentialGroups()
        {
            return _repo.Count<ICredentialGroup>();
        }

        ICredentialGroup IBelriZoModelReaderBase.SingleCredentialGroup()
        {
            return _repo.Single<ICredentialGroup>();
        }

        /// <summary>
        /// Uses the same null fallback: a missing group id yields a result from
        /// _repo.New&lt;ICredentialGroup&gt;() instead of null.
        /// </summary>
        ICredentialGroup IBelriZoModelReaderBase.SingleCredentialGroup(Guid id)
        {
            return _repo.SingleOrDefault<ICredentialGroup>(id) ?? _repo.New<ICredentialGroup>();
        }

        ICredentialGroup IBelriZoModelReaderBase.SingleOrDefaultCredentialGroup(Guid id)
        {
            return _repo.SingleOrDefault<ICredentialGroup>(id);
        }

        ICredentialGroup IBelriZoModelReaderBase.NewCredentialGroup()
        {
            return _repo.New<ICredentialGroup>();
        }

        ICredentialGroup IBelriZoModelReader.CredentialGroupProxy(Guid id)
        {
            return _repo.GetProxy<ICredentialGroup>(id);
        }

        IEnumerable<long> IBelriZoModelReader.GetCredentialGroupRevisions(Guid id)
        {
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }

        ICredentialGroup IBelriZoModelReader.SingleCredentialGroupAtRevision(Guid id, long revision)
        {
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }

        IAuditQuery IBelriZoModelReader.QueryRevisionsOfCredentialGroups(bool entitiesOnly, bool includeDeleted)
        {
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }

        IAuditQuery IBelriZoModelReader.QueryCredentialGroupsAtRevision(long revision, bool includeUnchanged)
        {
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }


        void IBelriZoModelWriterBase.Create(ICredentialGroup entity)
        {
            _repo.Create(entity);
        }

        void IBelriZoModelWriterBase.Update(ICredentialGroup entity)
        {
            _repo.Update(entity);
        }

        void IBelriZoModelWriterBase.Delete(ICredentialGroup entity)
        {
            _repo.Delete(entity);
        }

        /// <summary>
        /// The lookup must come first, because Delete takes an entity, not an id.
        /// </summary>
        void IBelriZoModelWriterBase.DeleteCredentialGroupById(Guid id)
        {
            var instance = _repo.Single<ICredentialGroup>(id);
            _repo.Delete(instance);
        }

        void IBelriZoModelWriter.Create(ICredentialGroup entity, Guid id)
        {
            _repo.Create(entity, id);
        }

        void IBelriZoModelWriter.CreateAndFlush(ICredentialGroup entity)
        {
            _repo.CreateAndFlush(entity);
        }

        void IBelriZoModelWriter.CreateAndFlush(ICredentialGroup entity, Guid id)
        {
            _repo.CreateAndFlush(entity, id);
        }

        void IBelriZoModelWriter.UpdateAndFlush(ICredentialGroup entity)
        {
            _repo.UpdateAndFlush(entity);
        }

        void IBelriZoModelWriter.Save(ICredentialGroup entity)
        {
            _repo.Save(entity);
        }

        void IBelriZoModelWriter.SaveAndFlush(ICredentialGroup entity)
        {
            _repo.SaveAndFlush(entity);
        }

        /// <summary>
        /// Callers should use the returned group, since the repository may hand back an instance
        /// other than the argument.
        /// </summary>
        ICredentialGroup IBelriZoModelWriter.Merge(ICredentialGroup entity)
        {
            return _repo.Merge(entity);
        }

        ICredentialGroup IBelriZoModelWriter.MergeAndFlush(ICredentialGroup entity)
        {
            return _repo.MergeAndFlush(entity);
        }

        void IBelriZoModelWriter.DeleteAndFlush(ICredentialGroup entity)
        {
            _repo.DeleteAndFlush(entity);
        }

        /// <summary>
        /// Ends with _repo.Flush(), so the deletion is pushed by this member itself, not by a
        /// combined repository call.
        /// </summary>
        void IBelriZoModelWriter.DeleteCredentialGroupByIdAndFlush(Guid id)
        {
            var instance = _repo.Single<ICredentialGroup>(id);
            _repo.Delete(instance);
            _repo.Flush();
        }

        void IBelriZoModelWriter.LockCredentialGroupTable()
        {
            _repo.Lock<ICredentialGroup>(TableLockLevel.Write);
        }

        /// <summary>
        /// Passes the requested level through for the ICredentialGroup table.
        /// </summary>
        void IBelriZoModelWriter.LockCredentialGroupTable(TableLockLevel lockLevel)
        {
            _repo.Lock<ICredentialGroup>(lockLevel);
        }
        /// <summary>
        /// The credential-host block follows, typed to ICredentialHost throughout.
        /// </summary>
        IQueryable<ICredentialHost> IBelriZoModelReaderBase.CredentialHosts
        {
            get { return _repo.Linq<ICredentialHost>(); }
        }

        ICriteria IBelriZoModelReaderBase.CredentialHostCriteriaQuery()
        {
            return _repo.Criteria<ICredentialHost>();
        }
        IReadOnlyList<ICredentialHost> IBelriZoModelReaderBase.ListCredentialHosts()
        {
            return new ReadOnlyCollection<ICredentialHost>(_repo.List<ICredentialHost>());
        }

        bool IBelriZoModelReaderBase.AnyCredentialHosts()
        {
            return _repo.Any<ICredentialHost>();
        }

        long IBelriZoModelReaderBase.CountCredentialHosts()
        {
            return _repo.Count<ICredentialHost>();
        }

        ICredentialHost IBelriZoModelReaderBase.SingleCredentialHost()
        {
            return _repo.Single<ICredentialHost>();
        }

        /// <summary>
        /// An unmatched id gives the result of _repo.New&lt;ICredentialHost&gt;(), so callers
        /// cannot tell a found host from a new one by null checks alone.
        /// </summary>
        ICredentialHost IBelriZoModelReaderBase.SingleCredentialHost(Guid id)
        {
            return _repo.SingleOrDefault<ICredentialHost>(id) ?? _repo.New<ICredentialHost>();
        }

        ICredentialHost IBelriZoModelReaderBase.SingleOrDefaultCredentialHost(Guid id)
        {
            return _repo.SingleOrDefault<ICredentialHost>(id);
        }

        ICredentialHost IBelriZoModelReaderBase.NewCredentialHost()
        {
            return _repo.New<ICredentialHost>();
        }

        ICredentialHost IBelriZoModelReader.CredentialHostProxy(Guid id)
        {
            return _repo.GetProxy<ICredentialHost>(id);
        }

        IEnumerable<long> IBelriZoModelReader.GetCredentialHostRevisions(Guid id)
        {
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }

        ICredentialHost IBelriZoModelReader.SingleCredentialHostAtRevision(Guid id, long revision)
        {
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }

        IAuditQuery IBelriZoModelReader.QueryRevisionsOfCredentialHosts(bool entitiesOnly, bool includeDeleted)
        {
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }

        IAuditQuery IBelriZoModelReader.QueryCredentialHostsAtRevision(long revision, bool includeUnchanged)
        {
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }


        void IBelriZoModelWriterBase.Create(ICredentialHost entity)
        {
            _repo.Create(entity);
        }

        void IBelriZoModelWriterBase.Update(ICredentialHost entity)
        {
            _repo.Update(entity);
        }

        void IBelriZoModelWriterBase.Delete(ICredentialHost entity)
        {
            _repo.Delete(entity);
        }

        /// <summary>
        /// The lookup feeds Delete directly, with no null check between the two calls.
        /// </summary>
        void IBelriZoModelWriterBase.DeleteCredentialHostById(Guid id)
        {
            var instance = _repo.Single<ICredentialHost>(id);
            _repo.Delete(instance);
        }

        void IBelriZoModelWriter.Create(ICredentialHost entity, Guid id)
        {
            _repo.Create(entity, id);
        }

        void IBelriZoModelWriter.CreateAndFlush(ICredentialHost entity)
        {
            _repo.CreateAndFlush(entity);
        }

        void IBelriZoModelWriter.CreateAndFlush(ICredentialHost entity, Guid id)
        {
            _repo.CreateAndFlush(entity, id);
        }

        void IBelriZoModelWriter.UpdateAndFlush(ICredentialHost entity)
        {
            _repo.UpdateAndFlush(entity);
        }

        void IBelriZoModelWriter.Save(ICredentialHost entity)
        {
            _repo.Save(entity);
        }

        void IBelriZoModelWriter.SaveAndFlush(ICredentialHost entity)
        {
            _repo.SaveAndFlush(entity);
        }

        /// <summary>
        /// The merge result comes from the repository and is what callers should keep using.
        /// </summary>
        ICredentialHost IBelriZoModelWriter.Merge(ICredentialHost entity)
        {
            return _repo.Merge(entity);
        }

        ICredentialHost IBelriZoModelWriter.MergeAndFlush(ICredentialHost entity)
        {
            return _repo.MergeAndFlush(entity);
        }

        void IBelriZoModelWriter.DeleteAndFlush(ICredentialHost entity)
        {
            _repo.DeleteAndFlush(entity);
        }

        /// <summary>
        /// Order matters: the host must be loaded before Delete can receive it, and Flush runs
        /// last.
        /// </summary>
        void IBelriZoModelWriter.DeleteCredentialHostByIdAndFlush(Guid id)
        {
            var instance = _repo.Single<ICredentialHost>(id);
            _repo.Delete(instance);
            _repo.Flush();
        }

        /// <summary>
        /// Locks the ICredentialHost table at the Write level.
        /// </summary>
        void IBelriZoModelWriter.LockCredentialHostTable()
        {
            _repo.Lock<ICredentialHost>(TableLockLevel.Write);
        }

        void IBelriZoModelWriter.LockCredentialHostTable(TableLockLevel lockLevel)
        {
            _repo.Lock<ICredentialHost>(lockLevel);
        }
        /// <summary>
        /// The credential-object reader block starts here, with ICredentialObject as the type
        /// argument for each repository call.
        /// </summary>
        IQueryable<ICredentialObject> IBelriZoModelReaderBase.CredentialObjects
        {
            get { return _repo.Linq<ICredentialObject>(); }
        }

        ICriteria IBelriZoModelReaderBase.CredentialObjectCriteriaQuery()
        {
            return _repo.Criteria<ICredentialObject>();
        }
        /// <summary>
        /// Read-only view over the repository's list; it is not a copy, so it reflects that list as
        /// returned.
        /// </summary>
        IReadOnlyList<ICredentialObject> IBelriZoModelReaderBase.ListCredentialObjects()
        {
            return new ReadOnlyCollection<ICredentialObject>(_repo.List<ICredentialObject>());
        }

        bool IBelriZoModelReaderBase.AnyCredentialObjects()
        {
            return _repo.Any<ICredentialObject>();
        }

        long IBelriZoModelReaderBase.CountCredentialObjects()
        {
            return _repo.Count<ICredentialObject>();
        }

        ICredentialObject IBelriZoModelReaderBase.SingleCredentialObject()
        {
            return _repo.Single<ICredentialObject>();
        }

        /// <summary>
        /// If SingleOrDefault returns null for the id, the ?? operator substitutes
        /// _repo.New&lt;ICredentialObject&gt;(), so a missing object still yields a non-null
        /// result.
        /// </summary>
        ICredentialObject IBelriZoModelReaderBase.SingleCredentialObject(Guid id)
        {
            return _repo.SingleOrDefault<ICredentialObject>(id) ?? _repo.New<ICredentialObject>();
        }

        /// <summary>
        /// Returns null when no object has the id, because no fallback is applied.
        /// </summary>
        ICredentialObject IBelriZoModelReaderBase.SingleOrDefaultCredentialObject(Guid id)
        {
            return _repo.SingleOrDefault<ICredentialObject>(id);
        }

        ICredentialObject IBelriZoModelReaderBase.NewCredentialObject()
        {
            return _repo.New<ICredentialObject>();
        }

        /// <summary>
        /// Returns the repository's proxy for the id; no query is issued by this member.
        /// </summary>
        ICredentialObject IBelriZoModelReader.CredentialObjectProxy(Guid id)
        {
            return _repo.GetProxy<ICredentialObject>(id);
        }

        IEnumerable<long> IBelriZoModelReader.GetCredentialObjectRevisions(Guid id)
        {
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }

        ICredentialObject IBelriZoModelReader.SingleCredentialObjectAtRevision(Guid id, long revision)
        {
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }

        IAuditQuery IBelriZoModelReader.QueryRevisionsOfCredentialObjects(bool entitiesOnly, bool includeDeleted)
        {
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }

        IAuditQuery IBelriZoModelReader.QueryCredentialObjectsAtRevision(long revision, bool includeUnchanged)
        {
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }


        /// <summary>
        /// The credential-object writer members forward Create, Update and Delete to the
        /// repository, typed to ICredentialObject.
        /// </summary>
        void IBelriZoModelWriterBase.Create(ICredentialObject entity)
        {
            _repo.Create(entity);
        }

        void IBelriZoModelWriterBase.Update(ICredentialObject entity)
        {
            _repo.Update(entity);
        }

        /// <summary>
        /// Deletes the given instance through the repository; unlike the delete-by-id members, no
        /// lookup is involved because the caller already holds the entity.
        /// </summary>
        void IBelriZoModelWriterBase.Delete(ICredentialObject entity)
        {
            _repo.Delete(entity);
        }

    }

}
