/*
 * Persistent SMTP settings record: seven scalar values mapped to columns through Castle
 * ActiveRecord attributes, exposed under both ISmtpClientConfig and ISmtpConfig. Each setter
 * stores a value only when it differs, then raises a change notification named by the matching
 * constant. The constructor hands the instance to PartialClassInitializer;
 * InitializeSmtpConfigBase, marked with that initializer's attribute, sets Enabled to true to
 * match the column default. Equality goes through EntityHelper, as in the mail message log base.
 */
using System;
using Castle.ActiveRecord;
using MelveTec;
using Pleasant.Watchers;
using SelviTia.Support;
using SelviTia.Support.Wpf;

namespace Pleasant.Net.Mail.Smtp
{
    /// <summary>
    /// Model base class for the SmtpConfig entity.
    /// </summary>
    public abstract class SmtpConfigBase : ModellerRecordBase, ISmtpClientConfig, ISmtpConfig
    {
        public const string EnabledProperty = "Enabled";
        public const string EnableSslProperty = "EnableSsl";
        public const string FromProperty = "From";
        public const string HostProperty = "Host";
        public const string PasswordProperty = "Password";
        public const string PortProperty = "Port";
        public const string UsernameProperty = "Username";

        private bool _enabled;
        private bool _enableSsl;
        private string _from;
        private string _host;
        private string _password;
        private int? _port;
        private string _username;

        /// <summary>
        /// Public and virtual, so a subclass can override it; when it runs, Enabled moves from
        /// false to true through the property, which also raises an Enabled change notification.
        /// </summary>
        [PartialClassInitializer]
        public virtual void InitializeSmtpConfigBase()
        {
            Enabled = true;
        }

        public SmtpConfigBase()
        {
            PartialClassInitializer<SmtpConfigBase>.Initialize(this);
        }

        /// <summary>
        /// Default = "true" applies to the column; in memory the field starts false and becomes
        /// true only through the initializer.
        /// </summary>
        [Property(ColumnType = "Boolean", Access = PropertyAccess.FieldCamelcaseUnderscore, NotNull = true, Default = "true")]
        public virtual bool Enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled != value)
                {
                    _enabled = value;
                    NotifyPropertyChanged(EnabledProperty);
                }
            }
        }

        /// <summary>
        /// A non-nullable bool with NotNull: a record stores false unless EnableSsl is set.
        /// </summary>
        [Property(ColumnType = "Boolean", Access = PropertyAccess.FieldCamelcaseUnderscore, NotNull = true)]
        public virtual bool EnableSsl
        {
            get { return _enableSsl; }
            set
            {
                if (_enableSsl != value)
                {
                    _enableSsl = value;
                    NotifyPropertyChanged(EnableSslProperty);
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

        [Property(ColumnType = "String", Access = PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual string Host
        {
            get { return _host; }
            set
            {
                if (_host != value)
                {
                    _host = value;
                    NotifyPropertyChanged(HostProperty);
                }
            }
        }

        [Property(ColumnType = "String", Access = PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual string Password
        {
            get { return _password; }
            set
            {
                if (_password != value)
                {
                    _password = value;
                    NotifyPropertyChanged(PasswordProperty);
                }
            }
        }

        /// <summary>
        /// Nullable so a record can leave the port unset; lifted != treats null versus 25 as a
        /// change and null versus null as none.
        /// </summary>
        [Property(ColumnType = "Int32", Access = PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual int? Port
        {
            get { return _port; }
            set
            {
                if (_port != value)
                {
                    _port = value;
                    NotifyPropertyChanged(PortProperty);
                }
            }
        }

        [Property(ColumnType = "String", Access = PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual string Username
        {
            get { return _username; }
            set
            {
                if (_username != value)
                {
                    _username = value;
                    NotifyPropertyChanged(UsernameProperty);
                }
            }
        }

        /// <summary>
        /// EntityHelper decides equality, while GetHashCode comes from the base class.
        /// </summary>
        public override bool Equals(object obj)
        {
            return EntityHelper.EntityReferenceEquals(this, obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Both operands go to EntityHelper as they are, so null operands are handled there rather
        /// than here.
        /// </summary>
        public static bool operator ==(SmtpConfigBase a, SmtpConfigBase b)
        {
            return EntityHelper.EntityReferenceEquals(a, b);
        }

        public static bool operator !=(SmtpConfigBase a, SmtpConfigBase b)
        {
            return !(a == b);
        }
    }
}
