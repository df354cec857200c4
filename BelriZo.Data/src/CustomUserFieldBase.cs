/*
 * Base mapping for a custom field linked to a credential as a user field. It is kept in a subclass
 * table that shares its Id key with the custom-field table. The Credential setter keeps the
 * credential's CustomUserFields collection in step with the link: it removes the field from the
 * previous owner, adds it to the new one, and notifies listeners of the change.
 */
using System;
using Castle.ActiveRecord;
using SelviTia.Support;
namespace BelriZo.Data
{
    public abstract class CustomUserFieldBase : CustomField, ICustomUserField
    {
        public CustomUserFieldBase()
        {
            PartialClassInitializer.Initialize(typeof(CustomUserFieldBase), this);
        }
        /// <summary>
        /// Overridden only to carry the JoinedKey attribute for the subclass table.
        /// </summary>
        [JoinedKey]
        public override Guid Id
        {
            get
            {
                return base.Id;
            }
            set
            {
                base.Id = value;
            }
        }
        public const string CredentialProperty = "Credential";
        private ICredential _credential;
        /// <summary>
        /// Access through _credential lets persistence set the value without triggering the
        /// collection updates below.
        /// </summary>
        [BelongsTo("CredentialId", Type = typeof(Credential), Access = PropertyAccess.FieldLowercaseUnderscore)]
        public virtual ICredential Credential
        {
            get
            {
                return _credential;
            }
            set
            {
                // An unchanged value leaves both collections and listeners untouched.
                if (_credential != value)
                {
                    var oldValue = _credential;
                    _credential = value;
                    if (oldValue != null && oldValue.CustomUserFields.Contains((CustomUserField)this))
                    {
                        oldValue.CustomUserFields.Remove((CustomUserField)this);
                    }
                    // The Contains checks stop a duplicate add or a removal of an absent item.
                    if (value != null && !value.CustomUserFields.Contains((CustomUserField)this))
                    {
                        value.CustomUserFields.Add((CustomUserField)this);
                    }
                    NotifyPropertyChanged(CredentialProperty);
                }
            }
        }
    }
}
