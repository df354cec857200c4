/*
 * Defines the persistence plumbing for the visitor-tracking model. It provides a base record with
 * a comb GUID key, audit timestamps and an NHibernate version column, along with a
 * database-structure descriptor. A property accessor redirects mapped names to members ending in
 * "Internal". A helper lists FootPrint as the model's only type, maps IFootPrint to it and
 * declares no audit tables.
 */
namespace Pleasant.Web.VisitorTracker {
	using System;
	using System.Collections.Generic;
	using System.Linq.Expressions;
	using Castle.ActiveRecord;
	using SelviTia.Support;
	using MelveTec;
	using Pleasant.Watchers;
	using NHibernate;
	using NHibernate.Persister.Entity;
	using NHibernate.Properties;
	
        /// <summary>
        /// Each setter stores the value and raises a change notification only when the value
        /// differs, so assigning the same value again is silent.
        /// </summary>
        public abstract class ModellerRecordBaseBase : UnmappedModellerRecordBase, IModellerRecordBase {
		private Guid _id;
		private DateTimeOffset? _recordCreatedAt;
		private DateTimeOffset? _recordModifiedAt;
		private int _recordVersion;
		public ModellerRecordBaseBase() {
			PartialClassInitializer<ModellerRecordBaseBase>.Initialize(this);
		}
		/// <summary>
		/// GuidComb makes NHibernate generate GUIDs with a time-based part, which keeps new keys
		/// roughly in order.
		/// </summary>
		[PrimaryKeyAttribute(PrimaryKeyType.GuidComb, ColumnType = "Guid")]
		public virtual Guid Id {
			get { return _id; }
			set {
				if (_id != value) {
					_id = value;
					NotifyPropertyChanged("Id");
				}
			}
		}
		/// <summary>
		/// OptimisticLock = false means that changing this timestamp alone does not increment
		/// RecordVersion.
		/// </summary>
		[PropertyAttribute(ColumnType = "SelviTia.Support.UserTypes.DateTimeOffsetUtcUserType, SelviTia.Support", OptimisticLock = false)]
		public virtual DateTimeOffset? RecordCreatedAt {
			get { return _recordCreatedAt; }
			set {
				if (_recordCreatedAt != value) {
					_recordCreatedAt = value;
					NotifyPropertyChanged("RecordCreatedAt");
				}
			}
		}
		[PropertyAttribute(ColumnType = "SelviTia.Support.UserTypes.DateTimeOffsetUtcUserType, SelviTia.Support", OptimisticLock = false)]
		public virtual DateTimeOffset? RecordModifiedAt {
			get { return _recordModifiedAt; }
			set {
				if (_recordModifiedAt != value) {
					_recordModifiedAt = value;
					NotifyPropertyChanged("RecordModifiedAt");
				}
			}
		}
		/// <summary>
		/// NHibernate increments this on each update and checks it during the update, so a write
		/// based on a stale version fails.
		/// </summary>
		[VersionAttribute(Type = "Int32")]
		public virtual int RecordVersion {
			get { return _recordVersion; }
			set {
				if (_recordVersion != value) {
					_recordVersion = value;
					NotifyPropertyChanged("RecordVersion");
				}
			}
		}
	}
        public interface IModellerRecordBase : MelveTec.IModellerRecordBase, System.ComponentModel.INotifyPropertyChanged  {
		Guid Id { get; set; }
		DateTimeOffset? RecordCreatedAt { get; set; }
		DateTimeOffset? RecordModifiedAt { get; set; }
		int RecordVersion { get; set; }
	}
        public class ModellerRecordBase : ModellerRecordBaseBase  {
		public ModellerRecordBase() :
			base() { }
	}
        public class VisitorTrackerDatabaseStructure : MelveTec.ModelDatabaseStructure {
		public override long Version {
			get { return 4; }
		}
		public override long MinCompatibleVersion {
			get { return 1; }
		}
		public override ModelInformation GetModelInformation() {
			 return VisitorTrackerModelHelper.GetModelInfo();
		}
	}
        /// <summary>
        /// For a mapped property "Url" it resolves the getter and setter of "UrlInternal" through
        /// BasicPropertyAccessor; returning false from CanAccessThroughReflectionOptimizer keeps
        /// NHibernate's reflection optimizer away from these members.
        /// </summary>
        public class VisitorTrackerModelInternalPropertyAccessor : IPropertyAccessor {
		public bool CanAccessThroughReflectionOptimizer { get { return false; } }
		public IGetter GetGetter(Type theClass, string propertyName) {
			return accessor.GetGetter(theClass, propertyName + "Internal");
		}
		public ISetter GetSetter(Type theClass, string propertyName) {
			return accessor.GetSetter(theClass, propertyName + "Internal");
		}
		BasicPropertyAccessor accessor = new BasicPropertyAccessor();
	}
        public class VisitorTrackerModelHelper {
		public static Type[] GetTypes() {
			return new Type[] {
				typeof(FootPrint),
			};
		}
		public static IEnumerable<KeyValuePair<Type, Type>> GetConcreteTypeMap() {
			return new KeyValuePair<Type, Type>[] {
				new KeyValuePair<Type, Type>(typeof(IFootPrint), typeof(FootPrint)),
			};
		}
		/// <summary>
		/// Both audit lists are empty, so the model declares no audit tables and no audit
		/// relations.
		/// </summary>
		static Type[] GetAuditTables() {
			return new Type[] {
			};
		}
		public static IEnumerable<RelationInfo> GetAuditRelationInfo() {
			return new RelationInfo[] {
			};
		}
		public static ModelInformation GetModelInfo() {
			return new ModelInformation(GetTypes(), GetAuditTables(), GetConcreteTypeMap(), GetAuditRelationInfo());
		}
	}
}
