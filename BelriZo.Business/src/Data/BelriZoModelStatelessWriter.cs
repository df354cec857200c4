/*
 * Lets callers query, create, change and delete records of the BelriZo entities and of the
 * identity, virtual file system, processing and templating library entities, all through one
 * object. A caller must hold the instance through one of the implemented interfaces. Each
 * interface member then calls an inherited generic method, such as Linq, Criteria, List, Any,
 * Count, Single, SingleOrDefault, New, Create, Update, Delete or DeleteById, with the entity
 * interface as its type argument. The constructor passes its context to the base, and every later
 * call, Commit included, runs against that same base object. No member here checks arguments,
 * catches exceptions or enforces a call order; any such rules belong to the base.
 */
using System;
using System.Collections.Generic;
using System.Data;
using MelveTec;
using MelveTec.Typed;
using BeltaTor.Model;
using Pleasant.Processing.Database;
using Pleasant.Templating;
using Pleasant.VirtualFileSystem;
using NHibernate;
using NHibernate.Criterion;
using System.Linq;

namespace BelriZo.Business.Data
{
	/// <summary>
	/// Exposes every stored record type through typed reader and writer interfaces. Every member is
	/// an explicit interface implementation that forwards to the generic base method for one entity
	/// type, so this class holds no state of its own. The BelriZo model interfaces and the library
	/// model interfaces (identity, virtual file system, processing, templating) declare members
	/// with the same names but different return types. Only explicit implementation lets one class
	/// satisfy both sets.
	/// </summary>
	internal sealed class BelriZoModelStatelessWriter : TypedStatelessWriter, IBelriZoModelStatelessWriter
	{
		/// <summary>
		/// The context goes to the base unchanged, and the class adds no fields, so every later
		/// member acts only on what the base built from it. A null context is not checked here; it
		/// reaches the base as it is.
		/// </summary>
		public BelriZoModelStatelessWriter(TypedStatelessWriterContext context)
			: base(context)
		{
		}
	
		/// <summary>
		/// The base. prefix reaches the inherited member directly. An explicit implementation is
		/// never found by simple-name lookup, so there is no risk of this getter calling itself. No
		/// copy is made here: the caller gets whatever object the base's Cache getter yields.
		/// </summary>
		IDictionary<object, object> IReaderBase.Cache { get { return base.Cache; } }
		/// <summary>
		/// The nullable value passes straight through, so a null from the base reaches the caller
		/// unchanged; this class supplies no default isolation level.
		/// </summary>
		IsolationLevel? IReaderBase.TransactionIsolationLevel { get { return base.TransactionIsolationLevel; } }
		/// <summary>
		/// This overload sends only the query text; no mode and no parameters are added on the way
		/// to the base.
		/// </summary>
		IQuery IReaderBase.HqlQuery(string hqlQuery) { return base.HqlQuery(hqlQuery); }
		/// <summary>
		/// parameters is already an object[], so the base call receives it in normal form and binds
		/// to the object[] overload. A QueryParam[] overload cannot take it, because an array never
		/// converts implicitly to an array with a more derived element type.
		/// </summary>
		IQuery IReaderBase.HqlQuery(string hqlQuery, HqlMode mode, params object[] parameters) { return base.HqlQuery(hqlQuery, mode, parameters); }
		/// <summary>
		/// namedParameters is a QueryParam[]. It would also convert to object[] through array
		/// covariance, but an identity conversion is better, so overload resolution picks the
		/// base's QueryParam[] overload and the named form is kept rather than treated as
		/// positional values.
		/// </summary>
		IQuery IReaderBase.HqlQuery(string hqlQuery, HqlMode mode, params QueryParam[] namedParameters) { return base.HqlQuery(hqlQuery, mode, namedParameters); }
		/// <summary>
		/// Forwards to the base's Commit with nothing done before or after it; an exception from
		/// the base reaches the caller unchanged.
		/// </summary>
		void IWriterBase.Commit() { base.Commit(); }
	
		/// <summary>
		/// Each read of this property calls Linq&lt;IAccessRow&gt;() again; nothing is cached in
		/// this class. The type argument must be written out because Linq takes no arguments to
		/// infer it from. The same thirteen-member pattern follows for every entity in the file.
		/// Misspelling any member name is a compile error, since an explicit implementation must
		/// match a member that the interface declares.
		/// </summary>
		IQueryable<IAccessRow> IBelriZoModelReaderBase.AccessRows { get { return Linq<IAccessRow>(); } }
		/// <summary>
		/// Returns the ICriteria the base builds for IAccessRow. Restrictions, ordering and paging
		/// are added by the caller on that object, and this class keeps no reference to it
		/// afterwards.
		/// </summary>
		ICriteria IBelriZoModelReaderBase.AccessRowCriteriaQuery() { return Criteria<IAccessRow>(); }
		/// <summary>
		/// This member takes no filter, so the contents of the list are decided by the base alone.
		/// To narrow the set, a caller starts from AccessRows or AccessRowCriteriaQuery instead.
		/// </summary>
		IReadOnlyList<IAccessRow> IBelriZoModelReaderBase.ListAccessRows() { return List<IAccessRow>(); }
		bool IBelriZoModelReaderBase.AnyAccessRows() { return Any<IAccessRow>(); }
		/// <summary>
		/// Count returns long, so a total above int.MaxValue (2,147,483,647) is still represented
		/// exactly. A caller that narrows the result to int must allow for larger values.
		/// </summary>
		long IBelriZoModelReaderBase.CountAccessRows() { return Count<IAccessRow>(); }
		/// <summary>
		/// SingleAccessRow() and SingleAccessRow(Guid) share one name as overloads because their
		/// parameter lists differ. The parameterless form gives the base no key, so which record
		/// comes back, and what happens with zero or several, is decided entirely by the base.
		/// </summary>
		IAccessRow IBelriZoModelReaderBase.SingleAccessRow() { return Single<IAccessRow>(); }
		IAccessRow IBelriZoModelReaderBase.SingleAccessRow(Guid id) { return Single<IAccessRow>(id); }
		/// <summary>
		/// Only an id-based SingleOrDefault is offered, here and for every other entity; there is
		/// no parameterless variant.
		/// </summary>
		IAccessRow IBelriZoModelReaderBase.SingleOrDefaultAccessRow(Guid id) { return SingleOrDefault<IAccessRow>(id); }
		/// <summary>
		/// IAccessRow is an interface and cannot be created with new, so New&lt;IAccessRow&gt;()
		/// asks the base for an instance. The result is only returned; nothing in this member
		/// stores it.
		/// </summary>
		IAccessRow IBelriZoModelReaderBase.NewAccessRow() { return New<IAccessRow>(); }
		/// <summary>
		/// The Create(entity) call in the body does not recurse. An explicit implementation is not
		/// found by simple-name lookup, so the call binds to an inherited Create. If that Create is
		/// generic, its type argument is inferred from the parameter's declared type, IAccessRow,
		/// not from the runtime class of the object.
		/// </summary>
		void IBelriZoModelWriterBase.Create(IAccessRow entity) { Create(entity); }
		void IBelriZoModelWriterBase.Update(IAccessRow entity) { Update(entity); }
		void IBelriZoModelWriterBase.Delete(IAccessRow entity) { Delete(entity); }
		/// <summary>
		/// Create, Update and Delete can share one name each across all entities because their
		/// parameter types differ. Every delete-by-id takes only a Guid, so those members cannot be
		/// overloads of each other, and each needs its own name, such as DeleteAccessRowById.
		/// </summary>
		void IBelriZoModelWriterBase.DeleteAccessRowById(Guid id) { DeleteById<IAccessRow>(id); }
		
		/// <summary>
		/// Each read calls Linq again, so operators such as Where that a caller applied to an
		/// earlier result are not carried into the next read. LINQ operators return new queries
		/// rather than changing the source.
		/// </summary>
		IQueryable<IAnswerMedia> IBelriZoModelReaderBase.AnswerMedias { get { return Linq<IAnswerMedia>(); } }
		ICriteria IBelriZoModelReaderBase.AnswerMediaCriteriaQuery() { return Criteria<IAnswerMedia>(); }
		IReadOnlyList<IAnswerMedia> IBelriZoModelReaderBase.ListAnswerMedias() { return List<IAnswerMedia>(); }
		bool IBelriZoModelReaderBase.AnyAnswerMedias() { return Any<IAnswerMedia>(); }
		long IBelriZoModelReaderBase.CountAnswerMedias() { return Count<IAnswerMedia>(); }
		IAnswerMedia IBelriZoModelReaderBase.SingleAnswerMedia() { return Single<IAnswerMedia>(); }
		IAnswerMedia IBelriZoModelReaderBase.SingleAnswerMedia(Guid id) { return Single<IAnswerMedia>(id); }
		IAnswerMedia IBelriZoModelReaderBase.SingleOrDefaultAnswerMedia(Guid id) { return SingleOrDefault<IAnswerMedia>(id); }
		IAnswerMedia IBelriZoModelReaderBase.NewAnswerMedia() { return New<IAnswerMedia>(); }
		/// <summary>
		/// A call such as writer.Create(x) picks its overload from the static type of x. If that
		/// type implements two of these entity interfaces, the call is ambiguous and does not
		/// compile. A bare null literal matches every overload and compiles only if one parameter
		/// type is more specific than all the others.
		/// </summary>
		void IBelriZoModelWriterBase.Create(IAnswerMedia entity) { Create(entity); }
		void IBelriZoModelWriterBase.Update(IAnswerMedia entity) { Update(entity); }
		void IBelriZoModelWriterBase.Delete(IAnswerMedia entity) { Delete(entity); }
		void IBelriZoModelWriterBase.DeleteAnswerMediaById(Guid id) { DeleteById<IAnswerMedia>(id); }
		
		IQueryable<IArchiveSettings> IBelriZoModelReaderBase.ArchiveSettings { get { return Linq<IArchiveSettings>(); } }
		ICriteria IBelriZoModelReaderBase.ArchiveSettingsCriteriaQuery() { return Criteria<IArchiveSettings>(); }
		IReadOnlyList<IArchiveSettings> IBelriZoModelReaderBase.ListArchiveSettings() { return List<IArchiveSettings>(); }
		bool IBelriZoModelReaderBase.AnyArchiveSettings() { return Any<IArchiveSettings>(); }
		long IBelriZoModelReaderBase.CountArchiveSettings() { return Count<IArchiveSettings>(); }
		/// <summary>
		/// A call with no argument reaches Single&lt;IArchiveSettings&gt;(); a call with a Guid
		/// reaches the id form instead. Both go to the same inherited Single method and differ only
		/// in the key passed.
		/// </summary>
		IArchiveSettings IBelriZoModelReaderBase.SingleArchiveSettings() { return Single<IArchiveSettings>(); }
		IArchiveSettings IBelriZoModelReaderBase.SingleArchiveSettings(Guid id) { return Single<IArchiveSettings>(id); }
		IArchiveSettings IBelriZoModelReaderBase.SingleOrDefaultArchiveSettings(Guid id) { return SingleOrDefault<IArchiveSettings>(id); }
		IArchiveSettings IBelriZoModelReaderBase.NewArchiveSettings() { return New<IArchiveSettings>(); }
		void IBelriZoModelWriterBase.Create(IArchiveSettings entity) { Create(entity); }
		void IBelriZoModelWriterBase.Update(IArchiveSettings entity) { Update(entity); }
		void IBelriZoModelWriterBase.Delete(IArchiveSettings entity) { Delete(entity); }
		/// <summary>
		/// Delete takes the entity object, while DeleteArchiveSettingsById needs only the key. A
		/// caller that holds just a Guid uses this form, and one that holds the object uses Delete.
		/// </summary>
		void IBelriZoModelWriterBase.DeleteArchiveSettingsById(Guid id) { DeleteById<IArchiveSettings>(id); }
		
		/// <summary>
		/// Because every member here is an explicit implementation, code must hold the writer as
		/// IBelriZoModelReaderBase, or an interface derived from it, to read
		/// AssignedAuditEventTypes. A variable typed as the class itself sees none of these
		/// members.
		/// </summary>
		IQueryable<IAssignedAuditEventType> IBelriZoModelReaderBase.AssignedAuditEventTypes { get { return Linq<IAssignedAuditEventType>(); } }
		ICriteria IBelriZoModelReaderBase.AssignedAuditEventTypeCriteriaQuery() { return Criteria<IAssignedAuditEventType>(); }
		IReadOnlyList<IAssignedAuditEventType> IBelriZoModelReaderBase.ListAssignedAuditEventTypes() { return List<IAssignedAuditEventType>(); }
		bool IBelriZoModelReaderBase.AnyAssignedAuditEventTypes() { return Any<IAssignedAuditEventType>(); }
		long IBelriZoModelReaderBase.CountAssignedAuditEventTypes() { return Count<IAssignedAuditEventType>(); }
		IAssignedAuditEventType IBelriZoModelReaderBase.SingleAssignedAuditEventType() { return Single<IAssignedAuditEventType>(); }
		IAssignedAuditEventType IBelriZoModelReaderBase.SingleAssignedAuditEventType(Guid id) { return Single<IAssignedAuditEventType>(id); }
		IAssignedAuditEventType IBelriZoModelReaderBase.SingleOrDefaultAssignedAuditEventType(Guid id) { return SingleOrDefault<IAssignedAuditEventType>(id); }
		IAssignedAuditEventType IBelriZoModelReaderBase.NewAssignedAuditEventType() { return New<IAssignedAuditEventType>(); }
		/// <summary>
		/// A null entity is not rejected here. It reaches the inherited Create as it is, and any
		/// error comes from the base.
		/// </summary>
		void IBelriZoModelWriterBase.Create(IAssignedAuditEventType entity) { Create(entity); }
		void IBelriZoModelWriterBase.Update(IAssignedAuditEventType entity) { Update(entity); }
		void IBelriZoModelWriterBase.Delete(IAssignedAuditEventType entity) { Delete(entity); }
		void IBelriZoModelWriterBase.DeleteAssignedAuditEventTypeById(Guid id) { DeleteById<IAssignedAuditEventType>(id); }
		
		IQueryable<IAuditEvent> IBelriZoModelReaderBase.AuditEvents { get { return Linq<IAuditEvent>(); } }
		/// <summary>
		/// AuditEventCriteriaQuery and AuditEvents are two separate query builders over the same
		/// entity type. This class links them in no way, so a restriction added to the returned
		/// ICriteria does not narrow what AuditEvents yields.
		/// </summary>
		ICriteria IBelriZoModelReaderBase.AuditEventCriteriaQuery() { return Criteria<IAuditEvent>(); }
		IReadOnlyList<IAuditEvent> IBelriZoModelReaderBase.ListAuditEvents() { return List<IAuditEvent>(); }
		bool IBelriZoModelReaderBase.AnyAuditEvents() { return Any<IAuditEvent>(); }
		long IBelriZoModelReaderBase.CountAuditEvents() { return Count<IAuditEvent>(); }
		IAuditEvent IBelriZoModelReaderBase.SingleAuditEvent() { return Single<IAuditEvent>(); }
		IAuditEvent IBelriZoModelReaderBase.SingleAuditEvent(Guid id) { return Single<IAuditEvent>(id); }
		IAuditEvent IBelriZoModelReaderBase.SingleOrDefaultAuditEvent(Guid id) { return SingleOrDefault<IAuditEvent>(id); }
		IAuditEvent IBelriZoModelReaderBase.NewAuditEvent() { return New<IAuditEvent>(); }
		void IBelriZoModelWriterBase.Create(IAuditEvent entity) { Create(entity); }
		/// <summary>
		/// Update passes the object to the inherited Update with nothing compared or merged here.
		/// Which fields are written is decided by the base and the mapping.
		/// </summary>
		void IBelriZoModelWriterBase.Update(IAuditEvent entity) { Update(entity); }
		void IBelriZoModelWriterBase.Delete(IAuditEvent entity) { Delete(entity); }
		void IBelriZoModelWriterBase.DeleteAuditEventById(Guid id) { DeleteById<IAuditEvent>(id); }
		
		IQueryable<IAuditSession> IBelriZoModelReaderBase.AuditSessions { get { return Linq<IAuditSession>(); } }
		ICriteria IBelriZoModelReaderBase.AuditSessionCriteriaQuery() { return Criteria<IAuditSession>(); }
		IReadOnlyList<IAuditSession> IBelriZoModelReaderBase.ListAuditSessions() { return List<IAuditSession>(); }
		bool IBelriZoModelReaderBase.AnyAuditSessions() { return Any<IAuditSession>(); }
		long IBelriZoModelReaderBase.CountAuditSessions() { return Count<IAuditSession>(); }
		IAuditSession IBelriZoModelReaderBase.SingleAuditSession() { return Single<IAuditSession>(); }
		/// <summary>
		/// SingleAuditSession(id) and SingleOrDefaultAuditSession(id) take the same key and differ
		/// only in which inherited method they call, Single or SingleOrDefault. Choosing between
		/// them is how a caller picks the handling for a key with no matching row, which the base
		/// defines.
		/// </summary>
		IAuditSession IBelriZoModelReaderBase.SingleAuditSession(Guid id) { return Single<IAuditSession>(id); }
		IAuditSession IBelriZoModelReaderBase.SingleOrDefaultAuditSession(Guid id) { return SingleOrDefault<IAuditSession>(id); }
		IAuditSession IBelriZoModelReaderBase.NewAuditSession() { return New<IAuditSession>(); }
		void IBelriZoModelWriterBase.Create(IAuditSession entity) { Create(entity); }
		void IBelriZoModelWriterBase.Update(IAuditSession entity) { Update(entity); }
		void IBelriZoModelWriterBase.Delete(IAuditSession entity) { Delete(entity); }
		/// <summary>
		/// This class has no try/catch. If the base throws for an unknown id, the exception reaches
		/// the caller of DeleteAuditSessionById unchanged.
		/// </summary>
		void IBelriZoModelWriterBase.DeleteAuditSessionById(Guid id) { DeleteById<IAuditSession>(id); }
		
		IQueryable<IChallenge> IBelriZoModelReaderBase.Challenges { get { return Linq<IChallenge>(); } }
		ICriteria IBelriZoModelReaderBase.ChallengeCriteriaQuery() { return Criteria<IChallenge>(); }
		/// <summary>
		/// ListChallenges, AnyChallenges and CountChallenges are independent base calls and share
		/// no snapshot here. A count taken before a list may differ from that list's length if rows
		/// change between the two calls.
		/// </summary>
		IReadOnlyList<IChallenge> IBelriZoModelReaderBase.ListChallenges() { return List<IChallenge>(); }
		bool IBelriZoModelReaderBase.AnyChallenges() { return Any<IChallenge>(); }
		long IBelriZoModelReaderBase.CountChallenges() { return Count<IChallenge>(); }
		IChallenge IBelriZoModelReaderBase.SingleChallenge() { return Single<IChallenge>(); }
		IChallenge IBelriZoModelReaderBase.SingleChallenge(Guid id) { return Single<IChallenge>(id); }
		IChallenge IBelriZoModelReaderBase.SingleOrDefaultChallenge(Guid id) { return SingleOrDefault<IChallenge>(id); }
		/// <summary>
		/// NewChallenge is declared on the reader interface and Create on the writer interface.
		/// Code that holds only IBelriZoModelReaderBase can obtain an instance but cannot pass it
		/// to Create.
		/// </summary>
		IChallenge IBelriZoModelReaderBase.NewChallenge() { return New<IChallenge>(); }
		void IBelriZoModelWriterBase.Create(IChallenge entity) { Create(entity); }
		void IBelriZoModelWriterBase.Update(IChallenge entity) { Update(entity); }
		void IBelriZoModelWriterBase.Delete(IChallenge entity) { Delete(entity); }
		void IBelriZoModelWriterBase.DeleteChallengeById(Guid id) { DeleteById<IChallenge>(id); }
		
		/// <summary>
		/// ChallengePolicies is the plural the interface declares, and an explicit implementation
		/// must match it exactly. The names here therefore cannot be regularized without changing
		/// the interface in step.
		/// </summary>
		IQueryable<IChallengePolicy> IBelriZoModelReaderBase.ChallengePolicies { get { return Linq<IChallengePolicy>(); } }
		ICriteria IBelriZoModelReaderBase.ChallengePolicyCriteriaQuery() { return Criteria<IChallengePolicy>(); }
		IReadOnlyList<IChallengePolicy> IBelriZoModelReaderBase.ListChallengePolicies() { return List<IChallengePolicy>(); }
		bool IBelriZoModelReaderBase.AnyChallengePolicies() { return Any<IChallengePolicy>(); }
		long IBelriZoModelReaderBase.CountChallengePolicies() { return Count<IChallengePolicy>(); }
		IChallengePolicy IBelriZoModelReaderBase.SingleChallengePolicy() { return Single<IChallengePolicy>(); }
		IChallengePolicy IBelriZoModelReaderBase.SingleChallengePolicy(Guid id) { return Single<IChallengePolicy>(id); }
		IChallengePolicy IBelriZoModelReaderBase.SingleOrDefaultChallengePolicy(Guid id) { return SingleOrDefault<IChallengePolicy>(id); }
		IChallengePolicy IBelriZoModelReaderBase.NewChallengePolicy() { return New<IChallengePolicy>(); }
		void IBelriZoModelWriterBase.Create(IChallengePolicy entity) { Create(entity); }
		void IBelriZoModelWriterBase.Update(IChallengePolicy entity) { Update(entity); }
		void IBelriZoModelWriterBase.Delete(IChallengePolicy entity) { Delete(entity); }
		/// <summary>
		/// A Guid carries no entity type, so the explicit &lt;IChallengePolicy&gt; type argument is
		/// all that directs this delete to the right entity. If this line were copied for a new
		/// entity and the type argument left unchanged, it would still compile and delete from the
		/// wrong entity.
		/// </summary>
		void IBelriZoModelWriterBase.DeleteChallengePolicyById(Guid id) { DeleteById<IChallengePolicy>(id); }
		
		IQueryable<IClientConfig> IBelriZoModelReaderBase.ClientConfigs { get { return Linq<IClientConfig>(); } }
		ICriteria IBelriZoModelReaderBase.ClientConfigCriteriaQuery() { return Criteria<IClientConfig>(); }
		IReadOnlyList<IClientConfig> IBelriZoModelReaderBase.ListClientConfigs() { return List<IClientConfig>(); }
		bool IBelriZoModelReaderBase.AnyClientConfigs() { return Any<IClientConfig>(); }
		long IBelriZoModelReaderBase.CountClientConfigs() { return Count<IClientConfig>(); }
		IClientConfig IBelriZoModelReaderBase.SingleClientConfig() { return Single<IClientConfig>(); }
		/// <summary>
		/// As with DeleteById, only the type argument decides which entity Single looks in. Passing
		/// a ClientConfig id to another entity's Single member compiles, since every id is just a
		/// Guid.
		/// </summary>
		IClientConfig IBelriZoModelReaderBase.SingleClientConfig(Guid id) { return Single<IClientConfig>(id); }
		IClientConfig IBelriZoModelReaderBase.SingleOrDefaultClientConfig(Guid id) { return SingleOrDefault<IClientConfig>(id); }
		IClientConfig IBelriZoModelReaderBase.NewClientConfig() { return New<IClientConfig>(); }
		/// <summary>
		/// The parameter type IClientConfig selects this overload at compile time; the runtime
		/// class of the object passed in plays no part in that choice.
		/// </summary>
		void IBelriZoModelWriterBase.Create(IClientConfig entity) { Create(entity); }
		void IBelriZoModelWriterBase.Update(IClientConfig entity) { Update(entity); }
		void IBelriZoModelWriterBase.Delete(IClientConfig entity) { Delete(entity); }
		void IBelriZoModelWriterBase.DeleteClientConfigById(Guid id) { DeleteById<IClientConfig>(id); }
		
		/// <summary>
		/// The getter has no backing field, so reading CommentTriggers twice makes two base calls.
		/// A caller who wants to extend one query and reuse it should keep the result in a local.
		/// </summary>
		IQueryable<ICommentTrigger> IBelriZoModelReaderBase.CommentTriggers { get { return Linq<ICommentTrigger>(); } }
		ICriteria IBelriZoModelReaderBase.CommentTriggerCriteriaQuery() { return Criteria<ICommentTrigger>(); }
		IReadOnlyList<ICommentTrigger> IBelriZoModelReaderBase.ListCommentTriggers() { return List<ICommentTrigger>(); }
		bool IBelriZoModelReaderBase.AnyCommentTriggers() { return Any<ICommentTrigger>(); }
		long IBelriZoModelReaderBase.CountCommentTriggers() { return Count<ICommentTrigger>(); }
		ICommentTrigger IBelriZoModelReaderBase.SingleCommentTrigger() { return Single<ICommentTrigger>(); }
		ICommentTrigger IBelriZoModelReaderBase.SingleCommentTrigger(Guid id) { return Single<ICommentTrigger>(id); }
		ICommentTrigger IBelriZoModelReaderBase.SingleOrDefaultCommentTrigger(Guid id) { return SingleOrDefault<ICommentTrigger>(id); }
		ICommentTrigger IBelriZoModelReaderBase.NewCommentTrigger() { return New<ICommentTrigger>(); }
		void IBelriZoModelWriterBase.Create(ICommentTrigger entity) { Create(entity); }
		/// <summary>
		/// Update and Delete return void, so success shows only as the absence of an exception from
		/// the base.
		/// </summary>
		void IBelriZoModelWriterBase.Update(ICommentTrigger entity) { Update(entity); }
		void IBelriZoModelWriterBase.Delete(ICommentTrigger entity) { Delete(entity); }
		void IBelriZoModelWriterBase.DeleteCommentTriggerById(Guid id) { DeleteById<ICommentTrigger>(id); }
		
		IQueryable<IConfigRule> IBelriZoModelReaderBase.ConfigRules { get { return Linq<IConfigRule>(); } }
		ICriteria IBelriZoModelReaderBase.ConfigRuleCriteriaQuery() { return Criteria<IConfigRule>(); }
		IReadOnlyList<IConfigRule> IBelriZoModelReaderBase.ListConfigRules() { return List<IConfigRule>(); }
		bool IBelriZoModelReaderBase.AnyConfigRules() { return Any<IConfigRule>(); }
		/// <summary>
		/// Comparing CountConfigRules() with an int, as in count &gt; 0, widens the int to long, so
		/// no cast is needed. A cast to int in an unchecked context would wrap silently for totals
		/// above 2,147,483,647.
		/// </summary>
		long IBelriZoModelReaderBase.CountConfigRules() { return Count<IConfigRule>(); }
		IConfigRule IBelriZoModelReaderBase.SingleConfigRule() { return Single<IConfigRule>(); }
		IConfigRule IBelriZoModelReaderBase.SingleConfigRule(Guid id) { return Single<IConfigRule>(id); }
		IConfigRule IBelriZoModelReaderBase.SingleOrDefaultConfigRule(Guid id) { return SingleOrDefault<IConfigRule>(id); }
		IConfigRule IBelriZoModelReaderBase.NewConfigRule() { return New<IConfigRule>(); }
		/// <summary>
		/// Create and Update pass the same object to the base. Nothing here tells a new object from
		/// a stored one, so choosing the right call is left to the caller.
		/// </summary>
		void IBelriZoModelWriterBase.Create(IConfigRule entity) { Create(entity); }
		void IBelriZoModelWriterBase.Update(IConfigRule entity) { Update(entity); }
		void IBelriZoModelWriterBase.Delete(IConfigRule entity) { Delete(entity); }
		void IBelriZoModelWriterBase.DeleteConfigRuleById(Guid id) { DeleteById<IConfigRule>(id); }
		
		/// <summary>
		/// Credential, CredentialAccessToken, CredentialGroup, CredentialHost, CredentialObject and
		/// CredentialObjectVisibility are separate type arguments. This class adds no join or link
		/// between them, and a query on one reaches only that entity's mapping.
		/// </summary>
		IQueryable<ICredential> IBelriZoModelReaderBase.Credentials { get { return Linq<ICredential>(); } }
		ICriteria IBelriZoModelReaderBase.CredentialCriteriaQuery() { return Criteria<ICredential>(); }
		IReadOnlyList<ICredential> IBelriZoModelReaderBase.ListCredentials() { return List<ICredential>(); }
		bool IBelriZoModelReaderBase.AnyCredentials() { return Any<ICredential>(); }
		long IBelriZoModelReaderBase.CountCredentials() { return Count<ICredential>(); }
		ICredential IBelriZoModelReaderBase.SingleCredential() { return Single<ICredential>(); }
		ICredential IBelriZoModelReaderBase.SingleCredential(Guid id) { return Single<ICredential>(id); }
		ICredential IBelriZoModelReaderBase.SingleOrDefaultCredential(Guid id) { return SingleOrDefault<ICredential>(id); }
		/// <summary>
		/// NewCredential returns the base's instance without reading or writing any other entity in
		/// this class.
		/// </summary>
		ICredential IBelriZoModelReaderBase.NewCredential() { return New<ICredential>(); }
		void IBelriZoModelWriterBase.Create(ICredential entity) { Create(entity); }
		void IBelriZoModelWriterBase.Update(ICredential entity) { Update(entity); }
		void IBelriZoModelWriterBase.Delete(ICredential entity) { Delete(entity); }
		void IBelriZoModelWriterBase.DeleteCredentialById(Guid id) { DeleteById<ICredential>(id); }
		
		IQueryable<ICredentialAccessToken> IBelriZoModelReaderBase.CredentialAccessTokens { get { return Linq<ICredentialAccessToken>(); } }
		ICriteria IBelriZoModelReaderBase.CredentialAccessTokenCriteriaQuery() { return Criteria<ICredentialAccessToken>(); }
		IReadOnlyList<ICredentialAccessToken> IBelriZoModelReaderBase.ListCredentialAccessTokens() { return List<ICredentialAccessToken>(); }
		bool IBelriZoModelReaderBase.AnyCredentialAccessTokens() { return Any<ICredentialAccessToken>(); }
		long IBelriZoModelReaderBase.CountCredentialAccessTokens() { return Count<ICredentialAccessToken>(); }
		ICredentialAccessToken IBelriZoModelReaderBase.SingleCredentialAccessToken() { return Single<ICredentialAccessToken>(); }
		ICredentialAccessToken IBelriZoModelReaderBase.SingleCredentialAccessToken(Guid id) { return Single<ICredentialAccessToken>(id); }
		/// <summary>
		/// A Guid that matches no row goes to SingleOrDefault&lt;ICredentialAccessToken&gt;
		/// unchanged. This member does no lookup of its own, so the result for a missing key is
		/// whatever the base returns.
		/// </summary>
		ICredentialAccessToken IBelriZoModelReaderBase.SingleOrDefaultCredentialAccessToken(Guid id) { return SingleOrDefault<ICredentialAccessToken>(id); }
		ICredentialAccessToken IBelriZoModelReaderBase.NewCredentialAccessToken() { return New<ICredentialAccessToken>(); }
		void IBelriZoModelWriterBase.Create(ICredentialAccessToken entity) { Create(entity); }
		void IBelriZoModelWriterBase.Update(ICredentialAccessToken entity) { Update(entity); }
		void IBelriZoModelWriterBase.Delete(ICredentialAccessToken entity) { Delete(entity); }
		void IBelriZoModelWriterBase.DeleteCredentialAccessTokenById(Guid id) { DeleteById<ICredentialAccessToken>(id); }
		
		IQueryable<ICredentialGroup> IBelriZoModelReaderBase.CredentialGroups { get { return Linq<ICredentialGroup>(); } }
		/// <summary>
		/// ICriteria is mutable, and calling Add on it changes that object. A caller that needs two
		/// differently restricted queries should call this member twice rather than share one
		/// result.
		/// </summary>
		ICriteria IBelriZoModelReaderBase.CredentialGroupCriteriaQuery() { return Criteria<ICredentialGroup>(); }
		IReadOnlyList<ICredentialGroup> IBelriZoModelReaderBase.ListCredentialGroups() { return List<ICredentialGroup>(); }
		bool IBelriZoModelReaderBase.AnyCredentialGroups() { return Any<ICredentialGroup>(); }
		long IBelriZoModelReaderBase.CountCredentialGroups() { return Count<ICredentialGroup>(); }
		ICredentialGroup IBelriZoModelReaderBase.SingleCredentialGroup() { return Single<ICredentialGroup>(); }
		ICredentialGroup IBelriZoModelReaderBase.SingleCredentialGroup(Guid id) { return Single<ICredentialGroup>(id); }
		ICredentialGroup IBelriZoModelReaderBase.SingleOrDefaultCredentialGroup(Guid id) { return SingleOrDefault<ICredentialGroup>(id); }
		ICredentialGroup IBelriZoModelReaderBase.NewCredentialGroup() { return New<ICredentialGroup>(); }
		/// <summary>
		/// Create(ICredentialGroup) is one of many Create overloads on IBelriZoModelWriterBase. An
		/// argument whose static type is object matches none of them and does not compile, so the
		/// caller must hold the entity by its interface type.
		/// </summary>
		void IBelriZoModelWriterBase.Create(ICredentialGroup entity) { Create(entity); }
		void IBelriZoModelWriterBase.Update(ICredentialGroup entity) { Update(entity); }
		void IBelriZoModelWriterBase.Delete(ICredentialGroup entity) { Delete(entity); }
		void IBelriZoModelWriterBase.DeleteCredentialGroupById(Guid id) { DeleteById<ICredentialGroup>(id); }
		
		IQueryable<ICredentialHost> IBelriZoModelReaderBase.CredentialHosts { get { return Linq<ICredentialHost>(); } }
		ICriteria IBelriZoModelReaderBase.CredentialHostCriteriaQuery() { return Criteria<ICredentialHost>(); }
		/// <summary>
		/// The returned IReadOnlyList has no Add or Remove. Changes to the stored set go through
		/// Create and Delete, not through the list.
		/// </summary>
		IReadOnlyList<ICredentialHost> IBelriZoModelReaderBase.ListCredentialHosts() { return List<ICredentialHost>(); }
		bool IBelriZoModelReaderBase.AnyCredentialHosts() { return Any<ICredentialHost>(); }
		long IBelriZoModelReaderBase.CountCredentialHosts() { return Count<ICredentialHost>(); }
		ICredentialHost IBelriZoModelReaderBase.SingleCredentialHost() { return Single<ICredentialHost>(); }
		ICredentialHost IBelriZoModelReaderBase.SingleCredentialHost(Guid id) { return Single<ICredentialHost>(id); }
		ICredentialHost IBelriZoModelReaderBase.SingleOrDefaultCredentialHost(Guid id) { return SingleOrDefault<ICredentialHost>(id); }
		ICredentialHost IBelriZoModelReaderBase.NewCredentialHost() { return New<ICredentialHost>(); }
		void IBelriZoModelWriterBase.Create(ICredentialHost entity) { Create(entity); }
		/// <summary>
		/// Update(ICredentialHost) and Update(ICredentialGroup) are distinct overloads. Handing a
		/// credential host to the group overload does not compile unless its static type also
		/// implements ICredentialGroup.
		/// </summary>
		void IBelriZoModelWriterBase.Update(ICredentialHost entity) { Update(entity); }
		void IBelriZoModelWriterBase.Delete(ICredentialHost entity) { Delete(entity); }
		void IBelriZoModelWriterBase.DeleteCredentialHostById(Guid id) { DeleteById<ICredentialHost>(id); }
		
		/// <summary>
		/// Like every collection property here, CredentialObjects has only a get accessor, so
		/// callers can compose queries on the result but cannot replace the source through the
		/// interface.
		/// </summary>
		IQueryable<ICredentialObject> IBelriZoModelReaderBase.CredentialObjects { get { return Linq<ICredentialObject>(); } }
		ICriteria IBelriZoModelReaderBase.CredentialObjectCriteriaQuery() { return Criteria<ICredentialObject>(); }
		IReadOnlyList<ICredentialObject> IBelriZoModelReaderBase.ListCredentialObjects() { return List<ICredentialObject>(); }
		bool IBelriZoModelReaderBase.AnyCredentialObjects() { return Any<ICredentialObject>(); }
		long IBelriZoModelReaderBase.CountCredentialObjects() { return Count<ICredentialObject>(); }
		ICredentialObject IBelriZoModelReaderBase.SingleCredentialObject() { return Single<ICredentialObject>(); }
		ICredentialObject IBelriZoModelReaderBase.SingleCredentialObject(Guid id) { return Single<ICredentialObject>(id); }
		ICredentialObject IBelriZoModelReaderBase.SingleOrDefaultCredentialObject(Guid id) { return SingleOrDefault<ICredentialObject>(id); }
		ICredentialObject IBelriZoModelReaderBase.NewCredentialObject() { return New<ICredentialObject>(); }
		/// <summary>
		/// If the inherited Create is generic, the inferred type argument here is
		/// ICredentialObject. It is taken from this parameter's declared type, so a more derived
		/// object still goes to the base as ICredentialObject.
		/// </summary>
		void IBelriZoModelWriterBase.Create(ICredentialObject entity) { Create(entity); }
		void IBelriZoModelWriterBase.Update(ICredentialObject entity) { Update(entity); }
		void IBelriZoModelWriterBase.Delete(ICredentialObject entity) { Delete(entity); }
		void IBelriZoModelWriterBase.DeleteCredentialObjectById(Guid id) { DeleteById<ICredentialObject>(id); }
		
		/// <summary>
		/// The plural CredentialObjectVisibilities is used by the property and by the List, Any and
		/// Count members. The single-record members use the singular, so both spellings have to
		/// match the interface.
		/// </summary>
		IQueryable<ICredentialObjectVisibility> IBelriZoModelReaderBase.CredentialObjectVisibilities { get { return Linq<ICredentialObjectVisibility>(); } }
		ICriteria IBelriZoModelReaderBase.CredentialObjectVisibilityCriteriaQuery() { return Criteria<ICredentialObjectVisibility>(); }
		IReadOnlyList<ICredentialObjectVisibility> IBelriZoModelReaderBase.ListCredentialObjectVisibilities() { return List<ICredentialObjectVisibility>(); }
		bool IBelriZoModelReaderBase.AnyCredentialObjectVisibilities() { return Any<ICredentialObjectVisibility>(); }
		long IBelriZoModelReaderBase.CountCredentialObjectVisibilities() { return Count<ICredentialObjectVisibility>(); }
		ICredentialObjectVisibility IBelriZoModelReaderBase.SingleCredentialObjectVisibility() { return Single<ICredentialObjectVisibility>(); }
		ICredentialObjectVisibility IBelriZoModelReaderBase.SingleCredentialObjectVisibility(Guid id) { return Single<ICredentialObjectVisibility>(id); }
		ICredentialObjectVisibility IBelriZoModelReaderBase.SingleOrDefaultCredentialObjectVisibility(Guid id) { return SingleOrDefault<ICredentialObjectVisibility>(id); }
		ICredentialObjectVisibility IBelriZoModelReaderBase.NewCredentialObjectVisibility() { return New<ICredentialObjectVisibility>(); }
		void IBelriZoModelWriterBase.Create(ICredentialObjectVisibility entity) { Create(entity); }
		void IBelriZoModelWriterBase.Update(ICredentialObjectVisibility entity) { Update(entity); }
		void IBelriZoModelWriterBase.Delete(ICredentialObjectVisibility entity) { Delete(entity); }
		/// <summary>
		/// If a copy of this line kept the &lt;ICredentialObjectVisibility&gt; type argument from a
		/// neighbouring block, it would compile unchanged, so every copied block needs each type
		/// argument checked against its own entity.
		/// </summary>
		void IBelriZoModelWriterBase.DeleteCredentialObjectVisibilityById(Guid id) { DeleteById<ICredentialObjectVisibility>(id); }
		
		/// <summary>
		/// CredObjAction is used exactly as the interface spells it, both in the member names and
		/// in the type argument.
		/// </summary>
		IQueryable<ICredObjAction> IBelriZoModelReaderBase.CredObjActions { get { return Linq<ICredObjAction>(); } }
		ICriteria IBelriZoModelReaderBase.CredObjActionCriteriaQuery() { return Criteria<ICredObjAction>(); }
		IReadOnlyList<ICredObjAction> IBelriZoModelReaderBase.ListCredObjActions() { return List<ICredObjAction>(); }
		bool IBelriZoModelReaderBase.AnyCredObjActions() { return Any<ICredObjAction>(); }
		long IBelriZoModelReaderBase.CountCredObjActions() { return Count<ICredObjAction>(); }
		ICredObjAction IBelriZoModelReaderBase.SingleCredObjAction() { return Single<ICredObjAction>(); }
		ICredObjAction IBelriZoModelReaderBase.SingleCredObjAction(Guid id) { return Single<ICredObjAction>(id); }
		ICredObjAction IBelriZoModelReaderBase.SingleOrDefaultCredObjAction(Guid id) { return SingleOrDefault<ICredObjAction>(id); }
		ICredObjAction IBelriZoModelReaderBase.NewCredObjAction() { return New<ICredObjAction>(); }
		void IBelriZoModelWriterBase.Create(ICredObjAction entity) { Create(entity); }
		void IBelriZoModelWriterBase.Update(ICredObjAction entity) { Update(entity); }
		void IBelriZoModelWriterBase.Delete(ICredObjAction entity) { Delete(entity); }
		/// <summary>
		/// The delete-by-id name repeats the entity name in full, DeleteCredObjActionById, because
		/// a bare DeleteById(Guid) could exist only once per interface.
		/// </summary>
		void IBelriZoModelWriterBase.DeleteCredObjActionById(Guid id) { DeleteById<ICredObjAction>(id); }
		
		/// <summary>
		/// Inside this class, the property name CustomFields clashes with nothing, because explicit
		/// implementations add no names to the class's own scope.
		/// </summary>
		IQueryable<ICustomField> IBelriZoModelReaderBase.CustomFields { get { return Linq<ICustomField>(); } }
		ICriteria IBelriZoModelReaderBase.CustomFieldCriteriaQuery() { return Criteria<ICustomField>(); }
		IReadOnlyList<ICustomField> IBelriZoModelReaderBase.ListCustomFields() { return List<ICustomField>(); }
		bool IBelriZoModelReaderBase.AnyCustomFields() { return Any<ICustomField>(); }
		long IBelriZoModelReaderBase.CountCustomFields() { return Count<ICustomField>(); }
		ICustomField IBelriZoModelReaderBase.SingleCustomField() { return Single<ICustomField>(); }
		/// <summary>
		/// SingleCustomField(id) sends the key to Single&lt;ICustomField&gt;. The base, not this
		/// class, decides what happens when no row or more than one row matches.
		/// </summary>
		ICustomField IBelriZoModelReaderBase.SingleCustomField(Guid id) { return Single<ICustomField>(id); }
		ICustomField IBelriZoModelReaderBase.SingleOrDefaultCustomField(Guid id) { return SingleOrDefault<ICustomField>(id); }
		ICustomField IBelriZoModelReaderBase.NewCustomField() { return New<ICustomField>(); }
		void IBelriZoModelWriterBase.Create(ICustomField entity) { Create(entity); }
		void IBelriZoModelWriterBase.Update(ICustomField entity) { Update(entity); }
		void IBelriZoModelWriterBase.Delete(ICustomField entity) { Delete(entity); }
		void IBelriZoModelWriterBase.DeleteCustomFieldById(Guid id) { DeleteById<ICustomField>(id); }
		
		/// <summary>
		/// The property EmailDetails has the same spelling as its entity's name without the leading
		/// I. That causes no conflict, because the member is only reachable through
		/// IBelriZoModelReaderBase.
		/// </summary>
		IQueryable<IEmailDetails> IBelriZoModelReaderBase.EmailDetails { get { return Linq<IEmailDetails>(); } }
		ICriteria IBelriZoModelReaderBase.EmailDetailsCriteriaQuery() { return Criteria<IEmailDetails>(); }
		IReadOnlyList<IEmailDetails> IBelriZoModelReaderBase.ListEmailDetails() { return List<IEmailDetails>(); }
		bool IBelriZoModelReaderBase.AnyEmailDetails() { return Any<IEmailDetails>(); }
		long IBelriZoModelReaderBase.CountEmailDetails() { return Count<IEmailDetails>(); }
		IEmailDetails IBelriZoModelReaderBase.SingleEmailDetails() { return Single<IEmailDetails>(); }
		IEmailDetails IBelriZoModelReaderBase.SingleEmailDetails(Guid id) { return Single<IEmailDetails>(id); }
		IEmailDetails IBelriZoModelReaderBase.SingleOrDefaultEmailDetails(Guid id) { return SingleOrDefault<IEmailDetails>(id); }
		IEmailDetails IBelriZoModelReaderBase.NewEmailDetails() { return New<IEmailDetails>(); }
		/// <summary>
		/// The Create overload for IEmailDetails and the one for IEmailSettings that follows differ
		/// only in parameter type, so the static type of the argument alone decides which entity is
		/// written.
		/// </summary>
		void IBelriZoModelWriterBase.Create(IEmailDetails entity) { Create(entity); }
		void IBelriZoModelWriterBase.Update(IEmailDetails entity) { Update(entity); }
		void IBelriZoModelWriterBase.Delete(IEmailDetails entity) { Delete(entity); }
		void IBelriZoModelWriterBase.DeleteEmailDetailsById(Guid id) { DeleteById<IEmailDetails>(id); }
		
		/// <summary>
		/// EmailSettings, like ArchiveSettings, uses one spelling for the collection and for the
		/// single-record names, as in SingleEmailSettings, so the prefix alone marks the kind of
		/// call.
		/// </summary>
		IQueryable<IEmailSettings> IBelriZoModelReaderBase.EmailSettings { get { return Linq<IEmailSettings>(); } }
		ICriteria IBelriZoModelReaderBase.EmailSettingsCriteriaQuery() { return Criteria<IEmailSettings>(); }
		IReadOnlyList<IEmailSettings> IBelriZoModelReaderBase.ListEmailSettings() { return List<IEmailSettings>(); }
		bool IBelriZoModelReaderBase.AnyEmailSettings() { return Any<IEmailSettings>(); }
		long IBelriZoModelReaderBase.CountEmailSettings() { return Count<IEmailSettings>(); }
		IEmailSettings IBelriZoModelReaderBase.SingleEmailSettings() { return Single<IEmailSettings>(); }
		IEmailSettings IBelriZoModelReaderBase.SingleEmailSettings(Guid id) { return Single<IEmailSettings>(id); }
		IEmailSettings IBelriZoModelReaderBase.SingleOrDefaultEmailSettings(Guid id) { return SingleOrDefault<IEmailSettings>(id); }
		IEmailSettings IBelriZoModelReaderBase.NewEmailSettings() { return New<IEmailSettings>(); }
		void IBelriZoModelWriterBase.Create(IEmailSettings entity) { Create(entity); }
		void IBelriZoModelWriterBase.Update(IEmailSettings entity) { Update(entity); }
		void IBelriZoModelWriterBase.Delete(IEmailSettings entity) { Delete(entity); }
		/// <summary>
		/// This class has no existence check before the delete; an id that matches no row goes to
		/// DeleteById&lt;IEmailSettings&gt; as it is.
		/// </summary>
		void IBelriZoModelWriterBase.DeleteEmailSettingsById(Guid id) { DeleteById<IEmailSettings>(id); }
		
		/// <summary>
		/// ListErrorLogs has no paging or filter parameter, so whatever the base returns comes back
		/// in one IReadOnlyList. For a bounded result, a caller can use Take on ErrorLogs or set a
		/// maximum on the ICriteria from ErrorLogCriteriaQuery.
		/// </summary>
		IQueryable<IErrorLog> IBelriZoModelReaderBase.ErrorLogs { get { return Linq<IErrorLog>(); } }
		ICriteria IBelriZoModelReaderBase.ErrorLogCriteriaQuery() { return Criteria<IErrorLog>(); }
		IReadOnlyList<IErrorLog> IBelriZoModelReaderBase.ListErrorLogs() { return List<IErrorLog>(); }
		bool IBelriZoModelReaderBase.AnyErrorLogs() { return Any<IErrorLog>(); }
		long IBelriZoModelReaderBase.CountErrorLogs() { return Count<IErrorLog>(); }
		IErrorLog IBelriZoModelReaderBase.SingleErrorLog() { return Single<IErrorLog>(); }
		IErrorLog IBelriZoModelReaderBase.SingleErrorLog(Guid id) { return Single<IErrorLog>(id); }
		IErrorLog IBelriZoModelReaderBase.SingleOrDefaultErrorLog(Guid id) { return SingleOrDefault<IErrorLog>(id); }
		/// <summary>
		/// The instance comes from New&lt;IErrorLog&gt;() on the base; its initial field values are
		/// set there, not here.
		/// </summary>
		IErrorLog IBelriZoModelReaderBase.NewErrorLog() { return New<IErrorLog>(); }
		void IBelriZoModelWriterBase.Create(IErrorLog entity) { Create(entity); }
		void IBelriZoModelWriterBase.Update(IErrorLog entity) { Update(entity); }
		void IBelriZoModelWriterBase.Delete(IErrorLog entity) { Delete(entity); }
		void IBelriZoModelWriterBase.DeleteErrorLogById(Guid id) { DeleteById<IErrorLog>(id); }
		
		/// <summary>
		/// The IQueryable from ExpectedAnswers can be extended with further operators, and each new
		/// operator returns a new query. The result of the getter is never modified in place.
		/// </summary>
		IQueryable<IExpectedAnswer> IBelriZoModelReaderBase.ExpectedAnswers { get { return Linq<IExpectedAnswer>(); } }
		ICriteria IBelriZoModelReaderBase.ExpectedAnswerCriteriaQuery() { return Criteria<IExpectedAnswer>(); }
		IReadOnlyList<IExpectedAnswer> IBelriZoModelReaderBase.ListExpectedAnswers() { return List<IExpectedAnswer>(); }
		bool IBelriZoModelReaderBase.AnyExpectedAnswers() { return Any<IExpectedAnswer>(); }
		long IBelriZoModelReaderBase.CountExpectedAnswers() { return Count<IExpectedAnswer>(); }
		IExpectedAnswer IBelriZoModelReaderBase.SingleExpectedAnswer() { return Single<IExpectedAnswer>(); }
		IExpectedAnswer IBelriZoModelReaderBase.SingleExpectedAnswer(Guid id) { return Single<IExpectedAnswer>(id); }
		IExpectedAnswer IBelriZoModelReaderBase.SingleOrDefaultExpectedAnswer(Guid id) { return SingleOrDefault<IExpectedAnswer>(id); }
		/// <summary>
		/// Only the base knows the concrete class behind IExpectedAnswer; this member names just
		/// the interface, so it compiles whatever class the base creates.
		/// </summary>
		IExpectedAnswer IBelriZoModelReaderBase.NewExpectedAnswer() { return New<IExpectedAnswer>(); }
		void IBelriZoModelWriterBase.Create(IExpectedAnswer entity) { Create(entity); }
		void IBelriZoModelWriterBase.Update(IExpectedAnswer entity) { Update(entity); }
		void IBelriZoModelWriterBase.Delete(IExpectedAnswer entity) { Delete(entity); }
		void IBelriZoModelWriterBase.DeleteExpectedAnswerById(Guid id) { DeleteById<IExpectedAnswer>(id); }
		
		/// <summary>
		/// FileAttachment and FileAttachmentData, in the next block, are separate type arguments.
		/// Deleting one through this class never calls the other's delete; any cascade comes from
		/// the base or the mapping.
		/// </summary>
		IQueryable<IFileAttachment> IBelriZoModelReaderBase.FileAttachments { get { return Linq<IFileAttachment>(); } }
		ICriteria IBelriZoModelReaderBase.FileAttachmentCriteriaQuery() { return Criteria<IFileAttachment>(); }
		IReadOnlyList<IFileAttachment> IBelriZoModelReaderBase.ListFileAttachments() { return List<IFileAttachment>(); }
		bool IBelriZoModelReaderBase.AnyFileAttachments() { return Any<IFileAttachment>(); }
		long IBelriZoModelReaderBase.CountFileAttachments() { return Count<IFileAttachment>(); }
		IFileAttachment IBelriZoModelReaderBase.SingleFileAttachment() { return Single<IFileAttachment>(); }
		IFileAttachment IBelriZoModelReaderBase.SingleFileAttachment(Guid id) { return Single<IFileAttachment>(id); }
		IFileAttachment IBelriZoModelReaderBase.SingleOrDefaultFileAttachment(Guid id) { return SingleOrDefault<IFileAttachment>(id); }
		IFileAttachment IBelriZoModelReaderBase.NewFileAttachment() { return New<IFileAttachment>(); }
		void IBelriZoModelWriterBase.Create(IFileAttachment entity) { Create(entity); }
		void IBelriZoModelWriterBase.Update(IFileAttachment entity) { Update(entity); }
		void IBelriZoModelWriterBase.Delete(IFileAttachment entity) { Delete(entity); }
		/// <summary>
		/// DeleteFileAttachmentById and DeleteFileAttachmentDataById both take a Guid. Passing an
		/// id meant for one to the other compiles, because the type argument, not the key, selects
		/// the entity.
		/// </summary>
		void IBelriZoModelWriterBase.DeleteFileAttachmentById(Guid id) { DeleteById<IFileAttachment>(id); }
		
		/// <summary>
		/// The plural FileAttachmentDatas is the name the interface declares, and the explicit
		/// implementations here must match it exactly.
		/// </summary>
		IQueryable<IFileAttachmentData> IBelriZoModelReaderBase.FileAttachmentDatas { get { return Linq<IFileAttachmentData>(); } }
		ICriteria IBelriZoModelReaderBase.FileAttachmentDataCriteriaQuery() { return Criteria<IFileAttachmentData>(); }
		IReadOnlyList<IFileAttachmentData> IBelriZoModelReaderBase.ListFileAttachmentDatas() { return List<IFileAttachmentData>(); }
		bool IBelriZoModelReaderBase.AnyFileAttachmentDatas() { return Any<IFileAttachmentData>(); }
		long IBelriZoModelReaderBase.CountFileAttachmentDatas() { return Count<IFileAttachmentData>(); }
		IFileAttachmentData IBelriZoModelReaderBase.SingleFileAttachmentData() { return Single<IFileAttachmentData>(); }
		IFileAttachmentData IBelriZoModelReaderBase.SingleFileAttachmentData(Guid id) { return Single<IFileAttachmentData>(id); }
		IFileAttachmentData IBelriZoModelReaderBase.SingleOrDefaultFileAttachmentData(Guid id) { return SingleOrDefault<IFileAttachmentData>(id); }
		IFileAttachmentData IBelriZoModelReaderBase.NewFileAttachmentData() { return New<IFileAttachmentData>(); }
		/// <summary>
		/// Create(IFileAttachmentData) passes the object with its declared type. No size or content
		/// check happens in this class before the base receives it.
		/// </summary>
		void IBelriZoModelWriterBase.Create(IFileAttachmentData entity) { Create(entity); }
		void IBelriZoModelWriterBase.Update(IFileAttachmentData entity) { Update(entity); }
		void IBelriZoModelWriterBase.Delete(IFileAttachmentData entity) { Delete(entity); }
		void IBelriZoModelWriterBase.DeleteFileAttachmentDataById(Guid id) { DeleteById<IFileAttachmentData>(id); }
		
		/// <summary>
		/// Installs is a read of the IInstall entity only; no member of this block touches any
		/// other entity.
		/// </summary>
		IQueryable<IInstall> IBelriZoModelReaderBase.Installs { get { return Linq<IInstall>(); } }
		ICriteria IBelriZoModelReaderBase.InstallCriteriaQuery() { return Criteria<IInstall>(); }
		IReadOnlyList<IInstall> IBelriZoModelReaderBase.ListInstalls() { return List<IInstall>(); }
		bool IBelriZoModelReaderBase.AnyInstalls() { return Any<IInstall>(); }
		long IBelriZoModelReaderBase.CountInstalls() { return Count<IInstall>(); }
		IInstall IBelriZoModelReaderBase.SingleInstall() { return Single<IInstall>(); }
		IInstall IBelriZoModelReaderBase.SingleInstall(Guid id) { return Single<IInstall>(id); }
		IInstall IBelriZoModelReaderBase.SingleOrDefaultInstall(Guid id) { return SingleOrDefault<IInstall>(id); }
		IInstall IBelriZoModelReaderBase.NewInstall() { return New<IInstall>(); }
		/// <summary>
		/// Writing an IInstall through Create, Update or Delete does not commit anything by itself
		/// in this class. Commit is a separate member on IWriterBase, and this block never calls
		/// it.
		/// </summary>
		void IBelriZoModelWriterBase.Create(IInstall entity) { Create(entity); }
		void IBelriZoModelWriterBase.Update(IInstall entity) { Update(entity); }
		void IBelriZoModelWriterBase.Delete(IInstall entity) { Delete(entity); }
		void IBelriZoModelWriterBase.DeleteInstallById(Guid id) { DeleteById<IInstall>(id); }
		
		/// <summary>
		/// The plural IpFilteringPolicies comes from the interface. The List, Any and Count members
		/// use it too, so all four names change together or not at all.
		/// </summary>
		IQueryable<IIpFilteringPolicy> IBelriZoModelReaderBase.IpFilteringPolicies { get { return Linq<IIpFilteringPolicy>(); } }
		ICriteria IBelriZoModelReaderBase.IpFilteringPolicyCriteriaQuery() { return Criteria<IIpFilteringPolicy>(); }
		IReadOnlyList<IIpFilteringPolicy> IBelriZoModelReaderBase.ListIpFilteringPolicies() { return List<IIpFilteringPolicy>(); }
		bool IBelriZoModelReaderBase.AnyIpFilteringPolicies() { return Any<IIpFilteringPolicy>(); }
		long IBelriZoModelReaderBase.CountIpFilteringPolicies() { return Count<IIpFilteringPolicy>(); }
		IIpFilteringPolicy IBelriZoModelReaderBase.SingleIpFilteringPolicy() { return Single<IIpFilteringPolicy>(); }
		IIpFilteringPolicy IBelriZoModelReaderBase.SingleIpFilteringPolicy(Guid id) { return Single<IIpFilteringPolicy>(id); }
		IIpFilteringPolicy IBelriZoModelReaderBase.SingleOrDefaultIpFilteringPolicy(Guid id) { return SingleOrDefault<IIpFilteringPolicy>(id); }
		/// <summary>
		/// NewIpFilteringPolicy only returns what the base creates. Storing it requires a separate
		/// call to the Create overload on the writer interface.
		/// </summary>
		IIpFilteringPolicy IBelriZoModelReaderBase.NewIpFilteringPolicy() { return New<IIpFilteringPolicy>(); }
		void IBelriZoModelWriterBase.Create(IIpFilteringPolicy entity) { Create(entity); }
		void IBelriZoModelWriterBase.Update(IIpFilteringPolicy entity) { Update(entity); }
		void IBelriZoModelWriterBase.Delete(IIpFilteringPolicy entity) { Delete(entity); }
		void IBelriZoModelWriterBase.DeleteIpFilteringPolicyById(Guid id) { DeleteById<IIpFilteringPolicy>(id); }
		
		/// <summary>
		/// LoggingFilterCriteriaQuery and LoggingFilters describe the same entity. A caller may use
		/// either style, and the two are never combined in this class.
		/// </summary>
		IQueryable<ILoggingFilter> IBelriZoModelReaderBase.LoggingFilters { get { return Linq<ILoggingFilter>(); } }
		ICriteria IBelriZoModelReaderBase.LoggingFilterCriteriaQuery() { return Criteria<ILoggingFilter>(); }
		IReadOnlyList<ILoggingFilter> IBelriZoModelReaderBase.ListLoggingFilters() { return List<ILoggingFilter>(); }
		bool IBelriZoModelReaderBase.AnyLoggingFilters() { return Any<ILoggingFilter>(); }
		long IBelriZoModelReaderBase.CountLoggingFilters() { return Count<ILoggingFilter>(); }
		ILoggingFilter IBelriZoModelReaderBase.SingleLoggingFilter() { return Single<ILoggingFilter>(); }
		ILoggingFilter IBelriZoModelReaderBase.SingleLoggingFilter(Guid id) { return Single<ILoggingFilter>(id); }
		ILoggingFilter IBelriZoModelReaderBase.SingleOrDefaultLoggingFilter(Guid id) { return SingleOrDefault<ILoggingFilter>(id); }
		ILoggingFilter IBelriZoModelReaderBase.NewLoggingFilter() { return New<ILoggingFilter>(); }
		void IBelriZoModelWriterBase.Create(ILoggingFilter entity) { Create(entity); }
		void IBelriZoModelWriterBase.Update(ILoggingFilter entity) { Update(entity); }
		void IBelriZoModelWriterBase.Delete(ILoggingFilter entity) { Delete(entity); }
		/// <summary>
		/// An exception from DeleteById&lt;ILoggingFilter&gt; is neither caught nor wrapped here,
		/// so callers see the base's own exception type.
		/// </summary>
		void IBelriZoModelWriterBase.DeleteLoggingFilterById(Guid id) { DeleteById<ILoggingFilter>(id); }
		
		/// <summary>
		/// Notification, NotificationTrigger and NotifyAction are three separate type arguments. A
		/// query through Notifications returns only INotification results, whatever relations the
		/// mapping may define.
		/// </summary>
		IQueryable<INotification> IBelriZoModelReaderBase.Notifications { get { return Linq<INotification>(); } }
		ICriteria IBelriZoModelReaderBase.NotificationCriteriaQuery() { return Criteria<INotification>(); }
		IReadOnlyList<INotification> IBelriZoModelReaderBase.ListNotifications() { return List<INotification>(); }
		bool IBelriZoModelReaderBase.AnyNotifications() { return Any<INotification>(); }
		long IBelriZoModelReaderBase.CountNotifications() { return Count<INotification>(); }
		INotification IBelriZoModelReaderBase.SingleNotification() { return Single<INotification>(); }
		INotification IBelriZoModelReaderBase.SingleNotification(Guid id) { return Single<INotification>(id); }
		INotification IBelriZoModelReaderBase.SingleOrDefaultNotification(Guid id) { return SingleOrDefault<INotification>(id); }
		INotification IBelriZoModelReaderBase.NewNotification() { return New<INotification>(); }
		/// <summary>
		/// Calling Create with an INotificationTrigger picks the NotificationTrigger overload
		/// instead of this one, unless the object's static type implements both interfaces, in
		/// which case the call is ambiguous.
		/// </summary>
		void IBelriZoModelWriterBase.Create(INotification entity) { Create(entity); }
		void IBelriZoModelWriterBase.Update(INotification entity) { Update(entity); }
		void IBelriZoModelWriterBase.Delete(INotification entity) { Delete(entity); }
		void IBelriZoModelWriterBase.DeleteNotificationById(Guid id) { DeleteById<INotification>(id); }
		
		/// <summary>
		/// Each read of NotificationTriggers forwards to Linq&lt;INotificationTrigger&gt;(); the
		/// property keeps nothing between reads.
		/// </summary>
		IQueryable<INotificationTrigger> IBelriZoModelReaderBase.NotificationTriggers { get { return Linq<INotificationTrigger>(); } }
		ICriteria IBelriZoModelReaderBase.NotificationTriggerCriteriaQuery() { return Criteria<INotificationTrigger>(); }
		IReadOnlyList<INotificationTrigger> IBelriZoModelReaderBase.ListNotificationTriggers() { return List<INotificationTrigger>(); }
		bool IBelriZoModelReaderBase.AnyNotificationTriggers() { return Any<INotificationTrigger>(); }
		long IBelriZoModelReaderBase.CountNotificationTriggers() { return Count<INotificationTrigger>(); }
		INotificationTrigger IBelriZoModelReaderBase.SingleNotificationTrigger() { return Single<INotificationTrigger>(); }
		INotificationTrigger IBelriZoModelReaderBase.SingleNotificationTrigger(Guid id) { return Single<INotificationTrigger>(id); }
		INotificationTrigger IBelriZoModelReaderBase.SingleOrDefaultNotificationTrigger(Guid id) { return SingleOrDefault<INotificationTrigger>(id); }
		INotificationTrigger IBelriZoModelReaderBase.NewNotificationTrigger() { return New<INotificationTrigger>(); }
		void IBelriZoModelWriterBase.Create(INotificationTrigger entity) { Create(entity); }
		void IBelriZoModelWriterBase.Update(INotificationTrigger entity) { Update(entity); }
		void IBelriZoModelWriterBase.Delete(INotificationTrigger entity) { Delete(entity); }
		/// <summary>
		/// The type argument of DeleteById must stay INotificationTrigger. Changing it to
		/// INotification would still compile, because both take a Guid.
		/// </summary>
		void IBelriZoModelWriterBase.DeleteNotificationTriggerById(Guid id) { DeleteById<INotificationTrigger>(id); }
		
		/// <summary>
		/// NotifyActions follows the same pattern as the other blocks: one property, eight reader
		/// methods and four writer methods, all forwarding with &lt;INotifyAction&gt;.
		/// </summary>
		IQueryable<INotifyAction> IBelriZoModelReaderBase.NotifyActions { get { return Linq<INotifyAction>(); } }
		ICriteria IBelriZoModelReaderBase.NotifyActionCriteriaQuery() { return Criteria<INotifyAction>(); }
		IReadOnlyList<INotifyAction> IBelriZoModelReaderBase.ListNotifyActions() { return List<INotifyAction>(); }
		bool IBelriZoModelReaderBase.AnyNotifyActions() { return Any<INotifyAction>(); }
		long IBelriZoModelReaderBase.CountNotifyActions() { return Count<INotifyAction>(); }
		INotifyAction IBelriZoModelReaderBase.SingleNotifyAction() { return Single<INotifyAction>(); }
		INotifyAction IBelriZoModelReaderBase.SingleNotifyAction(Guid id) { return Single<INotifyAction>(id); }
		INotifyAction IBelriZoModelReaderBase.SingleOrDefaultNotifyAction(Guid id) { return SingleOrDefault<INotifyAction>(id); }
		/// <summary>
		/// SingleOrDefaultNotifyAction takes the id as its only argument; a caller without an id
		/// uses the criteria or LINQ members to find a record instead.
		/// </summary>
		INotifyAction IBelriZoModelReaderBase.NewNotifyAction() { return New<INotifyAction>(); }
		void IBelriZoModelWriterBase.Create(INotifyAction entity) { Create(entity); }
		void IBelriZoModelWriterBase.Update(INotifyAction entity) { Update(entity); }
		void IBelriZoModelWriterBase.Delete(INotifyAction entity) { Delete(entity); }
		void IBelriZoModelWriterBase.DeleteNotifyActionById(Guid id) { DeleteById<INotifyAction>(id); }
		
		/// <summary>
		/// PasswordProfiles exposes only a query; nothing in this block reads or changes field
		/// values on the returned records.
		/// </summary>
		IQueryable<IPasswordProfile> IBelriZoModelReaderBase.PasswordProfiles { get { return Linq<IPasswordProfile>(); } }
		ICriteria IBelriZoModelReaderBase.PasswordProfileCriteriaQuery() { return Criteria<IPasswordProfile>(); }
		IReadOnlyList<IPasswordProfile> IBelriZoModelReaderBase.ListPasswordProfiles() { return List<IPasswordProfile>(); }
		bool IBelriZoModelReaderBase.AnyPasswordProfiles() { return Any<IPasswordProfile>(); }
		long IBelriZoModelReaderBase.CountPasswordProfiles() { return Count<IPasswordProfile>(); }
		IPasswordProfile IBelriZoModelReaderBase.SinglePasswordProfile() { return Single<IPasswordProfile>(); }
		IPasswordProfile IBelriZoModelReaderBase.SinglePasswordProfile(Guid id) { return Single<IPasswordProfile>(id); }
		IPasswordProfile IBelriZoModelReaderBase.SingleOrDefaultPasswordProfile(Guid id) { return SingleOrDefault<IPasswordProfile>(id); }
		IPasswordProfile IBelriZoModelReaderBase.NewPasswordProfile() { return New<IPasswordProfile>(); }
		/// <summary>
		/// Create(IPasswordProfile) adds no validation of its own; whatever the object holds
		/// reaches the base unchanged.
		/// </summary>
		void IBelriZoModelWriterBase.Create(IPasswordProfile entity) { Create(entity); }
		void IBelriZoModelWriterBase.Update(IPasswordProfile entity) { Update(entity); }
		void IBelriZoModelWriterBase.Delete(IPasswordProfile entity) { Delete(entity); }
		void IBelriZoModelWriterBase.DeletePasswordProfileById(Guid id) { DeleteById<IPasswordProfile>(id); }
		
		/// <summary>
		/// The reader members for IPermissionSet never call the writer members, so reading a
		/// permission set has no write side effects in this class.
		/// </summary>
		IQueryable<IPermissionSet> IBelriZoModelReaderBase.PermissionSets { get { return Linq<IPermissionSet>(); } }
		ICriteria IBelriZoModelReaderBase.PermissionSetCriteriaQuery() { return Criteria<IPermissionSet>(); }
		IReadOnlyList<IPermissionSet> IBelriZoModelReaderBase.ListPermissionSets() { return List<IPermissionSet>(); }
		bool IBelriZoModelReaderBase.AnyPermissionSets() { return Any<IPermissionSet>(); }
		long IBelriZoModelReaderBase.CountPermissionSets() { return Count<IPermissionSet>(); }
		IPermissionSet IBelriZoModelReaderBase.SinglePermissionSet() { return Single<IPermissionSet>(); }
		IPermissionSet IBelriZoModelReaderBase.SinglePermissionSet(Guid id) { return Single<IPermissionSet>(id); }
		IPermissionSet IBelriZoModelReaderBase.SingleOrDefaultPermissionSet(Guid id) { return SingleOrDefault<IPermissionSet>(id); }
		IPermissionSet IBelriZoModelReaderBase.NewPermissionSet() { return New<IPermissionSet>(); }
		void IBelriZoModelWriterBase.Create(IPermissionSet entity) { Create(entity); }
		void IBelriZoModelWriterBase.Update(IPermissionSet entity) { Update(entity); }
		void IBelriZoModelWriterBase.Delete(IPermissionSet entity) { Delete(entity); }
		/// <summary>
		/// DeletePermissionSetById forwards the id only. It does not load the record or any related
		/// record here first.
		/// </summary>
		void IBelriZoModelWriterBase.DeletePermissionSetById(Guid id) { DeleteById<IPermissionSet>(id); }
		
		/// <summary>
		/// ProxyData, ProxyPostUrl, ProxyRedirectUrl, ProxyRootCertificate and ProxySessionRecord
		/// are five separate type arguments. This class treats each on its own and never queries
		/// one while handling another.
		/// </summary>
		IQueryable<IProxyData> IBelriZoModelReaderBase.ProxyDatas { get { return Linq<IProxyData>(); } }
		ICriteria IBelriZoModelReaderBase.ProxyDataCriteriaQuery() { return Criteria<IProxyData>(); }
		IReadOnlyList<IProxyData> IBelriZoModelReaderBase.ListProxyDatas() { return List<IProxyData>(); }
		bool IBelriZoModelReaderBase.AnyProxyDatas() { return Any<IProxyData>(); }
		long IBelriZoModelReaderBase.CountProxyDatas() { return Count<IProxyData>(); }
		IProxyData IBelriZoModelReaderBase.SingleProxyData() { return Single<IProxyData>(); }
		IProxyData IBelriZoModelReaderBase.SingleProxyData(Guid id) { return Single<IProxyData>(id); }
		IProxyData IBelriZoModelReaderBase.SingleOrDefaultProxyData(Guid id) { return SingleOrDefault<IProxyData>(id); }
		IProxyData IBelriZoModelReaderBase.NewProxyData() { return New<IProxyData>(); }
		/// <summary>
		/// If the object passed in implements IProxyData and also one of the other Proxy
		/// interfaces, a call through the overloaded Create is ambiguous at compile time unless the
		/// argument is cast to one of them.
		/// </summary>
		void IBelriZoModelWriterBase.Create(IProxyData entity) { Create(entity); }
		void IBelriZoModelWriterBase.Update(IProxyData entity) { Update(entity); }
		void IBelriZoModelWriterBase.Delete(IProxyData entity) { Delete(entity); }
		void IBelriZoModelWriterBase.DeleteProxyDataById(Guid id) { DeleteById<IProxyData>(id); }
		
		/// <summary>
		/// The plural ProxyPostUrls comes from the interface; the type argument is IProxyPostUrl
		/// throughout the block.
		/// </summary>
		IQueryable<IProxyPostUrl> IBelriZoModelReaderBase.ProxyPostUrls { get { return Linq<IProxyPostUrl>(); } }
		ICriteria IBelriZoModelReaderBase.ProxyPostUrlCriteriaQuery() { return Criteria<IProxyPostUrl>(); }
		IReadOnlyList<IProxyPostUrl> IBelriZoModelReaderBase.ListProxyPostUrls() { return List<IProxyPostUrl>(); }
		bool IBelriZoModelReaderBase.AnyProxyPostUrls() { return Any<IProxyPostUrl>(); }
		long IBelriZoModelReaderBase.CountProxyPostUrls() { return Count<IProxyPostUrl>(); }
		IProxyPostUrl IBelriZoModelReaderBase.SingleProxyPostUrl() { return Single<IProxyPostUrl>(); }
		IProxyPostUrl IBelriZoModelReaderBase.SingleProxyPostUrl(Guid id) { return Single<IProxyPostUrl>(id); }
		IProxyPostUrl IBelriZoModelReaderBase.SingleOrDefaultProxyPostUrl(Guid id) { return SingleOrDefault<IProxyPostUrl>(id); }
		IProxyPostUrl IBelriZoModelReaderBase.NewProxyPostUrl() { return New<IProxyPostUrl>(); }
		void IBelriZoModelWriterBase.Create(IProxyPostUrl entity) { Create(entity); }
		void IBelriZoModelWriterBase.Update(IProxyPostUrl entity) { Update(entity); }
		void IBelriZoModelWriterBase.Delete(IProxyPostUrl entity) { Delete(entity); }
		/// <summary>
		/// The delete by id takes only a Guid and the &lt;IProxyPostUrl&gt; type argument. Getting
		/// either wrong is not caught at compile time, since every id has the same type.
		/// </summary>
		void IBelriZoModelWriterBase.DeleteProxyPostUrlById(Guid id) { DeleteById<IProxyPostUrl>(id); }
		
		/// <summary>
		/// The query returned here covers IProxyRedirectUrl only. ProxyPostUrls in the previous
		/// block is a separate query with its own type argument.
		/// </summary>
		IQueryable<IProxyRedirectUrl> IBelriZoModelReaderBase.ProxyRedirectUrls { get { return Linq<IProxyRedirectUrl>(); } }
		ICriteria IBelriZoModelReaderBase.ProxyRedirectUrlCriteriaQuery() { return Criteria<IProxyRedirectUrl>(); }
		IReadOnlyList<IProxyRedirectUrl> IBelriZoModelReaderBase.ListProxyRedirectUrls() { return List<IProxyRedirectUrl>(); }
		bool IBelriZoModelReaderBase.AnyProxyRedirectUrls() { return Any<IProxyRedirectUrl>(); }
		long IBelriZoModelReaderBase.CountProxyRedirectUrls() { return Count<IProxyRedirectUrl>(); }
		IProxyRedirectUrl IBelriZoModelReaderBase.SingleProxyRedirectUrl() { return Single<IProxyRedirectUrl>(); }
		IProxyRedirectUrl IBelriZoModelReaderBase.SingleProxyRedirectUrl(Guid id) { return Single<IProxyRedirectUrl>(id); }
		IProxyRedirectUrl IBelriZoModelReaderBase.SingleOrDefaultProxyRedirectUrl(Guid id) { return SingleOrDefault<IProxyRedirectUrl>(id); }
		/// <summary>
		/// The interface type IProxyRedirectUrl cannot be created with new, so the base supplies
		/// the object through New.
		/// </summary>
		IProxyRedirectUrl IBelriZoModelReaderBase.NewProxyRedirectUrl() { return New<IProxyRedirectUrl>(); }
		void IBelriZoModelWriterBase.Create(IProxyRedirectUrl entity) { Create(entity); }
		void IBelriZoModelWriterBase.Update(IProxyRedirectUrl entity) { Update(entity); }
		void IBelriZoModelWriterBase.Delete(IProxyRedirectUrl entity) { Delete(entity); }
		void IBelriZoModelWriterBase.DeleteProxyRedirectUrlById(Guid id) { DeleteById<IProxyRedirectUrl>(id); }
		
		/// <summary>
		/// Reading ProxyRootCertificates adds no filtering in this class; any restriction must be
		/// composed by the caller on the returned IQueryable.
		/// </summary>
		IQueryable<IProxyRootCertificate> IBelriZoModelReaderBase.ProxyRootCertificates { get { return Linq<IProxyRootCertificate>(); } }
		ICriteria IBelriZoModelReaderBase.ProxyRootCertificateCriteriaQuery() { return Criteria<IProxyRootCertificate>(); }
		IReadOnlyList<IProxyRootCertificate> IBelriZoModelReaderBase.ListProxyRootCertificates() { return List<IProxyRootCertificate>(); }
		bool IBelriZoModelReaderBase.AnyProxyRootCertificates() { return Any<IProxyRootCertificate>(); }
		long IBelriZoModelReaderBase.CountProxyRootCertificates() { return Count<IProxyRootCertificate>(); }
		IProxyRootCertificate IBelriZoModelReaderBase.SingleProxyRootCertificate() { return Single<IProxyRootCertificate>(); }
		IProxyRootCertificate IBelriZoModelReaderBase.SingleProxyRootCertificate(Guid id) { return Single<IProxyRootCertificate>(id); }
		IProxyRootCertificate IBelriZoModelReaderBase.SingleOrDefaultProxyRootCertificate(Guid id) { return SingleOrDefault<IProxyRootCertificate>(id); }
		IProxyRootCertificate IBelriZoModelReaderBase.NewProxyRootCertificate() { return New<IProxyRootCertificate>(); }
		/// <summary>
		/// Create forwards the certificate entity as it is; no parsing or checking of its contents
		/// happens here.
		/// </summary>
		void IBelriZoModelWriterBase.Create(IProxyRootCertificate entity) { Create(entity); }
		void IBelriZoModelWriterBase.Update(IProxyRootCertificate entity) { Update(entity); }
		void IBelriZoModelWriterBase.Delete(IProxyRootCertificate entity) { Delete(entity); }
		void IBelriZoModelWriterBase.DeleteProxyRootCertificateById(Guid id) { DeleteById<IProxyRootCertificate>(id); }
		
		/// <summary>
		/// ProxySessionRecords, like every other property, makes a fresh base call on each read, so
		/// two reads made at different times may reflect different stored rows.
		/// </summary>
		IQueryable<IProxySessionRecord> IBelriZoModelReaderBase.ProxySessionRecords { get { return Linq<IProxySessionRecord>(); } }
		ICriteria IBelriZoModelReaderBase.ProxySessionRecordCriteriaQuery() { return Criteria<IProxySessionRecord>(); }
		IReadOnlyList<IProxySessionRecord> IBelriZoModelReaderBase.ListProxySessionRecords() { return List<IProxySessionRecord>(); }
		bool IBelriZoModelReaderBase.AnyProxySessionRecords() { return Any<IProxySessionRecord>(); }
		long IBelriZoModelReaderBase.CountProxySessionRecords() { return Count<IProxySessionRecord>(); }
		IProxySessionRecord IBelriZoModelReaderBase.SingleProxySessionRecord() { return Single<IProxySessionRecord>(); }
		IProxySessionRecord IBelriZoModelReaderBase.SingleProxySessionRecord(Guid id) { return Single<IProxySessionRecord>(id); }
		IProxySessionRecord IBelriZoModelReaderBase.SingleOrDefaultProxySessionRecord(Guid id) { return SingleOrDefault<IProxySessionRecord>(id); }
		IProxySessionRecord IBelriZoModelReaderBase.NewProxySessionRecord() { return New<IProxySessionRecord>(); }
		void IBelriZoModelWriterBase.Create(IProxySessionRecord entity) { Create(entity); }
		void IBelriZoModelWriterBase.Update(IProxySessionRecord entity) { Update(entity); }
		void IBelriZoModelWriterBase.Delete(IProxySessionRecord entity) { Delete(entity); }
		/// <summary>
		/// DeleteProxySessionRecordById throws or succeeds exactly as
		/// DeleteById&lt;IProxySessionRecord&gt; does, with nothing added here.
		/// </summary>
		void IBelriZoModelWriterBase.DeleteProxySessionRecordById(Guid id) { DeleteById<IProxySessionRecord>(id); }
		
		/// <summary>
		/// Questions is the query source for IQuestion. The related ExpectedAnswer and AnswerMedia
		/// blocks have their own, separate sources.
		/// </summary>
		IQueryable<IQuestion> IBelriZoModelReaderBase.Questions { get { return Linq<IQuestion>(); } }
		ICriteria IBelriZoModelReaderBase.QuestionCriteriaQuery() { return Criteria<IQuestion>(); }
		IReadOnlyList<IQuestion> IBelriZoModelReaderBase.ListQuestions() { return List<IQuestion>(); }
		bool IBelriZoModelReaderBase.AnyQuestions() { return Any<IQuestion>(); }
		long IBelriZoModelReaderBase.CountQuestions() { return Count<IQuestion>(); }
		IQuestion IBelriZoModelReaderBase.SingleQuestion() { return Single<IQuestion>(); }
		IQuestion IBelriZoModelReaderBase.SingleQuestion(Guid id) { return Single<IQuestion>(id); }
		IQuestion IBelriZoModelReaderBase.SingleOrDefaultQuestion(Guid id) { return SingleOrDefault<IQuestion>(id); }
		IQuestion IBelriZoModelReaderBase.NewQuestion() { return New<IQuestion>(); }
		/// <summary>
		/// This overload is chosen when the argument's static type is IQuestion. The ExpectedAnswer
		/// overload is a different method, even if both end up in the same inherited Create.
		/// </summary>
		void IBelriZoModelWriterBase.Create(IQuestion entity) { Create(entity); }
		void IBelriZoModelWriterBase.Update(IQuestion entity) { Update(entity); }
		void IBelriZoModelWriterBase.Delete(IQuestion entity) { Delete(entity); }
		void IBelriZoModelWriterBase.DeleteQuestionById(Guid id) { DeleteById<IQuestion>(id); }
		
		/// <summary>
		/// The name RdpTargetThumbprint is used exactly as the interface spells it, both in the
		/// member names and in the type argument.
		/// </summary>
		IQueryable<IRdpTargetThumbprint> IBelriZoModelReaderBase.RdpTargetThumbprints { get { return Linq<IRdpTargetThumbprint>(); } }
		ICriteria IBelriZoModelReaderBase.RdpTargetThumbprintCriteriaQuery() { return Criteria<IRdpTargetThumbprint>(); }
		IReadOnlyList<IRdpTargetThumbprint> IBelriZoModelReaderBase.ListRdpTargetThumbprints() { return List<IRdpTargetThumbprint>(); }
		bool IBelriZoModelReaderBase.AnyRdpTargetThumbprints() { return Any<IRdpTargetThumbprint>(); }
		long IBelriZoModelReaderBase.CountRdpTargetThumbprints() { return Count<IRdpTargetThumbprint>(); }
		IRdpTargetThumbprint IBelriZoModelReaderBase.SingleRdpTargetThumbprint() { return Single<IRdpTargetThumbprint>(); }
		/// <summary>
		/// SingleRdpTargetThumbprint(id) passes only the key; no thumbprint value is compared in
		/// this class.
		/// </summary>
		IRdpTargetThumbprint IBelriZoModelReaderBase.SingleRdpTargetThumbprint(Guid id) { return Single<IRdpTargetThumbprint>(id); }
		IRdpTargetThumbprint IBelriZoModelReaderBase.SingleOrDefaultRdpTargetThumbprint(Guid id) { return SingleOrDefault<IRdpTargetThumbprint>(id); }
		IRdpTargetThumbprint IBelriZoModelReaderBase.NewRdpTargetThumbprint() { return New<IRdpTargetThumbprint>(); }
		void IBelriZoModelWriterBase.Create(IRdpTargetThumbprint entity) { Create(entity); }
		void IBelriZoModelWriterBase.Update(IRdpTargetThumbprint entity) { Update(entity); }
		void IBelriZoModelWriterBase.Delete(IRdpTargetThumbprint entity) { Delete(entity); }
		void IBelriZoModelWriterBase.DeleteRdpTargetThumbprintById(Guid id) { DeleteById<IRdpTargetThumbprint>(id); }
		
		/// <summary>
		/// RequireComments returns the base's query for IRequireComment unchanged.
		/// </summary>
		IQueryable<IRequireComment> IBelriZoModelReaderBase.RequireComments { get { return Linq<IRequireComment>(); } }
		ICriteria IBelriZoModelReaderBase.RequireCommentCriteriaQuery() { return Criteria<IRequireComment>(); }
		IReadOnlyList<IRequireComment> IBelriZoModelReaderBase.ListRequireComments() { return List<IRequireComment>(); }
		bool IBelriZoModelReaderBase.AnyRequireComments() { return Any<IRequireComment>(); }
		long IBelriZoModelReaderBase.CountRequireComments() { return Count<IRequireComment>(); }
		IRequireComment IBelriZoModelReaderBase.SingleRequireComment() { return Single<IRequireComment>(); }
		IRequireComment IBelriZoModelReaderBase.SingleRequireComment(Guid id) { return Single<IRequireComment>(id); }
		IRequireComment IBelriZoModelReaderBase.SingleOrDefaultRequireComment(Guid id) { return SingleOrDefault<IRequireComment>(id); }
		IRequireComment IBelriZoModelReaderBase.NewRequireComment() { return New<IRequireComment>(); }
		/// <summary>
		/// A null IRequireComment reaches the inherited Create without a check here.
		/// </summary>
		void IBelriZoModelWriterBase.Create(IRequireComment entity) { Create(entity); }
		void IBelriZoModelWriterBase.Update(IRequireComment entity) { Update(entity); }
		void IBelriZoModelWriterBase.Delete(IRequireComment entity) { Delete(entity); }
		void IBelriZoModelWriterBase.DeleteRequireCommentById(Guid id) { DeleteById<IRequireComment>(id); }
		
		/// <summary>
		/// ResetData and ResetUser, in the next block, are separate type arguments. Operations on
		/// one here never touch the other.
		/// </summary>
		IQueryable<IResetData> IBelriZoModelReaderBase.ResetDatas { get { return Linq<IResetData>(); } }
		ICriteria IBelriZoModelReaderBase.ResetDataCriteriaQuery() { return Criteria<IResetData>(); }
		IReadOnlyList<IResetData> IBelriZoModelReaderBase.ListResetDatas() { return List<IResetData>(); }
		bool IBelriZoModelReaderBase.AnyResetDatas() { return Any<IResetData>(); }
		long IBelriZoModelReaderBase.CountResetDatas() { return Count<IResetData>(); }
		IResetData IBelriZoModelReaderBase.SingleResetData() { return Single<IResetData>(); }
		IResetData IBelriZoModelReaderBase.SingleResetData(Guid id) { return Single<IResetData>(id); }
		IResetData IBelriZoModelReaderBase.SingleOrDefaultResetData(Guid id) { return SingleOrDefault<IResetData>(id); }
		IResetData IBelriZoModelReaderBase.NewResetData() { return New<IResetData>(); }
		void IBelriZoModelWriterBase.Create(IResetData entity) { Create(entity); }
		void IBelriZoModelWriterBase.Update(IResetData entity) { Update(entity); }
		void IBelriZoModelWriterBase.Delete(IResetData entity) { Delete(entity); }
		/// <summary>
		/// Deleting by id here removes only through the IResetData type argument; the ResetUser
		/// block has its own DeleteResetUserById.
		/// </summary>
		void IBelriZoModelWriterBase.DeleteResetDataById(Guid id) { DeleteById<IResetData>(id); }
		
		/// <summary>
		/// The query source for IResetUser; each read of ResetUsers makes a new call to
		/// Linq&lt;IResetUser&gt;().
		/// </summary>
		IQueryable<IResetUser> IBelriZoModelReaderBase.ResetUsers { get { return Linq<IResetUser>(); } }
		ICriteria IBelriZoModelReaderBase.ResetUserCriteriaQuery() { return Criteria<IResetUser>(); }
		IReadOnlyList<IResetUser> IBelriZoModelReaderBase.ListResetUsers() { return List<IResetUser>(); }
		bool IBelriZoModelReaderBase.AnyResetUsers() { return Any<IResetUser>(); }
		long IBelriZoModelReaderBase.CountResetUsers() { return Count<IResetUser>(); }
		IResetUser IBelriZoModelReaderBase.SingleResetUser() { return Single<IResetUser>(); }
		IResetUser IBelriZoModelReaderBase.SingleResetUser(Guid id) { return Single<IResetUser>(id); }
		IResetUser IBelriZoModelReaderBase.SingleOrDefaultResetUser(Guid id) { return SingleOrDefault<IResetUser>(id); }
		/// <summary>
		/// The returned instance is the base's; whether any of its fields hold values is set there.
		/// </summary>
		IResetUser IBelriZoModelReaderBase.NewResetUser() { return New<IResetUser>(); }
		void IBelriZoModelWriterBase.Create(IResetUser entity) { Create(entity); }
		void IBelriZoModelWriterBase.Update(IResetUser entity) { Update(entity); }
		void IBelriZoModelWriterBase.Delete(IResetUser entity) { Delete(entity); }
		void IBelriZoModelWriterBase.DeleteResetUserById(Guid id) { DeleteById<IResetUser>(id); }
		
		/// <summary>
		/// The property is named Settings and the singular members use Setting, as in SingleSetting
		/// and NewSetting, matching the interface.
		/// </summary>
		IQueryable<ISetting> IBelriZoModelReaderBase.Settings { get { return Linq<ISetting>(); } }
		ICriteria IBelriZoModelReaderBase.SettingCriteriaQuery() { return Criteria<ISetting>(); }
		IReadOnlyList<ISetting> IBelriZoModelReaderBase.ListSettings() { return List<ISetting>(); }
		bool IBelriZoModelReaderBase.AnySettings() { return Any<ISetting>(); }
		long IBelriZoModelReaderBase.CountSettings() { return Count<ISetting>(); }
		ISetting IBelriZoModelReaderBase.SingleSetting() { return Single<ISetting>(); }
		ISetting IBelriZoModelReaderBase.SingleSetting(Guid id) { return Single<ISetting>(id); }
		ISetting IBelriZoModelReaderBase.SingleOrDefaultSetting(Guid id) { return SingleOrDefault<ISetting>(id); }
		ISetting IBelriZoModelReaderBase.NewSetting() { return New<ISetting>(); }
		/// <summary>
		/// Create(ISetting) and Create(IEmailSettings) are different overloads. The argument's
		/// static type decides which one runs.
		/// </summary>
		void IBelriZoModelWriterBase.Create(ISetting entity) { Create(entity); }
		void IBelriZoModelWriterBase.Update(ISetting entity) { Update(entity); }
		void IBelriZoModelWriterBase.Delete(ISetting entity) { Delete(entity); }
		void IBelriZoModelWriterBase.DeleteSettingById(Guid id) { DeleteById<ISetting>(id); }
		
		/// <summary>
		/// SmtpConfigs exposes the ISmtpConfig records through a query; this class reads or sends
		/// nothing itself.
		/// </summary>
		IQueryable<ISmtpConfig> IBelriZoModelReaderBase.SmtpConfigs { get { return Linq<ISmtpConfig>(); } }
		ICriteria IBelriZoModelReaderBase.SmtpConfigCriteriaQuery() { return Criteria<ISmtpConfig>(); }
		IReadOnlyList<ISmtpConfig> IBelriZoModelReaderBase.ListSmtpConfigs() { return List<ISmtpConfig>(); }
		bool IBelriZoModelReaderBase.AnySmtpConfigs() { return Any<ISmtpConfig>(); }
		long IBelriZoModelReaderBase.CountSmtpConfigs() { return Count<ISmtpConfig>(); }
		ISmtpConfig IBelriZoModelReaderBase.SingleSmtpConfig() { return Single<ISmtpConfig>(); }
		ISmtpConfig IBelriZoModelReaderBase.SingleSmtpConfig(Guid id) { return Single<ISmtpConfig>(id); }
		ISmtpConfig IBelriZoModelReaderBase.SingleOrDefaultSmtpConfig(Guid id) { return SingleOrDefault<ISmtpConfig>(id); }
		ISmtpConfig IBelriZoModelReaderBase.NewSmtpConfig() { return New<ISmtpConfig>(); }
		/// <summary>
		/// Create hands the configuration object to the base as it is; no field is checked here.
		/// </summary>
		void IBelriZoModelWriterBase.Create(ISmtpConfig entity) { Create(entity); }
		void IBelriZoModelWriterBase.Update(ISmtpConfig entity) { Update(entity); }
		void IBelriZoModelWriterBase.Delete(ISmtpConfig entity) { Delete(entity); }
		void IBelriZoModelWriterBase.DeleteSmtpConfigById(Guid id) { DeleteById<ISmtpConfig>(id); }
		
		/// <summary>
		/// The plural SshServerKeyHashes is the interface's spelling, and the List, Any and Count
		/// members repeat it.
		/// </summary>
		IQueryable<ISshServerKeyHash> IBelriZoModelReaderBase.SshServerKeyHashes { get { return Linq<ISshServerKeyHash>(); } }
		ICriteria IBelriZoModelReaderBase.SshServerKeyHashCriteriaQuery() { return Criteria<ISshServerKeyHash>(); }
		IReadOnlyList<ISshServerKeyHash> IBelriZoModelReaderBase.ListSshServerKeyHashes() { return List<ISshServerKeyHash>(); }
		bool IBelriZoModelReaderBase.AnySshServerKeyHashes() { return Any<ISshServerKeyHash>(); }
		long IBelriZoModelReaderBase.CountSshServerKeyHashes() { return Count<ISshServerKeyHash>(); }
		ISshServerKeyHash IBelriZoModelReaderBase.SingleSshServerKeyHash() { return Single<ISshServerKeyHash>(); }
		ISshServerKeyHash IBelriZoModelReaderBase.SingleSshServerKeyHash(Guid id) { return Single<ISshServerKeyHash>(id); }
		ISshServerKeyHash IBelriZoModelReaderBase.SingleOrDefaultSshServerKeyHash(Guid id) { return SingleOrDefault<ISshServerKeyHash>(id); }
		/// <summary>
		/// NewSshServerKeyHash returns an instance from the base; no hash is computed in this
		/// class.
		/// </summary>
		ISshServerKeyHash IBelriZoModelReaderBase.NewSshServerKeyHash() { return New<ISshServerKeyHash>(); }
		void IBelriZoModelWriterBase.Create(ISshServerKeyHash entity) { Create(entity); }
		void IBelriZoModelWriterBase.Update(ISshServerKeyHash entity) { Update(entity); }
		void IBelriZoModelWriterBase.Delete(ISshServerKeyHash entity) { Delete(entity); }
		void IBelriZoModelWriterBase.DeleteSshServerKeyHashById(Guid id) { DeleteById<ISshServerKeyHash>(id); }
		
		/// <summary>
		/// SysLogs and ErrorLogs are separate queries over separate type arguments; neither
		/// includes the other's records here.
		/// </summary>
		IQueryable<ISysLog> IBelriZoModelReaderBase.SysLogs { get { return Linq<ISysLog>(); } }
		ICriteria IBelriZoModelReaderBase.SysLogCriteriaQuery() { return Criteria<ISysLog>(); }
		IReadOnlyList<ISysLog> IBelriZoModelReaderBase.ListSysLogs() { return List<ISysLog>(); }
		bool IBelriZoModelReaderBase.AnySysLogs() { return Any<ISysLog>(); }
		long IBelriZoModelReaderBase.CountSysLogs() { return Count<ISysLog>(); }
		ISysLog IBelriZoModelReaderBase.SingleSysLog() { return Single<ISysLog>(); }
		ISysLog IBelriZoModelReaderBase.SingleSysLog(Guid id) { return Single<ISysLog>(id); }
		ISysLog IBelriZoModelReaderBase.SingleOrDefaultSysLog(Guid id) { return SingleOrDefault<ISysLog>(id); }
		ISysLog IBelriZoModelReaderBase.NewSysLog() { return New<ISysLog>(); }
		void IBelriZoModelWriterBase.Create(ISysLog entity) { Create(entity); }
		void IBelriZoModelWriterBase.Update(ISysLog entity) { Update(entity); }
		void IBelriZoModelWriterBase.Delete(ISysLog entity) { Delete(entity); }
		/// <summary>
		/// As with every delete by id, the &lt;ISysLog&gt; type argument alone chooses the entity.
		/// </summary>
		void IBelriZoModelWriterBase.DeleteSysLogById(Guid id) { DeleteById<ISysLog>(id); }
		
		/// <summary>
		/// Tags is the query source for ITag; composing further operators on it leaves the property
		/// unchanged for the next read.
		/// </summary>
		IQueryable<ITag> IBelriZoModelReaderBase.Tags { get { return Linq<ITag>(); } }
		ICriteria IBelriZoModelReaderBase.TagCriteriaQuery() { return Criteria<ITag>(); }
		IReadOnlyList<ITag> IBelriZoModelReaderBase.ListTags() { return List<ITag>(); }
		bool IBelriZoModelReaderBase.AnyTags() { return Any<ITag>(); }
		long IBelriZoModelReaderBase.CountTags() { return Count<ITag>(); }
		ITag IBelriZoModelReaderBase.SingleTag() { return Single<ITag>(); }
		ITag IBelriZoModelReaderBase.SingleTag(Guid id) { return Single<ITag>(id); }
		ITag IBelriZoModelReaderBase.SingleOrDefaultTag(Guid id) { return SingleOrDefault<ITag>(id); }
		ITag IBelriZoModelReaderBase.NewTag() { return New<ITag>(); }
		/// <summary>
		/// Create(ITag) takes the entity by its interface type, so an argument typed as a concrete
		/// class that implements ITag also binds here through an implicit reference conversion.
		/// </summary>
		void IBelriZoModelWriterBase.Create(ITag entity) { Create(entity); }
		void IBelriZoModelWriterBase.Update(ITag entity) { Update(entity); }
		void IBelriZoModelWriterBase.Delete(ITag entity) { Delete(entity); }
		void IBelriZoModelWriterBase.DeleteTagById(Guid id) { DeleteById<ITag>(id); }
		
		/// <summary>
		/// UserPreferences uses one spelling for the property and for the singular members, as in
		/// SingleUserPreferences, so the prefix alone marks the kind of call.
		/// </summary>
		IQueryable<IUserPreferences> IBelriZoModelReaderBase.UserPreferences { get { return Linq<IUserPreferences>(); } }
		ICriteria IBelriZoModelReaderBase.UserPreferencesCriteriaQuery() { return Criteria<IUserPreferences>(); }
		IReadOnlyList<IUserPreferences> IBelriZoModelReaderBase.ListUserPreferences() { return List<IUserPreferences>(); }
		bool IBelriZoModelReaderBase.AnyUserPreferences() { return Any<IUserPreferences>(); }
		long IBelriZoModelReaderBase.CountUserPreferences() { return Count<IUserPreferences>(); }
		IUserPreferences IBelriZoModelReaderBase.SingleUserPreferences() { return Single<IUserPreferences>(); }
		IUserPreferences IBelriZoModelReaderBase.SingleUserPreferences(Guid id) { return Single<IUserPreferences>(id); }
		IUserPreferences IBelriZoModelReaderBase.SingleOrDefaultUserPreferences(Guid id) { return SingleOrDefault<IUserPreferences>(id); }
		IUserPreferences IBelriZoModelReaderBase.NewUserPreferences() { return New<IUserPreferences>(); }
		void IBelriZoModelWriterBase.Create(IUserPreferences entity) { Create(entity); }
		void IBelriZoModelWriterBase.Update(IUserPreferences entity) { Update(entity); }
		void IBelriZoModelWriterBase.Delete(IUserPreferences entity) { Delete(entity); }
		/// <summary>
		/// The id goes to DeleteById&lt;IUserPreferences&gt;, and nothing else happens in this
		/// member.
		/// </summary>
		void IBelriZoModelWriterBase.DeleteUserPreferencesById(Guid id) { DeleteById<IUserPreferences>(id); }
		
		/// <summary>
		/// VersionNumbers exposes IVersionNumber records through the same forwarding pattern as
		/// every other block.
		/// </summary>
		IQueryable<IVersionNumber> IBelriZoModelReaderBase.VersionNumbers { get { return Linq<IVersionNumber>(); } }
		ICriteria IBelriZoModelReaderBase.VersionNumberCriteriaQuery() { return Criteria<IVersionNumber>(); }
		IReadOnlyList<IVersionNumber> IBelriZoModelReaderBase.ListVersionNumbers() { return List<IVersionNumber>(); }
		bool IBelriZoModelReaderBase.AnyVersionNumbers() { return Any<IVersionNumber>(); }
		long IBelriZoModelReaderBase.CountVersionNumbers() { return Count<IVersionNumber>(); }
		IVersionNumber IBelriZoModelReaderBase.SingleVersionNumber() { return Single<IVersionNumber>(); }
		IVersionNumber IBelriZoModelReaderBase.SingleVersionNumber(Guid id) { return Single<IVersionNumber>(id); }
		IVersionNumber IBelriZoModelReaderBase.SingleOrDefaultVersionNumber(Guid id) { return SingleOrDefault<IVersionNumber>(id); }
		/// <summary>
		/// The base decides how a new IVersionNumber instance starts; this member just returns it.
		/// </summary>
		IVersionNumber IBelriZoModelReaderBase.NewVersionNumber() { return New<IVersionNumber>(); }
		void IBelriZoModelWriterBase.Create(IVersionNumber entity) { Create(entity); }
		void IBelriZoModelWriterBase.Update(IVersionNumber entity) { Update(entity); }
		void IBelriZoModelWriterBase.Delete(IVersionNumber entity) { Delete(entity); }
		void IBelriZoModelWriterBase.DeleteVersionNumberById(Guid id) { DeleteById<IVersionNumber>(id); }
		
		/// <summary>
		/// IUser is written unqualified here, while the identity block further down qualifies it.
		/// Under C# lookup rules, a type in an enclosing namespace wins over one brought in by a
		/// using directive, so this name binds to the BelriZo type. Adding the qualifier, or moving
		/// the class to another namespace, would change which entity these members query.
		/// </summary>
		IQueryable<IUser> IBelriZoModelReaderBase.Users { get { return Linq<IUser>(); } }
		/// <summary>
		/// UserCriteriaQuery has the same name and the same empty parameter list here as on
		/// IIdentityModelReaderBase. The two can coexist in one class only because each explicitly
		/// names its own interface.
		/// </summary>
		ICriteria IBelriZoModelReaderBase.UserCriteriaQuery() { return Criteria<IUser>(); }
		IReadOnlyList<IUser> IBelriZoModelReaderBase.ListUsers() { return List<IUser>(); }
		bool IBelriZoModelReaderBase.AnyUsers() { return Any<IUser>(); }
		long IBelriZoModelReaderBase.CountUsers() { return Count<IUser>(); }
		IUser IBelriZoModelReaderBase.SingleUser() { return Single<IUser>(); }
		IUser IBelriZoModelReaderBase.SingleUser(Guid id) { return Single<IUser>(id); }
		IUser IBelriZoModelReaderBase.SingleOrDefaultUser(Guid id) { return SingleOrDefault<IUser>(id); }
		IUser IBelriZoModelReaderBase.NewUser() { return New<IUser>(); }
		/// <summary>
		/// If the BelriZo IUser and BeltaTor.Model.IUser are different types, a caller holding
		/// IBelriZoModelWriterBase can pass only the former to this Create. The identity-side
		/// Create is reached through IIdentityModelWriterBase.
		/// </summary>
		void IBelriZoModelWriterBase.Create(IUser entity) { Create(entity); }
		void IBelriZoModelWriterBase.Update(IUser entity) { Update(entity); }
		void IBelriZoModelWriterBase.Delete(IUser entity) { Delete(entity); }
		/// <summary>
		/// DeleteUserById(Guid) has the same signature on both writer interfaces. A single public
		/// method could serve both, but explicit versions let each pass its own type argument to
		/// DeleteById.
		/// </summary>
		void IBelriZoModelWriterBase.DeleteUserById(Guid id) { DeleteById<IUser>(id); }
		
		/// <summary>
		/// IRole is unqualified for the same reason as IUser: it binds to the type in the enclosing
		/// namespace, not the one from BeltaTor.Model.
		/// </summary>
		IQueryable<IRole> IBelriZoModelReaderBase.Roles { get { return Linq<IRole>(); } }
		/// <summary>
		/// RoleCriteriaQuery has an identical signature on IIdentityModelReaderBase; the interface
		/// name before the member is what separates the two.
		/// </summary>
		ICriteria IBelriZoModelReaderBase.RoleCriteriaQuery() { return Criteria<IRole>(); }
		IReadOnlyList<IRole> IBelriZoModelReaderBase.ListRoles() { return List<IRole>(); }
		bool IBelriZoModelReaderBase.AnyRoles() { return Any<IRole>(); }
		long IBelriZoModelReaderBase.CountRoles() { return Count<IRole>(); }
		IRole IBelriZoModelReaderBase.SingleRole() { return Single<IRole>(); }
		IRole IBelriZoModelReaderBase.SingleRole(Guid id) { return Single<IRole>(id); }
		IRole IBelriZoModelReaderBase.SingleOrDefaultRole(Guid id) { return SingleOrDefault<IRole>(id); }
		IRole IBelriZoModelReaderBase.NewRole() { return New<IRole>(); }
		void IBelriZoModelWriterBase.Create(IRole entity) { Create(entity); }
		void IBelriZoModelWriterBase.Update(IRole entity) { Update(entity); }
		void IBelriZoModelWriterBase.Delete(IRole entity) { Delete(entity); }
		/// <summary>
		/// The type argument here is the unqualified IRole. The identity block passes
		/// BeltaTor.Model.IRole instead, so the two deletes may target different entities for the
		/// same Guid.
		/// </summary>
		void IBelriZoModelWriterBase.DeleteRoleById(Guid id) { DeleteById<IRole>(id); }
		
		/// <summary>
		/// UserPolicies appears on both reader interfaces. This block answers for
		/// IBelriZoModelReaderBase, with the type written unqualified.
		/// </summary>
		IQueryable<IUserPolicy> IBelriZoModelReaderBase.UserPolicies { get { return Linq<IUserPolicy>(); } }
		ICriteria IBelriZoModelReaderBase.UserPolicyCriteriaQuery() { return Criteria<IUserPolicy>(); }
		IReadOnlyList<IUserPolicy> IBelriZoModelReaderBase.ListUserPolicies() { return List<IUserPolicy>(); }
		bool IBelriZoModelReaderBase.AnyUserPolicies() { return Any<IUserPolicy>(); }
		long IBelriZoModelReaderBase.CountUserPolicies() { return Count<IUserPolicy>(); }
		IUserPolicy IBelriZoModelReaderBase.SingleUserPolicy() { return Single<IUserPolicy>(); }
		IUserPolicy IBelriZoModelReaderBase.SingleUserPolicy(Guid id) { return Single<IUserPolicy>(id); }
		IUserPolicy IBelriZoModelReaderBase.SingleOrDefaultUserPolicy(Guid id) { return SingleOrDefault<IUserPolicy>(id); }
		IUserPolicy IBelriZoModelReaderBase.NewUserPolicy() { return New<IUserPolicy>(); }
		void IBelriZoModelWriterBase.Create(IUserPolicy entity) { Create(entity); }
		void IBelriZoModelWriterBase.Update(IUserPolicy entity) { Update(entity); }
		void IBelriZoModelWriterBase.Delete(IUserPolicy entity) { Delete(entity); }
		/// <summary>
		/// DeleteUserPolicyById forwards to DeleteById with the unqualified IUserPolicy; the
		/// identity block does the same with the qualified name.
		/// </summary>
		void IBelriZoModelWriterBase.DeleteUserPolicyById(Guid id) { DeleteById<IUserPolicy>(id); }
		
		/// <summary>
		/// UserOptions names the property and the singular members alike, as in SingleUserOptions.
		/// The names match the identity interface too, so the interface prefix is what keeps them
		/// apart.
		/// </summary>
		IQueryable<IUserOptions> IBelriZoModelReaderBase.UserOptions { get { return Linq<IUserOptions>(); } }
		ICriteria IBelriZoModelReaderBase.UserOptionsCriteriaQuery() { return Criteria<IUserOptions>(); }
		IReadOnlyList<IUserOptions> IBelriZoModelReaderBase.ListUserOptions() { return List<IUserOptions>(); }
		bool IBelriZoModelReaderBase.AnyUserOptions() { return Any<IUserOptions>(); }
		long IBelriZoModelReaderBase.CountUserOptions() { return Count<IUserOptions>(); }
		IUserOptions IBelriZoModelReaderBase.SingleUserOptions() { return Single<IUserOptions>(); }
		IUserOptions IBelriZoModelReaderBase.SingleUserOptions(Guid id) { return Single<IUserOptions>(id); }
		IUserOptions IBelriZoModelReaderBase.SingleOrDefaultUserOptions(Guid id) { return SingleOrDefault<IUserOptions>(id); }
		IUserOptions IBelriZoModelReaderBase.NewUserOptions() { return New<IUserOptions>(); }
		void IBelriZoModelWriterBase.Create(IUserOptions entity) { Create(entity); }
		void IBelriZoModelWriterBase.Update(IUserOptions entity) { Update(entity); }
		void IBelriZoModelWriterBase.Delete(IUserOptions entity) { Delete(entity); }
		/// <summary>
		/// A Guid passed here goes only to the type argument written in this block; nothing
		/// forwards it to the identity-side delete.
		/// </summary>
		void IBelriZoModelWriterBase.DeleteUserOptionsById(Guid id) { DeleteById<IUserOptions>(id); }
		
		/// <summary>
		/// UserDirectories is written with the unqualified IUserDirectory, which normal lookup
		/// resolves, so a type of that name declared in an enclosing namespace is found before the
		/// BeltaTor.Model one.
		/// </summary>
		IQueryable<IUserDirectory> IBelriZoModelReaderBase.UserDirectories { get { return Linq<IUserDirectory>(); } }
		ICriteria IBelriZoModelReaderBase.UserDirectoryCriteriaQuery() { return Criteria<IUserDirectory>(); }
		IReadOnlyList<IUserDirectory> IBelriZoModelReaderBase.ListUserDirectories() { return List<IUserDirectory>(); }
		bool IBelriZoModelReaderBase.AnyUserDirectories() { return Any<IUserDirectory>(); }
		long IBelriZoModelReaderBase.CountUserDirectories() { return Count<IUserDirectory>(); }
		IUserDirectory IBelriZoModelReaderBase.SingleUserDirectory() { return Single<IUserDirectory>(); }
		IUserDirectory IBelriZoModelReaderBase.SingleUserDirectory(Guid id) { return Single<IUserDirectory>(id); }
		IUserDirectory IBelriZoModelReaderBase.SingleOrDefaultUserDirectory(Guid id) { return SingleOrDefault<IUserDirectory>(id); }
		IUserDirectory IBelriZoModelReaderBase.NewUserDirectory() { return New<IUserDirectory>(); }
		void IBelriZoModelWriterBase.Create(IUserDirectory entity) { Create(entity); }
		void IBelriZoModelWriterBase.Update(IUserDirectory entity) { Update(entity); }
		void IBelriZoModelWriterBase.Delete(IUserDirectory entity) { Delete(entity); }
		/// <summary>
		/// The id form of delete exists separately on both writer interfaces; each forwards with
		/// its own spelling of IUserDirectory.
		/// </summary>
		void IBelriZoModelWriterBase.DeleteUserDirectoryById(Guid id) { DeleteById<IUserDirectory>(id); }
		
		/// <summary>
		/// The reader members in this block name IVirtualDirectory unqualified, so they return
		/// whatever type normal lookup finds first for that name.
		/// </summary>
		IQueryable<IVirtualDirectory> IBelriZoModelReaderBase.VirtualDirectories { get { return Linq<IVirtualDirectory>(); } }
		ICriteria IBelriZoModelReaderBase.VirtualDirectoryCriteriaQuery() { return Criteria<IVirtualDirectory>(); }
		IReadOnlyList<IVirtualDirectory> IBelriZoModelReaderBase.ListVirtualDirectories() { return List<IVirtualDirectory>(); }
		bool IBelriZoModelReaderBase.AnyVirtualDirectories() { return Any<IVirtualDirectory>(); }
		long IBelriZoModelReaderBase.CountVirtualDirectories() { return Count<IVirtualDirectory>(); }
		IVirtualDirectory IBelriZoModelReaderBase.SingleVirtualDirectory() { return Single<IVirtualDirectory>(); }
		IVirtualDirectory IBelriZoModelReaderBase.SingleVirtualDirectory(Guid id) { return Single<IVirtualDirectory>(id); }
		IVirtualDirectory IBelriZoModelReaderBase.SingleOrDefaultVirtualDirectory(Guid id) { return SingleOrDefault<IVirtualDirectory>(id); }
		IVirtualDirectory IBelriZoModelReaderBase.NewVirtualDirectory() { return New<IVirtualDirectory>(); }
		/// <summary>
		/// Here the parameter is pinned to the library type with global::. An explicit
		/// implementation must match the interface exactly, so IBelriZoModelWriterBase declares
		/// this Create for Pleasant.VirtualFileSystem.IVirtualDirectory. The global:: prefix starts
		/// lookup at the root, so no namespace named Pleasant inside BelriZo can capture it.
		/// </summary>
		void IBelriZoModelWriterBase.Create(global::Pleasant.VirtualFileSystem.IVirtualDirectory entity) { Create(entity); }
		void IBelriZoModelWriterBase.Update(global::Pleasant.VirtualFileSystem.IVirtualDirectory entity) { Update(entity); }
		void IBelriZoModelWriterBase.Delete(global::Pleasant.VirtualFileSystem.IVirtualDirectory entity) { Delete(entity); }
		/// <summary>
		/// DeleteById uses the unqualified IVirtualDirectory, as the reader members in this block
		/// do, rather than the global:: spelling of the Create, Update and Delete parameters.
		/// </summary>
		void IBelriZoModelWriterBase.DeleteVirtualDirectoryById(Guid id) { DeleteById<IVirtualDirectory>(id); }
		
		/// <summary>
		/// The reader members here use the unqualified IVirtualFile; the writer members that follow
		/// spell out the library type.
		/// </summary>
		IQueryable<IVirtualFile> IBelriZoModelReaderBase.VirtualFilves { get { return Linq<IVirtualFile>(); } }
		ICriteria IBelriZoModelReaderBase.VirtualFileCriteriaQuery() { return Criteria<IVirtualFile>(); }
		IReadOnlyList<IVirtualFile> IBelriZoModelReaderBase.ListVirtualFilves() { return List<IVirtualFile>(); }
		bool IBelriZoModelReaderBase.AnyVirtualFilves() { return Any<IVirtualFile>(); }
		long IBelriZoModelReaderBase.CountVirtualFilves() { return Count<IVirtualFile>(); }
		IVirtualFile IBelriZoModelReaderBase.SingleVirtualFile() { return Single<IVirtualFile>(); }
		IVirtualFile IBelriZoModelReaderBase.SingleVirtualFile(Guid id) { return Single<IVirtualFile>(id); }
		IVirtualFile IBelriZoModelReaderBase.SingleOrDefaultVirtualFile(Guid id) { return SingleOrDefault<IVirtualFile>(id); }
		IVirtualFile IBelriZoModelReaderBase.NewVirtualFile() { return New<IVirtualFile>(); }
		/// <summary>
		/// As with the directory block, the global::-qualified parameter shows that this
		/// interface's Create takes the library IVirtualFile, the same parameter type as
		/// IVirtualFileSystemModelWriterBase.Create.
		/// </summary>
		void IBelriZoModelWriterBase.Create(global::Pleasant.VirtualFileSystem.IVirtualFile entity) { Create(entity); }
		void IBelriZoModelWriterBase.Update(global::Pleasant.VirtualFileSystem.IVirtualFile entity) { Update(entity); }
		void IBelriZoModelWriterBase.Delete(global::Pleasant.VirtualFileSystem.IVirtualFile entity) { Delete(entity); }
		void IBelriZoModelWriterBase.DeleteVirtualFileById(Guid id) { DeleteById<IVirtualFile>(id); }
		
		/// <summary>
		/// VirtualFileDatves is the spelling the interface declares. ListVirtualFileDatves,
		/// AnyVirtualFileDatves and CountVirtualFileDatves reuse it, so a rename here alone fails
		/// to compile; the interface must change in step.
		/// </summary>
		IQueryable<IVirtualFileData> IBelriZoModelReaderBase.VirtualFileDatves { get { return Linq<IVirtualFileData>(); } }
		ICriteria IBelriZoModelReaderBase.VirtualFileDataCriteriaQuery() { return Criteria<IVirtualFileData>(); }
		IReadOnlyList<IVirtualFileData> IBelriZoModelReaderBase.ListVirtualFileDatves() { return List<IVirtualFileData>(); }
		bool IBelriZoModelReaderBase.AnyVirtualFileDatves() { return Any<IVirtualFileData>(); }
		long IBelriZoModelReaderBase.CountVirtualFileDatves() { return Count<IVirtualFileData>(); }
		IVirtualFileData IBelriZoModelReaderBase.SingleVirtualFileData() { return Single<IVirtualFileData>(); }
		IVirtualFileData IBelriZoModelReaderBase.SingleVirtualFileData(Guid id) { return Single<IVirtualFileData>(id); }
		IVirtualFileData IBelriZoModelReaderBase.SingleOrDefaultVirtualFileData(Guid id) { return SingleOrDefault<IVirtualFileData>(id); }
		IVirtualFileData IBelriZoModelReaderBase.NewVirtualFileData() { return New<IVirtualFileData>(); }
		/// <summary>
		/// The writer parameters name Pleasant.VirtualFileSystem.IVirtualFileData in full, so they
		/// do not depend on what the unqualified name resolves to in this namespace.
		/// </summary>
		void IBelriZoModelWriterBase.Create(global::Pleasant.VirtualFileSystem.IVirtualFileData entity) { Create(entity); }
		void IBelriZoModelWriterBase.Update(global::Pleasant.VirtualFileSystem.IVirtualFileData entity) { Update(entity); }
		void IBelriZoModelWriterBase.Delete(global::Pleasant.VirtualFileSystem.IVirtualFileData entity) { Delete(entity); }
		void IBelriZoModelWriterBase.DeleteVirtualFileDataById(Guid id) { DeleteById<IVirtualFileData>(id); }
		
		/// <summary>
		/// VirtualFileMetadatves, like VirtualFileDatves, must keep the interface's exact spelling
		/// in the property and in the List, Any and Count members.
		/// </summary>
		IQueryable<IVirtualFileMetadata> IBelriZoModelReaderBase.VirtualFileMetadatves { get { return Linq<IVirtualFileMetadata>(); } }
		ICriteria IBelriZoModelReaderBase.VirtualFileMetadataCriteriaQuery() { return Criteria<IVirtualFileMetadata>(); }
		IReadOnlyList<IVirtualFileMetadata> IBelriZoModelReaderBase.ListVirtualFileMetadatves() { return List<IVirtualFileMetadata>(); }
		bool IBelriZoModelReaderBase.AnyVirtualFileMetadatves() { return Any<IVirtualFileMetadata>(); }
		long IBelriZoModelReaderBase.CountVirtualFileMetadatves() { return Count<IVirtualFileMetadata>(); }
		IVirtualFileMetadata IBelriZoModelReaderBase.SingleVirtualFileMetadata() { return Single<IVirtualFileMetadata>(); }
		IVirtualFileMetadata IBelriZoModelReaderBase.SingleVirtualFileMetadata(Guid id) { return Single<IVirtualFileMetadata>(id); }
		IVirtualFileMetadata IBelriZoModelReaderBase.SingleOrDefaultVirtualFileMetadata(Guid id) { return SingleOrDefault<IVirtualFileMetadata>(id); }
		IVirtualFileMetadata IBelriZoModelReaderBase.NewVirtualFileMetadata() { return New<IVirtualFileMetadata>(); }
		/// <summary>
		/// The parameter is again the global::-qualified library type; the reader members of this
		/// block use the unqualified name.
		/// </summary>
		void IBelriZoModelWriterBase.Create(global::Pleasant.VirtualFileSystem.IVirtualFileMetadata entity) { Create(entity); }
		void IBelriZoModelWriterBase.Update(global::Pleasant.VirtualFileSystem.IVirtualFileMetadata entity) { Update(entity); }
		void IBelriZoModelWriterBase.Delete(global::Pleasant.VirtualFileSystem.IVirtualFileMetadata entity) { Delete(entity); }
		void IBelriZoModelWriterBase.DeleteVirtualFileMetadataById(Guid id) { DeleteById<IVirtualFileMetadata>(id); }
		
		/// <summary>
		/// Unlike the virtual file system and templating blocks, this block writes the writer
		/// parameters without a qualifier. Create, Update and Delete therefore take whatever
		/// ITaskActionConfiguration resolves to in this namespace, the same type the reader members
		/// return.
		/// </summary>
		IQueryable<ITaskActionConfiguration> IBelriZoModelReaderBase.TaskActionConfigurations { get { return Linq<ITaskActionConfiguration>(); } }
		ICriteria IBelriZoModelReaderBase.TaskActionConfigurationCriteriaQuery() { return Criteria<ITaskActionConfiguration>(); }
		IReadOnlyList<ITaskActionConfiguration> IBelriZoModelReaderBase.ListTaskActionConfigurations() { return List<ITaskActionConfiguration>(); }
		bool IBelriZoModelReaderBase.AnyTaskActionConfigurations() { return Any<ITaskActionConfiguration>(); }
		long IBelriZoModelReaderBase.CountTaskActionConfigurations() { return Count<ITaskActionConfiguration>(); }
		ITaskActionConfiguration IBelriZoModelReaderBase.SingleTaskActionConfiguration() { return Single<ITaskActionConfiguration>(); }
		ITaskActionConfiguration IBelriZoModelReaderBase.SingleTaskActionConfiguration(Guid id) { return Single<ITaskActionConfiguration>(id); }
		ITaskActionConfiguration IBelriZoModelReaderBase.SingleOrDefaultTaskActionConfiguration(Guid id) { return SingleOrDefault<ITaskActionConfiguration>(id); }
		ITaskActionConfiguration IBelriZoModelReaderBase.NewTaskActionConfiguration() { return New<ITaskActionConfiguration>(); }
		void IBelriZoModelWriterBase.Create(ITaskActionConfiguration entity) { Create(entity); }
		void IBelriZoModelWriterBase.Update(ITaskActionConfiguration entity) { Update(entity); }
		void IBelriZoModelWriterBase.Delete(ITaskActionConfiguration entity) { Delete(entity); }
		/// <summary>
		/// DeleteById&lt;ITaskActionConfiguration&gt; here uses the unqualified name; the
		/// processing block passes the qualified library type for its own delete.
		/// </summary>
		void IBelriZoModelWriterBase.DeleteTaskActionConfigurationById(Guid id) { DeleteById<ITaskActionConfiguration>(id); }
		
		/// <summary>
		/// TaskConfigurations here is the BelriZo reader's member; the processing interface
		/// declares a member of the same name, implemented separately.
		/// </summary>
		IQueryable<ITaskConfiguration> IBelriZoModelReaderBase.TaskConfigurations { get { return Linq<ITaskConfiguration>(); } }
		ICriteria IBelriZoModelReaderBase.TaskConfigurationCriteriaQuery() { return Criteria<ITaskConfiguration>(); }
		IReadOnlyList<ITaskConfiguration> IBelriZoModelReaderBase.ListTaskConfigurations() { return List<ITaskConfiguration>(); }
		bool IBelriZoModelReaderBase.AnyTaskConfigurations() { return Any<ITaskConfiguration>(); }
		long IBelriZoModelReaderBase.CountTaskConfigurations() { return Count<ITaskConfiguration>(); }
		ITaskConfiguration IBelriZoModelReaderBase.SingleTaskConfiguration() { return Single<ITaskConfiguration>(); }
		ITaskConfiguration IBelriZoModelReaderBase.SingleTaskConfiguration(Guid id) { return Single<ITaskConfiguration>(id); }
		ITaskConfiguration IBelriZoModelReaderBase.SingleOrDefaultTaskConfiguration(Guid id) { return SingleOrDefault<ITaskConfiguration>(id); }
		ITaskConfiguration IBelriZoModelReaderBase.NewTaskConfiguration() { return New<ITaskConfiguration>(); }
		void IBelriZoModelWriterBase.Create(ITaskConfiguration entity) { Create(entity); }
		void IBelriZoModelWriterBase.Update(ITaskConfiguration entity) { Update(entity); }
		void IBelriZoModelWriterBase.Delete(ITaskConfiguration entity) { Delete(entity); }
		/// <summary>
		/// The Guid reaches DeleteById with the type argument as written in this block and goes
		/// nowhere else.
		/// </summary>
		void IBelriZoModelWriterBase.DeleteTaskConfigurationById(Guid id) { DeleteById<ITaskConfiguration>(id); }
		
		/// <summary>
		/// TaskExecutionLocks returns the base's query as it is; no locking is done by this class.
		/// </summary>
		IQueryable<ITaskExecutionLock> IBelriZoModelReaderBase.TaskExecutionLocks { get { return Linq<ITaskExecutionLock>(); } }
		ICriteria IBelriZoModelReaderBase.TaskExecutionLockCriteriaQuery() { return Criteria<ITaskExecutionLock>(); }
		IReadOnlyList<ITaskExecutionLock> IBelriZoModelReaderBase.ListTaskExecutionLocks() { return List<ITaskExecutionLock>(); }
		bool IBelriZoModelReaderBase.AnyTaskExecutionLocks() { return Any<ITaskExecutionLock>(); }
		long IBelriZoModelReaderBase.CountTaskExecutionLocks() { return Count<ITaskExecutionLock>(); }
		ITaskExecutionLock IBelriZoModelReaderBase.SingleTaskExecutionLock() { return Single<ITaskExecutionLock>(); }
		ITaskExecutionLock IBelriZoModelReaderBase.SingleTaskExecutionLock(Guid id) { return Single<ITaskExecutionLock>(id); }
		ITaskExecutionLock IBelriZoModelReaderBase.SingleOrDefaultTaskExecutionLock(Guid id) { return SingleOrDefault<ITaskExecutionLock>(id); }
		/// <summary>
		/// NewTaskExecutionLock just returns the base's instance; nothing is acquired or released
		/// here.
		/// </summary>
		ITaskExecutionLock IBelriZoModelReaderBase.NewTaskExecutionLock() { return New<ITaskExecutionLock>(); }
		void IBelriZoModelWriterBase.Create(ITaskExecutionLock entity) { Create(entity); }
		void IBelriZoModelWriterBase.Update(ITaskExecutionLock entity) { Update(entity); }
		void IBelriZoModelWriterBase.Delete(ITaskExecutionLock entity) { Delete(entity); }
		void IBelriZoModelWriterBase.DeleteTaskExecutionLockById(Guid id) { DeleteById<ITaskExecutionLock>(id); }
		
		/// <summary>
		/// The query source for TaskExecutionLogs; each read makes a fresh base call.
		/// </summary>
		IQueryable<ITaskExecutionLog> IBelriZoModelReaderBase.TaskExecutionLogs { get { return Linq<ITaskExecutionLog>(); } }
		ICriteria IBelriZoModelReaderBase.TaskExecutionLogCriteriaQuery() { return Criteria<ITaskExecutionLog>(); }
		IReadOnlyList<ITaskExecutionLog> IBelriZoModelReaderBase.ListTaskExecutionLogs() { return List<ITaskExecutionLog>(); }
		bool IBelriZoModelReaderBase.AnyTaskExecutionLogs() { return Any<ITaskExecutionLog>(); }
		long IBelriZoModelReaderBase.CountTaskExecutionLogs() { return Count<ITaskExecutionLog>(); }
		ITaskExecutionLog IBelriZoModelReaderBase.SingleTaskExecutionLog() { return Single<ITaskExecutionLog>(); }
		ITaskExecutionLog IBelriZoModelReaderBase.SingleTaskExecutionLog(Guid id) { return Single<ITaskExecutionLog>(id); }
		ITaskExecutionLog IBelriZoModelReaderBase.SingleOrDefaultTaskExecutionLog(Guid id) { return SingleOrDefault<ITaskExecutionLog>(id); }
		ITaskExecutionLog IBelriZoModelReaderBase.NewTaskExecutionLog() { return New<ITaskExecutionLog>(); }
		void IBelriZoModelWriterBase.Create(ITaskExecutionLog entity) { Create(entity); }
		void IBelriZoModelWriterBase.Update(ITaskExecutionLog entity) { Update(entity); }
		void IBelriZoModelWriterBase.Delete(ITaskExecutionLog entity) { Delete(entity); }
		/// <summary>
		/// As everywhere in this class, the type argument alone selects the entity for a delete by
		/// id.
		/// </summary>
		void IBelriZoModelWriterBase.DeleteTaskExecutionLogById(Guid id) { DeleteById<ITaskExecutionLog>(id); }
		
		/// <summary>
		/// The reader members use the unqualified ITemplate; the writer members of this block name
		/// the templating library type with global::.
		/// </summary>
		IQueryable<ITemplate> IBelriZoModelReaderBase.Templates { get { return Linq<ITemplate>(); } }
		ICriteria IBelriZoModelReaderBase.TemplateCriteriaQuery() { return Criteria<ITemplate>(); }
		IReadOnlyList<ITemplate> IBelriZoModelReaderBase.ListTemplates() { return List<ITemplate>(); }
		bool IBelriZoModelReaderBase.AnyTemplates() { return Any<ITemplate>(); }
		long IBelriZoModelReaderBase.CountTemplates() { return Count<ITemplate>(); }
		ITemplate IBelriZoModelReaderBase.SingleTemplate() { return Single<ITemplate>(); }
		ITemplate IBelriZoModelReaderBase.SingleTemplate(Guid id) { return Single<ITemplate>(id); }
		ITemplate IBelriZoModelReaderBase.SingleOrDefaultTemplate(Guid id) { return SingleOrDefault<ITemplate>(id); }
		ITemplate IBelriZoModelReaderBase.NewTemplate() { return New<ITemplate>(); }
		/// <summary>
		/// The global:: spelling shows that IBelriZoModelWriterBase declares Create for
		/// Pleasant.Templating.ITemplate itself, the same parameter type as
		/// ITemplatingModelWriterBase.Create.
		/// </summary>
		void IBelriZoModelWriterBase.Create(global::Pleasant.Templating.ITemplate entity) { Create(entity); }
		void IBelriZoModelWriterBase.Update(global::Pleasant.Templating.ITemplate entity) { Update(entity); }
		void IBelriZoModelWriterBase.Delete(global::Pleasant.Templating.ITemplate entity) { Delete(entity); }
		void IBelriZoModelWriterBase.DeleteTemplateById(Guid id) { DeleteById<ITemplate>(id); }
		
		/// <summary>
		/// TemplateContents follows the same split: unqualified reader types and global::-qualified
		/// writer parameters.
		/// </summary>
		IQueryable<ITemplateContent> IBelriZoModelReaderBase.TemplateContents { get { return Linq<ITemplateContent>(); } }
		ICriteria IBelriZoModelReaderBase.TemplateContentCriteriaQuery() { return Criteria<ITemplateContent>(); }
		IReadOnlyList<ITemplateContent> IBelriZoModelReaderBase.ListTemplateContents() { return List<ITemplateContent>(); }
		bool IBelriZoModelReaderBase.AnyTemplateContents() { return Any<ITemplateContent>(); }
		long IBelriZoModelReaderBase.CountTemplateContents() { return Count<ITemplateContent>(); }
		ITemplateContent IBelriZoModelReaderBase.SingleTemplateContent() { return Single<ITemplateContent>(); }
		ITemplateContent IBelriZoModelReaderBase.SingleTemplateContent(Guid id) { return Single<ITemplateContent>(id); }
		ITemplateContent IBelriZoModelReaderBase.SingleOrDefaultTemplateContent(Guid id) { return SingleOrDefault<ITemplateContent>(id); }
		ITemplateContent IBelriZoModelReaderBase.NewTemplateContent() { return New<ITemplateContent>(); }
		void IBelriZoModelWriterBase.Create(global::Pleasant.Templating.ITemplateContent entity) { Create(entity); }
		void IBelriZoModelWriterBase.Update(global::Pleasant.Templating.ITemplateContent entity) { Update(entity); }
		void IBelriZoModelWriterBase.Delete(global::Pleasant.Templating.ITemplateContent entity) { Delete(entity); }
		/// <summary>
		/// DeleteTemplateContentById forwards with the unqualified ITemplateContent, as the reader
		/// members in this block do.
		/// </summary>
		void IBelriZoModelWriterBase.DeleteTemplateContentById(Guid id) { DeleteById<ITemplateContent>(id); }
		
		/// <summary>
		/// Identity library view of users. The full qualification is required: without it the name
		/// would bind to the BelriZo IUser, and this would no longer implement
		/// IIdentityModelReaderBase. Both blocks forward to the base with their own type argument,
		/// so which rows they map to is decided by the base and the mapping, not here.
		/// </summary>
		IQueryable<BeltaTor.Model.IUser> IIdentityModelReaderBase.Users { get { return Linq<BeltaTor.Model.IUser>(); } }
        /// <summary>
        /// This member and the BelriZo UserCriteriaQuery have identical signatures, no parameters
        /// and ICriteria returned. Only explicit implementation lets each call Criteria with a
        /// different type argument.
        /// </summary>
        ICriteria IIdentityModelReaderBase.UserCriteriaQuery() { return Criteria<BeltaTor.Model.IUser>(); }
        IReadOnlyList<BeltaTor.Model.IUser> IIdentityModelReaderBase.ListUsers() { return List<BeltaTor.Model.IUser>(); }
        bool IIdentityModelReaderBase.AnyUsers() { return Any<BeltaTor.Model.IUser>(); }
        long IIdentityModelReaderBase.CountUsers() { return Count<BeltaTor.Model.IUser>(); }
        BeltaTor.Model.IUser IIdentityModelReaderBase.SingleUser() { return Single<BeltaTor.Model.IUser>(); }
        BeltaTor.Model.IUser IIdentityModelReaderBase.SingleUser(Guid id) { return Single<BeltaTor.Model.IUser>(id); }
        BeltaTor.Model.IUser IIdentityModelReaderBase.SingleOrDefaultUser(Guid id) { return SingleOrDefault<BeltaTor.Model.IUser>(id); }
        /// <summary>
        /// NewUser on this interface creates through New&lt;BeltaTor.Model.IUser&gt;(); the BelriZo
        /// NewUser uses its own type argument.
        /// </summary>
        BeltaTor.Model.IUser IIdentityModelReaderBase.NewUser() { return New<BeltaTor.Model.IUser>(); }
        /// <summary>
        /// Writes for the identity-side user go through the same base Create as the BelriZo user
        /// block. Commit through IWriterBase covers both.
        /// </summary>
        void IIdentityModelWriterBase.Create(BeltaTor.Model.IUser entity) { Create(entity); }
        void IIdentityModelWriterBase.Update(BeltaTor.Model.IUser entity) { Update(entity); }
        void IIdentityModelWriterBase.Delete(BeltaTor.Model.IUser entity) { Delete(entity); }
        /// <summary>
        /// DeleteUserById here passes BeltaTor.Model.IUser as the type argument, so the same Guid
        /// given to the two interfaces reaches DeleteById with different entity types.
        /// </summary>
        void IIdentityModelWriterBase.DeleteUserById(Guid id) { DeleteById<BeltaTor.Model.IUser>(id); }
		
		/// <summary>
		/// The identity Roles property and the BelriZo Roles property have the same name; each is
		/// reached only through its own interface.
		/// </summary>
		IQueryable<BeltaTor.Model.IRole> IIdentityModelReaderBase.Roles { get { return Linq<BeltaTor.Model.IRole>(); } }
        ICriteria IIdentityModelReaderBase.RoleCriteriaQuery() { return Criteria<BeltaTor.Model.IRole>(); }
        IReadOnlyList<BeltaTor.Model.IRole> IIdentityModelReaderBase.ListRoles() { return List<BeltaTor.Model.IRole>(); }
        bool IIdentityModelReaderBase.AnyRoles() { return Any<BeltaTor.Model.IRole>(); }
        long IIdentityModelReaderBase.CountRoles() { return Count<BeltaTor.Model.IRole>(); }
        BeltaTor.Model.IRole IIdentityModelReaderBase.SingleRole() { return Single<BeltaTor.Model.IRole>(); }
        BeltaTor.Model.IRole IIdentityModelReaderBase.SingleRole(Guid id) { return Single<BeltaTor.Model.IRole>(id); }
        BeltaTor.Model.IRole IIdentityModelReaderBase.SingleOrDefaultRole(Guid id) { return SingleOrDefault<BeltaTor.Model.IRole>(id); }
        BeltaTor.Model.IRole IIdentityModelReaderBase.NewRole() { return New<BeltaTor.Model.IRole>(); }
        void IIdentityModelWriterBase.Create(BeltaTor.Model.IRole entity) { Create(entity); }
        void IIdentityModelWriterBase.Update(BeltaTor.Model.IRole entity) { Update(entity); }
        void IIdentityModelWriterBase.Delete(BeltaTor.Model.IRole entity) { Delete(entity); }
        /// <summary>
        /// The delete by id forwards with the qualified BeltaTor.Model.IRole.
        /// </summary>
        void IIdentityModelWriterBase.DeleteRoleById(Guid id) { DeleteById<BeltaTor.Model.IRole>(id); }
		
		/// <summary>
		/// The identity view of user policies forwards every call with BeltaTor.Model.IUserPolicy
		/// spelled in full.
		/// </summary>
		IQueryable<BeltaTor.Model.IUserPolicy> IIdentityModelReaderBase.UserPolicies { get { return Linq<BeltaTor.Model.IUserPolicy>(); } }
        ICriteria IIdentityModelReaderBase.UserPolicyCriteriaQuery() { return Criteria<BeltaTor.Model.IUserPolicy>(); }
        IReadOnlyList<BeltaTor.Model.IUserPolicy> IIdentityModelReaderBase.ListUserPolicies() { return List<BeltaTor.Model.IUserPolicy>(); }
        bool IIdentityModelReaderBase.AnyUserPolicies() { return Any<BeltaTor.Model.IUserPolicy>(); }
        long IIdentityModelReaderBase.CountUserPolicies() { return Count<BeltaTor.Model.IUserPolicy>(); }
        BeltaTor.Model.IUserPolicy IIdentityModelReaderBase.SingleUserPolicy() { return Single<BeltaTor.Model.IUserPolicy>(); }
        BeltaTor.Model.IUserPolicy IIdentityModelReaderBase.SingleUserPolicy(Guid id) { return Single<BeltaTor.Model.IUserPolicy>(id); }
        BeltaTor.Model.IUserPolicy IIdentityModelReaderBase.SingleOrDefaultUserPolicy(Guid id) { return SingleOrDefault<BeltaTor.Model.IUserPolicy>(id); }
        BeltaTor.Model.IUserPolicy IIdentityModelReaderBase.NewUserPolicy() { return New<BeltaTor.Model.IUserPolicy>(); }
        void IIdentityModelWriterBase.Create(BeltaTor.Model.IUserPolicy entity) { Create(entity); }
        void IIdentityModelWriterBase.Update(BeltaTor.Model.IUserPolicy entity) { Update(entity); }
        void IIdentityModelWriterBase.Delete(BeltaTor.Model.IUserPolicy entity) { Delete(entity); }
        /// <summary>
        /// DeleteUserPolicyById has the same signature as its BelriZo counterpart; explicit
        /// implementation keeps the two apart.
        /// </summary>
        void IIdentityModelWriterBase.DeleteUserPolicyById(Guid id) { DeleteById<BeltaTor.Model.IUserPolicy>(id); }
		
		/// <summary>
		/// Each member here passes BeltaTor.Model.IUserOptions to the base; the BelriZo block
		/// passes its own spelling.
		/// </summary>
		IQueryable<BeltaTor.Model.IUserOptions> IIdentityModelReaderBase.UserOptions { get { return Linq<BeltaTor.Model.IUserOptions>(); } }
        ICriteria IIdentityModelReaderBase.UserOptionsCriteriaQuery() { return Criteria<BeltaTor.Model.IUserOptions>(); }
        IReadOnlyList<BeltaTor.Model.IUserOptions> IIdentityModelReaderBase.ListUserOptions() { return List<BeltaTor.Model.IUserOptions>(); }
        bool IIdentityModelReaderBase.AnyUserOptions() { return Any<BeltaTor.Model.IUserOptions>(); }
        long IIdentityModelReaderBase.CountUserOptions() { return Count<BeltaTor.Model.IUserOptions>(); }
        BeltaTor.Model.IUserOptions IIdentityModelReaderBase.SingleUserOptions() { return Single<BeltaTor.Model.IUserOptions>(); }
        BeltaTor.Model.IUserOptions IIdentityModelReaderBase.SingleUserOptions(Guid id) { return Single<BeltaTor.Model.IUserOptions>(id); }
        BeltaTor.Model.IUserOptions IIdentityModelReaderBase.SingleOrDefaultUserOptions(Guid id) { return SingleOrDefault<BeltaTor.Model.IUserOptions>(id); }
        BeltaTor.Model.IUserOptions IIdentityModelReaderBase.NewUserOptions() { return New<BeltaTor.Model.IUserOptions>(); }
        void IIdentityModelWriterBase.Create(BeltaTor.Model.IUserOptions entity) { Create(entity); }
        void IIdentityModelWriterBase.Update(BeltaTor.Model.IUserOptions entity) { Update(entity); }
        void IIdentityModelWriterBase.Delete(BeltaTor.Model.IUserOptions entity) { Delete(entity); }
        /// <summary>
        /// The Guid goes to DeleteById&lt;BeltaTor.Model.IUserOptions&gt; and nowhere else.
        /// </summary>
        void IIdentityModelWriterBase.DeleteUserOptionsById(Guid id) { DeleteById<BeltaTor.Model.IUserOptions>(id); }
		
		/// <summary>
		/// The qualified BeltaTor.Model.IUserDirectory keeps this block tied to the identity
		/// library type, whatever the unqualified name resolves to elsewhere in this file.
		/// </summary>
		IQueryable<BeltaTor.Model.IUserDirectory> IIdentityModelReaderBase.UserDirectories { get { return Linq<BeltaTor.Model.IUserDirectory>(); } }
        ICriteria IIdentityModelReaderBase.UserDirectoryCriteriaQuery() { return Criteria<BeltaTor.Model.IUserDirectory>(); }
        IReadOnlyList<BeltaTor.Model.IUserDirectory> IIdentityModelReaderBase.ListUserDirectories() { return List<BeltaTor.Model.IUserDirectory>(); }
        bool IIdentityModelReaderBase.AnyUserDirectories() { return Any<BeltaTor.Model.IUserDirectory>(); }
        long IIdentityModelReaderBase.CountUserDirectories() { return Count<BeltaTor.Model.IUserDirectory>(); }
        BeltaTor.Model.IUserDirectory IIdentityModelReaderBase.SingleUserDirectory() { return Single<BeltaTor.Model.IUserDirectory>(); }
        BeltaTor.Model.IUserDirectory IIdentityModelReaderBase.SingleUserDirectory(Guid id) { return Single<BeltaTor.Model.IUserDirectory>(id); }
        BeltaTor.Model.IUserDirectory IIdentityModelReaderBase.SingleOrDefaultUserDirectory(Guid id) { return SingleOrDefault<BeltaTor.Model.IUserDirectory>(id); }
        BeltaTor.Model.IUserDirectory IIdentityModelReaderBase.NewUserDirectory() { return New<BeltaTor.Model.IUserDirectory>(); }
        void IIdentityModelWriterBase.Create(BeltaTor.Model.IUserDirectory entity) { Create(entity); }
        void IIdentityModelWriterBase.Update(BeltaTor.Model.IUserDirectory entity) { Update(entity); }
        void IIdentityModelWriterBase.Delete(BeltaTor.Model.IUserDirectory entity) { Delete(entity); }
        /// <summary>
        /// The delete by id forwards with the qualified identity type.
        /// </summary>
        void IIdentityModelWriterBase.DeleteUserDirectoryById(Guid id) { DeleteById<BeltaTor.Model.IUserDirectory>(id); }
		
		/// <summary>
		/// Virtual file system library view. It is qualified so it does not bind to the BelriZo
		/// IVirtualDirectory, which would break the explicit implementation of
		/// IVirtualFileSystemModelReaderBase.
		/// </summary>
		IQueryable<Pleasant.VirtualFileSystem.IVirtualDirectory> IVirtualFileSystemModelReaderBase.VirtualDirectories { get { return Linq<Pleasant.VirtualFileSystem.IVirtualDirectory>(); } }
        /// <summary>
        /// Pleasant.VirtualFileSystem here is resolved by normal lookup, without global::, so a
        /// namespace or type named Pleasant inside BelriZo, BelriZo.Business or
        /// BelriZo.Business.Data would capture it. The BelriZo writer block spells the same types
        /// with global::.
        /// </summary>
        ICriteria IVirtualFileSystemModelReaderBase.VirtualDirectoryCriteriaQuery() { return Criteria<Pleasant.VirtualFileSystem.IVirtualDirectory>(); }
        IReadOnlyList<Pleasant.VirtualFileSystem.IVirtualDirectory> IVirtualFileSystemModelReaderBase.ListVirtualDirectories() { return List<Pleasant.VirtualFileSystem.IVirtualDirectory>(); }
        bool IVirtualFileSystemModelReaderBase.AnyVirtualDirectories() { return Any<Pleasant.VirtualFileSystem.IVirtualDirectory>(); }
        long IVirtualFileSystemModelReaderBase.CountVirtualDirectories() { return Count<Pleasant.VirtualFileSystem.IVirtualDirectory>(); }
        Pleasant.VirtualFileSystem.IVirtualDirectory IVirtualFileSystemModelReaderBase.SingleVirtualDirectory() { return Single<Pleasant.VirtualFileSystem.IVirtualDirectory>(); }
        Pleasant.VirtualFileSystem.IVirtualDirectory IVirtualFileSystemModelReaderBase.SingleVirtualDirectory(Guid id) { return Single<Pleasant.VirtualFileSystem.IVirtualDirectory>(id); }
        Pleasant.VirtualFileSystem.IVirtualDirectory IVirtualFileSystemModelReaderBase.SingleOrDefaultVirtualDirectory(Guid id) { return SingleOrDefault<Pleasant.VirtualFileSystem.IVirtualDirectory>(id); }
        Pleasant.VirtualFileSystem.IVirtualDirectory IVirtualFileSystemModelReaderBase.NewVirtualDirectory() { return New<Pleasant.VirtualFileSystem.IVirtualDirectory>(); }
        /// <summary>
        /// The parameter type is the same one the BelriZo writer's Create overload takes, and both
        /// bodies call Create(entity) with that static type. A caller therefore gets the same
        /// inherited Create through either interface.
        /// </summary>
        void IVirtualFileSystemModelWriterBase.Create(Pleasant.VirtualFileSystem.IVirtualDirectory entity) { Create(entity); }
        void IVirtualFileSystemModelWriterBase.Update(Pleasant.VirtualFileSystem.IVirtualDirectory entity) { Update(entity); }
        void IVirtualFileSystemModelWriterBase.Delete(Pleasant.VirtualFileSystem.IVirtualDirectory entity) { Delete(entity); }
        /// <summary>
        /// DeleteVirtualDirectoryById passes the qualified library type, while the BelriZo block's
        /// delete passes the unqualified name.
        /// </summary>
        void IVirtualFileSystemModelWriterBase.DeleteVirtualDirectoryById(Guid id) { DeleteById<Pleasant.VirtualFileSystem.IVirtualDirectory>(id); }
		
		/// <summary>
		/// The plural "VirtualFilves" must match IVirtualFileSystemModelReaderBase exactly, as in
		/// the BelriZo block.
		/// </summary>
		IQueryable<Pleasant.VirtualFileSystem.IVirtualFile> IVirtualFileSystemModelReaderBase.VirtualFilves { get { return Linq<Pleasant.VirtualFileSystem.IVirtualFile>(); } }
        ICriteria IVirtualFileSystemModelReaderBase.VirtualFileCriteriaQuery() { return Criteria<Pleasant.VirtualFileSystem.IVirtualFile>(); }
        IReadOnlyList<Pleasant.VirtualFileSystem.IVirtualFile> IVirtualFileSystemModelReaderBase.ListVirtualFilves() { return List<Pleasant.VirtualFileSystem.IVirtualFile>(); }
        bool IVirtualFileSystemModelReaderBase.AnyVirtualFilves() { return Any<Pleasant.VirtualFileSystem.IVirtualFile>(); }
        long IVirtualFileSystemModelReaderBase.CountVirtualFilves() { return Count<Pleasant.VirtualFileSystem.IVirtualFile>(); }
        Pleasant.VirtualFileSystem.IVirtualFile IVirtualFileSystemModelReaderBase.SingleVirtualFile() { return Single<Pleasant.VirtualFileSystem.IVirtualFile>(); }
        Pleasant.VirtualFileSystem.IVirtualFile IVirtualFileSystemModelReaderBase.SingleVirtualFile(Guid id) { return Single<Pleasant.VirtualFileSystem.IVirtualFile>(id); }
        Pleasant.VirtualFileSystem.IVirtualFile IVirtualFileSystemModelReaderBase.SingleOrDefaultVirtualFile(Guid id) { return SingleOrDefault<Pleasant.VirtualFileSystem.IVirtualFile>(id); }
        Pleasant.VirtualFileSystem.IVirtualFile IVirtualFileSystemModelReaderBase.NewVirtualFile() { return New<Pleasant.VirtualFileSystem.IVirtualFile>(); }
        /// <summary>
        /// This Create and the BelriZo one for Pleasant.VirtualFileSystem.IVirtualFile bind to the
        /// same inherited Create, because their bodies and parameter types are identical.
        /// </summary>
        void IVirtualFileSystemModelWriterBase.Create(Pleasant.VirtualFileSystem.IVirtualFile entity) { Create(entity); }
        void IVirtualFileSystemModelWriterBase.Update(Pleasant.VirtualFileSystem.IVirtualFile entity) { Update(entity); }
        void IVirtualFileSystemModelWriterBase.Delete(Pleasant.VirtualFileSystem.IVirtualFile entity) { Delete(entity); }
        void IVirtualFileSystemModelWriterBase.DeleteVirtualFileById(Guid id) { DeleteById<Pleasant.VirtualFileSystem.IVirtualFile>(id); }
		
		/// <summary>
		/// VirtualFileDatves here must match IVirtualFileSystemModelReaderBase exactly, as the
		/// BelriZo block's name must match its own interface.
		/// </summary>
		IQueryable<Pleasant.VirtualFileSystem.IVirtualFileData> IVirtualFileSystemModelReaderBase.VirtualFileDatves { get { return Linq<Pleasant.VirtualFileSystem.IVirtualFileData>(); } }
        ICriteria IVirtualFileSystemModelReaderBase.VirtualFileDataCriteriaQuery() { return Criteria<Pleasant.VirtualFileSystem.IVirtualFileData>(); }
        IReadOnlyList<Pleasant.VirtualFileSystem.IVirtualFileData> IVirtualFileSystemModelReaderBase.ListVirtualFileDatves() { return List<Pleasant.VirtualFileSystem.IVirtualFileData>(); }
        bool IVirtualFileSystemModelReaderBase.AnyVirtualFileDatves() { return Any<Pleasant.VirtualFileSystem.IVirtualFileData>(); }
        long IVirtualFileSystemModelReaderBase.CountVirtualFileDatves() { return Count<Pleasant.VirtualFileSystem.IVirtualFileData>(); }
        Pleasant.VirtualFileSystem.IVirtualFileData IVirtualFileSystemModelReaderBase.SingleVirtualFileData() { return Single<Pleasant.VirtualFileSystem.IVirtualFileData>(); }
        Pleasant.VirtualFileSystem.IVirtualFileData IVirtualFileSystemModelReaderBase.SingleVirtualFileData(Guid id) { return Single<Pleasant.VirtualFileSystem.IVirtualFileData>(id); }
        Pleasant.VirtualFileSystem.IVirtualFileData IVirtualFileSystemModelReaderBase.SingleOrDefaultVirtualFileData(Guid id) { return SingleOrDefault<Pleasant.VirtualFileSystem.IVirtualFileData>(id); }
        Pleasant.VirtualFileSystem.IVirtualFileData IVirtualFileSystemModelReaderBase.NewVirtualFileData() { return New<Pleasant.VirtualFileSystem.IVirtualFileData>(); }
        /// <summary>
        /// The identical parameter type on both writer interfaces means that a stored
        /// IVirtualFileData takes the same route to the base from either side.
        /// </summary>
        void IVirtualFileSystemModelWriterBase.Create(Pleasant.VirtualFileSystem.IVirtualFileData entity) { Create(entity); }
        void IVirtualFileSystemModelWriterBase.Update(Pleasant.VirtualFileSystem.IVirtualFileData entity) { Update(entity); }
        void IVirtualFileSystemModelWriterBase.Delete(Pleasant.VirtualFileSystem.IVirtualFileData entity) { Delete(entity); }
        void IVirtualFileSystemModelWriterBase.DeleteVirtualFileDataById(Guid id) { DeleteById<Pleasant.VirtualFileSystem.IVirtualFileData>(id); }
		
		/// <summary>
		/// Each member passes Pleasant.VirtualFileSystem.IVirtualFileMetadata to the base, so this
		/// block does not depend on name lookup for the type argument.
		/// </summary>
		IQueryable<Pleasant.VirtualFileSystem.IVirtualFileMetadata> IVirtualFileSystemModelReaderBase.VirtualFileMetadatves { get { return Linq<Pleasant.VirtualFileSystem.IVirtualFileMetadata>(); } }
        ICriteria IVirtualFileSystemModelReaderBase.VirtualFileMetadataCriteriaQuery() { return Criteria<Pleasant.VirtualFileSystem.IVirtualFileMetadata>(); }
        IReadOnlyList<Pleasant.VirtualFileSystem.IVirtualFileMetadata> IVirtualFileSystemModelReaderBase.ListVirtualFileMetadatves() { return List<Pleasant.VirtualFileSystem.IVirtualFileMetadata>(); }
        bool IVirtualFileSystemModelReaderBase.AnyVirtualFileMetadatves() { return Any<Pleasant.VirtualFileSystem.IVirtualFileMetadata>(); }
        long IVirtualFileSystemModelReaderBase.CountVirtualFileMetadatves() { return Count<Pleasant.VirtualFileSystem.IVirtualFileMetadata>(); }
        Pleasant.VirtualFileSystem.IVirtualFileMetadata IVirtualFileSystemModelReaderBase.SingleVirtualFileMetadata() { return Single<Pleasant.VirtualFileSystem.IVirtualFileMetadata>(); }
        Pleasant.VirtualFileSystem.IVirtualFileMetadata IVirtualFileSystemModelReaderBase.SingleVirtualFileMetadata(Guid id) { return Single<Pleasant.VirtualFileSystem.IVirtualFileMetadata>(id); }
        Pleasant.VirtualFileSystem.IVirtualFileMetadata IVirtualFileSystemModelReaderBase.SingleOrDefaultVirtualFileMetadata(Guid id) { return SingleOrDefault<Pleasant.VirtualFileSystem.IVirtualFileMetadata>(id); }
        Pleasant.VirtualFileSystem.IVirtualFileMetadata IVirtualFileSystemModelReaderBase.NewVirtualFileMetadata() { return New<Pleasant.VirtualFileSystem.IVirtualFileMetadata>(); }
        void IVirtualFileSystemModelWriterBase.Create(Pleasant.VirtualFileSystem.IVirtualFileMetadata entity) { Create(entity); }
        void IVirtualFileSystemModelWriterBase.Update(Pleasant.VirtualFileSystem.IVirtualFileMetadata entity) { Update(entity); }
        void IVirtualFileSystemModelWriterBase.Delete(Pleasant.VirtualFileSystem.IVirtualFileMetadata entity) { Delete(entity); }
        /// <summary>
        /// The delete by id uses the qualified library type, in step with the other members of this
        /// block.
        /// </summary>
        void IVirtualFileSystemModelWriterBase.DeleteVirtualFileMetadataById(Guid id) { DeleteById<Pleasant.VirtualFileSystem.IVirtualFileMetadata>(id); }
		
		/// <summary>
		/// Processing library view of scheduled tasks. It is qualified so the name does not bind to
		/// the BelriZo task types in the enclosing namespace.
		/// </summary>
		IQueryable<Pleasant.Processing.Database.ITaskActionConfiguration> IProcessingModelReaderBase.TaskActionConfigurations { get { return Linq<Pleasant.Processing.Database.ITaskActionConfiguration>(); } }
        /// <summary>
        /// TaskActionConfigurationCriteriaQuery has the same signature on the BelriZo reader. Only
        /// the interface prefix separates the two, and each passes its own type argument.
        /// </summary>
        ICriteria IProcessingModelReaderBase.TaskActionConfigurationCriteriaQuery() { return Criteria<Pleasant.Processing.Database.ITaskActionConfiguration>(); }
        IReadOnlyList<Pleasant.Processing.Database.ITaskActionConfiguration> IProcessingModelReaderBase.ListTaskActionConfigurations() { return List<Pleasant.Processing.Database.ITaskActionConfiguration>(); }
        bool IProcessingModelReaderBase.AnyTaskActionConfigurations() { return Any<Pleasant.Processing.Database.ITaskActionConfiguration>(); }
        long IProcessingModelReaderBase.CountTaskActionConfigurations() { return Count<Pleasant.Processing.Database.ITaskActionConfiguration>(); }
        Pleasant.Processing.Database.ITaskActionConfiguration IProcessingModelReaderBase.SingleTaskActionConfiguration() { return Single<Pleasant.Processing.Database.ITaskActionConfiguration>(); }
        Pleasant.Processing.Database.ITaskActionConfiguration IProcessingModelReaderBase.SingleTaskActionConfiguration(Guid id) { return Single<Pleasant.Processing.Database.ITaskActionConfiguration>(id); }
        Pleasant.Processing.Database.ITaskActionConfiguration IProcessingModelReaderBase.SingleOrDefaultTaskActionConfiguration(Guid id) { return SingleOrDefault<Pleasant.Processing.Database.ITaskActionConfiguration>(id); }
        Pleasant.Processing.Database.ITaskActionConfiguration IProcessingModelReaderBase.NewTaskActionConfiguration() { return New<Pleasant.Processing.Database.ITaskActionConfiguration>(); }
        /// <summary>
        /// This Create and the BelriZo Create(ITaskActionConfiguration) are separate members on
        /// separate interfaces. The interface the caller holds, and the static type of the
        /// argument, decide which one runs.
        /// </summary>
        void IProcessingModelWriterBase.Create(Pleasant.Processing.Database.ITaskActionConfiguration entity) { Create(entity); }
        void IProcessingModelWriterBase.Update(Pleasant.Processing.Database.ITaskActionConfiguration entity) { Update(entity); }
        void IProcessingModelWriterBase.Delete(Pleasant.Processing.Database.ITaskActionConfiguration entity) { Delete(entity); }
        /// <summary>
        /// The Guid goes to DeleteById with the qualified processing type; the BelriZo block's
        /// DeleteTaskActionConfigurationById passes its unqualified name.
        /// </summary>
        void IProcessingModelWriterBase.DeleteTaskActionConfigurationById(Guid id) { DeleteById<Pleasant.Processing.Database.ITaskActionConfiguration>(id); }
		
		/// <summary>
		/// TaskConfigurations here returns the processing library's type, spelled in full.
		/// </summary>
		IQueryable<Pleasant.Processing.Database.ITaskConfiguration> IProcessingModelReaderBase.TaskConfigurations { get { return Linq<Pleasant.Processing.Database.ITaskConfiguration>(); } }
        ICriteria IProcessingModelReaderBase.TaskConfigurationCriteriaQuery() { return Criteria<Pleasant.Processing.Database.ITaskConfiguration>(); }
        IReadOnlyList<Pleasant.Processing.Database.ITaskConfiguration> IProcessingModelReaderBase.ListTaskConfigurations() { return List<Pleasant.Processing.Database.ITaskConfiguration>(); }
        bool IProcessingModelReaderBase.AnyTaskConfigurations() { return Any<Pleasant.Processing.Database.ITaskConfiguration>(); }
        long IProcessingModelReaderBase.CountTaskConfigurations() { return Count<Pleasant.Processing.Database.ITaskConfiguration>(); }
        Pleasant.Processing.Database.ITaskConfiguration IProcessingModelReaderBase.SingleTaskConfiguration() { return Single<Pleasant.Processing.Database.ITaskConfiguration>(); }
        Pleasant.Processing.Database.ITaskConfiguration IProcessingModelReaderBase.SingleTaskConfiguration(Guid id) { return Single<Pleasant.Processing.Database.ITaskConfiguration>(id); }
        Pleasant.Processing.Database.ITaskConfiguration IProcessingModelReaderBase.SingleOrDefaultTaskConfiguration(Guid id) { return SingleOrDefault<Pleasant.Processing.Database.ITaskConfiguration>(id); }
        Pleasant.Processing.Database.ITaskConfiguration IProcessingModelReaderBase.NewTaskConfiguration() { return New<Pleasant.Processing.Database.ITaskConfiguration>(); }
        void IProcessingModelWriterBase.Create(Pleasant.Processing.Database.ITaskConfiguration entity) { Create(entity); }
        void IProcessingModelWriterBase.Update(Pleasant.Processing.Database.ITaskConfiguration entity) { Update(entity); }
        void IProcessingModelWriterBase.Delete(Pleasant.Processing.Database.ITaskConfiguration entity) { Delete(entity); }
        /// <summary>
        /// The delete by id for the processing view forwards with
        /// Pleasant.Processing.Database.ITaskConfiguration.
        /// </summary>
        void IProcessingModelWriterBase.DeleteTaskConfigurationById(Guid id) { DeleteById<Pleasant.Processing.Database.ITaskConfiguration>(id); }
		
		/// <summary>
		/// All members here use the qualified ITaskExecutionLock, so they keep to the library type
		/// even though the BelriZo block uses the same simple name.
		/// </summary>
		IQueryable<Pleasant.Processing.Database.ITaskExecutionLock> IProcessingModelReaderBase.TaskExecutionLocks { get { return Linq<Pleasant.Processing.Database.ITaskExecutionLock>(); } }
        ICriteria IProcessingModelReaderBase.TaskExecutionLockCriteriaQuery() { return Criteria<Pleasant.Processing.Database.ITaskExecutionLock>(); }
        IReadOnlyList<Pleasant.Processing.Database.ITaskExecutionLock> IProcessingModelReaderBase.ListTaskExecutionLocks() { return List<Pleasant.Processing.Database.ITaskExecutionLock>(); }
        bool IProcessingModelReaderBase.AnyTaskExecutionLocks() { return Any<Pleasant.Processing.Database.ITaskExecutionLock>(); }
        long IProcessingModelReaderBase.CountTaskExecutionLocks() { return Count<Pleasant.Processing.Database.ITaskExecutionLock>(); }
        Pleasant.Processing.Database.ITaskExecutionLock IProcessingModelReaderBase.SingleTaskExecutionLock() { return Single<Pleasant.Processing.Database.ITaskExecutionLock>(); }
        Pleasant.Processing.Database.ITaskExecutionLock IProcessingModelReaderBase.SingleTaskExecutionLock(Guid id) { return Single<Pleasant.Processing.Database.ITaskExecutionLock>(id); }
        Pleasant.Processing.Database.ITaskExecutionLock IProcessingModelReaderBase.SingleOrDefaultTaskExecutionLock(Guid id) { return SingleOrDefault<Pleasant.Processing.Database.ITaskExecutionLock>(id); }
        Pleasant.Processing.Database.ITaskExecutionLock IProcessingModelReaderBase.NewTaskExecutionLock() { return New<Pleasant.Processing.Database.ITaskExecutionLock>(); }
        void IProcessingModelWriterBase.Create(Pleasant.Processing.Database.ITaskExecutionLock entity) { Create(entity); }
        void IProcessingModelWriterBase.Update(Pleasant.Processing.Database.ITaskExecutionLock entity) { Update(entity); }
        void IProcessingModelWriterBase.Delete(Pleasant.Processing.Database.ITaskExecutionLock entity) { Delete(entity); }
        /// <summary>
        /// As with the other processing deletes, only the qualified type argument separates this
        /// one from the BelriZo delete of the same name.
        /// </summary>
        void IProcessingModelWriterBase.DeleteTaskExecutionLockById(Guid id) { DeleteById<Pleasant.Processing.Database.ITaskExecutionLock>(id); }
		
		/// <summary>
		/// The processing view of execution logs forwards each call with the fully qualified type.
		/// </summary>
		IQueryable<Pleasant.Processing.Database.ITaskExecutionLog> IProcessingModelReaderBase.TaskExecutionLogs { get { return Linq<Pleasant.Processing.Database.ITaskExecutionLog>(); } }
        ICriteria IProcessingModelReaderBase.TaskExecutionLogCriteriaQuery() { return Criteria<Pleasant.Processing.Database.ITaskExecutionLog>(); }
        IReadOnlyList<Pleasant.Processing.Database.ITaskExecutionLog> IProcessingModelReaderBase.ListTaskExecutionLogs() { return List<Pleasant.Processing.Database.ITaskExecutionLog>(); }
        bool IProcessingModelReaderBase.AnyTaskExecutionLogs() { return Any<Pleasant.Processing.Database.ITaskExecutionLog>(); }
        long IProcessingModelReaderBase.CountTaskExecutionLogs() { return Count<Pleasant.Processing.Database.ITaskExecutionLog>(); }
        Pleasant.Processing.Database.ITaskExecutionLog IProcessingModelReaderBase.SingleTaskExecutionLog() { return Single<Pleasant.Processing.Database.ITaskExecutionLog>(); }
        Pleasant.Processing.Database.ITaskExecutionLog IProcessingModelReaderBase.SingleTaskExecutionLog(Guid id) { return Single<Pleasant.Processing.Database.ITaskExecutionLog>(id); }
        Pleasant.Processing.Database.ITaskExecutionLog IProcessingModelReaderBase.SingleOrDefaultTaskExecutionLog(Guid id) { return SingleOrDefault<Pleasant.Processing.Database.ITaskExecutionLog>(id); }
        Pleasant.Processing.Database.ITaskExecutionLog IProcessingModelReaderBase.NewTaskExecutionLog() { return New<Pleasant.Processing.Database.ITaskExecutionLog>(); }
        void IProcessingModelWriterBase.Create(Pleasant.Processing.Database.ITaskExecutionLog entity) { Create(entity); }
        void IProcessingModelWriterBase.Update(Pleasant.Processing.Database.ITaskExecutionLog entity) { Update(entity); }
        void IProcessingModelWriterBase.Delete(Pleasant.Processing.Database.ITaskExecutionLog entity) { Delete(entity); }
        /// <summary>
        /// The Guid is passed on with the qualified ITaskExecutionLog type argument and nothing
        /// else.
        /// </summary>
        void IProcessingModelWriterBase.DeleteTaskExecutionLogById(Guid id) { DeleteById<Pleasant.Processing.Database.ITaskExecutionLog>(id); }
		
		/// <summary>
		/// Templating library view. It is qualified so the name does not bind to the BelriZo
		/// ITemplate.
		/// </summary>
		IQueryable<Pleasant.Templating.ITemplate> ITemplatingModelReaderBase.Templates { get { return Linq<Pleasant.Templating.ITemplate>(); } }
        ICriteria ITemplatingModelReaderBase.TemplateCriteriaQuery() { return Criteria<Pleasant.Templating.ITemplate>(); }
        IReadOnlyList<Pleasant.Templating.ITemplate> ITemplatingModelReaderBase.ListTemplates() { return List<Pleasant.Templating.ITemplate>(); }
        bool ITemplatingModelReaderBase.AnyTemplates() { return Any<Pleasant.Templating.ITemplate>(); }
        long ITemplatingModelReaderBase.CountTemplates() { return Count<Pleasant.Templating.ITemplate>(); }
        Pleasant.Templating.ITemplate ITemplatingModelReaderBase.SingleTemplate() { return Single<Pleasant.Templating.ITemplate>(); }
        Pleasant.Templating.ITemplate ITemplatingModelReaderBase.SingleTemplate(Guid id) { return Single<Pleasant.Templating.ITemplate>(id); }
        Pleasant.Templating.ITemplate ITemplatingModelReaderBase.SingleOrDefaultTemplate(Guid id) { return SingleOrDefault<Pleasant.Templating.ITemplate>(id); }
        Pleasant.Templating.ITemplate ITemplatingModelReaderBase.NewTemplate() { return New<Pleasant.Templating.ITemplate>(); }
        /// <summary>
        /// The parameter type matches the global::-qualified one on the BelriZo writer, so both
        /// Create members reach the same inherited Create with the same static type.
        /// </summary>
        void ITemplatingModelWriterBase.Create(Pleasant.Templating.ITemplate entity) { Create(entity); }
        void ITemplatingModelWriterBase.Update(Pleasant.Templating.ITemplate entity) { Update(entity); }
        void ITemplatingModelWriterBase.Delete(Pleasant.Templating.ITemplate entity) { Delete(entity); }
        /// <summary>
        /// DeleteTemplateById passes the qualified Pleasant.Templating.ITemplate, while the BelriZo
        /// block's version passes the unqualified ITemplate.
        /// </summary>
        void ITemplatingModelWriterBase.DeleteTemplateById(Guid id) { DeleteById<Pleasant.Templating.ITemplate>(id); }
		
		/// <summary>
		/// TemplateContents here returns the templating library's type, written in full in every
		/// member of the block.
		/// </summary>
		IQueryable<Pleasant.Templating.ITemplateContent> ITemplatingModelReaderBase.TemplateContents { get { return Linq<Pleasant.Templating.ITemplateContent>(); } }
        ICriteria ITemplatingModelReaderBase.TemplateContentCriteriaQuery() { return Criteria<Pleasant.Templating.ITemplateContent>(); }
        IReadOnlyList<Pleasant.Templating.ITemplateContent> ITemplatingModelReaderBase.ListTemplateContents() { return List<Pleasant.Templating.ITemplateContent>(); }
        bool ITemplatingModelReaderBase.AnyTemplateContents() { return Any<Pleasant.Templating.ITemplateContent>(); }
        long ITemplatingModelReaderBase.CountTemplateContents() { return Count<Pleasant.Templating.ITemplateContent>(); }
        Pleasant.Templating.ITemplateContent ITemplatingModelReaderBase.SingleTemplateContent() { return Single<Pleasant.Templating.ITemplateContent>(); }
        Pleasant.Templating.ITemplateContent ITemplatingModelReaderBase.SingleTemplateContent(Guid id) { return Single<Pleasant.Templating.ITemplateContent>(id); }
        Pleasant.Templating.ITemplateContent ITemplatingModelReaderBase.SingleOrDefaultTemplateContent(Guid id) { return SingleOrDefault<Pleasant.Templating.ITemplateContent>(id); }
        Pleasant.Templating.ITemplateContent ITemplatingModelReaderBase.NewTemplateContent() { return New<Pleasant.Templating.ITemplateContent>(); }
        /// <summary>
        /// The identical parameter type on both writer interfaces means that template content takes
        /// the same path to the base from either side.
        /// </summary>
        void ITemplatingModelWriterBase.Create(Pleasant.Templating.ITemplateContent entity) { Create(entity); }
        void ITemplatingModelWriterBase.Update(Pleasant.Templating.ITemplateContent entity) { Update(entity); }
        void ITemplatingModelWriterBase.Delete(Pleasant.Templating.ITemplateContent entity) { Delete(entity); }
        /// <summary>
        /// The delete by id forwards with the qualified library type, completing the templating
        /// view.
        /// </summary>
        void ITemplatingModelWriterBase.DeleteTemplateContentById(Guid id) { DeleteById<Pleasant.Templating.ITemplateContent>(id); }
 	}
}
