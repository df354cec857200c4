/*
 * Maps a credential to Castle ActiveRecord: four scalar columns, four one-to-many child
 * collections keyed by CredentialId, and a many-to-one link to its CredentialGroup. Each
 * collection is an AutomaticObservableCollection whose ItemAdded and ItemRemoved events, hooked in
 * the constructor, set or clear the child's Credential back-reference that the inverse mappings
 * rely on for the foreign key. Scalar and group setters change the backing field only when the
 * value differs, then raise NotifyPropertyChanged with the matching name constant.
 */
namespace BelriZo.Business.Data {
    
    
    /// <summary>
    /// CredentialBase Active Record class.
    /// </summary>
    /// <remarks>
    /// This class extends class <see cref="CredentialObject"/> in namespace <see cref="BelriZo.Business.Data;"/>.
    /// The following classes extend <see cref="CredentialBase"/> : <see cref="Credential"/>.
    /// You should put your customizations in the Business\Customized\Data.
    /// </remarks>
    public abstract partial class CredentialBase : CredentialObject, ICredential, ICredentialObject, IModellerRecordBase, BeltaTor.Model.IModellerRecordBase, Pleasant.Processing.IModellerRecordBase, Pleasant.Templating.IModellerRecordBase, Pleasant.VirtualFileSystem.IModellerRecordBase, MelveTec.IModellerRecordBase, System.ComponentModel.INotifyPropertyChanged, IAuditNamed {
        /// <summary>
        /// These strings are the names passed to NotifyPropertyChanged. Each must match its
        /// property's name, or listeners bound by name won't see the change.
        /// </summary>
        public const string DirectoryDistinguishedNameProperty = "DirectoryDistinguishedName";
        public const string PasswordProperty = "Password";
        public const string UrlProperty = "Url";
        public const string UsernameProperty = "Username";
        public const string CredentialAccessTokensProperty = "CredentialAccessTokens";
        public const string ProxyPostUrlsProperty = "ProxyPostUrls";
        public const string ProxyRedirectUrlsProperty = "ProxyRedirectUrls";
        public const string ProxySessionRecordsProperty = "ProxySessionRecords";
        public const string CredentialGroupProperty = "CredentialGroup";

        private string _directoryDistinguishedName;
        private byte[] _password;
        private string _url;
        private string _username;
        private SelviTia.Support.Wpf.AutomaticObservableCollection<ICredentialAccessToken> _credentialAccessTokens;
        private SelviTia.Support.Wpf.AutomaticObservableCollection<IProxyPostUrl> _proxyPostUrls;
        private SelviTia.Support.Wpf.AutomaticObservableCollection<IProxyRedirectUrl> _proxyRedirectUrls;
        private SelviTia.Support.Wpf.AutomaticObservableCollection<IProxySessionRecord> _proxySessionRecords;
        private ICredentialGroup _credentialGroup;

        /// <summary>
        /// Each wrapper is created over an empty ObservableList and hooked before anything can add
        /// to it. Every item later added or removed through the wrapper therefore passes through
        /// the handlers that maintain the child's Credential.
        /// </summary>
        public CredentialBase() {
            _credentialAccessTokens = new SelviTia.Support.Wpf.AutomaticObservableCollection<ICredentialAccessToken>(new SelviTia.Support.Wpf.ObservableList<ICredentialAccessToken>());
            _credentialAccessTokens.ItemAdded += CredentialAccessTokensItemAdded;
            _credentialAccessTokens.ItemRemoved += CredentialAccessTokensItemRemoved;
            _proxyPostUrls = new SelviTia.Support.Wpf.AutomaticObservableCollection<IProxyPostUrl>(new SelviTia.Support.Wpf.ObservableList<IProxyPostUrl>());
            _proxyPostUrls.ItemAdded += ProxyPostUrlsItemAdded;
            _proxyPostUrls.ItemRemoved += ProxyPostUrlsItemRemoved;
            _proxyRedirectUrls = new SelviTia.Support.Wpf.AutomaticObservableCollection<IProxyRedirectUrl>(new SelviTia.Support.Wpf.ObservableList<IProxyRedirectUrl>());
            _proxyRedirectUrls.ItemAdded += ProxyRedirectUrlsItemAdded;
            _proxyRedirectUrls.ItemRemoved += ProxyRedirectUrlsItemRemoved;
            _proxySessionRecords = new SelviTia.Support.Wpf.AutomaticObservableCollection<IProxySessionRecord>(new SelviTia.Support.Wpf.ObservableList<IProxySessionRecord>());
            _proxySessionRecords.ItemAdded += ProxySessionRecordsItemAdded;
            _proxySessionRecords.ItemRemoved += ProxySessionRecordsItemRemoved;

            // This runs last, once all four collections and their hooks exist.
            // CredentialBaseInitializer carries the attribute this helper is named for.
            SelviTia.Support.PartialClassInitializer<CredentialBase>.Initialize(this);
        }
        
        [Castle.ActiveRecord.PropertyAttribute(ColumnType="String", Access=Castle.ActiveRecord.PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual string DirectoryDistinguishedName {
            get {
                return _directoryDistinguishedName;
            }
            set {
                // Strings compare by value here, so assigning an equal string changes nothing and
                // raises no notification.
                if ((_directoryDistinguishedName != value)) {
                    _directoryDistinguishedName = value;
                    NotifyPropertyChanged(DirectoryDistinguishedNameProperty);
                }
            }
        }

        [Castle.ActiveRecord.PropertyAttribute(ColumnType="BinaryBlob", Access=Castle.ActiveRecord.PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual byte[] Password {
            get {
                return _password;
            }
            set {
                // Arrays compare by reference. Assigning a new array with identical bytes still
                // replaces the field and notifies, while changing bytes inside the current array
                // raises nothing.
                if ((_password != value)) {
                    _password = value;
                    NotifyPropertyChanged(PasswordProperty);
                }
            }
        }

        /// <summary>
        /// Url uses the large-text StringClob column type, where the other string properties use
        /// String.
        /// </summary>
        [Castle.ActiveRecord.PropertyAttribute(ColumnType="StringClob", Access=Castle.ActiveRecord.PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual string Url {
            get {
                return _url;
            }
            set {
                if ((_url != value)) {
                    _url = value;
                    NotifyPropertyChanged(UrlProperty);
                }
            }
        }

        [Castle.ActiveRecord.PropertyAttribute(ColumnType="String", Access=Castle.ActiveRecord.PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual string Username {
            get {
                return _username;
            }
            set {
                if ((_username != value)) {
                    _username = value;
                    NotifyPropertyChanged(UsernameProperty);
                }
            }
        }

        // The CredentialAccessTokens is a bag
        // Inverse = true because the CredentialAccessToken class must assing to this Credential to the Credential property
        // Cascade = ManyRelationCascadeEnum.AllDeleteOrphan so that lifetime of CredentialAccessToken instances match their parents lifetime.
        private SelviTia.Support.Wpf.IObservableList<ICredentialAccessToken> CredentialAccessTokensInternal {
            // Reads or replaces the inner list held by _credentialAccessTokens. The wrapper object
            // and its ItemAdded/ItemRemoved hooks stay the same, so later additions and removals
            // still go through the handlers below.
            get {
                return _credentialAccessTokens.List;
            }
            set {
                _credentialAccessTokens.List = value;
            }
        }

        /// <summary>
        /// The getter returns the wrapper itself, not its inner list. Callers' Add and Remove calls
        /// therefore fire the handlers that keep each token's Credential pointing here.
        /// </summary>
        [Castle.ActiveRecord.HasManyAttribute(typeof(CredentialAccessToken), Cascade=Castle.ActiveRecord.ManyRelationCascadeEnum.AllDeleteOrphan, ColumnKey="CredentialId", CustomAccess="BelriZo.Business.Data.BelriZoModelInternalPropertyAccessor, BelriZo.Business", Inverse=true, Lazy=true, OptimisticLock=false, RelationType=Castle.ActiveRecord.RelationType.Bag, CollectionType=typeof(SelviTia.Support.Wpf.ObservableBagType<ICredentialAccessToken>))]
        public virtual SelviTia.Support.Wpf.IObservableList<ICredentialAccessToken> CredentialAccessTokens {
            get {
                return _credentialAccessTokens;
            }
        }

        // The ProxyPostUrls is a bag
        // Inverse = true because the ProxyPostUrl class must assing to this Credential to the Credential property
        // Cascade = ManyRelationCascadeEnum.AllDeleteOrphan so that lifetime of ProxyPostUrl instances match their parents lifetime.
        private SelviTia.Support.Wpf.IObservableList<IProxyPostUrl> ProxyPostUrlsInternal {
            // Same list-swap pattern as CredentialAccessTokensInternal, for proxy post URLs.
            get {
                return _proxyPostUrls.List;
            }
            set {
                _proxyPostUrls.List = value;
            }
        }

        [Castle.ActiveRecord.HasManyAttribute(typeof(ProxyPostUrl), Cascade=Castle.ActiveRecord.ManyRelationCascadeEnum.AllDeleteOrphan, ColumnKey="CredentialId", CustomAccess="BelriZo.Business.Data.BelriZoModelInternalPropertyAccessor, BelriZo.Business", Inverse=true, Lazy=true, OptimisticLock=false, RelationType=Castle.ActiveRecord.RelationType.Bag, CollectionType=typeof(SelviTia.Support.Wpf.ObservableBagType<IProxyPostUrl>))]
        public virtual SelviTia.Support.Wpf.IObservableList<IProxyPostUrl> ProxyPostUrls {
            get {
                return _proxyPostUrls;
            }
        }

        // The ProxyRedirectUrls is a bag
        // Inverse = true because the ProxyRedirectUrl class must assing to this Credential to the Credential property
        // Cascade = ManyRelationCascadeEnum.AllDeleteOrphan so that lifetime of ProxyRedirectUrl instances match their parents lifetime.
        private SelviTia.Support.Wpf.IObservableList<IProxyRedirectUrl> ProxyRedirectUrlsInternal {
            // Same list-swap pattern as CredentialAccessTokensInternal, for proxy redirect URLs.
            get {
                return _proxyRedirectUrls.List;
            }
            set {
                _proxyRedirectUrls.List = value;
            }
        }

        [Castle.ActiveRecord.HasManyAttribute(typeof(ProxyRedirectUrl), Cascade=Castle.ActiveRecord.ManyRelationCascadeEnum.AllDeleteOrphan, ColumnKey="CredentialId", CustomAccess="BelriZo.Business.Data.BelriZoModelInternalPropertyAccessor, BelriZo.Business", Inverse=true, Lazy=true, OptimisticLock=false, RelationType=Castle.ActiveRecord.RelationType.Bag, CollectionType=typeof(SelviTia.Support.Wpf.ObservableBagType<IProxyRedirectUrl>))]
        public virtual SelviTia.Support.Wpf.IObservableList<IProxyRedirectUrl> ProxyRedirectUrls {
            get {
                return _proxyRedirectUrls;
            }
        }

        // The ProxySessionRecords is a bag
        // Inverse = true because the ProxySessionRecord class must assing to this Credential to the Credential property
        private SelviTia.Support.Wpf.IObservableList<IProxySessionRecord> ProxySessionRecordsInternal {
            // Same list-swap pattern as CredentialAccessTokensInternal, for session records.
            get {
                return _proxySessionRecords.List;
            }
            set {
                _proxySessionRecords.List = value;
            }
        }

        /// <summary>
        /// Unlike the three collections above, this mapping sets no Cascade, so session records are
        /// not saved or deleted along with the credential through it. Removing one only clears its
        /// Credential via the handler below.
        /// </summary>
        [Castle.ActiveRecord.HasManyAttribute(typeof(ProxySessionRecord), ColumnKey="CredentialId", CustomAccess="BelriZo.Business.Data.BelriZoModelInternalPropertyAccessor, BelriZo.Business", Inverse=true, Lazy=true, OptimisticLock=false, RelationType=Castle.ActiveRecord.RelationType.Bag, CollectionType=typeof(SelviTia.Support.Wpf.ObservableBagType<IProxySessionRecord>))]
        public virtual SelviTia.Support.Wpf.IObservableList<IProxySessionRecord> ProxySessionRecords {
            get {
                return _proxySessionRecords;
            }
        }

        /// <summary>
        /// This setter only stores the group and notifies. Credential overrides it to also rebuild
        /// Ancestors and VisibleAncestors after the base setter runs.
        /// </summary>
        [Castle.ActiveRecord.BelongsToAttribute("CredentialGroupId", Access=Castle.ActiveRecord.PropertyAccess.FieldCamelcaseUnderscore, Type=typeof(CredentialGroup))]
        public virtual ICredentialGroup CredentialGroup {
            get {
                return _credentialGroup;
            }
            set {
                if ((_credentialGroup != value)) {
                    _credentialGroup = value;
                    NotifyPropertyChanged(CredentialGroupProperty);
                }
            }
        }

        private void CredentialAccessTokensItemAdded(ICredentialAccessToken item) {
            // The cast assumes the instance is a Credential and throws InvalidCastException for
            // any other subclass. For example, ProxyPostUrls.Add(url) leads to url.Credential =
            // this, which the inverse mapping uses to give the child row this credential's
            // CredentialId.
            item.Credential = ((Credential)(this));
        }
        
        private void CredentialAccessTokensItemRemoved(ICredentialAccessToken item) {
            // The removed child is left with no credential, so it no longer points back to this
            // entry.
            item.Credential = null;
        }
        
        private void ProxyPostUrlsItemAdded(IProxyPostUrl item) {
            item.Credential = ((Credential)(this));
        }
        
        private void ProxyPostUrlsItemRemoved(IProxyPostUrl item) {
            item.Credential = null;
        }
        
        private void ProxyRedirectUrlsItemAdded(IProxyRedirectUrl item) {
            item.Credential = ((Credential)(this));
        }
        
        private void ProxyRedirectUrlsItemRemoved(IProxyRedirectUrl item) {
            item.Credential = null;
        }
        
        private void ProxySessionRecordsItemAdded(IProxySessionRecord item) {
            item.Credential = ((Credential)(this));
        }
        
        private void ProxySessionRecordsItemRemoved(IProxySessionRecord item) {
            item.Credential = null;
        }

        /// <summary>
        /// This writes _credentialGroup directly rather than through the virtual CredentialGroup
        /// setter. Credential's override, which rebuilds the ancestor lists, does not run when the
        /// group is changed this way.
        /// </summary>
        public virtual void SetCredentialGroup(ICredentialGroup value, SelviTia.Support.SetOptions options) {
            if ((_credentialGroup != value)) {
                _credentialGroup = value;
                NotifyPropertyChanged(CredentialGroupProperty);
            }
        }

        [SelviTia.Support.PartialClassInitializerAttribute()]
        public virtual void CredentialBaseInitializer() {
            // Each stamp reads DateTimeOffset.Now separately, so Created and Modified can differ
            // by a tick. Every newly constructed instance gets fresh values.
            Created = System.DateTimeOffset.Now;
            Modified = System.DateTimeOffset.Now;
        }

    }
}
