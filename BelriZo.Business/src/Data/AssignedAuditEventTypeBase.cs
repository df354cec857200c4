using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Castle.ActiveRecord;
using SelviTia.Support.UserTypes;
using Pleasant.Processing;
using BeltaTor.Model;
using MelveTec;
using SelviTia.Support;
using SelviTia.Support.Wpf;
using Pleasant.Templating;
using Pleasant.Watchers;
using Pleasant.VirtualFileSystem;
namespace BelriZo.Business.Data
{
    /// <summary>
    /// Model-generated base class for AssignedAuditEventType
    /// </summary>
    public abstract class AssignedAuditEventTypeBase :
        ModellerRecordBase,
        IAssignedAuditEventType,
        IAuditNamed
    {
        private bool _enabled;
        public const string EnabledProperty = "Enabled";
        private Guid _identifier;
        public const string IdentifierProperty = "Identifier";
        /// <summary>
        /// Cache for the catalog entry. It has no mapping attribute, so it is never stored.
        /// </summary>
        private IAuditEventType _auditEventType;

        /// <summary>
        /// Initializes a new instance of the <see cref="AssignedAuditEventTypeBase" /> class.
        /// </summary>
        public AssignedAuditEventTypeBase()
        {
            PartialClassInitializer<AssignedAuditEventTypeBase>.Initialize(this);
        }

        #region SELVITIA GENERATED PROPERTIES

        /// <summary>
        /// Gets or sets the Enabled value.
        /// </summary>
        [Property(ColumnType = "Boolean", Access = PropertyAccess.FieldCamelcaseUnderscore, NotNull = true)]
        public virtual bool Enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled != value)
                {
                    _enabled = value;
                    NotifyPropertyChanged(EnabledProperty);
                }
            }
        }

        /// <summary>
        /// Gets or sets the Identifier value.
        /// </summary>
        [Property(ColumnType = "Guid", Access = PropertyAccess.FieldCamelcaseUnderscore, NotNull = true)]
        public virtual Guid Identifier
        {
            get { return _identifier; }
            set
            {
                if (_identifier != value)
                {
                    _identifier = value;
                    NotifyPropertyChanged(IdentifierProperty);
                }
            }
        }
        #endregion

        #region SELVITIA GENERATED SUPPORT

        /// <summary>
        /// Compares AssignedAuditEventType instances.
        /// </summary>
        /// <returns>True if the two instances are equal, false if not.</returns>
        public override bool Equals(object obj)
        {
            return EntityHelper.EntityReferenceEquals(this, obj);
        }

        /// <summary>
        /// Custom, AssignedAuditEventType specific iplementation of GetHashCode.
        /// </summary>
        /// <returns>A hashcode of the instance.</returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Custom, AssignedAuditEventType specific implementation of the equals operator.
        /// </summary>
        public static bool operator ==(AssignedAuditEventTypeBase a, AssignedAuditEventTypeBase b)
        {
            return EntityHelper.EntityReferenceEquals(a, b);
        }

        /// <summary>
        /// Custom, AssignedAuditEventType specific implementation of the not equals operator.
        /// </summary>
        public static bool operator !=(AssignedAuditEventTypeBase a, AssignedAuditEventTypeBase b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Gets the audit identifier that identifies this entity type
        /// </summary>
        public virtual Guid AuditId
        {
            get
            {
                // Uses the catalog Identifier, not the entity Id, so audit entries line up with
                // the event type itself.
                return Identifier;
            }
        }

        /// <summary>
        /// Gets the audit name that identifies this type to users
        /// </summary>
        public virtual string AuditName
        {
            get
            {
                // Comes from the catalog, so an identifier the catalog lacks is named Unknown
                // Event Type.
                return Name;
            }
        }

        /// <summary>
        /// Adds new Event Types and updates existing entries
        /// </summary>
        public static void UpdateEventTypes(IEnumerable<IAuditEventType> initialEventTypes)
        {
            // Init and save event types
            using (var scope = new DataScope())
            {
                var currentTypes = scope.Repository.Linq<IAssignedAuditEventType>();

                foreach (var initialType in initialEventTypes)
                {
                    // SingleOrDefault throws if two stored rows share an Identifier. Only missing
                    // identifiers are added: existing rows keep their Enabled setting, and rows
                    // absent from initialEventTypes are not removed.
                    if (currentTypes.SingleOrDefault(t => t.Identifier == initialType.Identifier) == null)
                    {

                        var newItem = scope.Repository.New<IAssignedAuditEventType>();

                        newItem.Identifier = initialType.Identifier;
                        // New event types start switched on.
                        newItem.Enabled = true;
                        scope.Repository.Save(newItem);
                    }
                }

                // One flush after the loop writes all new rows together, before the scope is
                // disposed.
                scope.Repository.Flush();
            }
        }

        /// <summary>
        /// Gets the event type that is referenced by this instance
        /// </summary>
        protected virtual IAuditEventType Info
        {
            get
            {
                // Lookup order: the available catalog is read only while nothing is cached, then
                // the immutable catalog, which wins on every read. A value cached from the
                // available catalog stays even if Identifier later changes.
                if (_auditEventType == null && AuditEventTypeCatalog.AvailableEventTypeDictionary.ContainsKey(Identifier))
                    _auditEventType = AuditEventTypeCatalog.AvailableEventTypeDictionary[Identifier];
                else if (AuditEventTypeCatalog.ImmutableEventTypeDictionary.ContainsKey(Identifier))
                    _auditEventType = AuditEventTypeCatalog.ImmutableEventTypeDictionary[Identifier];

                // Identifiers in neither catalog get a placeholder that is built anew on each read
                // and never cached, so Name, Description and the rest all come from it.
                return _auditEventType ?? new SimpleAuditEventType<IAuditEvent>(Identifier, "Unknown Event Type", null, null, null, null, string.Empty);
            }
        }

        /// <summary>
        /// Gets a human-readable description of this instance
        /// </summary>
        public virtual string Name
        {
            get { return Info.Name; }
        }

        /// <summary>
        /// Gets a description of this type
        /// </summary>
        public virtual string Description
        {
            get { return Info.Description; }
        }

        /// <summary>
        /// Gets the type of event that this type represents
        /// </summary>
        public virtual ItemType ItemType
        {
            get { return Info.ItemType; }
        }

        /// <summary>
        /// Gets the category for this event type
        /// </summary>
        public virtual string[] CategoryList
        {
            get { return Info.Category; }
        }

        /// <summary>
        /// Gets the display group for this event type
        /// </summary>
        public virtual string Group
        {
            // Group is the first category. It is null when Category is null, and an empty array
            // throws IndexOutOfRangeException.
            get { return Info.Category == null ? null : Info.Category[0]; }
        }

        /// <summary>
        /// Gets the function that is used to generate event messages.
        /// </summary>
        public virtual System.Func<AuditArguments, string> GetMessage
        {
            get { return Info.GetMessage; }
        }

        /// <summary>
        /// Gets the flag that indicates that the type is not in use by this product
        /// </summary>
        public virtual bool Unused
        {
            get { return Info.Unused; }
        }
        #endregion
    }
}
