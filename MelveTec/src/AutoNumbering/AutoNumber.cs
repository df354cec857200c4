using System;
using System.Collections.Generic;
using Castle.ActiveRecord;
using SelviTia.Support;

namespace MelveTec.AutoNumbering {

	/// <summary>
	/// A named sequence: Next is the number still to be handed out.
	/// </summary>
	public interface IAutoNumber {
		string SequenceName { get; set; }
		int Next { get; set; }
	}

	/// <summary>
	/// Describes the AutoNumber model: its one mapped type, nothing audited.
	/// </summary>
	public static class AutoNumberModelHelper {
		public static Type[] GetTypes() {
			return new[] { typeof(NHibernate.AutoNumber) };
		}

		public static IEnumerable<KeyValuePair<Type, Type>> GetConcreteTypeMap() {
			return new[] { new KeyValuePair<Type, Type>(typeof(IAutoNumber), typeof(NHibernate.AutoNumber)) };
		}

		public static ModelInformation GetModelInfo() {
			return new ModelInformation(GetTypes(), new Type[0], GetConcreteTypeMap(), new RelationInfo[0]);
		}
	}
}

namespace MelveTec.AutoNumbering.NHibernate {

	/// <summary>
	/// The persisted sequence row; the sequence name is its assigned key.
	/// </summary>
	[ActiveRecord(Lazy = true)]
	public class AutoNumber : IAutoNumber {
		private string _sequenceName;
		private int _next;

		public AutoNumber() {
			PartialClassInitializer<AutoNumber>.Initialize(this);
		}

		[PrimaryKey(PrimaryKeyType.Assigned, ColumnType = "String")]
		public virtual string SequenceName {
			get { return _sequenceName; }
			set { _sequenceName = value; }
		}

		[Property(ColumnType = "Int32", NotNull = true)]
		public virtual int Next {
			get { return _next; }
			set { _next = value; }
		}

		public override bool Equals(object obj) {
			return EntityHelper.EntityReferenceEquals(this, obj);
		}

		public override int GetHashCode() {
			return base.GetHashCode();
		}
	}
}
