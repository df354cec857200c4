/*
 * Defines the persisted fields of a credential access token: a Token string, a lazily loaded
 * inverse collection of users keyed by CredentialAccessTokenId, and a parent Credential, all
 * raising change notifications. The constructor hooks the users collection so that adding or
 * removing a user also sets or clears that user's back-reference to this token. SetCredential
 * keeps the credential's CredentialAccessTokens list in step with the field unless told not to.
 * Equality and the == and != operators go through EntityHelper.EntityReferenceEquals.
 */
using System;
using System.Collections.Generic;
using Castle.ActiveRecord;
using BeltaTor.Model;
using Pleasant.Processing;
using Pleasant.Templating;
using Pleasant.VirtualFileSystem;
using MelveTec;
using SelviTia.Support;
using SelviTia.Support.Wpf;
using Pleasant.Watchers;

namespace BelriZo.Business.Data
{
    public abstract class CredentialAccessTokenBase : ModellerRecordBase, ICredentialAccessToken
    {
        public const string TokenProperty = "Token";
        public const string UsersProperty = "Users";
        public const string CredentialProperty = "Credential";


        private string _token;
        private AutomaticObservableCollection<IUser> _users;
        private ICredential _credential;
        public CredentialAccessTokenBase()
        {
            _users = new AutomaticObservableCollection<IUser>(new ObservableList<IUser>());
            // These handlers are attached before the partial initializer runs, so any user added
            // from then on gets its back-reference set.
            _users.ItemAdded += UsersItemAdded;
            _users.ItemRemoved += UsersItemRemoved;

            PartialClassInitializer<CredentialAccessTokenBase>.Initialize(this);
        }
        
        /// <summary>
        /// Get/set the Token property.
        /// </summary>
        [Property(ColumnType = "String", Access = PropertyAccess.FieldLowercaseUnderscore)]
        public virtual string Token
        {
            get { return _token; }
            set
            {
                // Notification fires only on a real change, so assigning the same value twice
                // raises no event.
                if (_token != value)
                {
                    _token = value;
                    NotifyPropertyChanged(TokenProperty);
                }
            }
        }
        /// <summary>
        /// Setting this swaps the list inside the existing wrapper, so the ItemAdded and
        /// ItemRemoved handlers stay attached.
        /// </summary>
        private IObservableList<IUser> UsersInternal
        {
            get { return _users.List; }
            set { _users.List = value; }
        }
       
        /// <summary>
        /// Get the Users property.
        /// </summary>
        [HasMany(typeof(User), ColumnKey="CredentialAccessTokenId", Lazy=true, Inverse=true, CustomAccess="BelriZo.Business.Data.BelriZoModelInternalPropertyAccessor, BelriZo.Business", CollectionType=typeof(ObservableBagType<IUser>), OptimisticLock = false, RelationType = RelationType.Bag)]
        public virtual IObservableList<IUser> Users
        {
            get { return _users; }
        }
        
        /// <summary>
        /// Get/set the Credential property.
        /// </summary>
        [BelongsTo("CredentialId", Access=PropertyAccess.FieldLowercaseUnderscore, Type = typeof(Credential))]
        public virtual ICredential Credential
        {
            get { return _credential; }
            set { SetCredential(value, SetOptions.Default); }
        }
        

        private void UsersItemAdded(IUser item)
        {
            // The cast needs the runtime instance to be a CredentialAccessToken; any other
            // subclass would throw InvalidCastException here.
            item.CredentialAccessToken = (CredentialAccessToken)this;
        }

        private void UsersItemRemoved(IUser item)
        {
            item.CredentialAccessToken = null;
        }

        public virtual void SetCredential(ICredential value, SetOptions options)
        {
            if (_credential != value)
            {
                // The old credential is kept so this token can be taken out of its list after the
                // field changes.
                var old = _credential;
                _credential = value;
                // Any option other than an explicit False, including the default, updates both
                // sides of the link.
                if (options.Bidirectional != BooleanOrDefault.False)
                {
                    if (old != null && old.CredentialAccessTokens.Contains(this))
                        old.CredentialAccessTokens.Remove(this);

                    // The Contains check stops this token from being added twice to the new
                    // credential's list.
                    if (value != null && !value.CredentialAccessTokens.Contains(this))
                        value.CredentialAccessTokens.Add(this);
                }
                NotifyPropertyChanged(CredentialProperty);
            }
        }

        public override bool Equals(object obj)
        {
            return EntityHelper.EntityReferenceEquals(this, obj);
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        public static bool operator ==(CredentialAccessTokenBase a, CredentialAccessTokenBase b)
        {
            return EntityHelper.EntityReferenceEquals(a, b);
        }
        public static bool operator !=(CredentialAccessTokenBase a, CredentialAccessTokenBase b)
        {
            // Defined as the negation of ==, so both operators always agree.
            return ! (a == b);
        }
    }
}
