/*
 * Describes a column's storage type as a MetaDbType plus, where relevant, a string length or
 * decimal precision and scale. Instances come from shared static presets, public constructors, or
 * an NHibernate mapped column. The mapping logic turns NHibernate SQL types into MetaDbType and
 * MetaDbType back into System.Data.DbType. Type descriptors then compare by value, print
 * themselves, build a SQL type definition, and decide whether and how to convert values between
 * two column types.
 */
namespace MelveTec
{
	using System;
	using System.Data;
	using NHibernate.Engine;
	using NHibernate.Mapping;
	using NHibernate.SqlTypes;
	using NHibernate.Type;

	/// <summary>
	/// Only DbType, plus Length for String and StringFixedLength or Precision and Scale for
	/// Decimal, carries meaning. The other fields stay at zero and are ignored by equality and
	/// hashing.
	/// </summary>
	public class MetaColumnType
	{
		/// <summary>
		/// These presets are built through the protected constructor, so their Length, Precision
		/// and Scale are all zero.
		/// </summary>
		public static readonly MetaColumnType Binary = new MetaColumnType(MetaDbType.Binary);
		public static readonly MetaColumnType Boolean = new MetaColumnType(MetaDbType.Boolean);
		public static readonly MetaColumnType DateTime = new MetaColumnType(MetaDbType.DateTime);
		public static readonly MetaColumnType Double = new MetaColumnType(MetaDbType.Double);
		public static readonly MetaColumnType Guid = new MetaColumnType(MetaDbType.Guid);
		public static readonly MetaColumnType Int16 = new MetaColumnType(MetaDbType.Int16);
		public static readonly MetaColumnType Int32 = new MetaColumnType(MetaDbType.Int32);
		public static readonly MetaColumnType Int64 = new MetaColumnType(MetaDbType.Int64);
		public static readonly MetaColumnType Int64AutoInc = new MetaColumnType(MetaDbType.Int64AutoInc);
		public static readonly MetaColumnType Single = new MetaColumnType(MetaDbType.Single);
		/// <summary>
		/// Uses the variable-length string constructor, so this preset is String with Length 255.
		/// </summary>
		public static readonly MetaColumnType String255 = new MetaColumnType(255L);
		public static readonly MetaColumnType StringText = new MetaColumnType(MetaDbType.StringText);

		public MetaColumnType(long length)
		{
			this.DbType = MetaDbType.String;
			this.Length = length;
		}

		/// <summary>
		/// The nullable arguments are read only for the matching kinds. A null length for a string
		/// kind, or a null precision or scale for Decimal, makes .Value throw
		/// InvalidOperationException.
		/// </summary>
		internal MetaColumnType(MetaDbType type, long? stringLength, int? precision, int? scale)
		{
			this.DbType = type;
			if (this.DbType == MetaDbType.String || this.DbType == MetaDbType.StringFixedLength)
			{
				this.Length = stringLength.Value;
			}

			if (this.DbType == MetaDbType.Decimal)
			{
				this.Precision = precision.Value;
				this.Scale = scale.Value;
			}
		}

		public MetaColumnType(long length, bool fixedLength)
		{
			this.DbType = fixedLength ? MetaDbType.StringFixedLength : MetaDbType.String;
			this.Length = length;
		}

		public MetaColumnType(int precision, int scale)
		{
			this.DbType = MetaDbType.Decimal;
			this.Precision = precision;
			this.Scale = scale;
		}

		/// <summary>
		/// The column's SQL type is resolved once and drives every step below. A string without a
		/// defined length gets 255. Integer identifier columns may be promoted to the
		/// auto-increment kind.
		/// </summary>
		internal MetaColumnType(NHibernate.Mapping.Column column, IMapping mapping)
		{
			SqlType sqlType = column.GetSqlTypeCode(mapping);
			this.DbType = MapHHibernateToMetaDbType(column.Value.Type, sqlType);

			if (this.DbType == MetaDbType.String || this.DbType == MetaDbType.StringFixedLength)
			{
				if (sqlType.LengthDefined)
				{
					this.Length = sqlType.Length;
				}
				else
				{
					this.Length = 255;
				}
			}

			if (this.DbType == MetaDbType.Decimal)
			{
				if (sqlType.PrecisionDefined)
				{
					this.Precision = sqlType.Precision;
					this.Scale = sqlType.Scale;
				}
				else
				{
					//No precision defined, we assume these defaults...
					this.Precision = 19;
					this.Scale = 4;
				}
			}

			// An Int32 or Int64 simple value is promoted to Int64AutoInc when its generator
			// properties have a "sequence" key or its generator strategy is "native", in any
			// letter case. An Int32 identifier therefore reports as 64-bit from here on.
			if (this.DbType == MetaDbType.Int32 || this.DbType == MetaDbType.Int64)
			{
				if (column.Value.IsSimpleValue)
				{
					SimpleValue value = (SimpleValue)column.Value;

					if ((value.IdentifierGeneratorProperties != null && value.IdentifierGeneratorProperties.ContainsKey("sequence")) || value.IdentifierGeneratorStrategy.ToLower() == "native")
					{
						this.DbType = MetaDbType.Int64AutoInc;
					}
				}
			}

		}

		protected MetaColumnType(MetaDbType dbType)
		{
			this.DbType = dbType;
		}

		public MetaDbType DbType { get; protected set; }

		public int Precision { get; protected set; }

		public int Scale { get; protected set; }

		public long Length { get; protected set; }

		public bool IsStringType { get { return this.DbType == MetaDbType.String || this.DbType == MetaDbType.StringFixedLength || this.DbType == MetaDbType.StringText; } }

		public bool IsIntegerType { get { return this.DbType == MetaDbType.Int16 || this.DbType == MetaDbType.Int32 || this.DbType == MetaDbType.Int64 || this.DbType == MetaDbType.Int64AutoInc; } }

		public System.Data.DbType SystemDbType { get { return MapMetaDbTypeToDbType(this.DbType); } }

		public bool IsDecimalType { get { return this.DbType == MetaDbType.Decimal; } }

		public bool IsFloatingType { get { return this.DbType == MetaDbType.Single || this.DbType == MetaDbType.Double; } }

		/// <summary>
		/// Gives a comparable capacity for any string kind. StringText reports long.MaxValue, so
		/// every sized string fits into it in TransformData's length check.
		/// </summary>
		public long StringLength
		{
			get
			{
				if (!this.IsStringType)
				{
					throw new Exception("StringLength cannot be checked for types that are not strings.");
				}

				if (this.DbType == MetaDbType.StringText)
				{
					return long.MaxValue;
				}

				return this.Length;
			}
		}

		public bool IsAutoIncType { get { return this.DbType == MetaDbType.Int64AutoInc; } }

		/// <summary>
		/// The order of checks matters. A StringClobType maps to StringText whatever its DbType is.
		/// A CustomType backed by Byte widens to Int16. A Byte without a CustomType falls through
		/// to the switch and throws.
		/// </summary>
		private MetaDbType MapHHibernateToMetaDbType(IType type, SqlType sqlType)
		{
			if (type is StringClobType)
			{
				return MetaDbType.StringText;
			}

			if (type is CustomType && sqlType.DbType == System.Data.DbType.Byte)
			{
				return MetaDbType.Int16;
			}

			switch (sqlType.DbType)
			{
				case System.Data.DbType.Binary:
					return MetaDbType.Binary;

				case System.Data.DbType.Boolean:
					return MetaDbType.Boolean;

				case System.Data.DbType.DateTime:
					return MetaDbType.DateTime;

				case System.Data.DbType.Decimal:
					return MetaDbType.Decimal;

				case System.Data.DbType.Double:
					return MetaDbType.Double;

				case System.Data.DbType.Single:
					return MetaDbType.Single;

				case System.Data.DbType.Guid:
					return MetaDbType.Guid;

				case System.Data.DbType.Int16:
					return MetaDbType.Int16;

				case System.Data.DbType.Int32:
					return MetaDbType.Int32;

				case System.Data.DbType.Int64:
					return MetaDbType.Int64;

				case System.Data.DbType.String:
					return MetaDbType.String;

				case System.Data.DbType.StringFixedLength:
					return MetaDbType.StringFixedLength;

				default:
					throw new NotImplementedException("No mapping to MetaDbType for: " + sqlType.DbType);
			}
		}

		/// <summary>
		/// The mapping loses detail. Int64AutoInc collapses to Int64 and StringText to String, so
		/// converting back through MapHHibernateToMetaDbType cannot recover those kinds.
		/// </summary>
		public static System.Data.DbType MapMetaDbTypeToDbType(MetaDbType metaDbType)
		{
			switch (metaDbType)
			{
				case MetaDbType.Binary:
					return System.Data.DbType.Binary;

				case MetaDbType.Boolean:
					return System.Data.DbType.Boolean;

				case MetaDbType.Byte:
					return System.Data.DbType.Byte;

				case MetaDbType.DateTime:
					return System.Data.DbType.DateTime;

				case MetaDbType.Decimal:
					return System.Data.DbType.Decimal;

				case MetaDbType.Double:
					return System.Data.DbType.Double;

				case MetaDbType.Guid:
					return System.Data.DbType.Guid;

				case MetaDbType.Int16:
					return System.Data.DbType.Int16;

				case MetaDbType.Int32:
					return System.Data.DbType.Int32;

				case MetaDbType.Int64:
				case MetaDbType.Int64AutoInc:
					return System.Data.DbType.Int64;

				case MetaDbType.Single:
					return System.Data.DbType.Single;

				case MetaDbType.String:
				case MetaDbType.StringText:
					return System.Data.DbType.String;

				case MetaDbType.StringFixedLength:
					return System.Data.DbType.StringFixedLength;

				default:
					throw new NotImplementedException();
			}
		}

		/// <summary>
		/// Appends the length or the precision and scale after the enum name. String255 prints
		/// "String(255)", and a Decimal of 19 and 4 prints "Decimal(19,4)".
		/// </summary>
		public override string ToString()
		{
			string value = this.DbType.ToString();

			if (this.DbType == MetaDbType.String || this.DbType == MetaDbType.StringFixedLength)
			{
				value = value + "(" + this.Length + ")";
			}

			if (this.DbType == MetaDbType.Decimal)
			{
				value = value + "(" + this.Precision + "," + this.Scale + ")";
			}

			return value;
		}

		/// <summary>
		/// Uses the same suffix rule as ToString, but the base name comes from database.GetTypeName
		/// for this DbType.
		/// </summary>
		public string SqlDefinition(Database database)
		{
			string value = database.GetTypeName(this.DbType);

			if (this.DbType == MetaDbType.String || this.DbType == MetaDbType.StringFixedLength)
			{
				value = value + "(" + this.Length + ")";
			}

			if (this.DbType == MetaDbType.Decimal)
			{
				value = value + "(" + this.Precision + "," + this.Scale + ")";
			}

			return value;
		}

		/// <summary>
		/// Equality is by value, and only over the fields that matter for the kind. Two Int32
		/// instances are equal whatever their unused Length holds. A subclass instance never equals
		/// a base instance because the runtime types must match.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj == null)
				return false;

			if (this.GetType() != obj.GetType())
			{
				return false;
			}

			MetaColumnType otherColumnType = (MetaColumnType)obj;

			if (this.DbType != otherColumnType.DbType)
			{
				return false;
			}

			if (this.DbType == MetaDbType.Decimal)
			{
				if (this.Precision != otherColumnType.Precision || this.Scale != otherColumnType.Scale)
				{
					return false;
				}
			}

			if (this.DbType == MetaDbType.String || this.DbType == MetaDbType.StringFixedLength)
			{
				if (this.Length != otherColumnType.Length)
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Mixes in exactly the fields that Equals compares, so equal instances hash alike.
		/// </summary>
		public override int GetHashCode()
		{
			int hashcode = this.DbType.GetHashCode();

			if (this.DbType == MetaDbType.Decimal)
			{
				hashcode = hashcode ^ this.Precision.GetHashCode() ^ this.Scale.GetHashCode();
			}

			if (this.DbType == MetaDbType.String || this.DbType == MetaDbType.StringFixedLength)
			{
				hashcode = hashcode ^ this.Length.GetHashCode();
			}

			return hashcode;
		}
		/// <summary>
		/// The casts to object compare references and avoid calling this operator again. Two nulls
		/// are equal, and one null is unequal.
		/// </summary>
		public static bool operator ==(MetaColumnType left, MetaColumnType right)
		{
			if ((object)left == null && (object)right == null)
			{
				return true;
			}

			if ((object)left == null || (object)right == null)
			{
				return false;
			}

			return left.Equals(right);
		}
		public static bool operator !=(MetaColumnType left, MetaColumnType right)
		{
			return !(left == right);
		}

		/// <summary>
		/// The result is true only for these cases: string to any string kind, string to Decimal,
		/// and the three integer widenings Int16→Int32, Int16→Int64 and Int32→Int64. The comparison
		/// uses exact DbType values, so Int64AutoInc is never a target, and identical non-string
		/// types such as Int32→Int32 return false.
		/// </summary>
		public bool IsConvertibleFrom(MetaColumnType sourceType)
		{
			if (sourceType.IsStringType && this.IsStringType)
			{
				return true;
			}

			if (sourceType.IsStringType && this.IsDecimalType)
			{
				return true;
			}

			if ((sourceType.DbType == MetaDbType.Int16 && this.DbType == MetaDbType.Int32) ||
				(sourceType.DbType == MetaDbType.Int16 && this.DbType == MetaDbType.Int64) ||
				(sourceType.DbType == MetaDbType.Int32 && this.DbType == MetaDbType.Int64))
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Call IsConvertibleFrom first or expect an exception. Null and DBNull pass through
		/// unchanged once the types have been accepted.
		/// </summary>
		public object TransformData(object sourceData, MetaColumnType sourceType)
		{
			if (!this.IsConvertibleFrom(sourceType))
			{
				throw new Exception("Data cannot be transformed since types are not compatible: " + sourceType + " to " + this);
			}

			if (sourceData == DBNull.Value || sourceData == null)
			{
				return sourceData;
			}

			// A string passes unchanged only when the source capacity fits the target's. Moving
			// String(255) into String(50) skips this branch, matches no later branch, and reaches
			// the final throw.
			if (sourceType.IsStringType && this.IsStringType && sourceType.StringLength <= this.StringLength)
			{
				return sourceData;
			}

			if (sourceType.IsStringType && this.IsDecimalType)
			{
				// Requires sourceData to be a string. It is parsed with the current culture, so a
				// bad format throws FormatException.
				return decimal.Parse((string)sourceData);
			}

			// After IsConvertibleFrom, the only targets here are Int32 and Int64. An Int16 value
			// of 7 going to Int64 returns 7L through Convert.ToInt64.
			if (sourceType.IsIntegerType && this.IsIntegerType)
			{
				if (this.DbType == MetaDbType.Int32)
				{
					return Convert.ToInt32(sourceData);
				}

				return Convert.ToInt64(sourceData);
			}

			throw new NotImplementedException("Missing a transformation in MetaColumnType.TransformData.");
		}


	}
}
