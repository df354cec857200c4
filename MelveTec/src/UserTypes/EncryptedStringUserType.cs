/*
 * Maps a string property to a column whose stored value goes through Security.Encryption, using
 * the EncryptedStringPassword of the session factory's connection provider. Writes call
 * EncryptToString and reads call DecryptToString. Null, empty and whitespace-only values skip the
 * helpers and are stored and read back unchanged. The type reports itself as immutable, so copy
 * and cache hooks hand back the same reference.
 */
using System;
using System.Data;
using NHibernate;
using NHibernate.Engine;
using NHibernate.SqlTypes;
using NHibernate.UserTypes;
using ISession = NHibernate.ISession;

namespace MelveTec.UserTypes
{
	public class EncryptedStringUserType : IUserTypeWithSession
	{
		public System.Type ReturnedType => typeof(string);

		bool IUserTypeWithSession.Equals(object x, object y)
		{
			// Calls the static object.Equals, which handles nulls and compares the plain string
			// values.
			return Equals(x, y);
		}

		public int GetHashCode(object x)
		{
			return x.GetHashCode();
		}

		public object NullSafeGet(IDataReader dr, string[] names, ISessionImplementor session, object owner)
		{
			string encryptedString = (string)NHibernateUtil.String.NullSafeGet(dr, names[0]);
			// Null, empty and whitespace-only values were written without encryption, so they are
			// returned as they were stored.
			if (string.IsNullOrWhiteSpace(encryptedString))
				return encryptedString;

			// Requires the configured connection provider to be a DatabaseConnectionProvider; the
			// cast throws for any other provider type.
			var connectionProvider = (NHibernateExtensions.DatabaseConnectionProvider)session.Factory.Settings.ConnectionProvider;
			return Security.Encryption.DecryptToString(connectionProvider.EncryptedStringPassword, encryptedString);
		}

		public void NullSafeSet(IDbCommand cmd, object value, int index, ISessionImplementor session)
		{
			var stringValue = value as string;
			if (stringValue == null)
			{
				((IDataParameter)cmd.Parameters[index]).Value = DBNull.Value;
				return;
			}

			// Blank strings are written as they are rather than as null, so an empty string still
			// reads back as an empty string.
			if (string.IsNullOrWhiteSpace(stringValue))
			{
				((IDataParameter)cmd.Parameters[index]).Value = stringValue;
				return;
			}

			var connectionProvider = (NHibernateExtensions.DatabaseConnectionProvider)session.Factory.Settings.ConnectionProvider;
			var encryptedString = Security.Encryption.EncryptToString(connectionProvider.EncryptedStringPassword, stringValue);
			((IDataParameter)cmd.Parameters[index]).Value = encryptedString;
		}

		/// <summary>
		/// Strings cannot be changed in place, so DeepCopy, Replace, Assemble and Disassemble can
		/// all return their input unchanged.
		/// </summary>
		public bool IsMutable => false;

		public object DeepCopy(object value)
		{
			return value;
		}

		public object Replace(object original, object target, object owner)
		{
			return original;
		}

		public object Assemble(object cached, object owner)
		{
			return cached;
		}

		public object Disassemble(object value)
		{
			return value;
		}
	}
}
