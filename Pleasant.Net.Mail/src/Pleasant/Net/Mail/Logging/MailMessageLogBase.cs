/*
 * Persistent model for a logged mail message: six scalar values mapped to columns through Castle
 * ActiveRecord attributes, plus a lazily loaded bag of attachment log entries. Each setter stores
 * a value only when it differs, then raises a change notification under the matching name
 * constant. The constructor builds the attachment collection and wires it to handlers that point
 * each added entry back at this message and clear that link on removal, so the entry side carries
 * the MessageId key.
 */
using System;
using System.Collections.Generic;
using Castle.ActiveRecord;
using MelveTec;
using Pleasant.Watchers;
using SelviTia.Support;
using SelviTia.Support.Wpf;

namespace Pleasant.Net.Mail.Logging
{
    /// <summary>
    /// Model base class for the MailMessageLog entity.
    /// </summary>
    public abstract class MailMessageLogBase : ModellerRecordBase, IMailMessageLog
    {
        /// <summary>
        /// Names passed to NotifyPropertyChanged; each equals its property's name, so listeners can
        /// compare against these constants instead of literals.
        /// </summary>
        public const string BodyProperty = "Body";
        public const string FromProperty = "From";
        public const string RecipientProperty = "Recipient";
        public const string ReplyToProperty = "ReplyTo";
        public const string SerializedMessageProperty = "SerializedMessage";
        public const string SubjectProperty = "Subject";
        public const string AttachmentLogsProperty = "AttachmentLogs";

        private string _body;
        private string _from;
        private string _recipient;
        private string _replyTo;
        private byte[] _serializedMessage;
        private string _subject;
        private AutomaticObservableCollection<IAttachmentLog> _attachmentLogs;

        public MailMessageLogBase()
        {
            // The wrapper is built and its handlers attached before PartialClassInitializer runs,
            // so any entry added during initialization already gets its Message link.
            _attachmentLogs = new AutomaticObservableCollection<IAttachmentLog>(new ObservableList<IAttachmentLog>());
            _attachmentLogs.ItemAdded += AttachmentLogsItemAdded;
            _attachmentLogs.ItemRemoved += AttachmentLogsItemRemoved;

            PartialClassInitializer<MailMessageLogBase>.Initialize(this);
        }

        [Property(ColumnType = "String", Access = PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual string Body
        {
            get { return _body; }
            set
            {
                // String != compares contents, so assigning an equal string, or null over null,
                // raises no notification.
                if (_body != value)
                {
                    _body = value;
                    NotifyPropertyChanged(BodyProperty);
                }
            }
        }

        [Property(ColumnType = "String", Access = PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual string From
        {
            get { return _from; }
            set
            {
                if (_from != value)
                {
                    _from = value;
                    NotifyPropertyChanged(FromProperty);
                }
            }
        }

        /// <summary>
        /// NotNull is declared in the mapping only; the setter itself does not reject null.
        /// </summary>
        [Property(ColumnType = "String", Access = PropertyAccess.FieldCamelcaseUnderscore, NotNull = true)]
        public virtual string Recipient
        {
            get { return _recipient; }
            set
            {
                if (_recipient != value)
                {
                    _recipient = value;
                    NotifyPropertyChanged(RecipientProperty);
                }
            }
        }

        [Property(ColumnType = "String", Access = PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual string ReplyTo
        {
            get { return _replyTo; }
            set
            {
                if (_replyTo != value)
                {
                    _replyTo = value;
                    NotifyPropertyChanged(ReplyToProperty);
                }
            }
        }

        [Property(ColumnType = "BinaryBlob", Access = PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual byte[] SerializedMessage
        {
            get { return _serializedMessage; }
            set
            {
                // For a byte array != compares references: assigning a new array with equal bytes
                // still notifies, while changing bytes inside the current array does not.
                if (_serializedMessage != value)
                {
                    _serializedMessage = value;
                    NotifyPropertyChanged(SerializedMessageProperty);
                }
            }
        }

        [Property(ColumnType = "String", Access = PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual string Subject
        {
            get { return _subject; }
            set
            {
                if (_subject != value)
                {
                    _subject = value;
                    NotifyPropertyChanged(SubjectProperty);
                }
            }
        }

        /// <summary>
        /// Swaps the list inside the same wrapper, so the subscriptions made in the constructor
        /// stay on the object that AttachmentLogs returns.
        /// </summary>
        private IObservableList<IAttachmentLog> AttachmentLogsInternal
        {
            get { return _attachmentLogs.List; }
            set { _attachmentLogs.List = value; }
        }

        /// <summary>
        /// Inverse = true makes the AttachmentLog side own the MessageId column, so the Message
        /// link set by the add handler is what ties a saved entry to this message.
        /// </summary>
        [HasMany(typeof(AttachmentLog), ColumnKey = "MessageId", CustomAccess = "Pleasant.Net.Mail.Logging.MailLoggingModelInternalPropertyAccessor, Pleasant.Net.Mail", Inverse = true, Lazy = true, RelationType = RelationType.Bag, CollectionType = typeof(ObservableBagType<IAttachmentLog>))]
        public virtual IObservableList<IAttachmentLog> AttachmentLogs
        {
            // Getter only: callers change the contents, never the collection object.
            get { return _attachmentLogs; }
        }

        private void AttachmentLogsItemAdded(IAttachmentLog item)
        {
            // The cast needs the runtime type to be MailMessageLog; on any other subclass, adding
            // an entry throws InvalidCastException.
            item.Message = (MailMessageLog)this;
        }
        private void AttachmentLogsItemRemoved(IAttachmentLog item)
        {
            item.Message = null;
        }

        /// <summary>
        /// Equality is decided by EntityHelper and the hash by the base class; the == operator
        /// below uses the same helper, so Equals and == agree.
        /// </summary>
        public override bool Equals(object obj)
        {
            return EntityHelper.EntityReferenceEquals(this, obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static bool operator ==(MailMessageLogBase a, MailMessageLogBase b)
        {
            return EntityHelper.EntityReferenceEquals(a, b);
        }

        public static bool operator !=(MailMessageLogBase a, MailMessageLogBase b)
        {
            return !(a == b);
        }
    }
}
