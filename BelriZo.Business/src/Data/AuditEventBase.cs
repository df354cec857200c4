/*
 * Stores one persisted audit event and holds the catalog of event types that describe and render
 * such events. Each instance keeps nullable id/name pairs for the objects an action touched, a
 * JSON payload, an optional status, a required assigned event type and an optional session. Every
 * setter raises NotifyPropertyChanged only when the value really changes. The static half builds
 * each event type from a fixed Guid, a category string, ItemType flags, a message lambda over
 * AuditArguments and a help text. At display time EventType resolves the stored identifier through
 * AuditEventTypeCatalog, GetDisplayMessage feeds the stored names and the parsed JSON to the
 * assigned type's message function, and GetItemData maps the type's item flags back to the stored
 * names.
 */
using System;
using System.Collections.Generic;
using Castle.ActiveRecord;
using System.Linq;
using SelviTia.Support;
using Pleasant.Extensions;
using Pleasant.Templating;


namespace BelriZo.Business.Data {
    /// <summary>
    /// Abstract, so only concrete subclasses are instantiated and mapped. Every instance member is
    /// virtual, as NHibernate lazy proxies require. IAuditEvent is also the generic argument of
    /// every SimpleAuditEventType built below, so the event types and the records share one
    /// contract.
    /// </summary>
    public abstract class AuditEventBase : ModellerRecordBase, IAuditEvent {
        #region Fields

        /// <summary>
        /// Ids and names come in pairs (ChallengePolicy, ClientConfig, CredentialHost and so on).
        /// Only the Name half is read by GetDisplayMessage and GetValue, so the text shown for an
        /// event is whatever name was stored on it, with no lookup by id in this class.
        /// </summary>
        private System.Nullable<System.Guid> _challengePolicyId;
        private string _challengePolicyName;
        private System.Nullable<System.Guid> _clientConfigId;
        private string _clientConfigName;
        private System.Nullable<System.Guid> _credentialHostId;
        private string _credentialHostName;
        private System.Nullable<System.Guid> _credentialObjectId;
        private string _credentialObjectName;
        private System.Nullable<System.Guid> _credObjActionId;
        private string _credObjActionName;
        private string _emailTemplateName;
        private System.Nullable<bool> _enrolled;
        private System.Nullable<System.Guid> _itemId;
        private string _itemPath;
        /// <summary>
        /// Free-form event payload. GetDisplayMessage passes it to AuditData.DeserializeJson, and
        /// the message lambdas read keys such as newName, url, filePath or historical from the
        /// result.
        /// </summary>
        private string _jsonString;
        private System.Nullable<System.Guid> _notificationId;
        private string _notificationName;
        private System.Nullable<System.Guid> _parentCredentialObjectId;
        private string _parentCredentialObjectName;
        private System.Nullable<System.Guid> _passwordProfileId;
        private string _passwordProfileName;
        private System.Nullable<System.Guid> _questionId;
        private string _questionName;
        private System.Nullable<System.Guid> _roleId;
        private string _roleName;
        /// <summary>
        /// EventStatus treats null as Success. Only an explicit Denied triggers the [Access Denied]
        /// wording in GetDisplayMessage.
        /// </summary>
        private System.Nullable<AuditStatusEnum> _status;
        private System.Nullable<System.Guid> _subRoleId;
        private string _subRoleName;
        private string _usageComment;
        private System.Nullable<System.Guid> _userId;
        private string _userName;
        private System.Nullable<System.Guid> _userPolicyId;
        private string _userPolicyName;
        /// <summary>
        /// Required association, NotNull in its BelongsTo mapping. Its Identifier drives EventType,
        /// and its GetMessage delegate drives GetDisplayMessage.
        /// </summary>
        private IAssignedAuditEventType _assignedEventType;
        /// <summary>
        /// Mapped as optional. GetDisplayMessage reads Session.Username directly, so rendering an
        /// event requires a session to be set.
        /// </summary>
        private IAuditSession _session;
        /// <summary>
        /// Lazy cache behind ImmutableEventTypes. Being static, it is shared by every instance and
        /// filled on the first read.
        /// </summary>
        private static IEnumerable<IAuditEventType> _immutableEventTypes;
        /// <summary>
        /// Lazy cache behind AvailableEventTypes, shared and filled the same way.
        /// </summary>
        private static IEnumerable<IAuditEventType> _eventTypes;
        #endregion // Fields

        #region Constructors

        /// <summary>
        /// Every field starts at its default, so each nullable column and each string begins null
        /// and Status reads as Success through EventStatus. The partial-class initializer is the
        /// only step run on the new instance.
        /// </summary>
        public AuditEventBase() {
            PartialClassInitializer<AuditEventBase>.Initialize(this);
        }
        #endregion

        #region Properties

        /// <summary>
        /// Every mapped scalar below follows one pattern. PropertyAccess.PropertyOrField lets
        /// ActiveRecord read and write the column through the property or its backing field. The
        /// setter stores the value and calls NotifyPropertyChanged with the matching name constant
        /// only when the value differs. ColumnType Guid maps the nullable Guid, so an unset id has
        /// no value in the column.
        /// </summary>
        [Property(Access=PropertyAccess.PropertyOrField,ColumnType="Guid")]
        public virtual System.Nullable<System.Guid> ChallengePolicyId {
            get { return _challengePolicyId; }
            set {
                // This is a lifted Nullable comparison. Null against null counts as equal and
                // sends no notification; null to a Guid, a Guid to null, or one Guid to another
                // each notify. For example, setting the same Guid twice raises one notification.
                if (this._challengePolicyId != value) {
                    this._challengePolicyId = value;
                    this.NotifyPropertyChanged(ChallengePolicyIdProperty);
                }
            }
        }
        
        /// <summary>
        /// String != compares by value, so assigning an equal string built elsewhere sends no
        /// notification. Changing null to an empty string does notify, because null and "" differ.
        /// </summary>
        [Property(Access=PropertyAccess.PropertyOrField,ColumnType="String")]
        public virtual string ChallengePolicyName {
            get { return _challengePolicyName; }
            set {
                if (this._challengePolicyName != value) {
                    this._challengePolicyName = value;
                    this.NotifyPropertyChanged(ChallengePolicyNameProperty);
                }
            }
        }
        
        [Property(Access=PropertyAccess.PropertyOrField,ColumnType="Guid")]
        public virtual System.Nullable<System.Guid> ClientConfigId {
            get { return _clientConfigId; }
            set {
                if (this._clientConfigId != value) {
                    this._clientConfigId = value;
                    this.NotifyPropertyChanged(ClientConfigIdProperty);
                }
            }
        }
        
        [Property(Access=PropertyAccess.PropertyOrField,ColumnType="String")]
        public virtual string ClientConfigName {
            get { return _clientConfigName; }
            set {
                if (this._clientConfigName != value) {
                    this._clientConfigName = value;
                    this.NotifyPropertyChanged(ClientConfigNameProperty);
                }
            }
        }
        
        [Property(Access=PropertyAccess.PropertyOrField,ColumnType="Guid")]
        public virtual System.Nullable<System.Guid> CredentialHostId {
            get { return _credentialHostId; }
            set {
                if (this._credentialHostId != value) {
                    this._credentialHostId = value;
                    this.NotifyPropertyChanged(CredentialHostIdProperty);
                }
            }
        }
        
        [Property(Access=PropertyAccess.PropertyOrField,ColumnType="String")]
        public virtual string CredentialHostName {
            get { return _credentialHostName; }
            set {
                if (this._credentialHostName != value) {
                    this._credentialHostName = value;
                    this.NotifyPropertyChanged(CredentialHostNameProperty);
                }
            }
        }
        
        [Property(Access=PropertyAccess.PropertyOrField,ColumnType="Guid")]
        public virtual System.Nullable<System.Guid> CredentialObjectId {
            get { return _credentialObjectId; }
            set {
                if (this._credentialObjectId != value) {
                    this._credentialObjectId = value;
                    this.NotifyPropertyChanged(CredentialObjectIdProperty);
                }
            }
        }
        
        [Property(Access=PropertyAccess.PropertyOrField,ColumnType="String")]
        public virtual string CredentialObjectName {
            get { return _credentialObjectName; }
            set {
                if (this._credentialObjectName != value) {
                    this._credentialObjectName = value;
                    this.NotifyPropertyChanged(CredentialObjectNameProperty);
                }
            }
        }
        
        [Property(Access=PropertyAccess.PropertyOrField,ColumnType="Guid")]
        public virtual System.Nullable<System.Guid> CredObjActionId {
            get { return _credObjActionId; }
            set {
                if (this._credObjActionId != value) {
                    this._credObjActionId = value;
                    this.NotifyPropertyChanged(CredObjActionIdProperty);
                }
            }
        }
        
        [Property(Access=PropertyAccess.PropertyOrField,ColumnType="String")]
        public virtual string CredObjActionName {
            get { return _credObjActionName; }
            set {
                if (this._credObjActionName != value) {
                    this._credObjActionName = value;
                    this.NotifyPropertyChanged(CredObjActionNameProperty);
                }
            }
        }
        
        [Property(Access=PropertyAccess.PropertyOrField,ColumnType="String")]
        public virtual string EmailTemplateName {
            get { return _emailTemplateName; }
            set {
                if (this._emailTemplateName != value) {
                    this._emailTemplateName = value;
                    this.NotifyPropertyChanged(EmailTemplateNameProperty);
                }
            }
        }
        
        /// <summary>
        /// The nullable bool is collapsed with HasValue &amp;&amp; Value when GetDisplayMessage
        /// builds AuditArguments, so null and false both reach the message lambdas as false.
        /// </summary>
        [Property(Access=PropertyAccess.PropertyOrField,ColumnType="Boolean")]
        public virtual System.Nullable<bool> Enrolled {
            get { return _enrolled; }
            set {
                if (this._enrolled != value) {
                    this._enrolled = value;
                    this.NotifyPropertyChanged(EnrolledProperty);
                }
            }
        }
        
        [Property(Access=PropertyAccess.PropertyOrField,ColumnType="Guid")]
        public virtual System.Nullable<System.Guid> ItemId {
            get { return _itemId; }
            set {
                if (this._itemId != value) {
                    this._itemId = value;
                    this.NotifyPropertyChanged(ItemIdProperty);
                }
            }
        }
        
        [Property(Access=PropertyAccess.PropertyOrField,ColumnType="String")]
        public virtual string ItemPath {
            get { return _itemPath; }
            set {
                if (this._itemPath != value) {
                    this._itemPath = value;
                    this.NotifyPropertyChanged(ItemPathProperty);
                }
            }
        }
        
        /// <summary>
        /// StringClob maps the payload to a large-text column, so the JSON is not held to an
        /// ordinary short string length.
        /// </summary>
        [Property(Access=PropertyAccess.PropertyOrField,ColumnType="StringClob")]
        public virtual string JsonString {
            get { return _jsonString; }
            set {
                if (this._jsonString != value) {
                    this._jsonString = value;
                    this.NotifyPropertyChanged(JsonStringProperty);
                }
            }
        }
        
        [Property(Access=PropertyAccess.PropertyOrField,ColumnType="Guid")]
        public virtual System.Nullable<System.Guid> NotificationId {
            get { return _notificationId; }
            set {
                if (this._notificationId != value) {
                    this._notificationId = value;
                    this.NotifyPropertyChanged(NotificationIdProperty);
                }
            }
        }
        
        [Property(Access=PropertyAccess.PropertyOrField,ColumnType="String")]
        public virtual string NotificationName {
            get { return _notificationName; }
            set {
                if (this._notificationName != value) {
                    this._notificationName = value;
                    this.NotifyPropertyChanged(NotificationNameProperty);
                }
            }
        }
        
        [Property(Access=PropertyAccess.PropertyOrField,ColumnType="Guid")]
        public virtual System.Nullable<System.Guid> ParentCredentialObjectId {
            get { return _parentCredentialObjectId; }
            set {
                if (this._parentCredentialObjectId != value) {
                    this._parentCredentialObjectId = value;
                    this.NotifyPropertyChanged(ParentCredentialObjectIdProperty);
                }
            }
        }
        
        [Property(Access=PropertyAccess.PropertyOrField,ColumnType="String")]
        public virtual string ParentCredentialObjectName {
            get { return _parentCredentialObjectName; }
            set {
                if (this._parentCredentialObjectName != value) {
                    this._parentCredentialObjectName = value;
                    this.NotifyPropertyChanged(ParentCredentialObjectNameProperty);
                }
            }
        }
        
        [Property(Access=PropertyAccess.PropertyOrField,ColumnType="Guid")]
        public virtual System.Nullable<System.Guid> PasswordProfileId {
            get { return _passwordProfileId; }
            set {
                if (this._passwordProfileId != value) {
                    this._passwordProfileId = value;
                    this.NotifyPropertyChanged(PasswordProfileIdProperty);
                }
            }
        }
        
        [Property(Access=PropertyAccess.PropertyOrField,ColumnType="String")]
        public virtual string PasswordProfileName {
            get { return _passwordProfileName; }
            set {
                if (this._passwordProfileName != value) {
                    this._passwordProfileName = value;
                    this.NotifyPropertyChanged(PasswordProfileNameProperty);
                }
            }
        }
        
        [Property(Access=PropertyAccess.PropertyOrField,ColumnType="Guid")]
        public virtual System.Nullable<System.Guid> QuestionId {
            get { return _questionId; }
            set {
                if (this._questionId != value) {
                    this._questionId = value;
                    this.NotifyPropertyChanged(QuestionIdProperty);
                }
            }
        }
        
        [Property(Access=PropertyAccess.PropertyOrField,ColumnType="String")]
        public virtual string QuestionName {
            get { return _questionName; }
            set {
                if (this._questionName != value) {
                    this._questionName = value;
                    this.NotifyPropertyChanged(QuestionNameProperty);
                }
            }
        }
        
        [Property(Access=PropertyAccess.PropertyOrField,ColumnType="Guid")]
        public virtual System.Nullable<System.Guid> RoleId {
            get { return _roleId; }
            set {
                if (this._roleId != value) {
                    this._roleId = value;
                    this.NotifyPropertyChanged(RoleIdProperty);
                }
            }
        }
        
        [Property(Access=PropertyAccess.PropertyOrField,ColumnType="String")]
        public virtual string RoleName {
            get { return _roleName; }
            set {
                if (this._roleName != value) {
                    this._roleName = value;
                    this.NotifyPropertyChanged(RoleNameProperty);
                }
            }
        }
        
        /// <summary>
        /// Mapped through the custom user type named in ColumnType rather than a built-in column
        /// type. Reading Status directly keeps the null; EventStatus replaces it with Success.
        /// </summary>
        [Property(Access=PropertyAccess.PropertyOrField,ColumnType="BelriZo.Business.Data.BelriZoModelEnumStringUserTypeAuditStatusEnum, BelriZo.Business")]
        public virtual System.Nullable<AuditStatusEnum> Status {
            get { return _status; }
            set {
                if (this._status != value) {
                    this._status = value;
                    this.NotifyPropertyChanged(StatusProperty);
                }
            }
        }
        
        [Property(Access=PropertyAccess.PropertyOrField,ColumnType="Guid")]
        public virtual System.Nullable<System.Guid> SubRoleId {
            get { return _subRoleId; }
            set {
                if (this._subRoleId != value) {
                    this._subRoleId = value;
                    this.NotifyPropertyChanged(SubRoleIdProperty);
                }
            }
        }
        
        [Property(Access=PropertyAccess.PropertyOrField,ColumnType="String")]
        public virtual string SubRoleName {
            get { return _subRoleName; }
            set {
                if (this._subRoleName != value) {
                    this._subRoleName = value;
                    this.NotifyPropertyChanged(SubRoleNameProperty);
                }
            }
        }
        
        [Property(Access=PropertyAccess.PropertyOrField,ColumnType="String")]
        public virtual string UsageComment {
            get { return _usageComment; }
            set {
                if (this._usageComment != value) {
                    this._usageComment = value;
                    this.NotifyPropertyChanged(UsageCommentProperty);
                }
            }
        }
        
        [Property(Access=PropertyAccess.PropertyOrField,ColumnType="Guid")]
        public virtual System.Nullable<System.Guid> UserId {
            get { return _userId; }
            set {
                if (this._userId != value) {
                    this._userId = value;
                    this.NotifyPropertyChanged(UserIdProperty);
                }
            }
        }
        
        [Property(Access=PropertyAccess.PropertyOrField,ColumnType="String")]
        public virtual string UserName {
            get { return _userName; }
            set {
                if (this._userName != value) {
                    this._userName = value;
                    this.NotifyPropertyChanged(UserNameProperty);
                }
            }
        }
        
        [Property(Access=PropertyAccess.PropertyOrField,ColumnType="Guid")]
        public virtual System.Nullable<System.Guid> UserPolicyId {
            get { return _userPolicyId; }
            set {
                if (this._userPolicyId != value) {
                    this._userPolicyId = value;
                    this.NotifyPropertyChanged(UserPolicyIdProperty);
                }
            }
        }
        
        [Property(Access=PropertyAccess.PropertyOrField,ColumnType="String")]
        public virtual string UserPolicyName {
            get { return _userPolicyName; }
            set {
                if (this._userPolicyName != value) {
                    this._userPolicyName = value;
                    this.NotifyPropertyChanged(UserPolicyNameProperty);
                }
            }
        }
        
        /// <summary>
        /// Many-to-one on the AssignedEventTypeId column, marked NotNull. Type names
        /// AssignedAuditEventType as the concrete mapped class because the property is typed by
        /// interface.
        /// </summary>
        [BelongsTo("AssignedEventTypeId", Access=PropertyAccess.PropertyOrField, NotNull = true, Type = typeof(AssignedAuditEventType))]
        public virtual IAssignedAuditEventType AssignedEventType {
            get {
                return this._assignedEventType;
            }
            set {
                // Operands of an interface type compare by reference. A different instance with
                // equal contents therefore still counts as a change and raises the notification.
                if (this._assignedEventType != value) {
                    this._assignedEventType = value;
                    this.NotifyPropertyChanged(AssignedEventTypeProperty);
                }
            }
        }
        
        /// <summary>
        /// Many-to-one on the SessionId column with AuditSession as the concrete class. Unlike
        /// AssignedEventType, it carries no NotNull.
        /// </summary>
        [BelongsTo("SessionId", Access=PropertyAccess.PropertyOrField, Type = typeof(AuditSession))]
        public virtual IAuditSession Session {
            get {
                return this._session;
            }
            set {
                if (this._session != value) {
                    this._session = value;
                    this.NotifyPropertyChanged(SessionProperty);
                }
            }
        }
        
        

        #endregion // Properties

        #region Set Operations

        /// <summary>
        /// Uses the same guarded assignment and raises the same notification name as the
        /// AssignedEventType setter, so listeners cannot tell which path set the value.
        /// </summary>
        public virtual void SetAssignedEventType(IAssignedAuditEventType value, SelviTia.Support.SetOptions options) {
            if (this._assignedEventType != value) {
                this._assignedEventType = value;
                this.NotifyPropertyChanged(AssignedEventTypeProperty);
            }
        }

        /// <summary>
        /// Mirrors the Session setter: assigns only on change and raises SessionProperty.
        /// </summary>
        public virtual void SetSession(IAuditSession value, SelviTia.Support.SetOptions options) {
            if (this._session != value) {
                this._session = value;
                this.NotifyPropertyChanged(SessionProperty);
            }
        }
        #endregion // Set Operations

        #region Identity and Equals operators
        /// <summary>
        /// Equality is delegated to EntityHelper.EntityReferenceEquals. operator== uses the same
        /// helper, so Equals and == agree for AuditEventBase operands.
        /// </summary>
        public override bool Equals(object obj) {
            return SelviTia.Support.EntityHelper.EntityReferenceEquals(this, obj);
        }

        public override int GetHashCode() {
            return base.GetHashCode();
        }

        /// <summary>
        /// This is a static operator bound to the declared types. Comparisons typed as IAuditEvent
        /// or object do not call it and fall back to reference equality, which is how C# resolves
        /// operators.
        /// </summary>
        public static bool operator==(AuditEventBase a, AuditEventBase b) {
            return SelviTia.Support.EntityHelper.EntityReferenceEquals(a, b);
        }

        /// <summary>
        /// Defined as the negation of ==, so the two can never disagree.
        /// </summary>
        public static bool operator!=(AuditEventBase a, AuditEventBase b) {
            return ! (a == b);
        }
        #endregion // Identity and Equals operators

        /// <summary>
        /// These names are passed to NotifyPropertyChanged by the setters above. Each value equals
        /// the name of its property, so renaming a property means changing its constant at the same
        /// time.
        /// </summary>
        public const string ChallengePolicyIdProperty = "ChallengePolicyId";
        public const string ChallengePolicyNameProperty = "ChallengePolicyName";
        public const string ClientConfigIdProperty = "ClientConfigId";
        public const string ClientConfigNameProperty = "ClientConfigName";
        public const string CredentialHostIdProperty = "CredentialHostId";
        public const string CredentialHostNameProperty = "CredentialHostName";
        public const string CredentialObjectIdProperty = "CredentialObjectId";
        public const string CredentialObjectNameProperty = "CredentialObjectName";
        public const string CredObjActionIdProperty = "CredObjActionId";
        public const string CredObjActionNameProperty = "CredObjActionName";
        public const string EmailTemplateNameProperty = "EmailTemplateName";
        public const string EnrolledProperty = "Enrolled";
        public const string ItemIdProperty = "ItemId";
        public const string ItemPathProperty = "ItemPath";
        public const string JsonStringProperty = "JsonString";
        public const string NotificationIdProperty = "NotificationId";
        public const string NotificationNameProperty = "NotificationName";
        public const string ParentCredentialObjectIdProperty = "ParentCredentialObjectId";
        public const string ParentCredentialObjectNameProperty = "ParentCredentialObjectName";
        public const string PasswordProfileIdProperty = "PasswordProfileId";
        public const string PasswordProfileNameProperty = "PasswordProfileName";
        public const string QuestionIdProperty = "QuestionId";
        public const string QuestionNameProperty = "QuestionName";
        public const string RoleIdProperty = "RoleId";
        public const string RoleNameProperty = "RoleName";
        public const string StatusProperty = "Status";
        public const string SubRoleIdProperty = "SubRoleId";
        public const string SubRoleNameProperty = "SubRoleName";
        public const string UsageCommentProperty = "UsageComment";
        public const string UserIdProperty = "UserId";
        public const string UserNameProperty = "UserName";
        public const string UserPolicyIdProperty = "UserPolicyId";
        public const string UserPolicyNameProperty = "UserPolicyName";
        /// <summary>
        /// Raised both by the property setter and by SetAssignedEventType. SessionProperty on the
        /// next line is raised the same way by the setter and by SetSession.
        /// </summary>
        public const string AssignedEventTypeProperty = "AssignedEventType";
        public const string SessionProperty = "Session";
        
        /// <summary>
        /// Category labels, each passed to SimpleAuditEventType in a one-element array. The string,
        /// not the constant name, is what each event type carries. PolicyCategory groups the
        /// question, answer, challenge-policy, self-serve reset and enrollment types.
        /// </summary>
        public const string PolicyCategory = "Challenge Policy Events";
        /// <summary>
        /// Besides user events, this also labels the logging, global, SMTP and syslog settings
        /// types and the two user policy types.
        /// </summary>
        public const string UserCategory = "User Events";
        public const string RoleCategory = "Role Events";
        public const string AccessCategory = "Access Level Events";
        /// <summary>
        /// Same text as AccessCategory. Access-level types and access-row types therefore carry an
        /// identical category string and cannot be told apart by it.
        /// </summary>
        public const string PermissionSetCategory = "Access Level Events";
        public const string SessionCategory = "Session Events";
        public const string SessionRecordCategory = "Session Record Events";
        /// <summary>
        /// Labels the SSO server types and the entry and folder proxy-setting types.
        /// </summary>
        public const string ProxyCredentialCategory = "SSO Events";
        public const string RequireCommentCategory = "Comment Events";
        /// <summary>
        /// Labels the credential host types as well as the processor and password auto-update
        /// types.
        /// </summary>
        public const string PasswordAutoChangeCategory = "PasswordAutoChange Events";
        public const string NotificationTriggerCategory = "Notification Trigger Events";
        public const string PasswordProfileCategory = "Password Profile Events";
        public const string NotificationCategory = "Notification Events";
        /// <summary>
        /// Labels folder types. Entry and password-fetch types use CredentialCategory on the next
        /// line.
        /// </summary>
        public const string CredentialGroupCategory = "Folder Events";
        public const string CredentialCategory = "Entry Events";
        public const string ConfigRuleCategory = "Client Configuration Rule Events";
        public const string CommentTriggerCategory = "Comment Trigger Events";
        public const string ClientConfigCategory = "Client Configuration Events";
        public const string BackupRestoreCategory = "Backup Restore Events";
        public const string EmailTemplateCategory = "Email Template Events";

        /// <summary>
        /// Fixed Guid keys, one per event type below, each passed as the first argument of its
        /// SimpleAuditEventType. EventType resolves a stored event by looking up
        /// AssignedEventType.Identifier in the catalog dictionaries and returns null when neither
        /// dictionary holds it, so these values act as stable keys for stored data.
        /// </summary>
        public static readonly Guid QuestionCreatedIdentifier = new Guid(0x9454b214, 0xdbd9, 0x4c8a, 0x80, 0xaa, 0xd, 0xd5, 0xce, 0xba, 0xf8, 0x68);
        public static readonly Guid QuestionDeletedIdentifier = new Guid(0x883a799e, 0xae19, 0x42c1, 0xac, 0x57, 0x6d, 0xb7, 0x1a, 0x4b, 0x71, 0x14);
        public static readonly Guid QuestionUpdatedIdentifier = new Guid(0x3e4e8287, 0xae89, 0x4fb8, 0xbc, 0xb5, 0x27, 0xad, 0xd9, 0x92, 0xae, 0x3d);
        public static readonly Guid AnswerSetIdentifier = new Guid(0xc9be98f9, 0x8c0b, 0x451e, 0xa9, 0xa5, 0x61, 0x80, 0xe8, 0x4c, 0x14, 0xca);
        public static readonly Guid AnswersResetIdentifier = new Guid(0xfa4eb0d1, 0x7df5, 0x4de9, 0x9e, 0xe7, 0x3b, 0x2a, 0xe, 0xe9, 0x1c, 0x3c);
        public static readonly Guid ChallengePolicyCreatedIdentifier = new Guid(0xfec24974, 0xbf24, 0x41ba, 0xaa, 0x6c, 0xf4, 0xc9, 0xf2, 0x76, 0x4b, 0x95);
        public static readonly Guid ChallengePolicyDeletedIdentifier = new Guid(0x59c4601, 0x31f5, 0x4965, 0xb4, 0x5f, 0x8f, 0xf8, 0xe6, 0x60, 0x2c, 0xfe);
        public static readonly Guid ChallengePolicyUpdatedIdentifier = new Guid(0xc2184d97, 0xa873, 0x4194, 0x87, 0x7c, 0xd2, 0xbf, 0x80, 0x1f, 0xef, 0xeb);
        public static readonly Guid ChallengePolicyAssignedToUserPolicyIdentifier = new Guid(0x57eb4e8a, 0xff5a, 0x4991, 0x95, 0x7d, 0xc2, 0xd1, 0xb7, 0x1a, 0xd8, 0x9d);
        public static readonly Guid SelfServePasswordResetIdentifier = new Guid(0x5789e896, 0x33f8, 0x4b66, 0xb4, 0x53, 0x2b, 0xc2, 0xca, 0x13, 0xcb, 0x9e);
        public static readonly Guid EnrollmentSetIdentifier = new Guid(0xd969f9e8, 0xb8bc, 0x4248, 0x83, 0x77, 0xa5, 0x67, 0xb8, 0x5, 0x20, 0x3);
        public static readonly Guid LoggingSettingsChangedIdentifier = new Guid(0xc72e7be0, 0x355c, 0x424e, 0x80, 0xdc, 0x5, 0x7e, 0x51, 0x92, 0x70, 0x98);
        public static readonly Guid GlobalSettingsChangedIdentifier = new Guid(0xe8943bdf, 0xe1e1, 0x4bf0, 0xb6, 0x45, 0x5c, 0x34, 0x7c, 0x3c, 0x59, 0xd1);
        public static readonly Guid SmtpConfigChangedIdentifier = new Guid(0xdbe33f0a, 0x694a, 0x4552, 0xa5, 0xf9, 0x11, 0x67, 0x1b, 0xb2, 0x8f, 0xec);
        public static readonly Guid SysLogSettingsChangedIdentifier = new Guid(0x8bcb0b81, 0xa849, 0x4827, 0x8b, 0x27, 0xf3, 0x30, 0x4a, 0x16, 0x15, 0xc9);
        public static readonly Guid SysLogEnabledIdentifier = new Guid(0xebcf995d, 0x9b3e, 0x463b, 0xb2, 0x56, 0xe5, 0x60, 0xe7, 0x43, 0x92, 0x43);
        public static readonly Guid UserCreatedIdentifier = new Guid(0xb580f9d1, 0xac6, 0x476d, 0x9b, 0xc7, 0xf7, 0x83, 0x22, 0x98, 0x93, 0x48);
        public static readonly Guid UserDeletedIdentifier = new Guid(0x368977c5, 0xfcf0, 0x47f8, 0x8e, 0x50, 0x86, 0x51, 0x95, 0xe9, 0x39, 0x9e);
        public static readonly Guid UserUpdatedIdentifier = new Guid(0xafd63a0a, 0xdfce, 0x4262, 0xa1, 0x58, 0x1f, 0xf7, 0xd4, 0x46, 0x37, 0x41);
        public static readonly Guid UserAddRoleIdentifier = new Guid(0x88778fca, 0x6e1e, 0x444e, 0xab, 0x89, 0x18, 0xf6, 0x48, 0xc, 0xa3, 0x4a);
        public static readonly Guid UserRemoveRoleIdentifier = new Guid(0xa1b6850d, 0x5519, 0x492f, 0x91, 0x78, 0x4d, 0x70, 0xc3, 0xe8, 0xec, 0xd2);
        public static readonly Guid UserNameChangedIdentifier = new Guid(0x599c9bc6, 0x4b53, 0x4fb4, 0xa2, 0x17, 0xe3, 0x9, 0x5a, 0xd, 0x8c, 0x96);
        public static readonly Guid UserEmailChangedIdentifier = new Guid(0x4d0df4bd, 0xe0b5, 0x4195, 0xb6, 0x56, 0x27, 0x24, 0x9e, 0x25, 0x8e, 0x3a);
        public static readonly Guid UserPasswordChangedIdentifier = new Guid(0x93e837ce, 0xb4c3, 0x40f4, 0xb0, 0xc9, 0xdd, 0x8b, 0xd9, 0xc2, 0x59, 0xb9);
        public static readonly Guid UserChangeEnabledIdentifier = new Guid(0x785522e1, 0xd84c, 0x4029, 0x88, 0x89, 5, 0xf8, 0x90, 0x33, 0xb7, 0x1f);
        public static readonly Guid UserForcePasswordChangeIdentifier = new Guid(0xac8190a3, 0x7320, 0x45f0, 0x85, 0x52, 4, 80, 0x40, 0x5c, 0xa1, 0x67);
        public static readonly Guid UserLockedoutChangeIdentifier = new Guid(0xc84e66bb, 0x8b48, 0x4170, 0xa9, 0x6b, 0x58, 0x6b, 0x2c, 0xb4, 0xac, 0x9d);
        public static readonly Guid UserCopiedIdentifier = new Guid(0xd3ce57f0, 0x4398, 0x4d16, 0x9d, 12, 0x5f, 0x8d, 0x26, 0xe2, 0x4c, 0x4b);
        public static readonly Guid RoleCreatedIdentifier = new Guid(0x72e52909, 0xe224, 0x4d5f, 0x9a, 0x42, 0x77, 0xdb, 0xd3, 0x58, 0xe1, 0x92);
        public static readonly Guid RoleDeletedIdentifier = new Guid(0x940f72f1, 0x3b62, 0x4fc1, 0x8a, 13, 0xd0, 0xce, 0xce, 0xfe, 0xb7, 0x88);
        public static readonly Guid RoleNameChangedIdentifier = new Guid(0x57a49aa2, 0x68ef, 0x47e8, 0xa6, 0xfb, 0x99, 240, 33, 0x79, 11, 0x7d);
        public static readonly Guid RoleAddSubRoleIdentifier = new Guid(0x42b28a7e, 0x5977, 0x48bb, 0x8a, 0x90, 0x2d, 0x91, 0x1f, 0xf6, 0x4e, 0x65);
        public static readonly Guid RoleRemoveSubRoleIdentifier = new Guid(0xc097ab23, 0xa87e, 0x4d66, 0x91, 0x87, 120, 14, 0xdb, 0xe4, 0x26, 0xaf);
        public static readonly Guid AccessRowAddedIdentifier = new Guid(0x4b4924ee, 0x6a51, 0x413e, 0x9e, 40, 0x94, 0x54, 230, 0xdb, 0x44, 0x33);
        public static readonly Guid AccessRowDeletedIdentifier = new Guid(0x6114cf5b, 0x8caf, 0x4ae8, 0xb2, 0xb1, 0x9f, 0x71, 0x38, 0xbd, 14, 0xc1);
        public static readonly Guid ExpiredAccessRowDeletedIdentifier = new Guid(0xf16b459a, 0xa7f2, 0x4d2e, 180, 0xe2, 220, 0x17, 0xd1, 0xde, 0x3e, 1);
        public static readonly Guid InheritanceBlockSetIdentifier = new Guid(0xd2f2a10, 0x99bb, 0x4b73, 0x94, 0x90, 0xb7, 150, 0x94, 0xc3, 0xad, 0x26);
        public static readonly Guid InheritanceUnblockSetIdentifier = new Guid(0xbf6569fb, 0x98c1, 0x4f65, 0x8e, 0x84, 0xc0, 0xe4, 0x8a, 0x44, 0x36, 210);
        public static readonly Guid AccessRowChangedIdentifier = new Guid(0xceebbb12, 0xb0e2, 0x4717, 0xa7, 0xc9, 0xec, 0x4d, 0xb3, 0x19, 0x2d, 0x6f);
        public static readonly Guid AccessSetUpdatedIdentifier = new Guid(0xca272f5d, 0x8c68, 0x451d, 0xa7, 0xbc, 0x18, 0x62, 0x15, 0x9d, 14, 0x53);
        public static readonly Type PermissionSetItemType = typeof(PermissionSet);
        public static readonly Guid PermissionSetCreatedIdentifier = new Guid(0x83401381, 0x855a, 0x4a4b, 0x9b, 0xc7, 0x94, 0x51, 0x80, 0xdf, 0x9a, 0xfe);
        public static readonly Guid PermissionSetDeletedIdentifier = new Guid(0x4c922257, 0x3554, 0x4a99, 0xbc, 0x41, 0xd9, 10, 0x75, 0xd1, 0xab, 0x89);
        public static readonly Guid PermissionSetNameChangedIdentifier = new Guid(0x19899ecd, 0xe580, 0x449f, 0x97, 0xa4, 0x56, 0x87, 0x39, 0x33, 0xd0, 0x7c);
        public static readonly Guid PermissionSetUpdatedIdentifier = new Guid(0xd242846a, 0xac2, 0x4824, 0xa6, 5, 0x27, 70, 0xed, 0x86, 0xae, 0xba);
        public static readonly Guid SessionLogOnIdentifier = new Guid(0xe2ad7eaf, 0x6b36, 0x453c, 0xad, 0x5d, 0xb2, 0xa6, 0x66, 0x3d, 0x36, 0xfe);
        public static readonly Guid SessionLogOffIdentifier = new Guid(0x3d2b5b29, 0x5d5, 0x476d, 0x80, 170, 0x2d, 0xc0, 0x2f, 0x2e, 0, 0x72);
        public static readonly Guid SessionIdentityVerifiedIdentifier = new Guid(0x41afdce5, 0x38d6, 0x4e4b, 0xab, 0x55, 0xca, 0xfd, 0xc5, 0xf3, 0xdb, 0xd0);
        public static readonly Guid AccessDeniedIdentifier = new Guid(0x59c2cbf8, 0x26a0, 0x4c10, 142, 0x53, 0x40, 0xf4, 0xbb, 0x8a, 0x3b, 200);
        public static readonly Guid SessionRecordPlaybackIdentifier = new Guid(0xfa122994, 0x1e71, 0x466d, 0xb1, 90, 0x22, 80, 0x79, 0xb9, 0xe5, 0x26);
        public static readonly Guid SsoHttpReplacementIdentifier = new Guid(0x9eca858a, 0xb04d, 0x425d, 0xa4, 0x6c, 0xd4, 0x3e, 0x7a, 0xcb, 0xbc, 0x89);
        public static readonly Guid SsoCredentialFetchedIdentifier = new Guid(0xa78d28e9, 0x3480, 0x432c, 0x92, 0xa6, 0xe8, 0x83, 0xa6, 0x53, 0x45, 0x21);
        public static readonly Guid CredentialProxySettingsUpdatedIdentifier = new Guid(0x5d0948fc, 0x86dc, 0x41b0, 0x8a, 0x66, 0x2b, 0xcc, 0x6a, 0x85, 0x33, 0x7d);
        public static readonly Guid FolderProxySettingsUpdatedIdentifier = new Guid(0xa57eb46d, 0xe908, 0x464c, 0xaf, 0x5f, 0x71, 0x2e, 0x53, 0xc3, 0xab, 130);
        public static readonly Guid UpdateCredentialProxySettingsUserNameIdentifier = new Guid(0xe19d9367, 0xa32a, 0x409c, 0xb9, 0xb9, 0x36, 0x4f, 0x7b, 0x6a, 0x15, 0x17);
        public static readonly Guid UpdateCredentialProxyPostUrlsIdentifier = new Guid(0x72133e84, 0x3a20, 0x4a4b, 0x9a, 0xf5, 0, 0x21, 150, 0xad, 190, 0x94);
        public static readonly Guid UpdateCredentialProxySettingsRedirectIdentifier = new Guid(0x1ec3249b, 0xc083, 0x4975, 0xb0, 70, 12, 0x20, 0x30, 0x92, 0x44, 0xfd);
        public static readonly Guid UpdateCredentialProxySettingsPasswordIdentifier = new Guid(0x5972ae83, 0xc649, 0x4d70, 0xb1, 0x8d, 120, 8, 0x23, 0x97, 0x6d, 0x98);
        public static readonly Guid UpdateCredentialProxySettingsGroupUserNameIdentifier = new Guid(0xfe08c584, 0x73f3, 0x45ec, 0x81, 130, 0x91, 0x58, 0xc7, 0x4e, 0x3d, 0x65);
        public static readonly Guid UpdateCredentialProxySettingsGroupPasswordIdentifier = new Guid(0x64601b63, 0xb987, 0x45e6, 0x8b, 0x77, 12, 0x30, 0x92, 0x3d, 0x75, 0xee);
        public static readonly Guid RequireCommentCreatedIdentifier = new Guid(0x6e97df9f, 0x3b69, 0x4c87, 0x92, 0xd3, 0x34, 0xeb, 0x38, 0xed, 0xc5, 0x44);
        public static readonly Guid RequireCommentDeletedIdentifier = new Guid(0x9c68b812, 0xd43d, 0x471a, 0xb3, 14, 0x66, 0xd0, 120, 0x67, 0x52, 0x43);
        public static readonly Guid RequireCommentUpdatedIdentifier = new Guid(0xfbdccc7a, 0xb10f, 0x4564, 0x87, 0x7a, 0x87, 0x31, 0xc1, 0x43, 0x6d, 0x2f);
        public static readonly Guid CredentialHostCreatedIdentifier = new Guid(0x830e78, 0x51f0, 0x49b8, 0xa9, 0xbb, 0xd8, 0xcb, 0x39, 0x5c, 0xe8, 0xed);
        public static readonly Guid CredentialHostDeletedIdentifier = new Guid(0xf017773e, 0x6aba, 0x490a, 0x88, 0xe9, 0x1b, 0x54, 160, 0x43, 0x20, 0x41);
        public static readonly Guid CredentialHostUpdatedIdentifier = new Guid(0x19ffa3e5, 0x42ac, 0x47d0, 0x88, 0xae, 100, 50, 0xe7, 0xe9, 52, 0xef);
        public static readonly Guid CredentialHostSelectedIdentifier = new Guid(0x74061237, 0xf750, 0x4ce1, 0x8f, 0x85, 0x86, 0xdf, 0xd1, 230, 0xeb, 0x89);
        public static readonly Guid CredentialHostDeselectedIdentifier = new Guid(0x56847114, 0xa38, 0x4629, 0xad, 0xea, 0x54, 0x6d, 0x31, 0xfc, 0x29, 0x76);
        public static readonly Guid PasswordAutoChangeProcessorExecutedIdentifier = new Guid(0x3c23bb84, 0x7a8a, 0x4acf, 0x9b, 0x4e, 0x8e, 11, 0xa7, 2, 0xd0, 0x7e);
        public static readonly Guid PasswordAutoUpdateSucceededIdentifier = new Guid(0x20296b2d, 0x86c9, 0x4139, 0xa7, 0xee, 0xda, 0x90, 0x49, 190, 0xf3, 0x57);
        public static readonly Guid PasswordAutoUpdateFailedIdentifier = new Guid(0x5352b722, 0x4832, 0x434c, 180, 0xe3, 0x80, 0x19, 0x7a, 0x88, 0xf5, 0x60);
        public static readonly Guid NotificationTriggerCreatedIdentifier = new Guid(0xf459b7ee, 0x7b40, 0x4b05, 0x90, 8, 0x3b, 0x58, 90, 0xa9, 22, 0x73);
        public static readonly Guid NotificationTriggerDeletedIdentifier = new Guid(0x80f451c4, 0x7a2, 0x4741, 0x99, 10, 0xea, 0x6d, 10, 0xdb, 0xf5, 0x25);
        public static readonly Guid NotificationTriggerUpdatedIdentifier = new Guid(0x9ca07458, 0xf919, 0x4635, 0x8e, 0xb9, 0x81, 0xf4, 0xf5, 0x67, 0x6a, 0x23);
        public static readonly Guid NotificationTriggerNameChangedIdentifier = new Guid(0xe984a91c, 0x570, 0x410e, 0x90, 0xc4, 0xd0, 0x6f, 0x1e, 0x5e, 0x2e, 0xd5);
        public static readonly Guid PasswordProfileCreatedIdentifier = new Guid(0x1ea5d463, 0x3862, 0x4e75, 0x89, 0xc7, 0x55, 0x9e, 0x91, 0x8e, 0x93, 0xb3);
        public static readonly Guid PasswordProfileDeletedIdentifier = new Guid(0xbe078d1f, 0xce12, 0x4022, 0xa6, 100, 0x68, 0x6e, 4, 0xd4, 0x3c, 0xc1);
        public static readonly Guid PasswordProfileUpdatedIdentifier = new Guid(0x97a4d1d2, 0xedb5, 0x4315, 0x92, 0xcc, 0xb9, 0x81, 1, 0x43, 0x4f, 0xbf);
        public static readonly Guid NotificationCreatedIdentifier = new Guid(0x7b06e82a, 0xb6be, 0x4959, 0xb9, 0x4d, 0x9a, 0xa3, 0x73, 0xb7, 0xea, 0x40);
        public static readonly Guid NotificationDeletedIdentifier = new Guid(0x2277fe29, 0xa44, 0x4a61, 0x97, 210, 0x5e, 0x58, 0x5e, 0x7e, 0xdd, 0xca);
        public static readonly Guid NotificationUpdatedIdentifier = new Guid(0x7a3361ce, 0x705d, 0x4c59, 0x87, 0x66, 0x8f, 0xeb, 7, 0xe9, 0xae, 0xf4);
        public static readonly Guid CredentialGroupCreatedIdentifier = new Guid(0x524dca3f, 0xc0e7, 0x417c, 0x95, 0xd3, 0x68, 0x9e, 0x8d, 0x9a, 0xfd, 0xcd);
        public static readonly Guid CredentialGroupDeletedIdentifier = new Guid(0x5b56577e, 0xc996, 0x4010, 0xb5, 0xa3, 0xd3, 20, 0xf9, 0x2e, 0xb2, 0x95);
        public static readonly Guid CredentialGroupUpdatedIdentifier = new Guid(0x3e346579, 0x25e8, 0x4b32, 0x9a, 0x57, 0x27, 0xd5, 0x67, 0x97, 0x4b, 0xc3);
        public static readonly Guid CredentialGroupMovedIdentifier = new Guid(0x5b695289, 0x2f35, 0x449f, 0x9f, 0x2c, 4, 0x61, 0xb0, 0x3b, 0xdf, 0x27);
        public static readonly Guid PrivateFolderCreatedIdentifer = new Guid(0x4bb792a7, 0xf20a, 0x4a10, 0xb5, 0xc1, 0x52, 80, 0x31, 0xd8, 0x59, 0x3e);
        public static readonly Guid OfflineSyncIdentifier = new Guid(0xbca95b41, 0x6eb9, 0x4f1a, 0xae, 0xd6, 0xeb, 0x2f, 100, 0x11, 0xee, 0xba);
        public static readonly Guid PasswordFetchedIdentifier = new Guid(0xb5fc72b7, 0x51e3, 0x4a18, 0x8a, 0xa4, 0x3b, 0xc8, 0xde, 0x20, 14, 70);
        public static readonly Guid CredentialCreatedIdentifier = new Guid(0xb7dbb4a, 0xa8b3, 0x49a5, 0x8d, 0x31, 0xc4, 0x54, 6, 0xae, 0x37, 0x79);
        public static readonly Guid CredentialDeletedIdentifier = new Guid(0x35f28fe6, 0xc52a, 0x4b63, 0xa5, 180, 0xc1, 0x6f, 0xfb, 0x99, 0xe3, 0x5d);
        public static readonly Guid CredentialDuplicatedIdentifier = new Guid(0xa383851b, 0x1731, 0x48e2, 0xa4, 220, 0xf8, 0x92, 0x89, 0x95, 0x88, 3);
        public static readonly Guid CredentialUpdatedIdentifier = new Guid(0x7cca1f22, 0xfd6d, 0x4910, 0xb8, 0x7c, 0xe5, 0x77, 110, 0x19, 0x3e, 0x9c);
        public static readonly Guid CredentialMovedIdentifier = new Guid(0x65cf95ec, 0x918a, 0x417c, 0x93, 0x66, 190, 250, 0x97, 0xb6, 0x95, 0x44);
        public static readonly Guid PasswordFetchFailedIdentifier = new Guid(0xa62b495e, 0xbf7d, 0x48b3, 0xbd, 0x87, 0x6d, 0x2b, 0x9e, 0xf5, 0x9d, 0xf7);
        public static readonly Guid ConfigRuleCreatedIdentifier = new Guid(0x67a40213, 0x5286, 0x41d5, 0xa4, 3, 0x76, 0x1b, 0x4a, 0xc9, 0x9f, 0x77);
        public static readonly Guid ConfigRuleUpdatedIdentifier = new Guid(0x1910057d, 0x2afc, 0x4137, 0xb1, 0x9f, 0x24, 70, 0xf9, 0x8b, 0x90, 9);
        public static readonly Guid ConfigRuleDeletedIndentifier = new Guid(0x84f0f539, 0x6177, 0x4f26, 0xae, 220, 240, 0xa6, 0x3a, 0xe9, 0x62, 0x5a);
        public static readonly Guid CommentTriggerCreatedIdentifier = new Guid(0x31b6cccd, 0x81ef, 0x4006, 0x9e, 0x5b, 12, 0xbe, 0xdc, 0xbb, 0x8f, 0x79);
        public static readonly Guid CommentTriggerDeletedIdentifier = new Guid(0xbe9c49c3, 0x60bc, 0x4b0c, 0xbf, 0xeb, 0x1f, 4, 0x45, 0xcd, 0xd, 0xf4);
        public static readonly Guid CommentTriggerUpdatedIdentifier = new Guid(0x515c9732, 0xd0b7, 0x427d, 180, 0x9a, 0xf2, 180, 0xe0, 0xa9, 0xa5, 0xca);
        public static readonly Guid CommentTriggerNameChangedIdentifier = new Guid(0x4b49dfcf, 0xedb5, 0x418f, 0xa9, 0x66, 0xa2, 13, 0xe4, 0xc3, 0x8b, 0x61);
        public static readonly Guid ClientConfigCreatedIdentifier = new Guid(0xa04c7efc, 0x9ca4, 0x4181, 0x99, 0xd7, 0x72, 0x4f, 0xc3, 60, 190, 0xc1);
        public static readonly Guid ClientConfigUpdatedIdentifier = new Guid(0xdb6bf8bc, 0xb862, 0x4f46, 0x9c, 0x40, 0x2f, 0x5b, 0x5f, 0x18, 0xad, 0xfd);
        public static readonly Guid ClientConfigDeletedIndentifier = new Guid(0x63ff6d66, 0xd3fb, 0x402e, 0xba, 0xcd, 0x19, 0x2a, 0xda, 20, 0x9b, 0x47);
        public static readonly Guid BackupConfiuredIdentifier = new Guid(0xdccf93e6, 0xd181, 0x444d, 150, 0x24, 0x31, 0xd1, 210, 0xf4, 0x55, 0x92);
        public static readonly Guid BackupOccurredIdentifier = new Guid(0xf99713b2, 0x45fc, 0x4f5d, 0x9b, 0xb9, 0x65, 0x92, 0x49, 0x92, 0xae, 210);
        public static readonly Guid BackupTriggeredIdentifier = new Guid(0x408285d2, 0x18ea, 0x42cf, 0xbb, 0x40, 0x95, 0x74, 0xfe, 12, 0x37, 0x19);
        public static readonly Guid RestorationOccurredIdentifier = new Guid(0x3c19ba7c, 0x6de6, 0x47fb, 180, 20, 0x24, 0x9e, 0xa6, 8, 0xc5, 150);
        public static readonly Guid EmailTemplateUpdatedIdentifier = new Guid(0x61ed456b, 0x2a7f, 0x4673, 0x93, 0x2c, 0xb2, 100, 0x88, 0x65, 0xdd, 0xa3);
        public static readonly Guid EmailTemplateResetIdentifier = new Guid(0x4e5b2e12, 0x934b, 0x49f0, 0xbe, 0xcc, 0xec, 40, 0xb2, 0x62, 0x40, 0x9c);
        public static readonly Guid PolicyCreatedIdentifier = new Guid(0x85d600a9, 0xd446, 0x493d, 0xb5, 0xb8, 0x05, 0xb3, 0xfe, 0x8c, 0x4e, 0xdf);
        public static readonly Guid PolicyUpdatedIdentifier = new Guid(0x30db03dd, 0xe98c, 0x4c5f, 0x86, 0x82, 0x30, 0x13, 0x15, 0x64, 0x1f, 0x2c);

        /// <summary>
        /// Looks in AvailableEventTypeDictionary first and ImmutableEventTypeDictionary second.
        /// GetOrDefault yields null on a miss, so the ?? falls through to the second lookup; if
        /// both miss, the result is null. AssignedEventType must be set, because its Identifier is
        /// read without a check.
        /// </summary>
        public virtual IAuditEventType EventType {
            get {
                return AuditEventTypeCatalog.AvailableEventTypeDictionary.GetOrDefault(AssignedEventType.Identifier) ?? AuditEventTypeCatalog.ImmutableEventTypeDictionary.GetOrDefault(AssignedEventType.Identifier);
            }
        }

        /// <summary>
        /// Builds the display line in a fixed order: the optional denial prefix, the acting user
        /// from the session, an optional "would have", then the assigned type's message. Example:
        /// Status Denied, Session.Username admin and a message "deleted role &lt;Ops&gt;" give
        /// "[Access Denied] User &lt;admin&gt; would have deleted role &lt;Ops&gt;". With Status
        /// null, the same event reads "User &lt;admin&gt; deleted role &lt;Ops&gt;".
        /// </summary>
        public virtual string GetDisplayMessage() {
            string message = "";
            // The delegate comes from the stored AssignedEventType, not from EventType, so
            // rendering does not depend on the catalog lookup succeeding.
            var messageFunc = AssignedEventType.GetMessage;
            // Only an explicit Denied counts here. Null, Success and any other status keep the
            // plain wording.
            var accessDenied = Status.HasValue && Status.Value == AuditStatusEnum.Denied;
            message += accessDenied ? "[Access Denied] " : "";
            // Session must be non-null at this point, because its Username is read without a
            // check.
            message += $"User <{Session.Username}> ";
            message += accessDenied ? "would have " : "";
            // The payload is parsed once, and every lambda that needs payload keys reads it
            // through args.Data.
            var data = AuditData.DeserializeJson(JsonString);
            // Only the Name fields reach the arguments. Status goes in as EventStatus, so lambdas
            // calling Success(args.Status) treat a missing status as success.
            var args = new AuditArguments()
            {
                ClientConfig = ClientConfigName,
                CredentialObject = CredentialObjectName,
                ParentCredentialObject = ParentCredentialObjectName,
                CredObjAction = CredObjActionName,
                PasswordProfile = PasswordProfileName,
                Role = RoleName,
                SubRole = SubRoleName,
                User = UserName,
                Notification = NotificationName,
                CredentialHost = CredentialHostName,
                UserPolicy = UserPolicyName,
                ChallengePolicy = ChallengePolicyName,
                Question = QuestionName,
                Enrolled = Enrolled.HasValue && Enrolled.Value,
                Data = data,
                Status = EventStatus,
                EmailTemplate = EmailTemplateName
            };
            // A null delegate leaves only the prefix, for example "User <admin> " with its
            // trailing space.
            message += messageFunc == null ? "" : messageFunc(args);
            return message;
        }

        /// <summary>
        /// Expands EventType.ItemType through ItemTypeHelper.GetList into named entries. Each
        /// entry's Name becomes a key and its Item is mapped to a stored name through GetValue; a
        /// null value becomes "", so no listed key maps to null. EventType must resolve, since its
        /// ItemType is read directly. ToDictionary throws if two entries share a Name.
        /// </summary>
        public virtual Dictionary<string, string> GetItemData() {
            var sourceItems = ItemTypeHelper.GetList(EventType.ItemType);
            return sourceItems.ToDictionary(m => m.Name, m => GetValue(m.Item) ?? "");
        }

        /// <summary>
        /// Translates one ItemType to the matching stored name column. The Id columns are never
        /// returned.
        /// </summary>
        private string GetValue(ItemType itemType) {
            switch (itemType) {
                case ItemType.ClientConfig:
                    return ClientConfigName;
                case ItemType.CredObj:
                    return CredentialObjectName;
                case ItemType.ParentCredObj:
                    return ParentCredentialObjectName;
                case ItemType.CredObjAction:
                    return CredObjActionName;
                case ItemType.PasswordProfile:
                    return PasswordProfileName;
                case ItemType.Role:
                    return RoleName;
                case ItemType.SubRole:
                    return SubRoleName;
                case ItemType.User:
                    return UserName;
                case ItemType.Notification:
                    return NotificationName;
                case ItemType.CredHost:
                    return CredentialHostName;
                case ItemType.UserPolicy:
                    return UserPolicyName;
                case ItemType.ChallengePolicy:
                    return ChallengePolicyName;
                case ItemType.Question:
                    return QuestionName;
                case ItemType.EmailTemplate:
                    return EmailTemplateName;
            }
            // Any other value falls through to null. Examples are SessionRecord and the Pseudo
            // flags that the event types below combine in. GetItemData turns that null into an
            // empty string.
            return null;
        }

        /// <summary>
        /// A non-null view of Status in which a missing status counts as Success. This is the value
        /// placed in AuditArguments.Status for the message lambdas.
        /// </summary>
        public virtual AuditStatusEnum EventStatus {
            get {
                return Status ?? AuditStatusEnum.Success;
            }
        }
        
        /// <summary>
        /// Holds the five settings-change types. They appear here and not in AvailableEventTypes,
        /// and EventType consults the immutable dictionary only after the available one misses.
        /// </summary>
        public static IEnumerable<IAuditEventType> ImmutableEventTypes {
            get {
                // The ?? with assignment fills the cache on the first read, and later reads return
                // the same array. Each type getter builds a new object per call, so only the
                // cached array gives callers stable instances.
                return _immutableEventTypes ?? (_immutableEventTypes = new IAuditEventType[] { LoggingSettingsChanged, GlobalSettingsChanged, SmtpConfigChanged, SysLogSettingsChanged, SysLogEnabled });
            }
        }

        /// <summary>
        /// Holds every other event type, including those marked NotUsed, in one cached array.
        /// </summary>
        public static IEnumerable<IAuditEventType> AvailableEventTypes {
            get {
                // A new event type needs an identifier field, a getter and an entry in this list.
                // The array order is the order in which callers enumerate the types.
                return _eventTypes ?? (_eventTypes = new IAuditEventType[] { UserCreated, UserDeleted, UserUpdated, UserAddRole, UserRemoveRole, UserNameChanged, UserEmailChanged, UserPasswordChanged, UserChangeEnabled, UserForcePasswordChange, UserLockedOutChange, UserCopied, RoleCreated, RoleDeleted, RoleNameChanged, RoleAddSubRole, RoleRemoveSubRole, AccessRowAdded, AccessRowDeleted, ExpiredAccessRowDeleted, InheritanceBlockSet, InheritanceUnblockSet, AccessRowChanged, AccessSetUpdated, PermissionSetCreated, PermissionSetDeleted, PermissionSetNameChanged, PermissionSetUpdated, SessionLogOn, SessionLogOff, IdentityVerified, AccessDenied, SessionRecordPlayback, SsoHttpReplacement, SsoCredentialFetched, CredentialProxySettingsUpdated, FolderProxySettingsUpdated, UpdateCredentialProxySettingsUserName, UpdateCredentialProxySettingsPassword, UpdateCredentialProxyPostUrls, UpdateCredentialProxySettingsRedirectUrls, UpdateCredentialProxySettingsGroupUserName, UpdateCredentialProxySettingsGroupPassword, RequireCommentCreated, RequireCommentDeleted, RequireCommentUpdated, CredentialHostCreated, CredentialHostDeleted, CredentialHostUpdated, CredentialHostSelected, CredentialHostDeselected, PasswordAutoChangeProcessorExecuted, PasswordAutoUpdateSucceeded, PasswordAutoUpdateFailed, NotificationTriggerCreated, NotificationTriggerDeleted, NotificationTriggerNameChanged, NotificationTriggerUpdated, PasswordProfileCreated, PasswordProfileDeleted, PasswordProfileUpdated, NotificationCreated, NotificationDeleted, NotificationUpdated, CredentialGroupCreated, CredentialGroupDeleted, CredentialGroupUpdated, CredentialGroupMoved, PrivateCredentialGroupCreated, OfflineSync, PasswordFetched, CredentialCreated, CredentialDeleted, CredentialDuplicated, CredentialUpdated, CredentialMoved, PasswordFetchFailed, ConfigRuleCreated, ConfigRuleUpdated, ConfigRuleDeleted, CommentTriggerCreated, CommentTriggerDeleted, CommentTriggerNameChanged, CommentTriggerUpdated, ClientConfigCreated, ClientConfigUpdated, ClientConfigDeleted, BackupConfigured, BackupOccurred, BackupTriggered, RestorationOccurred, QuestionCreated, QuestionDeleted, QuestionUpdated, AnswerSet, AnswersReset, ChallengePolicyCreated, ChallengePolicyDeleted, ChallengePolicyUpdated, ChallengePolicyAssignedToUserPolicy, SelfServePasswordReset, EnrollmentSet, EmailTemplateUpdated, EmailTemplateReset, PolicyCreated, PolicyUpdated });
            }
        }

        /// <summary>
        /// Each getter builds a new SimpleAuditEventType on every read. Its arguments are the
        /// identifier, display name, description, ItemType flags, categories, a message lambda and
        /// a help text of "Field: meaning" lines joined by \n. Here the lambda gives, for example,
        /// "created question &lt;Pet name&gt;".
        /// </summary>
        public static IAuditEventType QuestionCreated {
            get {
                return new SimpleAuditEventType<IAuditEvent>(QuestionCreatedIdentifier, "Question Created", "When a question is created", ItemType.Question, new string[] { PolicyCategory }, args => string.Format("created question <{0}>", args.Question), "Question: the title of the question");
            }
        }

        /// <summary>
        /// Same shape with the deleted verb. The message reads only args.Question, so a deleted
        /// question still renders from the name stored on the event.
        /// </summary>
        public static IAuditEventType QuestionDeleted {
            get {
                return new SimpleAuditEventType<IAuditEvent>(QuestionDeletedIdentifier, "Question Deleted", "When a question is deleted", ItemType.Question, new string[] { PolicyCategory }, args => string.Format("deleted question <{0}>", args.Question), "Question: the title of the question");
            }
        }

        /// <summary>
        /// The summary from GetQuestionChanges is appended with no separator after the closing
        /// bracket, so any spacing must come from that helper. The help text lists the payload
        /// fields it may describe.
        /// </summary>
        public static IAuditEventType QuestionUpdated {
            get {
                return new SimpleAuditEventType<IAuditEvent>(QuestionUpdatedIdentifier, "Question Updated", "When a question is updated", ItemType.Question, new string[] { PolicyCategory }, args => string.Format("updated question <{0}>{1}", args.Question, args.Data.GetQuestionChanges()), "Question: the title of the question\nNew Title: the new title of the question\nOld Type: the old type of the question\nNew Type: the new type of the question\nNew Data: (boolean) whether the data of the question has changed [default: false]");
            }
        }

        /// <summary>
        /// The flags combine User and Question with |, so both names can appear in the item data.
        /// Example text: "set answer for question &lt;Pet name&gt; for user &lt;u1&gt;".
        /// </summary>
        public static IAuditEventType AnswerSet {
            get {
                return new SimpleAuditEventType<IAuditEvent>(AnswerSetIdentifier, "Answer Set", "When an answer is set", ItemType.User | ItemType.Question, new string[] { PolicyCategory }, args => string.Format("set answer for question <{0}> for user <{1}>", args.Question, args.User), "Question: the title of the question\nUser: the username of the user");
            }
        }

        /// <summary>
        /// Carries only the User item. Example: "reset the answers for user &lt;u1&gt;", preceded
        /// in GetDisplayMessage by the acting session user.
        /// </summary>
        public static IAuditEventType AnswersReset {
            get {
                return new SimpleAuditEventType<IAuditEvent>(AnswersResetIdentifier, "Answers Reset", "When the answers are reset for a user", ItemType.User, new string[] { PolicyCategory }, args => string.Format("reset the answers for user <{0}>", args.User), "User: the username of the user");
            }
        }

        /// <summary>
        /// Carries a single ChallengePolicy flag. The message reads args.ChallengePolicy, which is
        /// filled from ChallengePolicyName.
        /// </summary>
        public static IAuditEventType ChallengePolicyCreated {
            get {
                return new SimpleAuditEventType<IAuditEvent>(ChallengePolicyCreatedIdentifier, "Challenge Policy Created", "When a challenge policy is created", ItemType.ChallengePolicy, new string[] { PolicyCategory }, args => string.Format("created challenge policy <{0}>", args.ChallengePolicy), "Challenge Policy: the title of the challenge policy");
            }
        }

        /// <summary>
        /// Deletion counterpart with the same item, category and help text.
        /// </summary>
        public static IAuditEventType ChallengePolicyDeleted {
            get {
                return new SimpleAuditEventType<IAuditEvent>(ChallengePolicyDeletedIdentifier, "Challenge Policy Deleted", "When a challenge policy is deleted", ItemType.ChallengePolicy, new string[] { PolicyCategory }, args => string.Format("deleted challenge policy <{0}>", args.ChallengePolicy), "Challenge Policy: the title of the challenge policy");
            }
        }

        /// <summary>
        /// Appends GetChallengePolicyChanges directly after the bracket. The help text lists the
        /// old and new thresholds and the question-list changes the payload may carry.
        /// </summary>
        public static IAuditEventType ChallengePolicyUpdated {
            get {
                return new SimpleAuditEventType<IAuditEvent>(ChallengePolicyUpdatedIdentifier, "Challenge Policy Updated", "When a challenge policy is updated", ItemType.ChallengePolicy, new string[] { PolicyCategory }, args => string.Format("updated challenge policy <{0}>{1}", args.ChallengePolicy, args.Data.GetChallengePolicyChanges()), "Challenge Policy: the title of the challenge policy\nNew Title: the new title of the challenge policy\nOld Min Reset: the old number of correct answers required to reset\nNew Min Reset: the new number of correct answers required to reset\nOld Min Enroll: the old number of answers required to enroll\nNew Min Enroll: the new number of answers required to enroll\nOld Max Attempts: the old number of maximum attempts\nNew Max Attempts: the new number of maximum attempts\nAdded Questions: the titles of the added questions, separated by semicolons\nRemoved Questions: the titles of the removed questions, separated by semicolons\nChanged Questions: (boolean) whether there were any changes to the questions list [default: false]");
            }
        }

        /// <summary>
        /// The text names the challenge policy first and the user policy second, for example
        /// "assigned challenge policy &lt;P1&gt; to user policy &lt;U1&gt;".
        /// </summary>
        public static IAuditEventType ChallengePolicyAssignedToUserPolicy {
            get {
                return new SimpleAuditEventType<IAuditEvent>(ChallengePolicyAssignedToUserPolicyIdentifier, "Challenge Policy Assigned to User Policy", "When a challenge policy is assigned to user policy", ItemType.UserPolicy | ItemType.ChallengePolicy, new string[] { PolicyCategory }, args => string.Format("assigned challenge policy <{0}> to user policy <{1}>", args.ChallengePolicy, args.UserPolicy), "Challenge Policy: the title of the challenge policy\nUser Policy: the title of the user policy");
            }
        }

        /// <summary>
        /// The interpolated string has no holes, so every such event renders the same text after
        /// "User &lt;name&gt; ". The User and ChallengePolicy flags still expose those names
        /// through GetItemData.
        /// </summary>
        public static IAuditEventType SelfServePasswordReset {
            get {
                return new SimpleAuditEventType<IAuditEvent>(SelfServePasswordResetIdentifier, "Self Serve Password Reset", "User reset password through self-serve service.", ItemType.User | ItemType.ChallengePolicy, new string[] { PolicyCategory }, args => $"reset their password through the self-serve service.", "User: the name of the user");
            }
        }

        /// <summary>
        /// Interpolation formats args.Enrolled as True or False. A null Enrolled column arrives as
        /// false, giving for example "updated User &lt;u1&gt;'s enrollment status to
        /// &lt;False&gt;".
        /// </summary>
        public static IAuditEventType EnrollmentSet {
            get {
                return new SimpleAuditEventType<IAuditEvent>(EnrollmentSetIdentifier, "Enrollment Set", "User's enrollment status has been set.", ItemType.User | ItemType.ChallengePolicy, new string[] { PolicyCategory }, args => $"updated User <{args.User}>'s enrollment status to <{args.Enrolled}>", "User: the name of the user\nEnrolled: the status of the user's enrollment");
            }
        }

        /// <summary>
        /// Passes null item flags and belongs to ImmutableEventTypes. The word before "logging
        /// setting" comes from Data.GetBool("newEnabled"), and the setting name comes from the
        /// "event" payload key.
        /// </summary>
        public static IAuditEventType LoggingSettingsChanged {
            get {
                return new SimpleAuditEventType<IAuditEvent>(LoggingSettingsChangedIdentifier, "Logging Settings Changed", "When an administrator enables or disables a logging setting", null, new string[] { UserCategory }, args => string.Format("{0} logging setting <{1}>", args.Data.GetBool("newEnabled"), args.Data.Get("event")), "Event: the name of the logging event\nNew Enabled: (boolean) whether or not the logging event is enabled");
            }
        }

        /// <summary>
        /// Reads three payload keys: setting, oldValue and newValue. With those set to Timeout, 10
        /// and 20, the text is "changed global setting &lt;Timeout&gt; from &lt;10&gt; to
        /// &lt;20&gt;".
        /// </summary>
        public static IAuditEventType GlobalSettingsChanged {
            get {
                return new SimpleAuditEventType<IAuditEvent>(GlobalSettingsChangedIdentifier, "Global Settings Changed", "When an administrator changes a global setting", null, new string[] { UserCategory }, args => string.Format("changed global setting <{0}> from <{1}> to <{2}>", args.Data.Get("setting"), args.Data.Get("oldValue"), args.Data.Get("newValue")), "Setting: the name of the setting\nOld Value: the old value of the setting\nNew Value: the new value of the setting");
            }
        }

        /// <summary>
        /// The text is "changed SMTP configuration " followed directly by whatever GetSmtpUpdates
        /// returns. The single space in the format is the only separator.
        /// </summary>
        public static IAuditEventType SmtpConfigChanged {
            get {
                return new SimpleAuditEventType<IAuditEvent>(SmtpConfigChangedIdentifier, "SMTP Configuration Changed", "When an administrator updates the SMTP settings from the settings menu", null, new string[] { UserCategory }, args => string.Format("changed SMTP configuration {0}", args.Data.GetSmtpUpdates()), "SMTP Config: the SMTP username");
            }
        }

        /// <summary>
        /// The whole line reads "User &lt;admin&gt; Syslogging setting updated " followed by the
        /// GetSysLogConfigChanges summary.
        /// </summary>
        public static IAuditEventType SysLogSettingsChanged {
            get {
                return new SimpleAuditEventType<IAuditEvent>(SysLogSettingsChangedIdentifier, "Syslog Settings Changed", "When an administrator Changes Syslog Configuration", null, new string[] { UserCategory }, args => string.Format("Syslogging setting updated {0}", args.Data.GetSysLogConfigChanges()), "Old Host: the old host of the syslog\nOld Post: the old post of the syslog\nOld Facility: the old facility of the syslog\nNew Host: the new host of the syslog\nNew Post: the new post of the syslog\nNew Facility: the new facility of the syslog");
            }
        }

        /// <summary>
        /// As in LoggingSettingsChanged, the leading word comes from GetBool("newEnabled") and is
        /// followed by " Syslogging".
        /// </summary>
        public static IAuditEventType SysLogEnabled {
            get {
                return new SimpleAuditEventType<IAuditEvent>(SysLogEnabledIdentifier, "Syslog Toggle", "When an administrator enables or disables Syslog", null, new string[] { UserCategory }, args => string.Format("{0} Syslogging", args.Data.GetBool("newEnabled")), "New Enabled: (boolean) whether or not Syslog is enabled");
            }
        }

        /// <summary>
        /// The second placeholder reads the payload key fullName rather than a stored column, for
        /// example "created user &lt;u1&gt; for &lt;Full Name&gt;".
        /// </summary>
        public static IAuditEventType UserCreated {
            get {
                return new SimpleAuditEventType<IAuditEvent>(UserCreatedIdentifier, "User Created", "When a user is created", ItemType.User, new string[] { UserCategory }, args => string.Format("created user <{0}> for <{1}>", args.User, args.Data.Get("fullName")), "User: the username of the user\nAuto Import: (boolean) whether or not the user was auto-imported\nFull Name: the full name of the user");
            }
        }

        /// <summary>
        /// Names only the username stored in UserName.
        /// </summary>
        public static IAuditEventType UserDeleted {
            get {
                return new SimpleAuditEventType<IAuditEvent>(UserDeletedIdentifier, "User Deleted", "When a user is deleted", ItemType.User, new string[] { UserCategory }, args => string.Format("deleted user <{0}>", args.User), "User: the username of the user");
            }
        }

        /// <summary>
        /// The change details from GetUserUpdates follow the bracket directly. The help text names
        /// the old and new fields the payload may hold.
        /// </summary>
        public static IAuditEventType UserUpdated {
            get {
                return new SimpleAuditEventType<IAuditEvent>(UserUpdatedIdentifier, "User Updated", "When a user's fields are updated", ItemType.User, new string[] { UserCategory }, args => string.Format("updated user <{0}>{1}", args.User, args.Data.GetUserUpdates()), "User: the username of the user\nOld Full Name: the old full name of the user\nOld Email: the old email of the user\nOld Phone: the old phone number of the user\nNew Full Name: the new full name of the user\nNew Email: the new email of the user\nNew Phone: the new phone number of the user\nNew Password: (boolean) whether the password was changed [default: false]\nNew Enabled: (boolean) the new enabled status of the user\nNew Lockout Enabled: (boolean) the new locked-out status of the user\nNew Force Change Enabled: (boolean) the new force-password-change status of the user");
            }
        }

        /// <summary>
        /// The role comes before the user in the text: "added role &lt;Ops&gt; to user &lt;u1&gt;".
        /// Both flags are set, so both names can appear in the item data.
        /// </summary>
        public static IAuditEventType UserAddRole {
            get {
                return new SimpleAuditEventType<IAuditEvent>(UserAddRoleIdentifier, "User Gained Role", "When a role is added to a user", ItemType.Role | ItemType.User, new string[] { UserCategory }, args => string.Format("added role <{0}> to user <{1}>", args.Role, args.User), "User: the username of the user\nRole: the name of the role added to the user");
            }
        }

        /// <summary>
        /// Mirrors UserAddRole with "removed ... from" wording and the same two flags.
        /// </summary>
        public static IAuditEventType UserRemoveRole {
            get {
                return new SimpleAuditEventType<IAuditEvent>(UserRemoveRoleIdentifier, "User Lost Role", "When a role is removed from a user", ItemType.Role | ItemType.User, new string[] { UserCategory }, args => string.Format("removed role <{0}> from user <{1}>", args.Role, args.User), "User: the username of the user\nRole: the name of the role removed from the user");
            }
        }

        /// <summary>
        /// Marked NotUsed, with null item flags, a null message lambda and empty help. The same
        /// shape repeats for every NotUsed type below. It still stays listed in
        /// AvailableEventTypes.
        /// </summary>
        public static IAuditEventType UserNameChanged {
            get {
                return new SimpleAuditEventType<IAuditEvent>(UserNameChangedIdentifier, "User Full Name Changed", "When the full name of a user is changed", null, new string[] { UserCategory }, null, "").NotUsed();
            }
        }

        /// <summary>
        /// Another NotUsed user type with the same null flags and message.
        /// </summary>
        public static IAuditEventType UserEmailChanged {
            get {
                return new SimpleAuditEventType<IAuditEvent>(UserEmailChangedIdentifier, "User Email Changed", "When the email of a user is changed", null, new string[] { UserCategory }, null, "").NotUsed();
            }
        }

        public static IAuditEventType UserPasswordChanged {
            get {
                return new SimpleAuditEventType<IAuditEvent>(UserPasswordChangedIdentifier, "User Password Changed", "When a user's password is changed", null, new string[] { UserCategory }, null, "").NotUsed();
            }
        }

        /// <summary>
        /// NotUsed. It shares the UserCategory label with the active user types.
        /// </summary>
        public static IAuditEventType UserChangeEnabled {
            get {
                return new SimpleAuditEventType<IAuditEvent>(UserChangeEnabledIdentifier, "User Enabled Status Changed", "When a user is enabled or disabled", null, new string[] { UserCategory }, null, "").NotUsed();
            }
        }

        public static IAuditEventType UserForcePasswordChange {
            get {
                return new SimpleAuditEventType<IAuditEvent>(UserForcePasswordChangeIdentifier, "User Force Password Change Status Changed", "When the user setting for 'Forced to Change Password' is changed", null, new string[] { UserCategory }, null, "").NotUsed();
            }
        }

        public static IAuditEventType UserLockedOutChange {
            get {
                return new SimpleAuditEventType<IAuditEvent>(UserLockedoutChangeIdentifier, "User Locked Out Status Changed", "When the lock-out for a user is set or cleared", null, new string[] { UserCategory }, null, "").NotUsed();
            }
        }

        /// <summary>
        /// NotUsed. Its description covers copying roles and password access between users.
        /// </summary>
        public static IAuditEventType UserCopied {
            get {
                return new SimpleAuditEventType<IAuditEvent>(UserCopiedIdentifier, "User Access Copied", "When a user's roles and/or password access are copied from another user", null, new string[] { UserCategory }, null, "").NotUsed();
            }
        }

        /// <summary>
        /// Carries a single Role flag, mapped to RoleName. Example: "created role &lt;Ops&gt;".
        /// </summary>
        public static IAuditEventType RoleCreated {
            get {
                return new SimpleAuditEventType<IAuditEvent>(RoleCreatedIdentifier, "Role Created", "When a role is created", ItemType.Role, new string[] { RoleCategory }, args => string.Format("created role <{0}>", args.Role), "Role: the name of the role");
            }
        }

        /// <summary>
        /// Deletion counterpart. It reads only the stored RoleName.
        /// </summary>
        public static IAuditEventType RoleDeleted {
            get {
                return new SimpleAuditEventType<IAuditEvent>(RoleDeletedIdentifier, "Role Deleted", "When a role is deleted", ItemType.Role, new string[] { RoleCategory }, args => string.Format("deleted role <{0}>", args.Role), "Role: the name of the role");
            }
        }

        /// <summary>
        /// The old name comes from RoleName and the new one from the payload key newName: "renamed
        /// role &lt;Ops&gt; to &lt;Operations&gt;".
        /// </summary>
        public static IAuditEventType RoleNameChanged {
            get {
                return new SimpleAuditEventType<IAuditEvent>(RoleNameChangedIdentifier, "Role Renamed", "When a role is renamed", ItemType.Role, new string[] { RoleCategory }, args => string.Format("renamed role <{0}> to <{1}>", args.Role, args.Data.Get("newName")), "Role: the name of the role\nNew Name: the new name of the role");
            }
        }

        /// <summary>
        /// The sub-role appears first: "added sub-role &lt;Readers&gt; to role &lt;Ops&gt;".
        /// SubRole maps to SubRoleName in GetValue.
        /// </summary>
        public static IAuditEventType RoleAddSubRole {
            get {
                return new SimpleAuditEventType<IAuditEvent>(RoleAddSubRoleIdentifier, "Role Gained Sub-Role", "When a sub-role is added to a role", ItemType.Role | ItemType.SubRole, new string[] { RoleCategory }, args => string.Format("added sub-role <{0}> to role <{1}>", args.SubRole, args.Role), "Role: the name of the role\nSub-Role: the name of the sub-role added to the role");
            }
        }

        /// <summary>
        /// Mirrors RoleAddSubRole with "removed ... from" wording.
        /// </summary>
        public static IAuditEventType RoleRemoveSubRole {
            get {
                return new SimpleAuditEventType<IAuditEvent>(RoleRemoveSubRoleIdentifier, "Role Lost Sub-Role", "When a sub-role is removed from a role", ItemType.Role | ItemType.SubRole, new string[] { RoleCategory }, args => string.Format("removed sub-role <{0}> from role <{1}>", args.SubRole, args.Role), "Role: the name of the role\nSub-Role: the name of the sub-role removed from the role");
            }
        }

        /// <summary>
        /// The path passes through AuditData.FixCredObject before formatting, and the grantee
        /// through GetUserOrRole with false as its third argument; the config-rule types pass true
        /// instead. The access level's name comes from CredObjActionName.
        /// </summary>
        public static IAuditEventType AccessRowAdded {
            get {
                return new SimpleAuditEventType<IAuditEvent>(AccessRowAddedIdentifier, "Access Added", "When an access level for an entry or folder is explicitly added", ItemType.CredObj | ItemType.CredObjAction | ItemType.Role | ItemType.User, new string[] { AccessCategory }, args => string.Format("granted access <{0}> on {1} for {2}", args.CredObjAction, AuditData.FixCredObject(args.CredentialObject), AuditData.GetUserOrRole(args.User, args.Role, false)), "Entry Or Folder: the full path of the associated entry or folder\nUser: the name of the user to whom the access level is granted, if applicable\nRole: the name of the user to which the access level is granted, if applicable\nAccess Level: the name of the access level granted");
            }
        }

        /// <summary>
        /// Same arguments and helpers as AccessRowAdded, with "deleted access" wording.
        /// </summary>
        public static IAuditEventType AccessRowDeleted {
            get {
                return new SimpleAuditEventType<IAuditEvent>(AccessRowDeletedIdentifier, "Access Deleted", "When an access level for an entry or folder is explicitly deleted", ItemType.CredObj | ItemType.CredObjAction | ItemType.Role | ItemType.User, new string[] { AccessCategory }, args => string.Format("deleted access <{0}> on {1} for {2}", args.CredObjAction, AuditData.FixCredObject(args.CredentialObject), AuditData.GetUserOrRole(args.User, args.Role, false)), "Entry Or Folder: the full path of the associated entry or folder\nUser: the name of the user to whom the access level is granted, if applicable\nRole: the name of the user to which the access level is granted, if applicable\nAccess Level: the name of the access level removed");
            }
        }

        /// <summary>
        /// Same arguments as AccessRowDeleted. The text adds "expired" to distinguish removals
        /// caused by a time limit.
        /// </summary>
        public static IAuditEventType ExpiredAccessRowDeleted {
            get {
                return new SimpleAuditEventType<IAuditEvent>(ExpiredAccessRowDeletedIdentifier, "Expired Access Deleted", "When an access level for an entry or folder is deleted because the time limit expired", ItemType.CredObj | ItemType.CredObjAction | ItemType.Role | ItemType.User, new string[] { AccessCategory }, args => string.Format("deleted expired access <{0}> on {1} for {2}", args.CredObjAction, AuditData.FixCredObject(args.CredentialObject), AuditData.GetUserOrRole(args.User, args.Role, false)), "Entry Or Folder: the full path of the associated entry or folder\nUser: the name of the user to whom the access level is granted, if applicable\nRole: the name of the user to which the access level is granted, if applicable\nAccess Level: the name of the access level removed");
            }
        }

        /// <summary>
        /// Uses args.CredentialObject as stored, without FixCredObject, inside angle brackets.
        /// </summary>
        public static IAuditEventType InheritanceBlockSet {
            get {
                return new SimpleAuditEventType<IAuditEvent>(InheritanceBlockSetIdentifier, "Access Inheritance Blocked", "When access inheritance is blocked on an entry or folder", ItemType.CredObj, new string[] { AccessCategory }, args => string.Format("blocked access inheritance at <{0}>", args.CredentialObject), "Entry Or Folder: the full path of the entry or folder on which access inheritance has been blocked");
            }
        }

        /// <summary>
        /// Unblock counterpart with the same single CredObj flag.
        /// </summary>
        public static IAuditEventType InheritanceUnblockSet {
            get {
                return new SimpleAuditEventType<IAuditEvent>(InheritanceUnblockSetIdentifier, "Access Inheritance Unblocked", "When access inheritance is unblocked on an entry or folder", ItemType.CredObj, new string[] { AccessCategory }, args => string.Format("unblocked access inheritance at <{0}>", args.CredentialObject), "Entry Or Folder: the full path of the entry or folder on which access inheritance has been unblocked");
            }
        }

        /// <summary>
        /// NotUsed, under AccessCategory.
        /// </summary>
        public static IAuditEventType AccessRowChanged {
            get {
                return new SimpleAuditEventType<IAuditEvent>(AccessRowChangedIdentifier, "Access Row Changed", "When an access level for an entry or folder is modified", null, new string[] { AccessCategory }, null, "").NotUsed();
            }
        }

        /// <summary>
        /// NotUsed, under AccessCategory.
        /// </summary>
        public static IAuditEventType AccessSetUpdated {
            get {
                return new SimpleAuditEventType<IAuditEvent>(AccessSetUpdatedIdentifier, "Access Set Updated", "When a user or role access set is changed", null, new string[] { AccessCategory }, null, "").NotUsed();
            }
        }

        /// <summary>
        /// Access levels store their name in CredObjActionName, so the only flag is CredObjAction.
        /// Its category text equals AccessCategory's.
        /// </summary>
        public static IAuditEventType PermissionSetCreated {
            get {
                return new SimpleAuditEventType<IAuditEvent>(PermissionSetCreatedIdentifier, "Access Level Created", "When an access level is added", ItemType.CredObjAction, new string[] { PermissionSetCategory }, args => string.Format("created access level <{0}>", args.CredObjAction), "Access Level: the name of the access level");
            }
        }

        /// <summary>
        /// Deletion counterpart, reading the same CredObjActionName.
        /// </summary>
        public static IAuditEventType PermissionSetDeleted {
            get {
                return new SimpleAuditEventType<IAuditEvent>(PermissionSetDeletedIdentifier, "Access Level Deleted", "When an access level is deleted", ItemType.CredObjAction, new string[] { PermissionSetCategory }, args => string.Format("deleted access level <{0}>", args.CredObjAction), "Access Level: the name of the access level");
            }
        }

        /// <summary>
        /// The new name comes from the payload key newName: "renamed access level &lt;Read&gt; to
        /// &lt;Read Only&gt;".
        /// </summary>
        public static IAuditEventType PermissionSetNameChanged {
            get {
                return new SimpleAuditEventType<IAuditEvent>(PermissionSetNameChangedIdentifier, "Access Level Renamed", "When an access level is renamed", ItemType.CredObjAction, new string[] { PermissionSetCategory }, args => string.Format("renamed access level <{0}> to <{1}>", args.CredObjAction, args.Data.Get("newName")), "Access Level: the name of the access level\nNew Name: the new name of the access level");
            }
        }

        /// <summary>
        /// The GetPermissionSetUpdates summary is wrapped in parentheses after a space: "updated
        /// access level &lt;Read&gt; (...)". The help text's "... etc" stands for one boolean per
        /// permission.
        /// </summary>
        public static IAuditEventType PermissionSetUpdated {
            get {
                return new SimpleAuditEventType<IAuditEvent>(PermissionSetUpdatedIdentifier, "Access Level Updated", "When access level attributes are changed", ItemType.CredObjAction, new string[] { PermissionSetCategory }, args => string.Format("updated access level <{0}> ({1})", args.CredObjAction, args.Data.GetPermissionSetUpdates()), "Access Level: the name of the access level\nAdd Entries: (boolean) whether or not the Add Entries permission is enabled\nGrant Add Entries: (boolean) whether or not the Grant Add Entries permission is enabled\n... etc for each permission");
            }
        }

        /// <summary>
        /// Constant text with no item flags. Together with the prefix, the line is "User
        /// &lt;admin&gt; logged on".
        /// </summary>
        public static IAuditEventType SessionLogOn {
            get {
                return new SimpleAuditEventType<IAuditEvent>(SessionLogOnIdentifier, "Session Log On", "When a user logs into the client or website", null, new string[] { SessionCategory }, args => "logged on", "(No additional data)");
            }
        }

        /// <summary>
        /// Constant "logged off". It has no payload, and its help text says so.
        /// </summary>
        public static IAuditEventType SessionLogOff {
            get {
                return new SimpleAuditEventType<IAuditEvent>(SessionLogOffIdentifier, "Session Log Off", "When a user logs out of the website", null, new string[] { SessionCategory }, args => "logged off", "(No additional data)");
            }
        }

        /// <summary>
        /// The method name comes from GetAuthentication on the authenticationType key. The help
        /// text gives ApplicationBasicOAuth as the default.
        /// </summary>
        public static IAuditEventType IdentityVerified {
            get {
                return new SimpleAuditEventType<IAuditEvent>(SessionIdentityVerifiedIdentifier, "Identity Verified", "When a user's identity is verified (such as via OAuth)", null, new string[] { SessionCategory }, args => string.Format("verified via {0}", args.Data.GetAuthentication("authenticationType")), "Authentication Type: the type of authentication used to verify the user's identity [default: ApplicationBasicOAuth]");
            }
        }

        /// <summary>
        /// NotUsed. Denied outcomes of any type are rendered through Status and the [Access Denied]
        /// prefix in GetDisplayMessage, independent of this type.
        /// </summary>
        public static IAuditEventType AccessDenied {
            get {
                return new SimpleAuditEventType<IAuditEvent>(AccessDeniedIdentifier, "Access Denied", "When a user attempts an action for which they do not have permission", null, new string[] { SessionCategory }, null, "").NotUsed();
            }
        }

        /// <summary>
        /// GetValue has no SessionRecord case, so any item entry for that flag gets an empty value.
        /// Example text: "played back a session of &lt;u1&gt; accessing the resource in
        /// &lt;Shared/Web&gt;".
        /// </summary>
        public static IAuditEventType SessionRecordPlayback {
            get {
                return new SimpleAuditEventType<IAuditEvent>(SessionRecordPlaybackIdentifier, "Session Record Playback", "When a recorded SSO session is played back by a user", ItemType.SessionRecord, new string[] { SessionRecordCategory }, args => string.Format("played back a session of <{0}> accessing the resource in <{1}>", args.User, args.CredentialObject), "User: The username of whoever accessed the resource in the recorded session\nEntry: the full path of the entry used in the recorded session \n");
            }
        }

        /// <summary>
        /// PseudoCred is combined with CredObj, but GetValue maps only CredObj to a stored name.
        /// The url comes from the payload key url.
        /// </summary>
        public static IAuditEventType SsoHttpReplacement {
            get {
                return new SimpleAuditEventType<IAuditEvent>(SsoHttpReplacementIdentifier, "SSO Server Replacement", "When an entry is replaced through SSO server", ItemType.CredObj | ItemType.PseudoCred, new string[] { ProxyCredentialCategory }, args => string.Format("replaced entry <{0}> on url <{1}>", args.CredentialObject, args.Data.Get("url")), "Entry: the full path of the entry being replaced\nUrl: the url on which the entry was replaced");
            }
        }

        /// <summary>
        /// Same flags as SsoHttpReplacement. Only the entry path from CredentialObjectName is
        /// shown.
        /// </summary>
        public static IAuditEventType SsoCredentialFetched {
            get {
                return new SimpleAuditEventType<IAuditEvent>(SsoCredentialFetchedIdentifier, "SSO Server Credential Fetched", "When an entry is fetched for use in SSO server", ItemType.CredObj | ItemType.PseudoCred, new string[] { ProxyCredentialCategory }, args => string.Format("fetched entry <{0}>", args.CredentialObject), "Entry: the full path of the entry being replaced");
            }
        }

        /// <summary>
        /// This and the following proxy-setting types, through
        /// UpdateCredentialProxySettingsGroupPassword, are all NotUsed under
        /// ProxyCredentialCategory.
        /// </summary>
        public static IAuditEventType CredentialProxySettingsUpdated {
            get {
                return new SimpleAuditEventType<IAuditEvent>(CredentialProxySettingsUpdatedIdentifier, "Entry Proxy Settings Updated", "When a user updates the proxy settings for an entry", null, new string[] { ProxyCredentialCategory }, null, "").NotUsed();
            }
        }

        public static IAuditEventType FolderProxySettingsUpdated {
            get {
                return new SimpleAuditEventType<IAuditEvent>(FolderProxySettingsUpdatedIdentifier, "Folder Proxy Settings Updated", "When a user updates the proxy settings for a folder", null, new string[] { ProxyCredentialCategory }, null, "").NotUsed();
            }
        }

        public static IAuditEventType UpdateCredentialProxySettingsUserName {
            get {
                return new SimpleAuditEventType<IAuditEvent>(UpdateCredentialProxySettingsUserNameIdentifier, "Entry Placeholder Username Updated", "When a user updates the placeholder username for an entry", null, new string[] { ProxyCredentialCategory }, null, "").NotUsed();
            }
        }

        public static IAuditEventType UpdateCredentialProxyPostUrls {
            get {
                return new SimpleAuditEventType<IAuditEvent>(UpdateCredentialProxyPostUrlsIdentifier, "Entry Post Urls Updated", "When a user updates the post urls for an entry", null, new string[] { ProxyCredentialCategory }, null, "").NotUsed();
            }
        }

        public static IAuditEventType UpdateCredentialProxySettingsRedirectUrls {
            get {
                return new SimpleAuditEventType<IAuditEvent>(UpdateCredentialProxySettingsRedirectIdentifier, "Entry Redirect Urls Updated", "When a user updates the redirect urls for an entry", null, new string[] { ProxyCredentialCategory }, null, "").NotUsed();
            }
        }

        public static IAuditEventType UpdateCredentialProxySettingsPassword {
            get {
                return new SimpleAuditEventType<IAuditEvent>(UpdateCredentialProxySettingsPasswordIdentifier, "Entry Placeholder Password Updated", "When a user updates the placeholder password for an entry", null, new string[] { ProxyCredentialCategory }, null, "").NotUsed();
            }
        }

        public static IAuditEventType UpdateCredentialProxySettingsGroupUserName {
            get {
                return new SimpleAuditEventType<IAuditEvent>(UpdateCredentialProxySettingsGroupUserNameIdentifier, "Folder Placeholder Username Updated", "When a user updates the placeholder username for a folder", null, new string[] { ProxyCredentialCategory }, null, "").NotUsed();
            }
        }

        public static IAuditEventType UpdateCredentialProxySettingsGroupPassword {
            get {
                return new SimpleAuditEventType<IAuditEvent>(UpdateCredentialProxySettingsGroupPasswordIdentifier, "Folder Placeholder Password Updated", "When a user updates the placeholder password for a folder", null, new string[] { ProxyCredentialCategory }, null, "").NotUsed();
            }
        }

        /// <summary>
        /// The text depends on Success(args.Status). Success or a missing status gives "added
        /// comment requirement &lt;Trigger&gt; to &lt;Shared/Web&gt;"; any other status drops the
        /// trigger name, for example "added comment requirement to &lt;Shared/Web&gt;".
        /// </summary>
        public static IAuditEventType RequireCommentCreated {
            get {
                return new SimpleAuditEventType<IAuditEvent>(RequireCommentCreatedIdentifier, "Comment Requirement Created", "When a user creates a new comment requirement", ItemType.CredObj | ItemType.CredObjAction | ItemType.PseudoCommentTrigger, new string[] { RequireCommentCategory }, args => Success(args.Status) ? string.Format("added comment requirement <{0}> to <{1}>", args.CredObjAction, args.CredentialObject) : string.Format("added comment requirement to <{0}>", args.CredentialObject), "Entry Or Folder: the full path of the associated entry or folder\nComment Trigger: the name of the comment trigger, if successful");
            }
        }

        /// <summary>
        /// No status branch, so the text always names the trigger from CredObjAction and the target
        /// from CredentialObject.
        /// </summary>
        public static IAuditEventType RequireCommentDeleted {
            get {
                return new SimpleAuditEventType<IAuditEvent>(RequireCommentDeletedIdentifier, "Comment Requirement Deleted", "When a user deletes a comment requirement", ItemType.CredObj | ItemType.CredObjAction | ItemType.PseudoCommentTrigger, new string[] { RequireCommentCategory }, args => string.Format("removed comment requirement <{0}> from <{1}>", args.CredObjAction, args.CredentialObject), "Entry Or Folder: the full path of the associated entry or folder\nComment Trigger: the name of the comment trigger");
            }
        }

        /// <summary>
        /// NotUsed, under RequireCommentCategory.
        /// </summary>
        public static IAuditEventType RequireCommentUpdated {
            get {
                return new SimpleAuditEventType<IAuditEvent>(RequireCommentUpdatedIdentifier, "Comment Requirement Updated", "When a user updates a comment requirement", null, new string[] { RequireCommentCategory }, null, "").NotUsed();
            }
        }

        /// <summary>
        /// Credential host types are filed under PasswordAutoChangeCategory. CredHost maps to
        /// CredentialHostName.
        /// </summary>
        public static IAuditEventType CredentialHostCreated {
            get {
                return new SimpleAuditEventType<IAuditEvent>(CredentialHostCreatedIdentifier, "Credential Host Created", "When a credential host is created through the client", ItemType.CredHost, new string[] { PasswordAutoChangeCategory }, args => string.Format("created credential host <{0}>", args.CredentialHost), "Credential Host: the name of the credential host");
            }
        }

        /// <summary>
        /// Deletion counterpart, reading the same stored host name.
        /// </summary>
        public static IAuditEventType CredentialHostDeleted {
            get {
                return new SimpleAuditEventType<IAuditEvent>(CredentialHostDeletedIdentifier, "Credential Host Deleted", "When a credential host is deleted through the client", ItemType.CredHost, new string[] { PasswordAutoChangeCategory }, args => string.Format("deleted credential host <{0}>", args.CredentialHost), "Credential Host: the name of the credential host");
            }
        }

        /// <summary>
        /// NotUsed, sharing PasswordAutoChangeCategory.
        /// </summary>
        public static IAuditEventType CredentialHostUpdated {
            get {
                return new SimpleAuditEventType<IAuditEvent>(CredentialHostUpdatedIdentifier, "Credential Host Updated", "When a credential host is updated through the client", null, new string[] { PasswordAutoChangeCategory }, null, "").NotUsed();
            }
        }

        /// <summary>
        /// The host comes first, then the entry or folder: "selected credential host &lt;H1&gt; on
        /// &lt;Shared/Db&gt;".
        /// </summary>
        public static IAuditEventType CredentialHostSelected {
            get {
                return new SimpleAuditEventType<IAuditEvent>(CredentialHostSelectedIdentifier, "Credential Host Selected", "When a credential host is selected through the client", ItemType.CredObj | ItemType.CredHost, new string[] { PasswordAutoChangeCategory }, args => string.Format("selected credential host <{0}> on <{1}>", args.CredentialHost, args.CredentialObject), "Credential Host: the name of the credential host\nEntry Or Folder: the full path of the associated entry or folder");
            }
        }

        /// <summary>
        /// Same two names and order as CredentialHostSelected, with "deselected" wording.
        /// </summary>
        public static IAuditEventType CredentialHostDeselected {
            get {
                return new SimpleAuditEventType<IAuditEvent>(CredentialHostDeselectedIdentifier, "Credential Host Deselected", "When a credential host is deselected through the client", ItemType.CredObj | ItemType.CredHost, new string[] { PasswordAutoChangeCategory }, args => string.Format("deselected credential host <{0}> on <{1}>", args.CredentialHost, args.CredentialObject), "Credential Host: the name of the credential host that was deselected\nEntry Or Folder: the full path of the associated entry or folder");
            }
        }

        /// <summary>
        /// Same host-then-path order: "processor executed &lt;H1&gt; on &lt;Shared/Db&gt;".
        /// </summary>
        public static IAuditEventType PasswordAutoChangeProcessorExecuted {
            get {
                return new SimpleAuditEventType<IAuditEvent>(PasswordAutoChangeProcessorExecutedIdentifier, "PasswordAutoChange Processor Executed", "When a scheduled processor related to a credential host is executed", ItemType.CredObj | ItemType.CredHost, new string[] { PasswordAutoChangeCategory }, args => string.Format("processor executed <{0}> on <{1}>", args.CredentialHost, args.CredentialObject), "Credential Host: the name of the credential host\nEntry Or Folder: the full path of the associated entry or folder");
            }
        }

        /// <summary>
        /// Here the entry comes before the host: "successfully updated &lt;Shared/Db&gt;'s password
        /// with &lt;H1&gt;".
        /// </summary>
        public static IAuditEventType PasswordAutoUpdateSucceeded {
            get {
                return new SimpleAuditEventType<IAuditEvent>(PasswordAutoUpdateSucceededIdentifier, "Password Updated Successfully", "When a scheduled processor update a password successfully", ItemType.CredObj | ItemType.CredHost, new string[] { PasswordAutoChangeCategory }, args => string.Format("successfully updated <{0}>'s password with <{1}>", args.CredentialObject, args.CredentialHost), "Credential Host: the name of the credential host\nEntry Or Folder: the full path of the associated entry or folder");
            }
        }

        /// <summary>
        /// Failure counterpart with the same entry-then-host order.
        /// </summary>
        public static IAuditEventType PasswordAutoUpdateFailed {
            get {
                return new SimpleAuditEventType<IAuditEvent>(PasswordAutoUpdateFailedIdentifier, "Password Update Failed", "When a scheduled processor update a password and it fails", ItemType.CredObj | ItemType.CredHost, new string[] { PasswordAutoChangeCategory }, args => string.Format("failed to update <{0}>'s password with <{1}>", args.CredentialObject, args.CredentialHost), "Credential Host: the name of the credential host\nEntry Or Folder: the full path of the associated entry or folder");
            }
        }

        /// <summary>
        /// The trigger name is read from args.CredObjAction, which is filled from
        /// CredObjActionName. PseudoNotificationTrigger sits beside it, but GetValue maps only the
        /// CredObjAction half.
        /// </summary>
        public static IAuditEventType NotificationTriggerCreated {
            get {
                return new SimpleAuditEventType<IAuditEvent>(NotificationTriggerCreatedIdentifier, "Notification Trigger Created", "When a notification trigger is added through the client", ItemType.CredObjAction | ItemType.PseudoNotificationTrigger, new string[] { NotificationTriggerCategory }, args => string.Format("created notification trigger <{0}>", args.CredObjAction), "Notification Trigger: the name of the notification trigger");
            }
        }

        /// <summary>
        /// Deletion counterpart, reading the same CredObjActionName.
        /// </summary>
        public static IAuditEventType NotificationTriggerDeleted {
            get {
                return new SimpleAuditEventType<IAuditEvent>(NotificationTriggerDeletedIdentifier, "Notification Trigger Deleted", "When a notification trigger is deleted through the client", ItemType.CredObjAction | ItemType.PseudoNotificationTrigger, new string[] { NotificationTriggerCategory }, args => string.Format("deleted notification trigger <{0}>", args.CredObjAction), "Notification Trigger: the name of the notification trigger");
            }
        }

        /// <summary>
        /// Names only the trigger. It carries no change summary.
        /// </summary>
        public static IAuditEventType NotificationTriggerUpdated {
            get {
                return new SimpleAuditEventType<IAuditEvent>(NotificationTriggerUpdatedIdentifier, "Notification Trigger Updated", "When a notification trigger is updated through the client", ItemType.CredObjAction | ItemType.PseudoNotificationTrigger, new string[] { NotificationTriggerCategory }, args => string.Format("updated notification trigger <{0}>", args.CredObjAction), "Notification Trigger: the name of the notification trigger");
            }
        }

        /// <summary>
        /// The new name comes from the payload key newName: "renamed notification trigger
        /// &lt;T1&gt; to &lt;T2&gt;".
        /// </summary>
        public static IAuditEventType NotificationTriggerNameChanged {
            get {
                return new SimpleAuditEventType<IAuditEvent>(NotificationTriggerNameChangedIdentifier, "Notification Trigger Renamed", "When a notification trigger is renamed through the client", ItemType.CredObjAction | ItemType.PseudoNotificationTrigger, new string[] { NotificationTriggerCategory }, args => string.Format("renamed notification trigger <{0}> to <{1}>", args.CredObjAction, args.Data.Get("newName")), "Notification Trigger: the name of the notification trigger\nNew Name: the new name of the notification trigger");
            }
        }

        /// <summary>
        /// The help text is empty even though the message reads args.PasswordProfile.
        /// </summary>
        public static IAuditEventType PasswordProfileCreated {
            get {
                return new SimpleAuditEventType<IAuditEvent>(PasswordProfileCreatedIdentifier, "Password Profile Created", "When a password profile is created through the client", ItemType.PasswordProfile, new string[] { PasswordProfileCategory }, args => string.Format("created password profile <{0}>", args.PasswordProfile), "");
            }
        }

        /// <summary>
        /// Same shape, with an empty help text.
        /// </summary>
        public static IAuditEventType PasswordProfileDeleted {
            get {
                return new SimpleAuditEventType<IAuditEvent>(PasswordProfileDeletedIdentifier, "Password Profile Deleted", "When a password profile is deleted through the client", ItemType.PasswordProfile, new string[] { PasswordProfileCategory }, args => string.Format("deleted password profile <{0}>", args.PasswordProfile), "");
            }
        }

        /// <summary>
        /// Same shape, with no change summary.
        /// </summary>
        public static IAuditEventType PasswordProfileUpdated {
            get {
                return new SimpleAuditEventType<IAuditEvent>(PasswordProfileUpdatedIdentifier, "Password Profile Updated", "When a password profile is updated through the client", ItemType.PasswordProfile, new string[] { PasswordProfileCategory }, args => string.Format("updated password profile <{0}>", args.PasswordProfile), "");
            }
        }

        /// <summary>
        /// The notification name comes before the target path: "added notification &lt;N1&gt; to
        /// &lt;Shared/Db&gt;".
        /// </summary>
        public static IAuditEventType NotificationCreated {
            get {
                return new SimpleAuditEventType<IAuditEvent>(NotificationCreatedIdentifier, "Notification Created", "When a notification is created through the client", ItemType.CredObj | ItemType.Notification, new string[] { NotificationCategory }, args => string.Format("added notification <{0}> to <{1}>", args.Notification, args.CredentialObject), "Notification: the name of the notification\nEntry Or Folder: the full path of the associated entry or folder");
            }
        }

        /// <summary>
        /// Uses "removed ... from" wording with the same two names.
        /// </summary>
        public static IAuditEventType NotificationDeleted {
            get {
                return new SimpleAuditEventType<IAuditEvent>(NotificationDeletedIdentifier, "Notification Deleted", "When a notification is deleted through the client", ItemType.CredObj | ItemType.Notification, new string[] { NotificationCategory }, args => string.Format("removed notification <{0}> from <{1}>", args.Notification, args.CredentialObject), "Notification: the name of the notification\nEntry Or Folder: the full path of the associated entry or folder");
            }
        }

        /// <summary>
        /// NotUsed, under NotificationCategory.
        /// </summary>
        public static IAuditEventType NotificationUpdated {
            get {
                return new SimpleAuditEventType<IAuditEvent>(NotificationUpdatedIdentifier, "Notification Updated", "When a notification is updated through the client", null, new string[] { NotificationCategory }, null, "").NotUsed();
            }
        }

        /// <summary>
        /// A Success or missing status names the new folder from CredentialObjectName; any other
        /// status names only the parent from ParentCredentialObjectName. Both forms append
        /// GetDuplicate("duplicate") directly after the bracket.
        /// </summary>
        public static IAuditEventType CredentialGroupCreated {
            get {
                return new SimpleAuditEventType<IAuditEvent>(CredentialGroupCreatedIdentifier, "Folder Created", "When a user creates a new folder in the client", ItemType.CredObj | ItemType.PseudoCredGroup, new string[] { CredentialGroupCategory }, args => Success(args.Status) ? string.Format("created folder <{0}>{1}", args.CredentialObject, args.Data.GetDuplicate("duplicate")) : string.Format("created a folder in <{0}>{1}", args.ParentCredentialObject, args.Data.GetDuplicate("duplicate")), "Folder: the full path of the folder, if successful\nNew Parent: the full path of the parent of the folder, if unsuccessful\nDuplicate: (boolean) whether or not the credential was created as a duplicate [default: false]");
            }
        }

        /// <summary>
        /// Names the folder by its stored full path.
        /// </summary>
        public static IAuditEventType CredentialGroupDeleted {
            get {
                return new SimpleAuditEventType<IAuditEvent>(CredentialGroupDeletedIdentifier, "Folder Deleted", "When a user deletes a folder and its contents in the client", ItemType.CredObj | ItemType.PseudoCredGroup, new string[] { CredentialGroupCategory }, args => string.Format("deleted folder <{0}>", args.CredentialObject), "Folder: the full path of the folder");
            }
        }

        /// <summary>
        /// The change details are appended only when the status is Success. A failed update shows
        /// just "updated folder &lt;Shared/Ops&gt;".
        /// </summary>
        public static IAuditEventType CredentialGroupUpdated {
            get {
                return new SimpleAuditEventType<IAuditEvent>(CredentialGroupUpdatedIdentifier, "Folder Updated", "When a user updates a folder in the client", ItemType.CredObj | ItemType.PseudoCredGroup, new string[] { CredentialGroupCategory }, args => string.Format("updated folder <{0}>{1}", args.CredentialObject, Success(args.Status) ? args.Data.GetFolderUpdates() : ""), "Folder: the full path of the folder\nOld Name: the old name of the folder\nOld Proxy Username: the old placeholder username\nOld Proxy Password: the old placeholder password\nOld Proxy UniqueId: the old uniqueid\nNew Name: the new name of the folder\nNew Proxy Username: the new placeholder username\nNew Proxy Password: the new placeholder password\nNew Proxy UniqueId: the new uniqueid");
            }
        }

        /// <summary>
        /// The second name is the destination, read from ParentCredentialObjectName: "moved folder
        /// &lt;Ops&gt; to &lt;Shared&gt;".
        /// </summary>
        public static IAuditEventType CredentialGroupMoved {
            get {
                return new SimpleAuditEventType<IAuditEvent>(CredentialGroupMovedIdentifier, "Folder Moved", "When a user moves a folder in the client", ItemType.CredObj | ItemType.PseudoCredGroup, new string[] { CredentialGroupCategory }, args => string.Format("moved folder <{0}> to <{1}>", args.CredentialObject, args.ParentCredentialObject), "Folder: the full path of the folder\nNew Parent: the full path of the new parent of the folder");
            }
        }

        /// <summary>
        /// The flags include CredObj even though the text names only the user: "created a private
        /// folder for user &lt;u1&gt;".
        /// </summary>
        public static IAuditEventType PrivateCredentialGroupCreated {
            get {
                return new SimpleAuditEventType<IAuditEvent>(PrivateFolderCreatedIdentifer, "Private Folder Created", "When a private folder is created", ItemType.CredObj | ItemType.User | ItemType.PseudoCredGroup, new string[] { CredentialGroupCategory }, args => string.Format("created a private folder for user <{0}>", args.User), "Folder: the full path of the folder\nUser: the username of the user for whom the private folder was created");
            }
        }

        /// <summary>
        /// Same text as PasswordFetched plus the " - offline sync" suffix.
        /// GetHistorical("historical") supplies the word before "password".
        /// </summary>
        public static IAuditEventType OfflineSync {
            get {
                return new SimpleAuditEventType<IAuditEvent>(OfflineSyncIdentifier, "Offline Sync", "When entry's are sent to the client for offline caching", ItemType.CredObj | ItemType.PseudoCred, new string[] { CredentialCategory }, args => string.Format("fetched {0} password for <{1}> - offline sync", args.Data.GetHistorical("historical"), args.CredentialObject), "Entry: the full path of the entry\nHistorical: (boolean) whether or not the password fetched was historical [default: false]");
            }
        }

        /// <summary>
        /// The word between "fetched" and "password" comes from GetHistorical, so the historical
        /// flag changes the wording.
        /// </summary>
        public static IAuditEventType PasswordFetched {
            get {
                return new SimpleAuditEventType<IAuditEvent>(PasswordFetchedIdentifier, "Password Fetched", "When a entry's password is sent to the client", ItemType.CredObj | ItemType.PseudoCred, new string[] { CredentialCategory }, args => string.Format("fetched {0} password for <{1}>", args.Data.GetHistorical("historical"), args.CredentialObject), "Entry: the full path of the entry\nHistorical: (boolean) whether or not the password fetched was historical [default: false]");
            }
        }

        /// <summary>
        /// The only type here that also carries the ParentCredObj flag. Success names the entry and
        /// other statuses name the parent folder; both forms are followed by GetDuplicate.
        /// </summary>
        public static IAuditEventType CredentialCreated {
            get {
                return new SimpleAuditEventType<IAuditEvent>(CredentialCreatedIdentifier, "Entry Created", "When an entry is created through the client", ItemType.CredObj | ItemType.ParentCredObj | ItemType.PseudoCred, new string[] { CredentialCategory }, args => Success(args.Status) ? string.Format("created entry <{0}>{1}", args.CredentialObject, args.Data.GetDuplicate("duplicate")) : string.Format("created an entry in <{0}>{1}", args.ParentCredentialObject, args.Data.GetDuplicate("duplicate")), "Entry: the full path of the entry, if successful\nNew Parent: the full path of the parent folder, if unsuccessful\nDuplicate: (boolean) whether or not the credential was created as a duplicate [default: false]");
            }
        }

        /// <summary>
        /// Names the entry by its stored full path.
        /// </summary>
        public static IAuditEventType CredentialDeleted {
            get {
                return new SimpleAuditEventType<IAuditEvent>(CredentialDeletedIdentifier, "Entry Deleted", "When an entry is deleted through the client", ItemType.CredObj | ItemType.PseudoCred, new string[] { CredentialCategory }, args => string.Format("deleted entry <{0}>", args.CredentialObject), "Entry: the full path of the entry");
            }
        }

        /// <summary>
        /// Same flags as CredentialDeleted, with "duplicated" wording.
        /// </summary>
        public static IAuditEventType CredentialDuplicated {
            get {
                return new SimpleAuditEventType<IAuditEvent>(CredentialDuplicatedIdentifier, "Entry Duplicated", "When an entry is duplicated through the client", ItemType.CredObj | ItemType.PseudoCred, new string[] { CredentialCategory }, args => string.Format("duplicated entry <{0}>", args.CredentialObject), "Entry: the full path of the entry");
            }
        }

        /// <summary>
        /// As with folders, GetCredentialUpdates is appended only on Success. The help text lists
        /// the payload keys it may report.
        /// </summary>
        public static IAuditEventType CredentialUpdated {
            get {
                return new SimpleAuditEventType<IAuditEvent>(CredentialUpdatedIdentifier, "Entry Updated", "When an entry's fields are updated through the client", ItemType.CredObj | ItemType.PseudoCred, new string[] { CredentialCategory }, args => string.Format("updated entry <{0}>{1}", args.CredentialObject, Success(args.Status) ? args.Data.GetCredentialUpdates() : ""), "Entry: the full path of the entry\nOld Name: the old name of the entry\nOld Username: the old username\nOld Url: the old url\nOld Expiry Date: the old expiry date in yyyy-mm-dd HH:mm format\nOld Proxy Username: the old placeholder username\nOld Proxy Password: the old placeholder password\nOld Proxy UniqueId: the old uniqueid\nNew Name: the new name of the entry\nNew Password: (boolean) whether the password was updated [default: false]\nNew Username: the new username\nNew Url: the new url\nNew Notes: (boolean) whether the notes were updated [default: false]\nNew Expiry Date: the new expiry date in yyyy-mm-dd HH:mm format\nNew Proxy Username: the new placeholder username\nNew Proxy Password: the new placeholder password\nNew Proxy UniqueId: the new uniqueid\nRemoved Post Urls: the list of removed post urls\nRemoved Redirect Urls: the list of remove redirect urls\nAdded Post Urls: the list of added post urls\nAdded Redirect Urls: the list of added redirect urls");
            }
        }

        /// <summary>
        /// The destination comes from ParentCredentialObjectName: "moved entry &lt;Db&gt; to
        /// &lt;Shared&gt;".
        /// </summary>
        public static IAuditEventType CredentialMoved {
            get {
                return new SimpleAuditEventType<IAuditEvent>(CredentialMovedIdentifier, "Entry Moved", "When an entry is moved through the client", ItemType.CredObj | ItemType.PseudoCred, new string[] { CredentialCategory }, args => string.Format("moved entry <{0}> to <{1}>", args.CredentialObject, args.ParentCredentialObject), "Entry: the full path of the entry\nNew Parent: the full path of the new parent of the entry");
            }
        }

        /// <summary>
        /// NotUsed, under CredentialCategory.
        /// </summary>
        public static IAuditEventType PasswordFetchFailed {
            get {
                return new SimpleAuditEventType<IAuditEvent>(PasswordFetchFailedIdentifier, "Password Fetch Failed", "When a user requests a password to which they have no access (through the client)", null, new string[] { CredentialCategory }, null, "").NotUsed();
            }
        }

        /// <summary>
        /// GetUserOrRole receives true here, where the access-row types pass false. The config name
        /// comes from ClientConfigName.
        /// </summary>
        public static IAuditEventType ConfigRuleCreated {
            get {
                return new SimpleAuditEventType<IAuditEvent>(ConfigRuleCreatedIdentifier, "Client Config Rule Created", "When a client configuration rule is created", ItemType.ClientConfig | ItemType.Role | ItemType.User, new string[] { ConfigRuleCategory }, args => string.Format("added client config rule <{0}> for {1}", args.ClientConfig, AuditData.GetUserOrRole(args.User, args.Role, true)), "Client Config: the name of the associated client configuration\nUser: the name of the user to whom the rule is applied, if applicable\nRole: the name of the role to which the rule is applied, if applicable");
            }
        }

        /// <summary>
        /// Same arguments as ConfigRuleCreated, with "updated" wording.
        /// </summary>
        public static IAuditEventType ConfigRuleUpdated {
            get {
                return new SimpleAuditEventType<IAuditEvent>(ConfigRuleUpdatedIdentifier, "Client Config Rule Updated", "When a client configuration rule is updated", ItemType.ClientConfig | ItemType.Role | ItemType.User, new string[] { ConfigRuleCategory }, args => string.Format("updated client config rule <{0}> for {1}", args.ClientConfig, AuditData.GetUserOrRole(args.User, args.Role, true)), "Client Config: the name of the associated client configuration\nUser: the name of the user to whom the rule is applied, if applicable\nRole: the name of the role to which the rule is applied, if applicable");
            }
        }

        /// <summary>
        /// Same arguments, with "deleted" wording.
        /// </summary>
        public static IAuditEventType ConfigRuleDeleted {
            get {
                return new SimpleAuditEventType<IAuditEvent>(ConfigRuleDeletedIndentifier, "Client Config Rule Deleted", "When a client configuration rule is deleted", ItemType.ClientConfig | ItemType.Role | ItemType.User, new string[] { ConfigRuleCategory }, args => string.Format("deleted client config rule <{0}> for {1}", args.ClientConfig, AuditData.GetUserOrRole(args.User, args.Role, true)), "Client Config: the name of the associated client configuration\nUser: the name of the user to whom the rule is applied, if applicable\nRole: the name of the role to which the rule is applied, if applicable");
            }
        }

        /// <summary>
        /// As with notification triggers, the name is stored in CredObjActionName.
        /// </summary>
        public static IAuditEventType CommentTriggerCreated {
            get {
                return new SimpleAuditEventType<IAuditEvent>(CommentTriggerCreatedIdentifier, "Comment Trigger Created", "When a comment trigger is added through the client", ItemType.CredObjAction | ItemType.PseudoCommentTrigger, new string[] { CommentTriggerCategory }, args => string.Format("created comment trigger <{0}>", args.CredObjAction), "Comment Trigger: the name of the comment trigger");
            }
        }

        /// <summary>
        /// Deletion counterpart, reading the same CredObjActionName.
        /// </summary>
        public static IAuditEventType CommentTriggerDeleted {
            get {
                return new SimpleAuditEventType<IAuditEvent>(CommentTriggerDeletedIdentifier, "Comment Trigger Deleted", "When a comment trigger is deleted through the client", ItemType.CredObjAction | ItemType.PseudoCommentTrigger, new string[] { CommentTriggerCategory }, args => string.Format("deleted comment trigger <{0}>", args.CredObjAction), "Comment Trigger: the name of the comment trigger");
            }
        }

        /// <summary>
        /// Names only the trigger, with no change summary.
        /// </summary>
        public static IAuditEventType CommentTriggerUpdated {
            get {
                return new SimpleAuditEventType<IAuditEvent>(CommentTriggerUpdatedIdentifier, "Comment Trigger Updated", "When a comment trigger is updated through the client", ItemType.CredObjAction | ItemType.PseudoCommentTrigger, new string[] { CommentTriggerCategory }, args => string.Format("updated comment trigger <{0}>", args.CredObjAction), "Comment Trigger: the name of the comment trigger");
            }
        }

        /// <summary>
        /// The new name comes from the payload key newName.
        /// </summary>
        public static IAuditEventType CommentTriggerNameChanged {
            get {
                return new SimpleAuditEventType<IAuditEvent>(CommentTriggerNameChangedIdentifier, "Comment Trigger Renamed", "When a comment trigger is renamed through the client", ItemType.CredObjAction | ItemType.PseudoCommentTrigger, new string[] { CommentTriggerCategory }, args => string.Format("renamed comment trigger <{0}> to <{1}>", args.CredObjAction, args.Data.Get("newName")), "Comment Trigger: the name of the comment trigger\nNew Name: the new name of the comment trigger");
            }
        }

        /// <summary>
        /// ClientConfig maps to ClientConfigName in GetValue. Example: "created client config
        /// &lt;Default&gt;".
        /// </summary>
        public static IAuditEventType ClientConfigCreated {
            get {
                return new SimpleAuditEventType<IAuditEvent>(ClientConfigCreatedIdentifier, "Client Config Created", "When a client configuration is created", ItemType.ClientConfig, new string[] { ClientConfigCategory }, args => string.Format("created client config <{0}>", args.ClientConfig), "Client Config: the name of the client configuration");
            }
        }

        /// <summary>
        /// The text always says "renamed", pairing ClientConfigName with the payload key newName.
        /// </summary>
        public static IAuditEventType ClientConfigUpdated {
            get {
                return new SimpleAuditEventType<IAuditEvent>(ClientConfigUpdatedIdentifier, "Client Config Updated", "When a client configuration is updated", ItemType.ClientConfig, new string[] { ClientConfigCategory }, args => string.Format("renamed client config <{0}> to <{1}>", args.ClientConfig, args.Data.Get("newName")), "Client Config: the name of the client configuration\nNew Name: the new name of the client configuration");
            }
        }

        /// <summary>
        /// Deletion counterpart with the same single flag.
        /// </summary>
        public static IAuditEventType ClientConfigDeleted {
            get {
                return new SimpleAuditEventType<IAuditEvent>(ClientConfigDeletedIndentifier, "Client Config Deleted", "When a client configuration is deleted", ItemType.ClientConfig, new string[] { ClientConfigCategory }, args => string.Format("deleted client config <{0}>", args.ClientConfig), "Client Config: the name of the client configuration");
            }
        }

        /// <summary>
        /// The summary from GetBackupConfigUpdates follows "configured backup settings " after one
        /// space.
        /// </summary>
        public static IAuditEventType BackupConfigured {
            get {
                return new SimpleAuditEventType<IAuditEvent>(BackupConfiuredIdentifier, "Backup Settings Configured", "When an administrator changes the backup configuration settings", null, new string[] { BackupRestoreCategory }, args => string.Format("configured backup settings {0}", args.Data.GetBackupConfigUpdates()), "Automatic Backups: weather or not automatic backups are turned on\nOld Schedule: the old schedule for when backups occur\nOld Number of Backups: the old number of backups kept\nOld Folder: the old name of the backups folder\nOld File Prefix: the old prefix for the backup name\nNew Schedule: the new schedule for when backups occur\nNew Number of Backups: the new number of backups kept\nNew Encryption: (boolean) weather or not the encryption key for backups was changed\nNew Folder: the new name of the backups folder\nNew File Prefix: the new prefix for the backup name");
            }
        }

        /// <summary>
        /// The destination path comes from the payload key filePath.
        /// </summary>
        public static IAuditEventType BackupOccurred {
            get {
                return new SimpleAuditEventType<IAuditEvent>(BackupOccurredIdentifier, "Backup Occurred", "When a backup process occurs", null, new string[] { BackupRestoreCategory }, args => string.Format("backing up database to <{0}>", args.Data.Get("filePath")), "Destination: The location where the backup is being saved to.");
            }
        }

        /// <summary>
        /// Constant text with an empty help string and no item flags.
        /// </summary>
        public static IAuditEventType BackupTriggered {
            get {
                return new SimpleAuditEventType<IAuditEvent>(BackupTriggeredIdentifier, "Backup Triggered", "When an administrator manually starts the backup process", null, new string[] { BackupRestoreCategory }, args => "backup process triggered", "");
            }
        }

        /// <summary>
        /// The source comes from the payload key backup. The help text describes what that key
        /// holds on success and on failure.
        /// </summary>
        public static IAuditEventType RestorationOccurred {
            get {
                return new SimpleAuditEventType<IAuditEvent>(RestorationOccurredIdentifier, "Restoration Occurred", "When a database is restored using the restoration process", null, new string[] { BackupRestoreCategory }, args => string.Format("database restored from: <{0}>", args.Data.Get("backup")), "Backup: \"backup\" on success, backup source on failure");
            }
        }

        /// <summary>
        /// EmailTemplate maps to EmailTemplateName in GetValue.
        /// </summary>
        public static IAuditEventType EmailTemplateUpdated {
            get {
                return new SimpleAuditEventType<IAuditEvent>(EmailTemplateUpdatedIdentifier, "Email Template Updated", "When changes to an Email Template are saved", ItemType.EmailTemplate, new string[] { EmailTemplateCategory }, args => string.Format("updated email template <{0}>", args.EmailTemplate), "Email Template: the name of the email template");
            }
        }

        /// <summary>
        /// Same flag and source as EmailTemplateUpdated, with "reset" wording.
        /// </summary>
        public static IAuditEventType EmailTemplateReset {
            get {
                return new SimpleAuditEventType<IAuditEvent>(EmailTemplateResetIdentifier, "Email Template Reset", "When an Email Template is reset to default", ItemType.EmailTemplate, new string[] { EmailTemplateCategory }, args => string.Format("reset email template <{0}>", args.EmailTemplate), "Email Template: the name of the email template");
            }
        }

        /// <summary>
        /// User policy types carry UserCategory, not PolicyCategory. The name comes from
        /// UserPolicyName.
        /// </summary>
        public static IAuditEventType PolicyCreated {
            get {
                return new SimpleAuditEventType<IAuditEvent>(PolicyCreatedIdentifier, "User Policy Created", "When a user policy is created", ItemType.UserPolicy, new string[] { UserCategory }, args => string.Format("created user policy <{0}>", args.UserPolicy), "User Policy: the name of the user policy");
            }
        }

        /// <summary>
        /// Update counterpart with no change summary.
        /// </summary>
        public static IAuditEventType PolicyUpdated {
            get {
                return new SimpleAuditEventType<IAuditEvent>(PolicyUpdatedIdentifier, "User Policy Updated", "When a user policy is updated", ItemType.UserPolicy, new string[] { UserCategory }, args => string.Format("updated user policy <{0}>", args.UserPolicy), "User Policy: the name of the user policy");
            }
        }

        /// <summary>
        /// Matches Success exactly. The lambdas receive EventStatus, so a stored null has already
        /// become Success before this runs.
        /// </summary>
        public static bool Success(AuditStatusEnum status) {
            return status == AuditStatusEnum.Success;
        }
    }
}
