using System;
using System.Collections.Generic;
using System.Linq;
using SelviTia.Support;
using Castle.ActiveRecord;
using NHibernate.Criterion;
namespace Pleasant.Net.Mail.Logging
{
	/// <summary>
	/// An attachment associated with a particular mail logged message
	/// </summary>
	public abstract class AttachmentLogBase : ModellerRecordBase, IAttachmentLog
	{
		#region Constructors
		/// <summary>
		/// Default constructor
		/// </summary>
		public AttachmentLogBase()
		{
			PartialClassInitializer<AttachmentLogBase>.Initialize(this);
		}
		#endregion
		#region Properties
		#region Name
		/// <summary>
		/// Name property name
		/// </summary>
		public const string NameProperty = "Name";
		private string _name;
		/// <summary>
		/// Name
		/// </summary>
		[Property(ColumnType = "String", Access = PropertyAccess.FieldLowercaseUnderscore)]
		public virtual string Name
		{
			get
			{
				return _name;
			}
			set
			{
				// Assigning an equal name raises no notification.
				if(_name != value)
				{
					_name = value;
					NotifyPropertyChanged(NameProperty);
				}
			}
		}
		#endregion Name
		#region Message
		/// <summary>
		/// Message property name
		/// </summary>
		public const string MessageProperty = "Message";
		private IMailMessageLog _message;
		/// <summary>
		/// Message
		/// </summary>
		[BelongsTo("MessageId", Type = typeof(MailMessageLog), Access = PropertyAccess.FieldLowercaseUnderscore)]
		public virtual IMailMessageLog Message
		{
			get
			{
				return _message;
			}
			set
			{
				SetMessage(value, SetOptions.Default);
			}
		}
		/// <summary>
		/// Set the Message
		/// </summary>
		public virtual void SetMessage(IMailMessageLog value, SetOptions options)
		{
			// Both sides are interface-typed, so this compares references. Re-assigning the same
			// message does nothing and raises no notification.
			if(_message != value)
			{
				IMailMessageLog oldValue = _message;
				_message = value;
				// Any option other than an explicit False keeps the message's AttachmentLogs in
				// step. False changes only this side of the link.
				if(options.Bidirectional != BooleanOrDefault.False)
				{
					// The Contains checks stop the attachment from being removed twice or listed
					// twice. It leaves the old message before it joins the new one.
					if(oldValue != null
						&& oldValue.AttachmentLogs.Contains(this))
					{
						oldValue.AttachmentLogs.Remove(this);
					}
					if(value != null
						&& !value.AttachmentLogs.Contains(this))
					{
						value.AttachmentLogs.Add(this);
					}
				}
				// Raised only after both collections are updated, so listeners see a consistent
				// link.
				NotifyPropertyChanged(MessageProperty);
			}
		}
		#endregion Message
		#endregion Properties
		#region Equality
		/// <summary>
		/// Determines whether the specified entity has the
		/// same type and key as the current entity.
		/// </summary>
		public override bool Equals(object obj)
		{
			return (EntityHelper.EntityReferenceEquals(this, obj));
		}
		/// <summary>
		/// Returns the HashCode for the current entity.
		/// </summary>
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		/// <summary>
		/// Equality operator.
		/// Returns a value indicating whether this instance is equal to a specified object.
		/// </summary>
		public static bool operator ==(AttachmentLogBase a, AttachmentLogBase b)
		{
			return (EntityHelper.EntityReferenceEquals(a, b));
		}
		/// <summary>
		/// Inequality operator.
		/// Returns a value indicating whether this instance is not equal to a specified object.
		/// </summary>
		public static bool operator !=(AttachmentLogBase a, AttachmentLogBase b)
		{
			// Defined through == so both operators always agree.
			return !(a == b);
		}
		#endregion
	}
}
