/*
 * Implements the model reader and writer interfaces for audit events, audit sessions, challenges,
 * challenge policies, client configs, comment triggers and config rules by forwarding every call
 * to the shared _repo field with the matching entity type. The reader-base members expose a LINQ
 * queryable, a criteria query, a read-only list, existence and count checks, single lookups and
 * new instances, and the writer-base members create, update and delete. The writer members add
 * explicit-id creation, save, merge, table locks and variants that end in AndFlush. AndFlush
 * variants push pending changes through the repository within the same call, while the plain
 * variants leave them for a later flush. The revision-reading members for client configs, comment
 * triggers and config rules throw NotImplementedException instead of querying history.
 */
using System;
using System.Web;
using Pleasant;
using BeltaTor;
using BeltaTor.Model;
using MelveTec;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using NHibernate.Criterion;
using NHibernate;
using MelveTec.Typed;
using NHibernate.Envers.Configuration.Fluent;
using NHibernate.Envers.Query;
using Pleasant.VirtualFileSystem;
using Pleasant.Processing.Database;
using Pleasant.Templating;

namespace BelriZo.Business.Data
{
	sealed internal partial class DataRepositoryBelriZoModelWriter
		: IBelriZoModelWriter
    {
        #region IBelriZoModelWriter methods and properties
		/// <summary>
		/// Loads the audit event by id with Single and deletes it, then flushes. Single runs first
		/// because Delete needs the entity instance, not just its key.
		/// </summary>
		void IBelriZoModelWriter.DeleteAuditEventByIdAndFlush( Guid id )
		{
			var entity = _repo.Single<IAuditEvent>( id ); 
			_repo.Delete<IAuditEvent>( entity ); 
			// Flush runs after Delete so the removal reaches the database before this method
			// returns. DeleteAuditEventByIdAndFlush depends on this step, and it is what separates
			// it from a plain delete.
			_repo.Flush();
		}
		/// <summary>
		/// Parameterless overload that passes TableLockLevel.None to the repository. Use the
		/// overload below when a caller needs a particular level.
		/// </summary>
		void IBelriZoModelWriter.LockAuditEventTable( )
		{
			_repo.Lock<IAuditEvent>(TableLockLevel.None);
		}
		void IBelriZoModelWriter.LockAuditEventTable( TableLockLevel lockLevel )
		{
			_repo.Lock<IAuditEvent>(lockLevel);
		}
		#endregion

		#region IBelriZoModelReaderBase methods and properties
		/// <summary>
		/// Every read of this property gets a fresh queryable from the repository. Filters composed
		/// on it are run by the repository's LINQ provider when enumerated, not when the property
		/// is read.
		/// </summary>
		IQueryable<IAuditSession> IBelriZoModelReaderBase.AuditSessions 
		{
			get { return _repo.Linq<IAuditSession>(); }
		}
		/// <summary>
		/// Returns a new NHibernate ICriteria rooted at audit sessions, so callers can add
		/// restrictions and projections before listing.
		/// </summary>
		ICriteria IBelriZoModelReaderBase.AuditSessionCriteriaQuery()
		{
			return _repo.Criteria<IAuditSession>();
		}
		IReadOnlyList<IAuditSession> IBelriZoModelReaderBase.ListAuditSessions()
		{
			// Wraps the repository's list in a ReadOnlyCollection, so callers cannot add or remove
			// items through the returned IReadOnlyList. An empty table yields an empty wrapper
			// rather than null, as long as List returns an empty list.
			return new ReadOnlyCollection<IAuditSession>( _repo.List<IAuditSession>() );
		}
		bool IBelriZoModelReaderBase.AnyAuditSessions()
		{
			return _repo.Any<IAuditSession>();
		}
		long IBelriZoModelReaderBase.CountAuditSessions()
		{
			return _repo.Count<IAuditSession>();
		}
		/// <summary>
		/// Parameterless lookup with no filter. It returns whatever Single gives when the table
		/// holds one row, and Single's own handling applies to zero or several rows.
		/// </summary>
		IAuditSession IBelriZoModelReaderBase.SingleAuditSession( )
		{
			return _repo.Single<IAuditSession>( );
		}
		/// <summary>
		/// Never returns null when New returns an instance. A known id gives the stored session,
		/// and an unknown id makes SingleOrDefault return null, so the ?? falls through to a fresh
		/// instance from New. Callers that must tell "missing" from "found" should use
		/// SingleOrDefaultAuditSession instead.
		/// </summary>
		IAuditSession IBelriZoModelReaderBase.SingleAuditSession( Guid id )
		{
			return _repo.SingleOrDefault<IAuditSession>( id ) ?? _repo.New<IAuditSession>( );
		}
		/// <summary>
		/// Returns null for an unknown id, unlike SingleAuditSession(Guid), which substitutes a new
		/// instance.
		/// </summary>
		IAuditSession IBelriZoModelReaderBase.SingleOrDefaultAuditSession( Guid id )
		{
			return _repo.SingleOrDefault<IAuditSession>( id );
		}
		IAuditSession IBelriZoModelReaderBase.NewAuditSession()
		{
			return _repo.New<IAuditSession>();
		}
		#endregion
		#region IBelriZoModelReader methods and properties
		/// <summary>
		/// Asks the repository for a proxy keyed by id rather than loading through Single. Whether
		/// and when the row is read depends on the repository's proxy handling.
		/// </summary>
		IAuditSession IBelriZoModelReader.AuditSessionProxy(Guid id)
		{
			return _repo.GetProxy<IAuditSession>(id);
		}
		#endregion
		#region IBelriZoModelWriterBase methods and properties
		void IBelriZoModelWriterBase.Create( IAuditSession entity )
		{
			_repo.Create<IAuditSession>( entity );
		}
		void IBelriZoModelWriterBase.Update( IAuditSession entity )
		{
			_repo.Update<IAuditSession>( entity );
		}
		void IBelriZoModelWriterBase.Delete( IAuditSession entity )
		{
			_repo.Delete<IAuditSession>( entity );
		}
		/// <summary>
		/// Uses Single rather than SingleOrDefault, so an unknown id is left to Single's own
		/// handling instead of being skipped. No flush follows here; the deletion waits for a later
		/// flush or DeleteAuditSessionByIdAndFlush.
		/// </summary>
		void IBelriZoModelWriterBase.DeleteAuditSessionById( Guid id )
		{
			var entity = _repo.Single<IAuditSession>( id ); 
			_repo.Delete<IAuditSession>( entity ); 
		}
		#endregion

		#region IBelriZoModelWriter methods and properties
		/// <summary>
		/// Creates the session under the caller-supplied id instead of letting the repository
		/// assign one. CreateAndFlush(entity, id) below is the flushing counterpart.
		/// </summary>
		void IBelriZoModelWriter.Create( IAuditSession entity, Guid id )
		{
			_repo.Create<IAuditSession>( entity, id );
		}
		/// <summary>
		/// Same as Create but flushes within the call, so problems surface here instead of at a
		/// later flush.
		/// </summary>
		void IBelriZoModelWriter.CreateAndFlush( IAuditSession entity )
		{
			_repo.CreateAndFlush<IAuditSession>( entity );
		}
		void IBelriZoModelWriter.CreateAndFlush( IAuditSession entity, Guid id )
		{
			_repo.CreateAndFlush<IAuditSession>( entity, id );
		}
		void IBelriZoModelWriter.UpdateAndFlush( IAuditSession entity )
		{
			_repo.UpdateAndFlush<IAuditSession>( entity );
		}

		/// <summary>
		/// Save and SaveAndFlush forward to the repository's Save path, which is separate from the
		/// Create and Update methods above. SaveAndFlush adds a flush.
		/// </summary>
		void IBelriZoModelWriter.Save(IAuditSession entity)
		{
			_repo.Save<IAuditSession>( entity );
		}
		void IBelriZoModelWriter.SaveAndFlush(IAuditSession entity)
		{
			_repo.SaveAndFlush<IAuditSession>( entity );
		}

		/// <summary>
		/// Returns the repository's merge result, which may be a different instance from the
		/// argument. Callers should keep using the returned object.
		/// </summary>
		IAuditSession IBelriZoModelWriter.Merge(IAuditSession entity)
		{
			return _repo.Merge<IAuditSession>( entity );
		}
		IAuditSession IBelriZoModelWriter.MergeAndFlush(IAuditSession entity)
		{
			return _repo.MergeAndFlush<IAuditSession>( entity );
		}

		void IBelriZoModelWriter.DeleteAndFlush( IAuditSession entity )
		{
			_repo.DeleteAndFlush<IAuditSession>( entity );
		}
		/// <summary>
		/// Same lookup-then-delete as DeleteAuditSessionById, followed by Flush so the row is
		/// removed before returning. Flush must come after Delete or the removal would not be
		/// included.
		/// </summary>
		void IBelriZoModelWriter.DeleteAuditSessionByIdAndFlush( Guid id )
		{
			var entity = _repo.Single<IAuditSession>( id ); 
			_repo.Delete<IAuditSession>( entity ); 
			_repo.Flush();
		}

		/// <summary>
		/// Forwards TableLockLevel.None, matching the audit event lock overload. The overload that
		/// takes a TableLockLevel passes the caller's level through unchanged.
		/// </summary>
		void IBelriZoModelWriter.LockAuditSessionTable( )
		{
			_repo.Lock<IAuditSession>(TableLockLevel.None);
		}
		void IBelriZoModelWriter.LockAuditSessionTable( TableLockLevel lockLevel )
		{
			_repo.Lock<IAuditSession>(lockLevel);
		}
		#endregion

		#region IBelriZoModelReaderBase methods and properties
		/// <summary>
		/// Challenge reader members follow the same pattern as the audit session ones. Each call
		/// returns a new queryable, so filters are composed per use.
		/// </summary>
		IQueryable<IChallenge> IBelriZoModelReaderBase.Challenges 
		{
			get { return _repo.Linq<IChallenge>(); }
		}
		ICriteria IBelriZoModelReaderBase.ChallengeCriteriaQuery()
		{
			return _repo.Criteria<IChallenge>();
		}
		/// <summary>
		/// The read-only wrapper stops callers from changing the list through this interface, and
		/// an empty result stays an empty collection.
		/// </summary>
		IReadOnlyList<IChallenge> IBelriZoModelReaderBase.ListChallenges()
		{
			return new ReadOnlyCollection<IChallenge>( _repo.List<IChallenge>() );
		}
		bool IBelriZoModelReaderBase.AnyChallenges()
		{
			return _repo.Any<IChallenge>();
		}
		long IBelriZoModelReaderBase.CountChallenges()
		{
			return _repo.Count<IChallenge>();
		}
		IChallenge IBelriZoModelReaderBase.SingleChallenge( )
		{
			return _repo.Single<IChallenge>( );
		}
		/// <summary>
		/// Falls back to New when no challenge has this id, so the result is not null even for an
		/// unknown id. Use SingleOrDefaultChallenge to detect absence.
		/// </summary>
		IChallenge IBelriZoModelReaderBase.SingleChallenge( Guid id )
		{
			return _repo.SingleOrDefault<IChallenge>( id ) ?? _repo.New<IChallenge>( );
		}
		IChallenge IBelriZoModelReaderBase.SingleOrDefaultChallenge( Guid id )
		{
			return _repo.SingleOrDefault<IChallenge>( id );
		}
		IChallenge IBelriZoModelReaderBase.NewChallenge()
		{
			return _repo.New<IChallenge>();
		}
		#endregion
		#region IBelriZoModelReader methods and properties
		/// <summary>
		/// Returns the repository's proxy for the challenge id instead of a loaded entity.
		/// </summary>
		IChallenge IBelriZoModelReader.ChallengeProxy(Guid id)
		{
			return _repo.GetProxy<IChallenge>(id);
		}
		#endregion
		#region IBelriZoModelWriterBase methods and properties
		void IBelriZoModelWriterBase.Create( IChallenge entity )
		{
			_repo.Create<IChallenge>( entity );
		}
		void IBelriZoModelWriterBase.Update( IChallenge entity )
		{
			_repo.Update<IChallenge>( entity );
		}
		void IBelriZoModelWriterBase.Delete( IChallenge entity )
		{
			_repo.Delete<IChallenge>( entity );
		}
		/// <summary>
		/// Looks up with Single before deleting because Delete takes the entity. No flush follows,
		/// so the delete is pending until something flushes the repository.
		/// </summary>
		void IBelriZoModelWriterBase.DeleteChallengeById( Guid id )
		{
			var entity = _repo.Single<IChallenge>( id ); 
			_repo.Delete<IChallenge>( entity ); 
		}
		#endregion

		#region IBelriZoModelWriter methods and properties
		/// <summary>
		/// Assigns the caller's id at creation, which lets callers refer to the challenge by a
		/// known key straight away.
		/// </summary>
		void IBelriZoModelWriter.Create( IChallenge entity, Guid id )
		{
			_repo.Create<IChallenge>( entity, id );
		}
		void IBelriZoModelWriter.CreateAndFlush( IChallenge entity )
		{
			_repo.CreateAndFlush<IChallenge>( entity );
		}
		void IBelriZoModelWriter.CreateAndFlush( IChallenge entity, Guid id )
		{
			_repo.CreateAndFlush<IChallenge>( entity, id );
		}
		void IBelriZoModelWriter.UpdateAndFlush( IChallenge entity )
		{
			_repo.UpdateAndFlush<IChallenge>( entity );
		}

		void IBelriZoModelWriter.Save(IChallenge entity)
		{
			_repo.Save<IChallenge>( entity );
		}
		void IBelriZoModelWriter.SaveAndFlush(IChallenge entity)
		{
			_repo.SaveAndFlush<IChallenge>( entity );
		}

		/// <summary>
		/// Callers should use the returned challenge, since the merge result may not be the
		/// instance passed in.
		/// </summary>
		IChallenge IBelriZoModelWriter.Merge(IChallenge entity)
		{
			return _repo.Merge<IChallenge>( entity );
		}
		IChallenge IBelriZoModelWriter.MergeAndFlush(IChallenge entity)
		{
			return _repo.MergeAndFlush<IChallenge>( entity );
		}

		void IBelriZoModelWriter.DeleteAndFlush( IChallenge entity )
		{
			_repo.DeleteAndFlush<IChallenge>( entity );
		}
		/// <summary>
		/// Flushes after the delete so the challenge row is gone when the call returns. It shares
		/// the Single lookup and its behaviour for unknown ids with DeleteChallengeById.
		/// </summary>
		void IBelriZoModelWriter.DeleteChallengeByIdAndFlush( Guid id )
		{
			var entity = _repo.Single<IChallenge>( id ); 
			_repo.Delete<IChallenge>( entity ); 
			_repo.Flush();
		}

		/// <summary>
		/// Forwards TableLockLevel.None for the parameterless challenge lock.
		/// </summary>
		void IBelriZoModelWriter.LockChallengeTable( )
		{
			_repo.Lock<IChallenge>(TableLockLevel.None);
		}
		void IBelriZoModelWriter.LockChallengeTable( TableLockLevel lockLevel )
		{
			_repo.Lock<IChallenge>(lockLevel);
		}
		#endregion

		#region IBelriZoModelReaderBase methods and properties
		/// <summary>
		/// Challenge policy reader members mirror the challenge ones, each delegating with
		/// IChallengePolicy as the type argument.
		/// </summary>
		IQueryable<IChallengePolicy> IBelriZoModelReaderBase.ChallengePolicies 
		{
			get { return _repo.Linq<IChallengePolicy>(); }
		}
		ICriteria IBelriZoModelReaderBase.ChallengePolicyCriteriaQuery()
		{
			return _repo.Criteria<IChallengePolicy>();
		}
		/// <summary>
		/// Lists every challenge policy the repository returns and wraps them read-only. No paging
		/// is applied, so large tables load in full.
		/// </summary>
		IReadOnlyList<IChallengePolicy> IBelriZoModelReaderBase.ListChallengePolicies()
		{
			return new ReadOnlyCollection<IChallengePolicy>( _repo.List<IChallengePolicy>() );
		}
		bool IBelriZoModelReaderBase.AnyChallengePolicies()
		{
			return _repo.Any<IChallengePolicy>();
		}
		long IBelriZoModelReaderBase.CountChallengePolicies()
		{
			return _repo.Count<IChallengePolicy>();
		}
		IChallengePolicy IBelriZoModelReaderBase.SingleChallengePolicy( )
		{
			return _repo.Single<IChallengePolicy>( );
		}
		/// <summary>
		/// Known id returns the stored policy. An unknown id returns New's fresh policy instead of
		/// null.
		/// </summary>
		IChallengePolicy IBelriZoModelReaderBase.SingleChallengePolicy( Guid id )
		{
			return _repo.SingleOrDefault<IChallengePolicy>( id ) ?? _repo.New<IChallengePolicy>( );
		}
		IChallengePolicy IBelriZoModelReaderBase.SingleOrDefaultChallengePolicy( Guid id )
		{
			return _repo.SingleOrDefault<IChallengePolicy>( id );
		}
		IChallengePolicy IBelriZoModelReaderBase.NewChallengePolicy()
		{
			return _repo.New<IChallengePolicy>();
		}
		#endregion
		#region IBelriZoModelReader methods and properties
		IChallengePolicy IBelriZoModelReader.ChallengePolicyProxy(Guid id)
		{
			return _repo.GetProxy<IChallengePolicy>(id);
		}
		#endregion
		#region IBelriZoModelWriterBase methods and properties
		void IBelriZoModelWriterBase.Create( IChallengePolicy entity )
		{
			_repo.Create<IChallengePolicy>( entity );
		}
		void IBelriZoModelWriterBase.Update( IChallengePolicy entity )
		{
			_repo.Update<IChallengePolicy>( entity );
		}
		void IBelriZoModelWriterBase.Delete( IChallengePolicy entity )
		{
			_repo.Delete<IChallengePolicy>( entity );
		}
		/// <summary>
		/// No flush follows the delete. Pair it with a later flush, or use
		/// DeleteChallengePolicyByIdAndFlush when the removal must be written right away.
		/// </summary>
		void IBelriZoModelWriterBase.DeleteChallengePolicyById( Guid id )
		{
			var entity = _repo.Single<IChallengePolicy>( id ); 
			_repo.Delete<IChallengePolicy>( entity ); 
		}
		#endregion

		#region IBelriZoModelWriter methods and properties
		void IBelriZoModelWriter.Create( IChallengePolicy entity, Guid id )
		{
			_repo.Create<IChallengePolicy>( entity, id );
		}
		void IBelriZoModelWriter.CreateAndFlush( IChallengePolicy entity )
		{
			_repo.CreateAndFlush<IChallengePolicy>( entity );
		}
		void IBelriZoModelWriter.CreateAndFlush( IChallengePolicy entity, Guid id )
		{
			_repo.CreateAndFlush<IChallengePolicy>( entity, id );
		}
		void IBelriZoModelWriter.UpdateAndFlush( IChallengePolicy entity )
		{
			_repo.UpdateAndFlush<IChallengePolicy>( entity );
		}

		void IBelriZoModelWriter.Save(IChallengePolicy entity)
		{
			_repo.Save<IChallengePolicy>( entity );
		}
		void IBelriZoModelWriter.SaveAndFlush(IChallengePolicy entity)
		{
			_repo.SaveAndFlush<IChallengePolicy>( entity );
		}

		/// <summary>
		/// Merge returns the repository's instance for the policy. MergeAndFlush below also flushes
		/// before returning.
		/// </summary>
		IChallengePolicy IBelriZoModelWriter.Merge(IChallengePolicy entity)
		{
			return _repo.Merge<IChallengePolicy>( entity );
		}
		IChallengePolicy IBelriZoModelWriter.MergeAndFlush(IChallengePolicy entity)
		{
			return _repo.MergeAndFlush<IChallengePolicy>( entity );
		}

		void IBelriZoModelWriter.DeleteAndFlush( IChallengePolicy entity )
		{
			_repo.DeleteAndFlush<IChallengePolicy>( entity );
		}
		/// <summary>
		/// Lookup, delete, then Flush, in that order, so the policy deletion reaches the database
		/// within this call.
		/// </summary>
		void IBelriZoModelWriter.DeleteChallengePolicyByIdAndFlush( Guid id )
		{
			var entity = _repo.Single<IChallengePolicy>( id ); 
			_repo.Delete<IChallengePolicy>( entity ); 
			_repo.Flush();
		}

		/// <summary>
		/// Parameterless policy lock passes TableLockLevel.None, and the next overload passes the
		/// caller's level.
		/// </summary>
		void IBelriZoModelWriter.LockChallengePolicyTable( )
		{
			_repo.Lock<IChallengePolicy>(TableLockLevel.None);
		}
		void IBelriZoModelWriter.LockChallengePolicyTable( TableLockLevel lockLevel )
		{
			_repo.Lock<IChallengePolicy>(lockLevel);
		}
		#endregion

		#region IBelriZoModelReaderBase methods and properties
		/// <summary>
		/// Client config reader members follow the same delegation pattern, with a fresh queryable
		/// on each property read.
		/// </summary>
		IQueryable<IClientConfig> IBelriZoModelReaderBase.ClientConfigs 
		{
			get { return _repo.Linq<IClientConfig>(); }
		}
		ICriteria IBelriZoModelReaderBase.ClientConfigCriteriaQuery()
		{
			return _repo.Criteria<IClientConfig>();
		}
		IReadOnlyList<IClientConfig> IBelriZoModelReaderBase.ListClientConfigs()
		{
			return new ReadOnlyCollection<IClientConfig>( _repo.List<IClientConfig>() );
		}
		bool IBelriZoModelReaderBase.AnyClientConfigs()
		{
			return _repo.Any<IClientConfig>();
		}
		long IBelriZoModelReaderBase.CountClientConfigs()
		{
			return _repo.Count<IClientConfig>();
		}
		IClientConfig IBelriZoModelReaderBase.SingleClientConfig( )
		{
			return _repo.Single<IClientConfig>( );
		}
		/// <summary>
		/// Returns the stored config for a known id, or a fresh one from New for an unknown id.
		/// Code that must know whether the config exists should call SingleOrDefaultClientConfig.
		/// </summary>
		IClientConfig IBelriZoModelReaderBase.SingleClientConfig( Guid id )
		{
			return _repo.SingleOrDefault<IClientConfig>( id ) ?? _repo.New<IClientConfig>( );
		}
		IClientConfig IBelriZoModelReaderBase.SingleOrDefaultClientConfig( Guid id )
		{
			return _repo.SingleOrDefault<IClientConfig>( id );
		}
		IClientConfig IBelriZoModelReaderBase.NewClientConfig()
		{
			return _repo.New<IClientConfig>();
		}

		#endregion
		#region IBelriZoModelReader methods and properties
		/// <summary>
		/// Proxy lookup forwards directly to GetProxy. The revision members that follow do not
		/// touch the repository.
		/// </summary>
		IClientConfig IBelriZoModelReader.ClientConfigProxy(Guid id)
		{
			return _repo.GetProxy<IClientConfig>(id);
		}
		/// <summary>
		/// Always throws NotImplementedException, so client config revision history is not
		/// available through this wrapper, and callers of GetClientConfigRevisions must not depend
		/// on it here.
		/// </summary>
		IEnumerable<long> IBelriZoModelReader.GetClientConfigRevisions(Guid id)
		{
			throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
		}
		/// <summary>
		/// Throws for any id and revision, because point-in-time reads are not served by this
		/// wrapper.
		/// </summary>
		IClientConfig IBelriZoModelReader.SingleClientConfigAtRevision(Guid id, long revision)
		{
			throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
		}
		/// <summary>
		/// Throws regardless of entitiesOnly and includeDeleted, so no IAuditQuery is produced for
		/// client configs.
		/// </summary>
		IAuditQuery IBelriZoModelReader.QueryRevisionsOfClientConfigs(bool entitiesOnly, bool includeDeleted)
		{
			throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
		}
		/// <summary>
		/// Throws for every revision and includeUnchanged value, like the other client config
		/// revision members.
		/// </summary>
		IAuditQuery IBelriZoModelReader.QueryClientConfigsAtRevision(long revision, bool includeUnchanged)
		{
			throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
		}
		#endregion
		#region IBelriZoModelWriterBase methods and properties
		void IBelriZoModelWriterBase.Create( IClientConfig entity )
		{
			_repo.Create<IClientConfig>( entity );
		}
		void IBelriZoModelWriterBase.Update( IClientConfig entity )
		{
			_repo.Update<IClientConfig>( entity );
		}
		void IBelriZoModelWriterBase.Delete( IClientConfig entity )
		{
			_repo.Delete<IClientConfig>( entity );
		}
		/// <summary>
		/// Single lookup then Delete, without a flush. DeleteClientConfigByIdAndFlush is the
		/// variant that writes immediately.
		/// </summary>
		void IBelriZoModelWriterBase.DeleteClientConfigById( Guid id )
		{
			var entity = _repo.Single<IClientConfig>( id ); 
			_repo.Delete<IClientConfig>( entity ); 
		}
		#endregion

		#region IBelriZoModelWriter methods and properties
		void IBelriZoModelWriter.Create( IClientConfig entity, Guid id )
		{
			_repo.Create<IClientConfig>( entity, id );
		}
		void IBelriZoModelWriter.CreateAndFlush( IClientConfig entity )
		{
			_repo.CreateAndFlush<IClientConfig>( entity );
		}
		void IBelriZoModelWriter.CreateAndFlush( IClientConfig entity, Guid id )
		{
			_repo.CreateAndFlush<IClientConfig>( entity, id );
		}
		void IBelriZoModelWriter.UpdateAndFlush( IClientConfig entity )
		{
			_repo.UpdateAndFlush<IClientConfig>( entity );
		}

		void IBelriZoModelWriter.Save(IClientConfig entity)
		{
			_repo.Save<IClientConfig>( entity );
		}
		void IBelriZoModelWriter.SaveAndFlush(IClientConfig entity)
		{
			_repo.SaveAndFlush<IClientConfig>( entity );
		}

		IClientConfig IBelriZoModelWriter.Merge(IClientConfig entity)
		{
			return _repo.Merge<IClientConfig>( entity );
		}
		IClientConfig IBelriZoModelWriter.MergeAndFlush(IClientConfig entity)
		{
			return _repo.MergeAndFlush<IClientConfig>( entity );
		}

		void IBelriZoModelWriter.DeleteAndFlush( IClientConfig entity )
		{
			_repo.DeleteAndFlush<IClientConfig>( entity );
		}
		/// <summary>
		/// Flush after Delete so the client config removal is written before returning.
		/// </summary>
		void IBelriZoModelWriter.DeleteClientConfigByIdAndFlush( Guid id )
		{
			var entity = _repo.Single<IClientConfig>( id ); 
			_repo.Delete<IClientConfig>( entity ); 
			_repo.Flush();
		}

		/// <summary>
		/// Forwards TableLockLevel.None. The overload below passes the caller's level.
		/// </summary>
		void IBelriZoModelWriter.LockClientConfigTable( )
		{
			_repo.Lock<IClientConfig>(TableLockLevel.None);
		}
		void IBelriZoModelWriter.LockClientConfigTable( TableLockLevel lockLevel )
		{
			_repo.Lock<IClientConfig>(lockLevel);
		}
		#endregion

		#region IBelriZoModelReaderBase methods and properties
		/// <summary>
		/// Comment trigger reader members mirror the client config ones, including the unsupported
		/// revision reads further down.
		/// </summary>
		IQueryable<ICommentTrigger> IBelriZoModelReaderBase.CommentTriggers 
		{
			get { return _repo.Linq<ICommentTrigger>(); }
		}
		ICriteria IBelriZoModelReaderBase.CommentTriggerCriteriaQuery()
		{
			return _repo.Criteria<ICommentTrigger>();
		}
		IReadOnlyList<ICommentTrigger> IBelriZoModelReaderBase.ListCommentTriggers()
		{
			return new ReadOnlyCollection<ICommentTrigger>( _repo.List<ICommentTrigger>() );
		}
		bool IBelriZoModelReaderBase.AnyCommentTriggers()
		{
			return _repo.Any<ICommentTrigger>();
		}
		long IBelriZoModelReaderBase.CountCommentTriggers()
		{
			return _repo.Count<ICommentTrigger>();
		}
		ICommentTrigger IBelriZoModelReaderBase.SingleCommentTrigger( )
		{
			return _repo.Single<ICommentTrigger>( );
		}
		/// <summary>
		/// Unknown id yields New's instance instead of null, and a known id yields the stored
		/// trigger.
		/// </summary>
		ICommentTrigger IBelriZoModelReaderBase.SingleCommentTrigger( Guid id )
		{
			return _repo.SingleOrDefault<ICommentTrigger>( id ) ?? _repo.New<ICommentTrigger>( );
		}
		ICommentTrigger IBelriZoModelReaderBase.SingleOrDefaultCommentTrigger( Guid id )
		{
			return _repo.SingleOrDefault<ICommentTrigger>( id );
		}
		ICommentTrigger IBelriZoModelReaderBase.NewCommentTrigger()
		{
			return _repo.New<ICommentTrigger>();
		}

		#endregion
		#region IBelriZoModelReader methods and properties
		/// <summary>
		/// Returns the repository's proxy for the comment trigger id.
		/// </summary>
		ICommentTrigger IBelriZoModelReader.CommentTriggerProxy(Guid id)
		{
			return _repo.GetProxy<ICommentTrigger>(id);
		}
		/// <summary>
		/// Throws NotImplementedException, so comment trigger revision lists cannot be read through
		/// this wrapper.
		/// </summary>
		IEnumerable<long> IBelriZoModelReader.GetCommentTriggerRevisions(Guid id)
		{
			throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
		}
		/// <summary>
		/// Throws for every id and revision.
		/// </summary>
		ICommentTrigger IBelriZoModelReader.SingleCommentTriggerAtRevision(Guid id, long revision)
		{
			throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
		}
		/// <summary>
		/// Throws for all flag combinations, so callers get no audit query for comment triggers.
		/// </summary>
		IAuditQuery IBelriZoModelReader.QueryRevisionsOfCommentTriggers(bool entitiesOnly, bool includeDeleted)
		{
			throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
		}
		/// <summary>
		/// Throws whatever the revision, like the other comment trigger revision members.
		/// </summary>
		IAuditQuery IBelriZoModelReader.QueryCommentTriggersAtRevision(long revision, bool includeUnchanged)
		{
			throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
		}
		#endregion
		#region IBelriZoModelWriterBase methods and properties
		void IBelriZoModelWriterBase.Create( ICommentTrigger entity )
		{
			_repo.Create<ICommentTrigger>( entity );
		}
		void IBelriZoModelWriterBase.Update( ICommentTrigger entity )
		{
			_repo.Update<ICommentTrigger>( entity );
		}
		void IBelriZoModelWriterBase.Delete( ICommentTrigger entity )
		{
			_repo.Delete<ICommentTrigger>( entity );
		}
		/// <summary>
		/// Requires the entity from Single because Delete takes an instance. The deletion stays
		/// pending until a flush.
		/// </summary>
		void IBelriZoModelWriterBase.DeleteCommentTriggerById( Guid id )
		{
			var entity = _repo.Single<ICommentTrigger>( id ); 
			_repo.Delete<ICommentTrigger>( entity ); 
		}
		#endregion

		#region IBelriZoModelWriter methods and properties
		/// <summary>
		/// Creates under the caller-supplied id without flushing. CreateAndFlush(entity, id)
		/// flushes.
		/// </summary>
		void IBelriZoModelWriter.Create( ICommentTrigger entity, Guid id )
		{
			_repo.Create<ICommentTrigger>( entity, id );
		}
		void IBelriZoModelWriter.CreateAndFlush( ICommentTrigger entity )
		{
			_repo.CreateAndFlush<ICommentTrigger>( entity );
		}
		void IBelriZoModelWriter.CreateAndFlush( ICommentTrigger entity, Guid id )
		{
			_repo.CreateAndFlush<ICommentTrigger>( entity, id );
		}
		void IBelriZoModelWriter.UpdateAndFlush( ICommentTrigger entity )
		{
			_repo.UpdateAndFlush<ICommentTrigger>( entity );
		}

		void IBelriZoModelWriter.Save(ICommentTrigger entity)
		{
			_repo.Save<ICommentTrigger>( entity );
		}
		void IBelriZoModelWriter.SaveAndFlush(ICommentTrigger entity)
		{
			_repo.SaveAndFlush<ICommentTrigger>( entity );
		}

		/// <summary>
		/// Keep the returned trigger, since merge may hand back a different instance.
		/// </summary>
		ICommentTrigger IBelriZoModelWriter.Merge(ICommentTrigger entity)
		{
			return _repo.Merge<ICommentTrigger>( entity );
		}
		ICommentTrigger IBelriZoModelWriter.MergeAndFlush(ICommentTrigger entity)
		{
			return _repo.MergeAndFlush<ICommentTrigger>( entity );
		}

		void IBelriZoModelWriter.DeleteAndFlush( ICommentTrigger entity )
		{
			_repo.DeleteAndFlush<ICommentTrigger>( entity );
		}
		/// <summary>
		/// Lookup, delete and flush, in that order, so the comment trigger row is removed within
		/// the call.
		/// </summary>
		void IBelriZoModelWriter.DeleteCommentTriggerByIdAndFlush( Guid id )
		{
			var entity = _repo.Single<ICommentTrigger>( id ); 
			_repo.Delete<ICommentTrigger>( entity ); 
			_repo.Flush();
		}

		/// <summary>
		/// Forwards TableLockLevel.None, and the next overload forwards the caller's level.
		/// </summary>
		void IBelriZoModelWriter.LockCommentTriggerTable( )
		{
			_repo.Lock<ICommentTrigger>(TableLockLevel.None);
		}
		void IBelriZoModelWriter.LockCommentTriggerTable( TableLockLevel lockLevel )
		{
			_repo.Lock<ICommentTrigger>(lockLevel);
		}
		#endregion

		#region IBelriZoModelReaderBase methods and properties
		/// <summary>
		/// Config rule reader members follow the same pattern, each delegating with IConfigRule as
		/// the type argument.
		/// </summary>
		IQueryable<IConfigRule> IBelriZoModelReaderBase.ConfigRules 
		{
			get { return _repo.Linq<IConfigRule>(); }
		}
		ICriteria IBelriZoModelReaderBase.ConfigRuleCriteriaQuery()
		{
			return _repo.Criteria<IConfigRule>();
		}
		IReadOnlyList<IConfigRule> IBelriZoModelReaderBase.ListConfigRules()
		{
			return new ReadOnlyCollection<IConfigRule>( _repo.List<IConfigRule>() );
		}
		bool IBelriZoModelReaderBase.AnyConfigRules()
		{
			return _repo.Any<IConfigRule>();
		}
		long IBelriZoModelReaderBase.CountConfigRules()
		{
			return _repo.Count<IConfigRule>();
		}
		IConfigRule IBelriZoModelReaderBase.SingleConfigRule( )
		{
			return _repo.Single<IConfigRule>( );
		}
		/// <summary>
		/// Falls back to New for an unknown id, so the result is not null.
		/// SingleOrDefaultConfigRule returns null in that case.
		/// </summary>
		IConfigRule IBelriZoModelReaderBase.SingleConfigRule( Guid id )
		{
			return _repo.SingleOrDefault<IConfigRule>( id ) ?? _repo.New<IConfigRule>( );
		}
		IConfigRule IBelriZoModelReaderBase.SingleOrDefaultConfigRule( Guid id )
		{
			return _repo.SingleOrDefault<IConfigRule>( id );
		}
		IConfigRule IBelriZoModelReaderBase.NewConfigRule()
		{
			return _repo.New<IConfigRule>();
		}

		#endregion
		#region IBelriZoModelReader methods and properties
		/// <summary>
		/// Forwards to GetProxy for the config rule id.
		/// </summary>
		IConfigRule IBelriZoModelReader.ConfigRuleProxy(Guid id)
		{
			return _repo.GetProxy<IConfigRule>(id);
		}
		/// <summary>
		/// Throws NotImplementedException, so config rule revision history is not readable through
		/// this wrapper.
		/// </summary>
		IEnumerable<long> IBelriZoModelReader.GetConfigRuleRevisions(Guid id)
		{
			throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
		}
		/// <summary>
		/// Throws for every id and revision, matching the other revision members.
		/// </summary>
		IConfigRule IBelriZoModelReader.SingleConfigRuleAtRevision(Guid id, long revision)
		{
			throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
		}
		#endregion

    }
}
