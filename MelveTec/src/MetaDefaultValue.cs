/*
 * Turns a column's default value into a typed MetaDefaultValue: a Type tag plus a boxed
 * DefaultValue. The value comes either from an NHibernate mapping Column or from a raw value read
 * from a database. The first Create overload tries literal matches and number and date parses in a
 * fixed order. The second branches on the MetaColumnType. Either one throws
 * NotImplementedException when it cannot read the input, or returns null when the column has no
 * default. Equality compares the Type tag and then the value, treating every integer width as the
 * same number. SQL text for the value comes from the Database through SqlDefinition.
 */
using System;
using System.Data;
using NHibernate.Mapping;

namespace MelveTec
{
	public class MetaDefaultValue
	{
		/// <summary>
		/// Trim removes any of these characters from both ends, so "('-5')" becomes "-5" and
		/// "((3))" becomes "3" before parsing.
		/// </summary>
		private static readonly char[] NEG_NUMBER_TRIM = new char[] { '(', ')', '\'' };

		/// <summary>
		/// Returns null when the mapping has no default. The order of checks decides the result.
		/// Booleans are matched case-insensitively first. Double and Decimal parsing is tried only
		/// for columns of those DbTypes. After that, any text that parses as Int64 becomes an
		/// Integer value, so a string column whose default is "42" yields Integer 42, not String.
		/// DateTime parsing comes next, and string columns come last.
		/// </summary>
		public static MetaDefaultValue Create(MetaColumnType columnType, Column column)
		{
			if (String.IsNullOrEmpty(column.DefaultValue))
				return null;

			if (column.DefaultValue.ToLowerInvariant() == "true")
				return True;

			if (column.DefaultValue.ToLowerInvariant() == "false")
				return False;

			double doubleValue;
			// The DbType guard means "(5)" in a Double column becomes Double 5.0 rather than
			// falling through to the Int64 parse below.
			if (columnType.DbType == MetaDbType.Double && Double.TryParse(column.DefaultValue.Trim(NEG_NUMBER_TRIM), out doubleValue))
				return new MetaDefaultValue(doubleValue);

			decimal decimalValue;
			if (columnType.DbType == MetaDbType.Decimal && Decimal.TryParse(column.DefaultValue.Trim(NEG_NUMBER_TRIM), out decimalValue))
				return new MetaDefaultValue(decimalValue);

			long longValue;
			if (Int64.TryParse(column.DefaultValue.Trim(NEG_NUMBER_TRIM), out longValue))
				return new MetaDefaultValue(longValue);

			DateTime dateValue;
			if (DateTime.TryParse(column.DefaultValue.Trim(NEG_NUMBER_TRIM), out dateValue))
				return new MetaDefaultValue(dateValue);

			// String defaults keep the raw, untrimmed text, including any quotes or parentheses.
			if (columnType.IsStringType)
				return new MetaDefaultValue(MetaDefaultValueType.String, column.DefaultValue);

			throw new NotImplementedException("MetaDefaultValue.Create doesn't understand NHibernate default value: " + column.DefaultValue);
		}

		/// <summary>
		/// Returns null for null or DBNull. Each column type accepts only string input; a
		/// non-string value reaches that type's exception message or a later check.
		/// </summary>
		public static MetaDefaultValue Create(MetaColumnType columnType, object defaultValue)
		{
			if (defaultValue == null || defaultValue == DBNull.Value)
				return null;

			if (columnType == MetaColumnType.Boolean)
			{
				// Only these six exact, case-sensitive spellings are accepted; "TRUE", for
				// example, throws below.
				if (defaultValue is string)
				{
					if ((string)defaultValue == "0")
						return False;
					if ((string)defaultValue == "1")
						return True;
					if ((string)defaultValue == "false")
						return False;
					if ((string)defaultValue == "true")
						return True;
					if ((string)defaultValue == "'0'")
						return False;
					if ((string)defaultValue == "'1'")
						return True;
				}

				throw new NotImplementedException("Cannot convert to Boolean from " + defaultValue.GetType().Name + ": " + defaultValue);
			}
			if (columnType == MetaColumnType.Int16)
			{
				if (defaultValue is string)
				{
					// Out-of-range text such as "40000" fails Int16.TryParse and reaches the
					// exception.
					var str = ((string)defaultValue).Trim(NEG_NUMBER_TRIM);
					short valueInt16;
					if (Int16.TryParse(str, out valueInt16))
						return new MetaDefaultValue(valueInt16);
				}

				throw new NotImplementedException("Cannot convert to Int16 from " + defaultValue.GetType().Name + ": " + defaultValue);
			}
			if (columnType == MetaColumnType.Double)
			{
				if (defaultValue is string)
				{
					var str = ((string)defaultValue).Trim(NEG_NUMBER_TRIM);
					double valueDouble;
					if (Double.TryParse(str, out valueDouble))
						return new MetaDefaultValue(valueDouble);
				}

				throw new NotImplementedException("Cannot convert to Double from " + defaultValue.GetType().Name + ": " + defaultValue);
			}
			if (columnType == MetaColumnType.Single)
			{
				if (defaultValue is string)
				{
					var str = ((string) defaultValue).Trim(NEG_NUMBER_TRIM);
					float valueFloat;
					if (Single.TryParse(str, out valueFloat))
						return new MetaDefaultValue(valueFloat);
				}
			}
			if (columnType == MetaColumnType.Int32)
			{
				if (defaultValue is string)
				{
					var str = ((string)defaultValue).Trim(NEG_NUMBER_TRIM);
					int valueInt32;
					if (Int32.TryParse(str, out valueInt32))
						return new MetaDefaultValue(valueInt32);
				}

				throw new NotImplementedException("Cannot convert to Int32 from " + defaultValue.GetType().Name + ": " + defaultValue);
			}
			if (columnType == MetaColumnType.Int64)
			{
				if (defaultValue is string)
				{
					var str = ((string)defaultValue).Trim(NEG_NUMBER_TRIM);
					long valueInt64;
					if (Int64.TryParse(str, out valueInt64))
						return new MetaDefaultValue(valueInt64);

					// Text that is not a number is kept unchanged as a Programmatic default
					// instead of throwing.
					return new MetaDefaultValue(MetaDefaultValueType.Programmatic, (string)defaultValue);
				}

				throw new NotImplementedException("Cannot convert to Int64 from " + defaultValue.GetType().Name + ": " + defaultValue);
			}
			// Auto-increment columns never get a default, whatever value was read.
			if (columnType == MetaColumnType.Int64AutoInc)
			{
				return null;
			}
			if (columnType == MetaColumnType.Guid)
			{
				if (defaultValue is string)
				{
					try
					{
						// The Guid constructor throws on text in the wrong format. The catch turns
						// any such failure into a Programmatic default holding the original text.
						var value = new Guid(defaultValue as string);
						return new MetaDefaultValue(value);
					}
					catch
					{
						return new MetaDefaultValue(MetaDefaultValueType.Programmatic, (string)defaultValue);
					}
				}
			}
			if (columnType == MetaColumnType.DateTime)
			{
				if (defaultValue is string)
				{
					// Only single quotes are stripped here, not parentheses. Parenthesised text
					// therefore fails the parse and becomes Programmatic.
					var str = ((string)defaultValue).Trim('\'');
					DateTime valueDateTime;
					if (DateTime.TryParse(str, out valueDateTime))
						return new MetaDefaultValue(valueDateTime);

					return new MetaDefaultValue(MetaDefaultValueType.Programmatic, (string)defaultValue);
				}

				throw new NotImplementedException("Cannot convert to DateTime from " + defaultValue.GetType().Name + ": " + defaultValue);
			}
			if (columnType == MetaColumnType.Binary)
			{
				// Do nothing
				return null;
			}
			if (columnType.IsStringType)
			{
				if (defaultValue is string)
					return new MetaDefaultValue(MetaDefaultValueType.String, (string)defaultValue);
			}
			if (columnType.IsDecimalType)
			{
				decimal valueDecimal;
				// The text is parsed without the NEG_NUMBER_TRIM step used for the other numeric
				// types.
				if (defaultValue is string && Decimal.TryParse((string)defaultValue, out valueDecimal))
					return new MetaDefaultValue(valueDecimal);

				throw new NotImplementedException("Cannot convert to Decimal from " + defaultValue.GetType().Name + ": " + defaultValue);
			}

			throw new NotImplementedException("Don't know how to get default values for column type: " + columnType);
		}

		/// <summary>
		/// short, int and long values all get the Integer tag, but the boxed runtime type still
		/// differs. Equals reconciles those differences.
		/// </summary>
		public MetaDefaultValue(short defaultValue)
		{
			Type = MetaDefaultValueType.Integer;
			DefaultValue = defaultValue;
		}

		public MetaDefaultValue(int defaultValue)
		{
			Type = MetaDefaultValueType.Integer;
			DefaultValue = defaultValue;
		}

		public MetaDefaultValue(long defaultValue)
		{
			Type = MetaDefaultValueType.Integer;
			DefaultValue = defaultValue;
		}

		public MetaDefaultValue(float defaultValue)
		{
			Type = MetaDefaultValueType.Single;
			DefaultValue = defaultValue;
		}

		public MetaDefaultValue(double defaultValue)
		{
			Type = MetaDefaultValueType.Double;
			DefaultValue = defaultValue;
		}

		public MetaDefaultValue(bool defaultValue)
		{
			Type = MetaDefaultValueType.Boolean;
			DefaultValue = defaultValue;
		}

		public MetaDefaultValue(Guid defaultValue)
		{
			Type = MetaDefaultValueType.Guid;
			DefaultValue = defaultValue;
		}

		public MetaDefaultValue(DateTime defaultValue)
		{
			Type = MetaDefaultValueType.DateTime;
			DefaultValue = defaultValue;
		}

		public MetaDefaultValue(decimal defaultValue)
		{
			Type = MetaDefaultValueType.Decimal;
			DefaultValue = defaultValue;
		}

		/// <summary>
		/// Only String and Programmatic defaults may carry raw text, and that text must not be
		/// null.
		/// </summary>
		public MetaDefaultValue(MetaDefaultValueType defaultValueType, string defaultValue)
		{
			if (defaultValueType != MetaDefaultValueType.Programmatic && defaultValueType != MetaDefaultValueType.String)
				throw new ArgumentException("MetaDefaultValue only supports strings for String or Programmatic types.");

			if (defaultValue == null)
				throw new ArgumentNullException("defaultValue");

			Type = defaultValueType;
			DefaultValue = defaultValue;
		}

		/// <summary>
		/// Leaves DefaultValue null. The CurrentDateTime instance below is built with it.
		/// </summary>
		private MetaDefaultValue(MetaDefaultValueType defaultValueType)
		{
			Type = defaultValueType;
		}

		public object DefaultValue { get; protected set; }
		public MetaDefaultValueType Type { get; protected set; }

		public string SqlDefinition(Database database)
		{
			return database.GetDefaultValue(this);
		}

		/// <summary>
		/// Requires the same runtime class and the same Type tag. CurrentDateTime values are equal
		/// without comparing their values.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj == null)
				return false;
			if (GetType() != obj.GetType())
				return false;

			MetaDefaultValue mdv = (MetaDefaultValue) obj;
			if (Type != mdv.Type)
				return false;

			if (Type == MetaDefaultValueType.CurrentDateTime)
				return true;

			// DefaultValue can be a string or an object, .Equals needs to be called on the (object)
			if (DefaultValue is Int16 || DefaultValue is Int32 || DefaultValue is Int64)
			{
				// Plain boxed Equals would report Int32 5 and Int64 5 as different. Widening both
				// to Int64 makes (short)5 equal to 5L.
				if (mdv.DefaultValue is Int16 || mdv.DefaultValue is Int32 || mdv.DefaultValue is Int64)
				{
					return Convert.ToInt64(DefaultValue) == Convert.ToInt64(mdv.DefaultValue);
				}
			}

			return DefaultValue.Equals(mdv.DefaultValue);
		}

		/// <summary>
		/// The hash comes from the value alone. When the value is null, as for CurrentDateTime, the
		/// hash comes from the Type tag.
		/// </summary>
		public override int GetHashCode()
		{
			// DefaultValue can be a string or an object, .Equals needs to be called on the (object)
			if (DefaultValue == null)
				return Type.GetHashCode();
			return DefaultValue.GetHashCode();
		}

		/// <summary>
		/// Casting to object uses reference comparison, which avoids calling this overloaded
		/// operator again.
		/// </summary>
		public static bool operator ==(MetaDefaultValue left, MetaDefaultValue right)
		{
			if ((object)left == null && (object)right == null)
				return true;
			if ((object)left == null || (object)right == null)
				return false;

			return left.Equals(right);
		}

		public static bool operator !=(MetaDefaultValue left, MetaDefaultValue right)
		{
			return !(left == right);
		}

		/// <summary>
		/// Produces text such as "Int64: 5"; a value-less instance prints its Type name.
		/// </summary>
		public override string ToString()
		{
			if (DefaultValue == null)
				return Type.ToString();
			return DefaultValue.GetType().Name + ": " + DefaultValue;
		}

		/// <summary>
		/// Create returns these shared instances for boolean defaults, so separate callers can
		/// receive the same object.
		/// </summary>
		public static readonly MetaDefaultValue True = new MetaDefaultValue(true);
		public static readonly MetaDefaultValue False = new MetaDefaultValue(false);
		public static readonly MetaDefaultValue CurrentDateTime = new MetaDefaultValue(MetaDefaultValueType.CurrentDateTime);
	}
}
