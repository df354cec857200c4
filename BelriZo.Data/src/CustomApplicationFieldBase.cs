/*
 * Base mapping for a custom field that belongs to a credential as an application field. It is
 * stored in its own table, joined by Id to the shared custom-field table. Setting Credential moves
 * the field out of the old credential's CustomApplicationFields collection and into the new one,
 * then raises a change notification. This keeps both sides of the link consistent in memory.
 */
using System;
using Castle.ActiveRecord;
using SelviTia.Support;
namespace BelriZo.Data
{
    public abstract class CustomApplicationFieldBase : CustomField, ICustomApplicationField
    {
        public CustomApplicationFieldBase()
        {
            PartialClassInitializer.Initialize(typeof(CustomApplicationFieldBase), this);
        }
        /// <summary>
        /// Overridden only to mark Id as the key joining this subclass table to the base table.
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
        /// Loading writes _credential directly, so the setter's collection syncing runs only for
        /// code that assigns the property.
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
                // Assigning the same credential again changes no collections and raises no
                // notification.
                if (_credential != value)
                {
                    var oldValue = _credential;
                    _credential = value;
                    // The casts require this instance to be a CustomApplicationField.
                    if (oldValue != null && oldValue.CustomApplicationFields.Contains((CustomApplicationField)this))
                    {
                        oldValue.CustomApplicationFields.Remove((CustomApplicationField)this);
                    }
                    if (value != null && !value.CustomApplicationFields.Contains((CustomApplicationField)this))
                    {
                        value.CustomApplicationFields.Add((CustomApplicationField)this);
                    }
                    NotifyPropertyChanged(CredentialProperty);
                }
            }
        }
    }
}
