/*
 * Defines the stored record for a named counter: a text key that the caller assigns, and an
 * integer holding the next value to hand out. AutoNumberBase holds the mapped fields and
 * entity-aware equality, and AutoNumber is the concrete class that ActiveRecord maps.
 * AutoNumberModelHelper lists that mapped type and pairs IAutoNumber with AutoNumber. That pairing
 * lets queries written against the interface run against the stored class.
 */
using System;
using System.Collections.Generic;
using SelviTia.Support;
using Castle.ActiveRecord;

namespace Pleasant.Reporting
{
    /// <summary>
    /// Base class for persistent AutoNumber table entries (sequence numbers)
    /// </summary>
    public abstract class AutoNumberBase : ActiveRecordBase<AutoNumber>, IAutoNumber
    {
        #region Table fields
        private string _sequenceName;
        /// <summary>
        /// The key is assigned, not generated, so SequenceName must be set before saving, and a
        /// second record with the same name breaks the primary key.
        /// </summary>
        [PrimaryKey(PrimaryKeyType.Assigned, ColumnType="String")]
        public virtual string SequenceName
        {
            get { return _sequenceName; }
            set { _sequenceName = value; }
        }

        private int _next;
        /// <summary>
        /// Holds the value the next allocation will return, not the last value issued.
        /// </summary>
        [Property(ColumnType="Int32", NotNull=true)]
        public virtual int Next
        {
            get { return _next; }
            set { _next = value; }
        }
        #endregion

        #region Code generated infrastructure
        public AutoNumberBase()
        {
            PartialClassInitializer.Initialize(typeof(AutoNumberBase), this);
        }
    
        #region ActiveRecordBase overrides        
        public override bool Equals(object obj)
        {
            // Equality goes through the entity helper rather than the inherited comparison, and
            // the == operator below uses the same check.
            return EntityHelper.EntityReferenceEquals(this, obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion

        #region Special overloaded operators
        public static bool operator == (AutoNumberBase a, AutoNumberBase b)
        {
            return EntityHelper.EntityReferenceEquals(a, b);
        }

        public static bool operator != (AutoNumberBase a, AutoNumberBase b)
        {
            // Defined as the negation of == so that the two operators can never disagree.
            return !(a == b);
        }

        #endregion

        #endregion
    }


    [ActiveRecord(Lazy = true)]
    public class AutoNumber : AutoNumberBase
    {
        public AutoNumber() { }
    }

    public class AutoNumberModelHelper
    {
        #region Code generated infrastructure
        public static Type[] GetTypes()
        {
            return new Type[] { typeof(AutoNumber)};
        }
        #endregion

        #region Hand-changed code
        /// <summary>
        /// Provides a mapping between the interfaces and the actual types that persist the data
        /// This is required for linq queries against the persisted data for interface types
        /// </summary>        
        public static IEnumerable<KeyValuePair<Type, Type>> GetConcreteTypeMap()
        {            
            // A query asked for IAutoNumber is served from the AutoNumber table through this pair.
            return new[] {
                new KeyValuePair<Type, Type>(typeof(IAutoNumber), typeof(AutoNumber))
            };
        }

        #endregion
    }
}
