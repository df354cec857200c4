/*
 * Adapts the generic persistence helpers of MelveTec.Typed.TypedWriter to entity-specific
 * interface members, in one block per entity type: RequireComment, ResetData, ResetUser, Setting,
 * SmtpConfig, SshServerKeyHash, SysLog and Tag. Every member is an explicit interface
 * implementation that passes its arguments unchanged to a TypedWriter method, with the generic
 * type argument fixed to the entity interface. The class therefore holds no state of its own and
 * adds no checks or ordering rules beyond those of TypedWriter. Read members come from
 * IBelriZoModelReaderBase and IBelriZoModelReader, and write members from IBelriZoModelWriterBase
 * and IBelriZoModelWriter. Revision members appear here for Setting, SmtpConfig, SshServerKeyHash,
 * SysLog and Tag, but not for ResetData or ResetUser.
 */
using MelveTec;
using MelveTec.Typed;
using System;
using System.Collections.Generic;
using System.Linq;
using NHibernate;
using NHibernate.Envers.Query;
using NHibernate.SqlCommand;
using NHibernate.Criterion;
using BeltaTor.Model;
using Pleasant.Processing.Database;
using Pleasant.Templating;
using Pleasant.VirtualFileSystem;

namespace BelriZo.Business.Data
{
	#region BelriZo model implementations
	
	#region Typed Model Writer
	
	internal sealed partial class BelriZoModelWriter : MelveTec.Typed.TypedWriter, IBelriZoModelWriter
	{
		#region RequireComment Write operations
		
				/// <summary>
				/// An explicit interface member cannot be called by its simple name, so
				/// UpdateAndFlush(entity) in the body binds to TypedWriter's member and does not
				/// recurse into this method. The same holds for every forwarding call in the class.
				/// The entity is passed on as given, so null or detached input is handled however
				/// TypedWriter handles it.
				/// </summary>
				void IBelriZoModelWriter.UpdateAndFlush(IRequireComment entity)
                {
                    UpdateAndFlush(entity);
                }
				/// <summary>
				/// Save and SaveAndFlush each call the TypedWriter member of the same name.
				/// Choosing between them only decides which of those members runs, so any flush
				/// behaviour comes from TypedWriter and not from this class.
				/// </summary>
				void IBelriZoModelWriter.Save(IRequireComment entity)
                {
                    Save(entity);
                }
				void IBelriZoModelWriter.SaveAndFlush(IRequireComment entity)
                {
                    SaveAndFlush(entity);
                }
				/// <summary>
				/// The entity returned by TypedWriter.Merge is handed back as-is, typed as
				/// IRequireComment. This method does not compare that result with the argument or
				/// copy anything between them.
				/// </summary>
				IRequireComment IBelriZoModelWriter.Merge(IRequireComment entity)
                {
                    return Merge(entity);
                }
				/// <summary>
				/// This is the same as the Merge above, except that it reaches
				/// TypedWriter.MergeAndFlush. The return value is again passed straight through.
				/// </summary>
				IRequireComment IBelriZoModelWriter.MergeAndFlush(IRequireComment entity)
                {
                    return MergeAndFlush(entity);
                }
				/// <summary>
				/// This form deletes by entity instance, while DeleteRequireCommentByIdAndFlush
				/// below deletes by Guid. Both reach TypedWriter's AndFlush delete family.
				/// </summary>
				void IBelriZoModelWriter.DeleteAndFlush(IRequireComment entity)
                {
                    DeleteAndFlush(entity);
                }
				void IBelriZoModelWriter.DeleteRequireCommentByIdAndFlush(Guid id)
                {
                    // This is the generic id-based delete from TypedWriter, typed to
                    // IRequireComment. RequireComment has no unflushed DeleteById here, and
                    // IBelriZoModelWriterBase declares no RequireComment operations, so only the
                    // full writer can remove these records.
                    DeleteByIdAndFlush<IRequireComment>(id);
                }
				/// <summary>
				/// The parameterless form always asks for TableLockLevel.Exclusive, so
				/// LockRequireCommentTable() behaves exactly like
				/// LockRequireCommentTable(TableLockLevel.Exclusive). How long the lock lasts and
				/// when it is released are decided by TypedWriter.Lock.
				/// </summary>
				void IBelriZoModelWriter.LockRequireCommentTable()
                {
                    Lock<IRequireComment>(TableLockLevel.Exclusive);
                }
				/// <summary>
				/// The caller's level is passed through without validation. Any TableLockLevel
				/// value, including one cast from an undefined integer, reaches TypedWriter.Lock as
				/// given.
				/// </summary>
				void IBelriZoModelWriter.LockRequireCommentTable(TableLockLevel lockLevel)
                {
                    Lock<IRequireComment>(lockLevel);
                }
				#endregion
		
		#region ResetData QueryTable operations
		
				/// <summary>
				/// Every read of ResetDatas calls Linq&lt;IResetData&gt;() again, and nothing is
				/// stored in this class between reads. Callers that compose a query should keep the
				/// returned IQueryable in a local variable rather than re-reading the property for
				/// each clause.
				/// </summary>
				IQueryable<IResetData> IBelriZoModelReaderBase.ResetDatas {get { return Linq<IResetData>(); }}
		
				/// <summary>
				/// Returns an NHibernate ICriteria rooted at IResetData with no restrictions added
				/// here. The caller adds criteria, for example from NHibernate.Criterion, and
				/// executes it.
				/// </summary>
				ICriteria IBelriZoModelReaderBase.ResetDataCriteriaQuery()
                {
                    return Criteria<IResetData>();
                }
				/// <summary>
				/// The result is typed as IReadOnlyList, so callers cannot add or remove entries
				/// through this reference. No filter is applied here, so it holds whatever
				/// List&lt;IResetData&gt;() yields for the whole type.
				/// </summary>
				IReadOnlyList<IResetData> IBelriZoModelReaderBase.ListResetDatas()
                {
                    return List<IResetData>();
                }
				/// <summary>
				/// Any and Count both cover the whole IResetData set with no filter argument. Any
				/// answers a yes-or-no question, whereas Count returns a number.
				/// </summary>
				bool IBelriZoModelReaderBase.AnyResetDatas()
                {
                    return Any<IResetData>();
                }
				/// <summary>
				/// The count is a long, so totals above int.MaxValue, for example 3,000,000,000
				/// rows, are returned without overflow at this layer.
				/// </summary>
				long IBelriZoModelReaderBase.CountResetDatas()
                {
                    return Count<IResetData>();
                }
				/// <summary>
				/// No argument lets the compiler infer the type here, so the type argument
				/// IResetData must be written out. Which record is returned, and what happens with
				/// zero or several records, is up to TypedWriter.Single.
				/// </summary>
				IResetData IBelriZoModelReaderBase.SingleResetData()
                {
                    return Single<IResetData>();
                }
				/// <summary>
				/// Single(id) and SingleOrDefault(id) take the same Guid and each call the
				/// TypedWriter member of the matching name. Callers choose the OrDefault variant
				/// when the record may not exist.
				/// </summary>
				IResetData IBelriZoModelReaderBase.SingleResetData(Guid id)
                {
                    return Single<IResetData>(id);
                }
				IResetData IBelriZoModelReaderBase.SingleOrDefaultResetData(Guid id)
                {
                    return SingleOrDefault<IResetData>(id);
                }
				/// <summary>
				/// Callers hold only the IResetData interface type, which cannot be constructed
				/// with new, so they obtain fresh instances through this call to
				/// New&lt;IResetData&gt;().
				/// </summary>
				IResetData IBelriZoModelReaderBase.NewResetData()
                {
                    return New<IResetData>();
                }
				/// <summary>
				/// Proxy lookup is declared on IBelriZoModelReader rather than
				/// IBelriZoModelReaderBase, so code that holds only the base reader cannot reach
				/// it. The id goes unchanged to GetProxy&lt;IResetData&gt;.
				/// </summary>
				IResetData IBelriZoModelReader.ResetDataProxy(Guid id)
                {
                    return GetProxy<IResetData>(id);
                }
				#endregion
		
		#region ResetData Write operations
		
				/// <summary>
				/// Create, Update, Delete and DeleteResetDataById make up the
				/// IBelriZoModelWriterBase surface for ResetData. The id-taking Create, every
				/// AndFlush form, Save, both Merge forms and the table locks belong to
				/// IBelriZoModelWriter.
				/// </summary>
				void IBelriZoModelWriterBase.Create(IResetData entity)
                {
                    Create(entity);
                }
				void IBelriZoModelWriterBase.Update(IResetData entity)
                {
                    Update(entity);
                }
				void IBelriZoModelWriterBase.Delete(IResetData entity)
                {
                    Delete(entity);
                }
				/// <summary>
				/// A Guid alone names no table, so the explicit &lt;IResetData&gt; is what chooses
				/// the table. With a different type argument, the same call shape would delete from
				/// another entity's records.
				/// </summary>
				void IBelriZoModelWriterBase.DeleteResetDataById(Guid id)
                {
                    DeleteById<IResetData>(id);
                }
				/// <summary>
				/// This overload lets the caller supply the Guid for the new record. The
				/// one-argument Create leaves the id to TypedWriter.
				/// </summary>
				void IBelriZoModelWriter.Create(IResetData entity, Guid id)
                {
                    Create(entity, id);
                }
				/// <summary>
				/// CreateAndFlush has the same two overloads as Create: this one without an id, and
				/// the next one with a caller-supplied Guid. Each calls TypedWriter.CreateAndFlush
				/// with the same argument list.
				/// </summary>
				void IBelriZoModelWriter.CreateAndFlush(IResetData entity)
                {
                    CreateAndFlush(entity);
                }
				void IBelriZoModelWriter.CreateAndFlush(IResetData entity, Guid id)
                {
                    CreateAndFlush(entity, id);
                }
				void IBelriZoModelWriter.UpdateAndFlush(IResetData entity)
                {
                    UpdateAndFlush(entity);
                }
				void IBelriZoModelWriter.Save(IResetData entity)
                {
                    Save(entity);
                }
				void IBelriZoModelWriter.SaveAndFlush(IResetData entity)
                {
                    SaveAndFlush(entity);
                }
				/// <summary>
				/// Returns the entity produced by TypedWriter.Merge, unchanged and typed as
				/// IResetData.
				/// </summary>
				IResetData IBelriZoModelWriter.Merge(IResetData entity)
                {
                    return Merge(entity);
                }
				IResetData IBelriZoModelWriter.MergeAndFlush(IResetData entity)
                {
                    return MergeAndFlush(entity);
                }
				void IBelriZoModelWriter.DeleteAndFlush(IResetData entity)
                {
                    DeleteAndFlush(entity);
                }
				/// <summary>
				/// This is the id-based delete routed through TypedWriter's AndFlush variant.
				/// Unlike DeleteResetDataById, it is available only through the full writer
				/// interface.
				/// </summary>
				void IBelriZoModelWriter.DeleteResetDataByIdAndFlush(Guid id)
                {
                    DeleteByIdAndFlush<IResetData>(id);
                }
				/// <summary>
				/// Defaults to TableLockLevel.Exclusive. Callers who want a weaker level use the
				/// overload below.
				/// </summary>
				void IBelriZoModelWriter.LockResetDataTable()
                {
                    Lock<IResetData>(TableLockLevel.Exclusive);
                }
				void IBelriZoModelWriter.LockResetDataTable(TableLockLevel lockLevel)
                {
                    Lock<IResetData>(lockLevel);
                }
				#endregion
		
		#region ResetUser QueryTable operations
		
				/// <summary>
				/// The ResetUser block follows the ResetData block member for member. ResetUsers
				/// builds a new queryable from Linq&lt;IResetUser&gt;() on every read and caches
				/// nothing.
				/// </summary>
				IQueryable<IResetUser> IBelriZoModelReaderBase.ResetUsers {get { return Linq<IResetUser>(); }}
		
				/// <summary>
				/// Returns an unrestricted ICriteria for IResetUser, which the caller completes and
				/// runs.
				/// </summary>
				ICriteria IBelriZoModelReaderBase.ResetUserCriteriaQuery()
                {
                    return Criteria<IResetUser>();
                }
				IReadOnlyList<IResetUser> IBelriZoModelReaderBase.ListResetUsers()
                {
                    return List<IResetUser>();
                }
				bool IBelriZoModelReaderBase.AnyResetUsers()
                {
                    return Any<IResetUser>();
                }
				long IBelriZoModelReaderBase.CountResetUsers()
                {
                    return Count<IResetUser>();
                }
				/// <summary>
				/// Takes no id, so the type argument IResetUser must be spelled out. The outcome
				/// when the set holds anything other than one record is set by TypedWriter.Single.
				/// </summary>
				IResetUser IBelriZoModelReaderBase.SingleResetUser()
                {
                    return Single<IResetUser>();
                }
				IResetUser IBelriZoModelReaderBase.SingleResetUser(Guid id)
                {
                    return Single<IResetUser>(id);
                }
				/// <summary>
				/// Forwards the id to SingleOrDefault&lt;IResetUser&gt;, the variant meant for
				/// lookups where the record may be absent.
				/// </summary>
				IResetUser IBelriZoModelReaderBase.SingleOrDefaultResetUser(Guid id)
                {
                    return SingleOrDefault<IResetUser>(id);
                }
				/// <summary>
				/// IResetUser is an interface and cannot be instantiated directly, so new instances
				/// come from New&lt;IResetUser&gt;().
				/// </summary>
				IResetUser IBelriZoModelReaderBase.NewResetUser()
                {
                    return New<IResetUser>();
                }
				/// <summary>
				/// Available only on IBelriZoModelReader. It returns whatever
				/// GetProxy&lt;IResetUser&gt; produces for the id.
				/// </summary>
				IResetUser IBelriZoModelReader.ResetUserProxy(Guid id)
                {
                    return GetProxy<IResetUser>(id);
                }
				#endregion
		
		#region ResetUser Write operations
		
				/// <summary>
				/// This is the IBelriZoModelWriterBase write surface for ResetUser. No revision
				/// members exist for this type in this class.
				/// </summary>
				void IBelriZoModelWriterBase.Create(IResetUser entity)
                {
                    Create(entity);
                }
				void IBelriZoModelWriterBase.Update(IResetUser entity)
                {
                    Update(entity);
                }
				void IBelriZoModelWriterBase.Delete(IResetUser entity)
                {
                    Delete(entity);
                }
				/// <summary>
				/// The explicit &lt;IResetUser&gt; is the only thing that ties this Guid to the
				/// ResetUser table.
				/// </summary>
				void IBelriZoModelWriterBase.DeleteResetUserById(Guid id)
                {
                    DeleteById<IResetUser>(id);
                }
				/// <summary>
				/// Lets the caller choose the Guid of the new ResetUser record instead of leaving
				/// it to TypedWriter.
				/// </summary>
				void IBelriZoModelWriter.Create(IResetUser entity, Guid id)
                {
                    Create(entity, id);
                }
				void IBelriZoModelWriter.CreateAndFlush(IResetUser entity)
                {
                    CreateAndFlush(entity);
                }
				void IBelriZoModelWriter.CreateAndFlush(IResetUser entity, Guid id)
                {
                    CreateAndFlush(entity, id);
                }
				void IBelriZoModelWriter.UpdateAndFlush(IResetUser entity)
                {
                    UpdateAndFlush(entity);
                }
				void IBelriZoModelWriter.Save(IResetUser entity)
                {
                    Save(entity);
                }
				void IBelriZoModelWriter.SaveAndFlush(IResetUser entity)
                {
                    SaveAndFlush(entity);
                }
				/// <summary>
				/// Passes back the result of TypedWriter.Merge for IResetUser unchanged.
				/// </summary>
				IResetUser IBelriZoModelWriter.Merge(IResetUser entity)
                {
                    return Merge(entity);
                }
				IResetUser IBelriZoModelWriter.MergeAndFlush(IResetUser entity)
                {
                    return MergeAndFlush(entity);
                }
				void IBelriZoModelWriter.DeleteAndFlush(IResetUser entity)
                {
                    DeleteAndFlush(entity);
                }
				void IBelriZoModelWriter.DeleteResetUserByIdAndFlush(Guid id)
                {
                    DeleteByIdAndFlush<IResetUser>(id);
                }
				/// <summary>
				/// The parameterless lock is the same as calling the overload below with
				/// TableLockLevel.Exclusive.
				/// </summary>
				void IBelriZoModelWriter.LockResetUserTable()
                {
                    Lock<IResetUser>(TableLockLevel.Exclusive);
                }
				void IBelriZoModelWriter.LockResetUserTable(TableLockLevel lockLevel)
                {
                    Lock<IResetUser>(lockLevel);
                }
				#endregion
		
		#region Setting QueryTable operations
		
				/// <summary>
				/// From Setting onward, each block adds revision members to the usual read members.
				/// Settings builds a fresh queryable through Linq&lt;ISetting&gt;() on each read.
				/// </summary>
				IQueryable<ISetting> IBelriZoModelReaderBase.Settings {get { return Linq<ISetting>(); }}
		
				ICriteria IBelriZoModelReaderBase.SettingCriteriaQuery()
                {
                    return Criteria<ISetting>();
                }
				IReadOnlyList<ISetting> IBelriZoModelReaderBase.ListSettings()
                {
                    return List<ISetting>();
                }
				bool IBelriZoModelReaderBase.AnySettings()
                {
                    return Any<ISetting>();
                }
				long IBelriZoModelReaderBase.CountSettings()
                {
                    return Count<ISetting>();
                }
				ISetting IBelriZoModelReaderBase.SingleSetting()
                {
                    return Single<ISetting>();
                }
				ISetting IBelriZoModelReaderBase.SingleSetting(Guid id)
                {
                    return Single<ISetting>(id);
                }
				ISetting IBelriZoModelReaderBase.SingleOrDefaultSetting(Guid id)
                {
                    return SingleOrDefault<ISetting>(id);
                }
				ISetting IBelriZoModelReaderBase.NewSetting()
                {
                    return New<ISetting>();
                }
				/// <summary>
				/// Forwards the id to GetProxy&lt;ISetting&gt;. Like every proxy member here, it
				/// sits on IBelriZoModelReader and not on the base reader.
				/// </summary>
				ISetting IBelriZoModelReader.SettingProxy(Guid id)
                {
                    return GetProxy<ISetting>(id);
                }
				
				#region Revision operations
				
                                        /// <summary>
                                        /// Returns the revision numbers, as long values, for the
                                        /// Setting with this id, taken straight from
                                        /// GetRevisions&lt;ISetting&gt;. This method does not copy
                                        /// the sequence into a list, so when it is enumerated is up
                                        /// to the caller.
                                        /// </summary>
                                        IEnumerable<long> IBelriZoModelReader.GetSettingRevisions(Guid id)
                                        {
                                        return GetRevisions<ISetting>(id);
                                        }
				
                                        /// <summary>
                                        /// Accepts a revision number such as those returned by
                                        /// GetSettingRevisions. For example, if that call yields 4
                                        /// and 9, SingleSettingAtRevision(id, 9) asks for the
                                        /// Setting as stored at revision 9.
                                        /// </summary>
                                        ISetting IBelriZoModelReader.SingleSettingAtRevision(Guid id, long revision)
                                        {
                                        return SingleAtRevision<ISetting>(id, revision);
                                        }
				
                                        /// <summary>
                                        /// Both flags go to QueryRevisionsOfType unchanged. The
                                        /// result is an NHibernate.Envers IAuditQuery that the
                                        /// caller narrows and executes, because nothing is executed
                                        /// here.
                                        /// </summary>
                                        IAuditQuery IBelriZoModelReader.QueryRevisionsOfSettings(bool entitiesOnly, bool includeDeleted)
                                        {
                                            return QueryRevisionsOfType<ISetting>(entitiesOnly, includeDeleted);
                                        }
				
                                        /// <summary>
                                        /// Builds, but does not run, an Envers audit query for
                                        /// Setting records at the given revision, with
                                        /// includeUnchanged forwarded as given.
                                        /// </summary>
                                        IAuditQuery IBelriZoModelReader.QuerySettingsAtRevision(long revision, bool includeUnchanged)
                                        {
                                            return QueryTypeAtRevision<ISetting>(revision, includeUnchanged);
                                        }
				
				#endregion
				#endregion
		
		#region Setting Write operations
		
				/// <summary>
				/// This is the base write surface for Setting. These calls reach TypedWriter's
				/// non-flushing members of the same name.
				/// </summary>
				void IBelriZoModelWriterBase.Create(ISetting entity)
                {
                    Create(entity);
                }
				void IBelriZoModelWriterBase.Update(ISetting entity)
                {
                    Update(entity);
                }
				void IBelriZoModelWriterBase.Delete(ISetting entity)
                {
                    Delete(entity);
                }
				/// <summary>
				/// Type argument ISetting is written explicitly because the Guid parameter gives
				/// the compiler nothing to infer from.
				/// </summary>
				void IBelriZoModelWriterBase.DeleteSettingById(Guid id)
                {
                    DeleteById<ISetting>(id);
                }
				void IBelriZoModelWriter.Create(ISetting entity, Guid id)
                {
                    Create(entity, id);
                }
				void IBelriZoModelWriter.CreateAndFlush(ISetting entity)
                {
                    CreateAndFlush(entity);
                }
				void IBelriZoModelWriter.CreateAndFlush(ISetting entity, Guid id)
                {
                    CreateAndFlush(entity, id);
                }
				/// <summary>
				/// This is the flushing counterpart of the base Update and is available only
				/// through IBelriZoModelWriter.
				/// </summary>
				void IBelriZoModelWriter.UpdateAndFlush(ISetting entity)
                {
                    UpdateAndFlush(entity);
                }
				void IBelriZoModelWriter.Save(ISetting entity)
                {
                    Save(entity);
                }
				void IBelriZoModelWriter.SaveAndFlush(ISetting entity)
                {
                    SaveAndFlush(entity);
                }
				ISetting IBelriZoModelWriter.Merge(ISetting entity)
                {
                    return Merge(entity);
                }
				ISetting IBelriZoModelWriter.MergeAndFlush(ISetting entity)
                {
                    return MergeAndFlush(entity);
                }
				void IBelriZoModelWriter.DeleteAndFlush(ISetting entity)
                {
                    DeleteAndFlush(entity);
                }
				void IBelriZoModelWriter.DeleteSettingByIdAndFlush(Guid id)
                {
                    DeleteByIdAndFlush<ISetting>(id);
                }
				/// <summary>
				/// Always requests TableLockLevel.Exclusive for the Setting table.
				/// </summary>
				void IBelriZoModelWriter.LockSettingTable()
                {
                    Lock<ISetting>(TableLockLevel.Exclusive);
                }
				void IBelriZoModelWriter.LockSettingTable(TableLockLevel lockLevel)
                {
                    Lock<ISetting>(lockLevel);
                }
				#endregion
		
		#region SmtpConfig QueryTable operations
		
				/// <summary>
				/// The SmtpConfig block has the same shape as the Setting block, including revision
				/// members. SmtpConfigs re-invokes Linq&lt;ISmtpConfig&gt;() on every read.
				/// </summary>
				IQueryable<ISmtpConfig> IBelriZoModelReaderBase.SmtpConfigs {get { return Linq<ISmtpConfig>(); }}
		
				ICriteria IBelriZoModelReaderBase.SmtpConfigCriteriaQuery()
                {
                    return Criteria<ISmtpConfig>();
                }
				IReadOnlyList<ISmtpConfig> IBelriZoModelReaderBase.ListSmtpConfigs()
                {
                    return List<ISmtpConfig>();
                }
				bool IBelriZoModelReaderBase.AnySmtpConfigs()
                {
                    return Any<ISmtpConfig>();
                }
				long IBelriZoModelReaderBase.CountSmtpConfigs()
                {
                    return Count<ISmtpConfig>();
                }
				/// <summary>
				/// This is the id-less Single, with the type argument ISmtpConfig given explicitly.
				/// What counts as a valid result set is left to TypedWriter.Single.
				/// </summary>
				ISmtpConfig IBelriZoModelReaderBase.SingleSmtpConfig()
                {
                    return Single<ISmtpConfig>();
                }
				ISmtpConfig IBelriZoModelReaderBase.SingleSmtpConfig(Guid id)
                {
                    return Single<ISmtpConfig>(id);
                }
				ISmtpConfig IBelriZoModelReaderBase.SingleOrDefaultSmtpConfig(Guid id)
                {
                    return SingleOrDefault<ISmtpConfig>(id);
                }
				ISmtpConfig IBelriZoModelReaderBase.NewSmtpConfig()
                {
                    return New<ISmtpConfig>();
                }
				ISmtpConfig IBelriZoModelReader.SmtpConfigProxy(Guid id)
                {
                    return GetProxy<ISmtpConfig>(id);
                }
				
				#region Revision operations
				
                                        /// <summary>
                                        /// Returns SmtpConfig revision numbers as longs, passed
                                        /// through without copying.
                                        /// </summary>
                                        IEnumerable<long> IBelriZoModelReader.GetSmtpConfigRevisions(Guid id)
                                        {
                                        return GetRevisions<ISmtpConfig>(id);
                                        }
				
                                        /// <summary>
                                        /// Pairs with GetSmtpConfigRevisions. The id and revision
                                        /// number are forwarded unchanged to
                                        /// SingleAtRevision&lt;ISmtpConfig&gt;.
                                        /// </summary>
                                        ISmtpConfig IBelriZoModelReader.SingleSmtpConfigAtRevision(Guid id, long revision)
                                        {
                                        return SingleAtRevision<ISmtpConfig>(id, revision);
                                        }
				
                                        /// <summary>
                                        /// Returns an unexecuted Envers IAuditQuery over SmtpConfig
                                        /// revisions, with entitiesOnly and includeDeleted
                                        /// forwarded as given.
                                        /// </summary>
                                        IAuditQuery IBelriZoModelReader.QueryRevisionsOfSmtpConfigs(bool entitiesOnly, bool includeDeleted)
                                        {
                                            return QueryRevisionsOfType<ISmtpConfig>(entitiesOnly, includeDeleted);
                                        }
				
                                        /// <summary>
                                        /// Forwards revision and includeUnchanged to
                                        /// QueryTypeAtRevision&lt;ISmtpConfig&gt; and returns the
                                        /// query for the caller to run.
                                        /// </summary>
                                        IAuditQuery IBelriZoModelReader.QuerySmtpConfigsAtRevision(long revision, bool includeUnchanged)
                                        {
                                            return QueryTypeAtRevision<ISmtpConfig>(revision, includeUnchanged);
                                        }
				
				#endregion
				#endregion
		
		#region SmtpConfig Write operations
		
				void IBelriZoModelWriterBase.Create(ISmtpConfig entity)
                {
                    Create(entity);
                }
				void IBelriZoModelWriterBase.Update(ISmtpConfig entity)
                {
                    Update(entity);
                }
				void IBelriZoModelWriterBase.Delete(ISmtpConfig entity)
                {
                    Delete(entity);
                }
				/// <summary>
				/// The explicit &lt;ISmtpConfig&gt; fixes the table that this id-based delete
				/// targets.
				/// </summary>
				void IBelriZoModelWriterBase.DeleteSmtpConfigById(Guid id)
                {
                    DeleteById<ISmtpConfig>(id);
                }
				void IBelriZoModelWriter.Create(ISmtpConfig entity, Guid id)
                {
                    Create(entity, id);
                }
				void IBelriZoModelWriter.CreateAndFlush(ISmtpConfig entity)
                {
                    CreateAndFlush(entity);
                }
				void IBelriZoModelWriter.CreateAndFlush(ISmtpConfig entity, Guid id)
                {
                    CreateAndFlush(entity, id);
                }
				void IBelriZoModelWriter.UpdateAndFlush(ISmtpConfig entity)
                {
                    UpdateAndFlush(entity);
                }
				void IBelriZoModelWriter.Save(ISmtpConfig entity)
                {
                    Save(entity);
                }
				void IBelriZoModelWriter.SaveAndFlush(ISmtpConfig entity)
                {
                    SaveAndFlush(entity);
                }
				ISmtpConfig IBelriZoModelWriter.Merge(ISmtpConfig entity)
                {
                    return Merge(entity);
                }
				ISmtpConfig IBelriZoModelWriter.MergeAndFlush(ISmtpConfig entity)
                {
                    return MergeAndFlush(entity);
                }
				void IBelriZoModelWriter.DeleteAndFlush(ISmtpConfig entity)
                {
                    DeleteAndFlush(entity);
                }
				void IBelriZoModelWriter.DeleteSmtpConfigByIdAndFlush(Guid id)
                {
                    DeleteByIdAndFlush<ISmtpConfig>(id);
                }
				/// <summary>
				/// The parameterless overload requests an exclusive lock on the SmtpConfig table.
				/// </summary>
				void IBelriZoModelWriter.LockSmtpConfigTable()
                {
                    Lock<ISmtpConfig>(TableLockLevel.Exclusive);
                }
				void IBelriZoModelWriter.LockSmtpConfigTable(TableLockLevel lockLevel)
                {
                    Lock<ISmtpConfig>(lockLevel);
                }
				#endregion
		
		#region SshServerKeyHash QueryTable operations
		
				/// <summary>
				/// The plural spelling Hashes is used across this block's member names, but the
				/// type argument stays ISshServerKeyHash. Every read of the property calls Linq
				/// again.
				/// </summary>
				IQueryable<ISshServerKeyHash> IBelriZoModelReaderBase.SshServerKeyHashes {get { return Linq<ISshServerKeyHash>(); }}
		
				ICriteria IBelriZoModelReaderBase.SshServerKeyHashCriteriaQuery()
                {
                    return Criteria<ISshServerKeyHash>();
                }
				IReadOnlyList<ISshServerKeyHash> IBelriZoModelReaderBase.ListSshServerKeyHashes()
                {
                    return List<ISshServerKeyHash>();
                }
				bool IBelriZoModelReaderBase.AnySshServerKeyHashes()
                {
                    return Any<ISshServerKeyHash>();
                }
				long IBelriZoModelReaderBase.CountSshServerKeyHashes()
                {
                    return Count<ISshServerKeyHash>();
                }
				ISshServerKeyHash IBelriZoModelReaderBase.SingleSshServerKeyHash()
                {
                    return Single<ISshServerKeyHash>();
                }
				/// <summary>
				/// Looks up one SshServerKeyHash by Guid through
				/// Single&lt;ISshServerKeyHash&gt;(id), with no extra checks here.
				/// </summary>
				ISshServerKeyHash IBelriZoModelReaderBase.SingleSshServerKeyHash(Guid id)
                {
                    return Single<ISshServerKeyHash>(id);
                }
				ISshServerKeyHash IBelriZoModelReaderBase.SingleOrDefaultSshServerKeyHash(Guid id)
                {
                    return SingleOrDefault<ISshServerKeyHash>(id);
                }
				ISshServerKeyHash IBelriZoModelReaderBase.NewSshServerKeyHash()
                {
                    return New<ISshServerKeyHash>();
                }
				ISshServerKeyHash IBelriZoModelReader.SshServerKeyHashProxy(Guid id)
                {
                    return GetProxy<ISshServerKeyHash>(id);
                }
				
				#region Revision operations
				
                                        /// <summary>
                                        /// Forwards the id to GetRevisions&lt;ISshServerKeyHash&gt;
                                        /// and returns its sequence of revision numbers unchanged.
                                        /// </summary>
                                        IEnumerable<long> IBelriZoModelReader.GetSshServerKeyHashRevisions(Guid id)
                                        {
                                        return GetRevisions<ISshServerKeyHash>(id);
                                        }
				
                                        /// <summary>
                                        /// Reads an SshServerKeyHash as of a given revision number.
                                        /// Both arguments are passed to SingleAtRevision without
                                        /// validation.
                                        /// </summary>
                                        ISshServerKeyHash IBelriZoModelReader.SingleSshServerKeyHashAtRevision(Guid id, long revision)
                                        {
                                        return SingleAtRevision<ISshServerKeyHash>(id, revision);
                                        }
				
                                        /// <summary>
                                        /// Builds, but does not run, a revisions query for
                                        /// SshServerKeyHash, with both flags passed through.
                                        /// </summary>
                                        IAuditQuery IBelriZoModelReader.QueryRevisionsOfSshServerKeyHashes(bool entitiesOnly, bool includeDeleted)
                                        {
                                            return QueryRevisionsOfType<ISshServerKeyHash>(entitiesOnly, includeDeleted);
                                        }
				
                                        /// <summary>
                                        /// Returns an unexecuted audit query for SshServerKeyHash
                                        /// records at the given revision.
                                        /// </summary>
                                        IAuditQuery IBelriZoModelReader.QuerySshServerKeyHashesAtRevision(long revision, bool includeUnchanged)
                                        {
                                            return QueryTypeAtRevision<ISshServerKeyHash>(revision, includeUnchanged);
                                        }
				
				#endregion
				#endregion
		
		#region SshServerKeyHash Write operations
		
				void IBelriZoModelWriterBase.Create(ISshServerKeyHash entity)
                {
                    Create(entity);
                }
				void IBelriZoModelWriterBase.Update(ISshServerKeyHash entity)
                {
                    Update(entity);
                }
				void IBelriZoModelWriterBase.Delete(ISshServerKeyHash entity)
                {
                    Delete(entity);
                }
				/// <summary>
				/// The type argument ISshServerKeyHash decides which records this Guid-only delete
				/// can touch.
				/// </summary>
				void IBelriZoModelWriterBase.DeleteSshServerKeyHashById(Guid id)
                {
                    DeleteById<ISshServerKeyHash>(id);
                }
				void IBelriZoModelWriter.Create(ISshServerKeyHash entity, Guid id)
                {
                    Create(entity, id);
                }
				void IBelriZoModelWriter.CreateAndFlush(ISshServerKeyHash entity)
                {
                    CreateAndFlush(entity);
                }
				void IBelriZoModelWriter.CreateAndFlush(ISshServerKeyHash entity, Guid id)
                {
                    CreateAndFlush(entity, id);
                }
				void IBelriZoModelWriter.UpdateAndFlush(ISshServerKeyHash entity)
                {
                    UpdateAndFlush(entity);
                }
				void IBelriZoModelWriter.Save(ISshServerKeyHash entity)
                {
                    Save(entity);
                }
				void IBelriZoModelWriter.SaveAndFlush(ISshServerKeyHash entity)
                {
                    SaveAndFlush(entity);
                }
				ISshServerKeyHash IBelriZoModelWriter.Merge(ISshServerKeyHash entity)
                {
                    return Merge(entity);
                }
				ISshServerKeyHash IBelriZoModelWriter.MergeAndFlush(ISshServerKeyHash entity)
                {
                    return MergeAndFlush(entity);
                }
				void IBelriZoModelWriter.DeleteAndFlush(ISshServerKeyHash entity)
                {
                    DeleteAndFlush(entity);
                }
				void IBelriZoModelWriter.DeleteSshServerKeyHashByIdAndFlush(Guid id)
                {
                    DeleteByIdAndFlush<ISshServerKeyHash>(id);
                }
				/// <summary>
				/// The default lock level here is TableLockLevel.Exclusive, as for every other
				/// table in this class.
				/// </summary>
				void IBelriZoModelWriter.LockSshServerKeyHashTable()
                {
                    Lock<ISshServerKeyHash>(TableLockLevel.Exclusive);
                }
				void IBelriZoModelWriter.LockSshServerKeyHashTable(TableLockLevel lockLevel)
                {
                    Lock<ISshServerKeyHash>(lockLevel);
                }
				#endregion
		
		#region SysLog QueryTable operations
		
				/// <summary>
				/// The SysLog block repeats the full pattern with revision members. SysLogs hands
				/// out a fresh Linq&lt;ISysLog&gt;() result on each read.
				/// </summary>
				IQueryable<ISysLog> IBelriZoModelReaderBase.SysLogs {get { return Linq<ISysLog>(); }}
		
				ICriteria IBelriZoModelReaderBase.SysLogCriteriaQuery()
                {
                    return Criteria<ISysLog>();
                }
				IReadOnlyList<ISysLog> IBelriZoModelReaderBase.ListSysLogs()
                {
                    return List<ISysLog>();
                }
				bool IBelriZoModelReaderBase.AnySysLogs()
                {
                    return Any<ISysLog>();
                }
				/// <summary>
				/// Returns a long count over all SysLog records, with no filter applied here.
				/// </summary>
				long IBelriZoModelReaderBase.CountSysLogs()
                {
                    return Count<ISysLog>();
                }
				ISysLog IBelriZoModelReaderBase.SingleSysLog()
                {
                    return Single<ISysLog>();
                }
				ISysLog IBelriZoModelReaderBase.SingleSysLog(Guid id)
                {
                    return Single<ISysLog>(id);
                }
				ISysLog IBelriZoModelReaderBase.SingleOrDefaultSysLog(Guid id)
                {
                    return SingleOrDefault<ISysLog>(id);
                }
				ISysLog IBelriZoModelReaderBase.NewSysLog()
                {
                    return New<ISysLog>();
                }
				ISysLog IBelriZoModelReader.SysLogProxy(Guid id)
                {
                    return GetProxy<ISysLog>(id);
                }
				
				#region Revision operations
				
                                        /// <summary>
                                        /// Revision numbers for one SysLog id, returned exactly as
                                        /// GetRevisions&lt;ISysLog&gt; supplies them.
                                        /// </summary>
                                        IEnumerable<long> IBelriZoModelReader.GetSysLogRevisions(Guid id)
                                        {
                                        return GetRevisions<ISysLog>(id);
                                        }
				
                                        /// <summary>
                                        /// Retrieves a SysLog as of a revision number, for example
                                        /// one taken from GetSysLogRevisions.
                                        /// </summary>
                                        ISysLog IBelriZoModelReader.SingleSysLogAtRevision(Guid id, long revision)
                                        {
                                        return SingleAtRevision<ISysLog>(id, revision);
                                        }
				
                                        /// <summary>
                                        /// Returns an Envers audit query over SysLog revisions. The
                                        /// caller decides when to execute it.
                                        /// </summary>
                                        IAuditQuery IBelriZoModelReader.QueryRevisionsOfSysLogs(bool entitiesOnly, bool includeDeleted)
                                        {
                                            return QueryRevisionsOfType<ISysLog>(entitiesOnly, includeDeleted);
                                        }
				
                                        /// <summary>
                                        /// Forwards the revision and includeUnchanged flag to
                                        /// QueryTypeAtRevision&lt;ISysLog&gt; unchanged.
                                        /// </summary>
                                        IAuditQuery IBelriZoModelReader.QuerySysLogsAtRevision(long revision, bool includeUnchanged)
                                        {
                                            return QueryTypeAtRevision<ISysLog>(revision, includeUnchanged);
                                        }
				
				#endregion
				#endregion
		
		#region SysLog Write operations
		
				void IBelriZoModelWriterBase.Create(ISysLog entity)
                {
                    Create(entity);
                }
				void IBelriZoModelWriterBase.Update(ISysLog entity)
                {
                    Update(entity);
                }
				void IBelriZoModelWriterBase.Delete(ISysLog entity)
                {
                    Delete(entity);
                }
				/// <summary>
				/// Deletes by Guid through DeleteById&lt;ISysLog&gt;. Because the type argument is
				/// explicit, the same id in another table is not affected.
				/// </summary>
				void IBelriZoModelWriterBase.DeleteSysLogById(Guid id)
                {
                    DeleteById<ISysLog>(id);
                }
				void IBelriZoModelWriter.Create(ISysLog entity, Guid id)
                {
                    Create(entity, id);
                }
				void IBelriZoModelWriter.CreateAndFlush(ISysLog entity)
                {
                    CreateAndFlush(entity);
                }
				void IBelriZoModelWriter.CreateAndFlush(ISysLog entity, Guid id)
                {
                    CreateAndFlush(entity, id);
                }
				void IBelriZoModelWriter.UpdateAndFlush(ISysLog entity)
                {
                    UpdateAndFlush(entity);
                }
				void IBelriZoModelWriter.Save(ISysLog entity)
                {
                    Save(entity);
                }
				void IBelriZoModelWriter.SaveAndFlush(ISysLog entity)
                {
                    SaveAndFlush(entity);
                }
				ISysLog IBelriZoModelWriter.Merge(ISysLog entity)
                {
                    return Merge(entity);
                }
				ISysLog IBelriZoModelWriter.MergeAndFlush(ISysLog entity)
                {
                    return MergeAndFlush(entity);
                }
				void IBelriZoModelWriter.DeleteAndFlush(ISysLog entity)
                {
                    DeleteAndFlush(entity);
                }
				void IBelriZoModelWriter.DeleteSysLogByIdAndFlush(Guid id)
                {
                    DeleteByIdAndFlush<ISysLog>(id);
                }
				/// <summary>
				/// Locks the SysLog table at TableLockLevel.Exclusive.
				/// </summary>
				void IBelriZoModelWriter.LockSysLogTable()
                {
                    Lock<ISysLog>(TableLockLevel.Exclusive);
                }
				void IBelriZoModelWriter.LockSysLogTable(TableLockLevel lockLevel)
                {
                    Lock<ISysLog>(lockLevel);
                }
				#endregion
		
		#region Tag QueryTable operations
		
				/// <summary>
				/// The Tag block closes the class with the same members as the other audited types.
				/// Tags rebuilds its queryable from Linq&lt;ITag&gt;() on every read.
				/// </summary>
				IQueryable<ITag> IBelriZoModelReaderBase.Tags {get { return Linq<ITag>(); }}
		
				ICriteria IBelriZoModelReaderBase.TagCriteriaQuery()
                {
                    return Criteria<ITag>();
                }
				IReadOnlyList<ITag> IBelriZoModelReaderBase.ListTags()
                {
                    return List<ITag>();
                }
				bool IBelriZoModelReaderBase.AnyTags()
                {
                    return Any<ITag>();
                }
				long IBelriZoModelReaderBase.CountTags()
                {
                    return Count<ITag>();
                }
				ITag IBelriZoModelReaderBase.SingleTag()
                {
                    return Single<ITag>();
                }
				ITag IBelriZoModelReaderBase.SingleTag(Guid id)
                {
                    return Single<ITag>(id);
                }
				ITag IBelriZoModelReaderBase.SingleOrDefaultTag(Guid id)
                {
                    return SingleOrDefault<ITag>(id);
                }
				/// <summary>
				/// ITag cannot be constructed with new, so callers obtain fresh instances through
				/// New&lt;ITag&gt;().
				/// </summary>
				ITag IBelriZoModelReaderBase.NewTag()
                {
                    return New<ITag>();
                }
				ITag IBelriZoModelReader.TagProxy(Guid id)
                {
                    return GetProxy<ITag>(id);
                }
				
				#region Revision operations
				
                                        /// <summary>
                                        /// Returns the revision numbers for one Tag id, forwarded
                                        /// without copying.
                                        /// </summary>
                                        IEnumerable<long> IBelriZoModelReader.GetTagRevisions(Guid id)
                                        {
                                        return GetRevisions<ITag>(id);
                                        }
				
                                        /// <summary>
                                        /// Looks up a Tag as stored at the given revision. The
                                        /// arguments pass through unchecked.
                                        /// </summary>
                                        ITag IBelriZoModelReader.SingleTagAtRevision(Guid id, long revision)
                                        {
                                        return SingleAtRevision<ITag>(id, revision);
                                        }
				
                                        /// <summary>
                                        /// Builds, but does not run, an audit query over Tag
                                        /// revisions, with entitiesOnly and includeDeleted
                                        /// forwarded unchanged.
                                        /// </summary>
                                        IAuditQuery IBelriZoModelReader.QueryRevisionsOfTags(bool entitiesOnly, bool includeDeleted)
                                        {
                                            return QueryRevisionsOfType<ITag>(entitiesOnly, includeDeleted);
                                        }
				
                                        /// <summary>
                                        /// Returns an unexecuted audit query for Tag records at the
                                        /// given revision.
                                        /// </summary>
                                        IAuditQuery IBelriZoModelReader.QueryTagsAtRevision(long revision, bool includeUnchanged)
                                        {
                                            return QueryTypeAtRevision<ITag>(revision, includeUnchanged);
                                        }
				
				#endregion
				#endregion
		
		#region Tag Write operations
		
				void IBelriZoModelWriterBase.Create(ITag entity)
                {
                    Create(entity);
                }
				void IBelriZoModelWriterBase.Update(ITag entity)
                {
                    Update(entity);
                }
				void IBelriZoModelWriterBase.Delete(ITag entity)
                {
                    Delete(entity);
                }
				/// <summary>
				/// The explicit &lt;ITag&gt; ties this Guid-only delete to the Tag table.
				/// </summary>
				void IBelriZoModelWriterBase.DeleteTagById(Guid id)
                {
                    DeleteById<ITag>(id);
                }
				void IBelriZoModelWriter.Create(ITag entity, Guid id)
                {
                    Create(entity, id);
                }
				void IBelriZoModelWriter.CreateAndFlush(ITag entity)
                {
                    CreateAndFlush(entity);
                }
				void IBelriZoModelWriter.CreateAndFlush(ITag entity, Guid id)
                {
                    CreateAndFlush(entity, id);
                }
				void IBelriZoModelWriter.UpdateAndFlush(ITag entity)
                {
                    UpdateAndFlush(entity);
                }
				void IBelriZoModelWriter.Save(ITag entity)
                {
                    Save(entity);
                }
				void IBelriZoModelWriter.SaveAndFlush(ITag entity)
                {
                    SaveAndFlush(entity);
                }
				/// <summary>
				/// Passes back TypedWriter.Merge's result for ITag unchanged.
				/// </summary>
				ITag IBelriZoModelWriter.Merge(ITag entity)
                {
                    return Merge(entity);
                }
				ITag IBelriZoModelWriter.MergeAndFlush(ITag entity)
                {
                    return MergeAndFlush(entity);
                }
				void IBelriZoModelWriter.DeleteAndFlush(ITag entity)
                {
                    DeleteAndFlush(entity);
                }
				void IBelriZoModelWriter.DeleteTagByIdAndFlush(Guid id)
                {
                    DeleteByIdAndFlush<ITag>(id);
                }
				/// <summary>
				/// The parameterless overload always requests TableLockLevel.Exclusive on the Tag
				/// table.
				/// </summary>
				void IBelriZoModelWriter.LockTagTable()
                {
                    Lock<ITag>(TableLockLevel.Exclusive);
                }
				/// <summary>
				/// Forwards any TableLockLevel value to Lock&lt;ITag&gt; exactly as given, with no
				/// range check in this class.
				/// </summary>
				void IBelriZoModelWriter.LockTagTable(TableLockLevel lockLevel)
                {
                    Lock<ITag>(lockLevel);
                }
				#endregion
		
	}
	
	#endregion
	
	#endregion
}
