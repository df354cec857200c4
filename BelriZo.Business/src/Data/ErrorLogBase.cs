using System;
using Castle.ActiveRecord;
using SelviTia.Support;
using SelviTia.Support.Wpf;

namespace BelriZo.Business.Data
{
	/// <summary>
	/// Abstract base class for ErrorLog. Properties and methods of this class will be overridden in the ErrorLog class.
	/// </summary>
	public abstract class ErrorLogBase : ModellerRecordBase, IErrorLog, IModellerRecordBase
	{
		#region Constructors

		/// <summary>
		/// Provides a constructor for initializing ErrorLog
		/// </summary>
		public ErrorLogBase()
		{
			// Runs after field initializers, so all three text fields start null.
			PartialClassInitializer<ErrorLogBase>.Initialize(this);
		}

		#endregion

		#region Properties and fields

		#region Exception

		/// <summary>
		/// Exception property's property name.
		/// </summary>
		public const string ExceptionProperty = "Exception";

		/// <summary>
		/// Private property. Use the <see cref="Exception"/> property to access.
		/// </summary>
		private string _exception;

		/// <summary>
		/// Gets or sets the exception.
		///&#13&#13There is no defined maximum length for this field.
		/// <para>Database column type: StringClob</para>
		/// </summary>
		[Property(ColumnType = "StringClob", Access = PropertyAccess.FieldCamelcaseUnderscore)]
		public virtual string Exception
		{
			get { return _exception; }
			set
			{
				// None of the three columns is NotNull, so each may be null and is saved that way.
				// Strings compare by value with ordinal rules, so a change in case alone still
				// raises a notification.
				if (_exception != value)
				{
					_exception = value;
					this.NotifyPropertyChanged(ExceptionProperty);
				}
			}
		}

		#endregion

		#region Message

		/// <summary>
		/// Message property's property name.
		/// </summary>
		public const string MessageProperty = "Message";

		/// <summary>
		/// Private property. Use the <see cref="Message"/> property to access.
		/// </summary>
		private string _message;

		/// <summary>
		/// Gets or sets the message.
		///&#13&#13There is no defined maximum length for this field.
		/// <para>Database column type: StringClob</para>
		/// </summary>
		[Property(ColumnType = "StringClob", Access = PropertyAccess.FieldCamelcaseUnderscore)]
		public virtual string Message
		{
			get { return _message; }
			set
			{
				if (_message != value)
				{
					_message = value;
					this.NotifyPropertyChanged(MessageProperty);
				}
			}
		}

		#endregion

		#region Module

		/// <summary>
		/// Module property's property name.
		/// </summary>
		public const string ModuleProperty = "Module";

		/// <summary>
		/// Private property. Use the <see cref="Module"/> property to access.
		/// </summary>
		private string _module;

		/// <summary>
		/// Gets or sets the module that the error occurred.
		///&#13&#13There is no defined maximum length for this field.
		/// <para>Database column type: String</para>
		/// </summary>
		[Property(ColumnType = "StringClob", Access = PropertyAccess.FieldCamelcaseUnderscore)]
		public virtual string Module
		{
			get { return _module; }
			set
			{
				if (_module != value)
				{
					_module = value;
					this.NotifyPropertyChanged(ModuleProperty);
				}
			}
		}

		#endregion

		#endregion

		#region ReSharper Equals

		/// <summary>
		/// Returns true if the two entities are the same.
		/// </summary>
		public override bool Equals(object obj)
		{
			// Equality goes through EntityHelper rather than comparing Exception, Message or
			// Module here.
			return EntityHelper.EntityReferenceEquals(this, obj);
		}

		/// <summary>
		/// Returns the hash code for this entity.
		/// </summary>
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <summary>
		/// Static, so either operand may be null without a call being made on it.
		/// </summary>
		public static bool operator ==(ErrorLogBase a, ErrorLogBase b)
		{
			return EntityHelper.EntityReferenceEquals(a, b);
		}
		/// <summary>
		/// Defined as the negation of == so the two operators never disagree.
		/// </summary>
		public static bool operator !=(ErrorLogBase a, ErrorLogBase b)
		{
			return !(a == b);
		}
		#endregion
	}
}
