using System;
using System.Collections.Generic;
using System.Linq;
using Castle.ActiveRecord;
using SelviTia.Support;
using SelviTia.Support.Wpf;

namespace BelriZo.Business.Data
{
	/// <summary>
	/// Abstract base class for EmailDetails. Properties and methods of this class will be overridden in the EmailDetails class.
	/// </summary>
	public abstract class EmailDetailsBase : ModellerRecordBase, IEmailDetails, IModellerRecordBase
	{
		#region Constructors

		/// <summary>
		/// Provides a constructor for initializing EmailDetails
		/// </summary>
		public EmailDetailsBase()
		{
			// Runs after field initializers, so a new record starts with a null address, a zero
			// count and all three flags false until it is set or loaded.
			PartialClassInitializer<EmailDetailsBase>.Initialize(this);
		}

		#endregion

		#region Properties and fields

		#region EmailAddress

		/// <summary>
		/// EmailAddress property's property name.
		/// </summary>
		public const string EmailAddressProperty = "EmailAddress";

		/// <summary>
		/// Private property. Use the <see cref="EmailAddress"/> property to access.
		/// </summary>
		private string _emailAddress;

		/// <summary>
		/// Gets or sets the email address.
		///&#13&#13There is no defined maximum length for this field.
		/// <para>Database column type: String</para>
		/// </summary>
		[Property(ColumnType = "String", Access = PropertyAccess.FieldCamelcaseUnderscore, NotNull = true)]
		public virtual string EmailAddress
		{
			get { return _emailAddress; }
			set
			{
				// Strings compare by value, so assigning an equal address raises no notification.
				// The column is NotNull, so a null address is rejected when the record is saved.
				if (_emailAddress != value)
				{
					_emailAddress = value;
					this.NotifyPropertyChanged(EmailAddressProperty);
				}
			}
		}

		#endregion

		#region EmailsPerYear

		/// <summary>
		/// EmailsPerYear property's property name.
		/// </summary>
		public const string EmailsPerYearProperty = "EmailsPerYear";

		/// <summary>
		/// Private property. Use the <see cref="EmailsPerYear"/> property to access.
		/// </summary>
		private int _emailsPerYear;

		/// <summary>
		/// Gets or sets the number of emails per year.
		/// <para>Database column type: Int32</para>
		/// </summary>
		[Property(ColumnType = "Int32", Access = PropertyAccess.FieldCamelcaseUnderscore, NotNull = true)]
		public virtual int EmailsPerYear
		{
			get { return _emailsPerYear; }
			set
			{
				// No range is enforced here; zero and negative counts are stored as given.
				if (_emailsPerYear != value)
				{
					_emailsPerYear = value;
					this.NotifyPropertyChanged(EmailsPerYearProperty);
				}
			}
		}

		#endregion

		#region MajorVersionsEmail

		/// <summary>
		/// MajorVersionsEmail property's property name.
		/// </summary>
		public const string MajorVersionsEmailProperty = "MajorVersionsEmail";

		/// <summary>
		/// Private property. Use the <see cref="MajorVersionsEmail"/> property to access.
		/// </summary>
		private bool _majorVersionsEmail;

		/// <summary>
		/// Gets or sets whether to send an email to the email address about major versions.
		/// <para>Database column type: Boolean</para>
		/// </summary>
		[Property(ColumnType = "Boolean", Access = PropertyAccess.FieldCamelcaseUnderscore, NotNull = true)]
		public virtual bool MajorVersionsEmail
		{
			get { return _majorVersionsEmail; }
			set
			{
				if (_majorVersionsEmail != value)
				{
					_majorVersionsEmail = value;
					this.NotifyPropertyChanged(MajorVersionsEmailProperty);
				}
			}
		}

		#endregion

		#region MinorVersionsEmail

		/// <summary>
		/// MinorVersionsEmail property's property name.
		/// </summary>
		public const string MinorVersionsEmailProperty = "MinorVersionsEmail";

		/// <summary>
		/// Private property. Use the <see cref="MinorVersionsEmail"/> property to access.
		/// </summary>
		private bool _minorVersionsEmail;

		/// <summary>
		/// Gets or sets whether to send an email to the email address about minor versions.
		/// <para>Database column type: Boolean</para>
		/// </summary>
		[Property(ColumnType = "Boolean", Access = PropertyAccess.FieldCamelcaseUnderscore, NotNull = true)]
		public virtual bool MinorVersionsEmail
		{
			get { return _minorVersionsEmail; }
			set
			{
				if (_minorVersionsEmail != value)
				{
					_minorVersionsEmail = value;
					this.NotifyPropertyChanged(MinorVersionsEmailProperty);
				}
			}
		}

		#endregion

		#region SecurityAlertsEmail

		/// <summary>
		/// SecurityAlertsEmail property's property name.
		/// </summary>
		public const string SecurityAlertsEmailProperty = "SecurityAlertsEmail";

		/// <summary>
		/// Private property. Use the <see cref="SecurityAlertsEmail"/> property to access.
		/// </summary>
		private bool _securityAlertsEmail;

		/// <summary>
		/// Gets or sets whether to send an email to the email address about security alerts.
		/// <para>Database column type: Boolean</para>
		/// </summary>
		[Property(ColumnType = "Boolean", Access = PropertyAccess.FieldCamelcaseUnderscore, NotNull = true)]
		public virtual bool SecurityAlertsEmail
		{
			get { return _securityAlertsEmail; }
			set
			{
				if (_securityAlertsEmail != value)
				{
					_securityAlertsEmail = value;
					this.NotifyPropertyChanged(SecurityAlertsEmailProperty);
				}
			}
		}

		#endregion

		#region EmailSettings
		/// <summary>
		/// EmailSettings property's property name.
		/// </summary>
		public const string EmailSettingsProperty = "EmailSettings";

		/// <summary>
		/// Private property. Use the <see cref="EmailSettings"/> property to access.
		/// </summary>
		private IEmailSettings _emailSettings;

		/// <summary>
		/// Gets or sets EmailSettings. You can also use the SetEmailSettings method.
		/// </summary>
		[BelongsTo("EmailSettingsId", Access = PropertyAccess.FieldCamelcaseUnderscore, Type = typeof(EmailSettings))]
		public virtual IEmailSettings EmailSettings
		{
			get { return _emailSettings; }
			set
			{
				SetEmailSettings(value, SetOptions.Default);
			}
		}

		/// <summary>
		/// Sets EmailSettings with options.
		/// </summary>
		public virtual void SetEmailSettings(IEmailSettings value, SetOptions options)
		{
			// The cast to object compares references directly and skips the overloaded == below.
			// The field is assigned before either list is touched. If adding to the new list sets
			// this property back to the same settings, this check then sees equal references and
			// stops the loop.
			if ((object)_emailSettings != (object)value)
			{
				var oldValue = _emailSettings;
				_emailSettings = value;
				// True and Default both keep the other side's list in step. Only an explicit False
				// changes this field alone and leaves both lists untouched.
				if (options.Bidirectional != BooleanOrDefault.False)
				{
					// The Contains checks keep each list free of duplicates. The casts require the
					// runtime object to be an EmailDetails; any other subclass of this base throws
					// InvalidCastException here.
					if (oldValue != null && oldValue.EmailDetails.Contains((EmailDetails)this))
					{
						((IEmailSettings)oldValue).EmailDetails.Remove((EmailDetails)this);
					}
					if (value != null && !value.EmailDetails.Contains((EmailDetails)this))
					{
						value.EmailDetails.Add((EmailDetails)this);
					}
				}
				// Raised only for a real change, after both sides have been updated.
				this.NotifyPropertyChanged(EmailSettingsProperty);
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
			// Equals and == both go through EntityHelper so they agree. If either changes,
			// GetHashCode must stay consistent with them: objects that compare equal need equal
			// hash codes.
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
		public static bool operator ==(EmailDetailsBase a, EmailDetailsBase b)
		{
			return EntityHelper.EntityReferenceEquals(a, b);
		}
		/// <summary>
		/// Defined as the negation of == so the two operators never disagree.
		/// </summary>
		public static bool operator !=(EmailDetailsBase a, EmailDetailsBase b)
		{
			return !(a == b);
		}
		#endregion
	}
}
