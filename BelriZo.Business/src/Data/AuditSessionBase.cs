/*
 * Persists an audit session with Castle ActiveRecord: the user, the IP address, a session
 * identifier, a session type and a username. Each value lives in an underscore field behind a
 * property whose setter raises change notification only when the value actually changes.
 * ActiveRecord reads and writes those fields directly, so loading a record from the database fills
 * them without going through the setters and without raising notifications. Equality for the class
 * and for its == and != operators goes through EntityHelper.EntityReferenceEquals.
 */
namespace BelriZo.Business.Data
{
  using System;
  using Castle.ActiveRecord;
  using Pleasant.Activation;
  using SelviTia.Support;
  using SelviTia.Support.Wpf;
  using Pleasant;
  using BeltaTor;
  using BeltaTor.Model;
  using Pleasant.Processing;
  using Pleasant.Templating;
  using Pleasant.VirtualFileSystem;
  using MelveTec;
  using Pleasant.Watchers;


  public abstract class AuditSessionBase : ModellerRecordBase, IAuditSession
  {

    public AuditSessionBase()
    {
      // Runs as the last step of construction, so whatever it does sees the base class already
      // constructed.
      PartialClassInitializer<AuditSessionBase>.Initialize(this);
    }

    #region References

    #region User
    /// <summary>
    /// Defines the User property name.
    /// </summary>
    public const string UserProperty = "User";
    /// <summary>
    /// Backing field for User. The mapping sets Insert and Update to false, so assigning User
    /// changes only the object graph in memory, and NHibernate never writes the UserId column from
    /// this association.
    /// </summary>
    private IUser _user;

    /// <summary>
    /// Gets or sets the value of the User property.
    /// </summary>
    [BelongsTo("UserId", Access = PropertyAccess.FieldCamelcaseUnderscore, Insert = false, Update = false, Type = typeof(User))]
    public virtual IUser User
    {
      get
      {
        return _user;
      }

      set
      {
        SetUser(value, SetOptions.Default);
      }
    }

    /// <summary>
    /// Sets the value of the User property.
    /// </summary>
    public virtual void SetUser(IUser value, SetOptions options)
    {
      // This is a reference comparison. Assigning the same instance again returns with no
      // notification, while a different object that may stand for the same user still replaces the
      // field and notifies.
      if (ReferenceEquals(_user, value))
      {
        return;
      }

    _user = value;
      NotifyPropertyChanged(UserProperty);
    }
    #endregion

    #endregion

    #region Properties

    public const string IpAddressProperty = "IpAddress";
    private string _ipAddress;
    [Property(ColumnType = "String", Access = PropertyAccess.FieldCamelcaseUnderscore, NotNull = true)]
    public virtual string IpAddress
    {
      get
      {
        return _ipAddress;
      }

      set
      {
        // String == compares by value, so reassigning an equal string, or null over null, returns
        // without notifying listeners.
        if (_ipAddress == value)
        {
          return;
        }

        _ipAddress = value;
        NotifyPropertyChanged(IpAddressProperty);
      }
    }

    public const string SessionIdProperty = "SessionId";
    private string _sessionId;
    [Property(ColumnType = "String", Access = PropertyAccess.FieldCamelcaseUnderscore, NotNull = true)]
    public virtual string SessionId
    {
      get
      {
        return _sessionId;
      }

      set
      {
        if (_sessionId == value)
        {
          return;
        }

        _sessionId = value;
        NotifyPropertyChanged(SessionIdProperty);
      }
    }

    public const string SessionTypeProperty = "SessionType";
    private AuditSessionType _sessionType;
    /// <summary>
    /// The column is mapped through the custom type named in ColumnType rather than a built-in
    /// type. In a new instance the enum field starts at the enum's zero value until it is set.
    /// </summary>
    [Property(ColumnType = "BelriZo.Business.Data.BelriZoModelEnumStringUserTypeAuditSessionType, BelriZo.Business", Access = PropertyAccess.FieldCamelcaseUnderscore, NotNull = true)]
    public virtual AuditSessionType SessionType
    {
      get
      {
        return _sessionType;
      }

      set
      {
        if (_sessionType == value)
        {
          return;
        }

        _sessionType = value;
        NotifyPropertyChanged(SessionTypeProperty);
      }
    }

    public const string UsernameProperty = "Username";
    private string _username;
    /// <summary>
    /// Username is kept in its own non-null column, separate from the User reference. The field
    /// starts null, so it must be set before a save can satisfy NotNull.
    /// </summary>
    [Property(ColumnType = "String", Access = PropertyAccess.FieldCamelcaseUnderscore, NotNull = true)]
    public virtual string Username
    {
      get
      {
        return _username;
      }

      set
      {
        if (_username == value)
        {
          return;
        }

        _username = value;
        NotifyPropertyChanged(UsernameProperty);
      }
    }

    #endregion

    public override bool Equals(object obj)
    {
      return EntityHelper.EntityReferenceEquals(this, obj);
    }

    public override int GetHashCode()
    {
      // The hash comes from the base class, not from EntityHelper.
      return base.GetHashCode();
    }

    public static bool operator ==(AuditSessionBase a, AuditSessionBase b)
    {
      // Writing a == b here would call this operator again, so it calls the helper directly; the
      // != operator below simply negates this result.
      return EntityHelper.EntityReferenceEquals(a, b);
    }

    public static bool operator !=(AuditSessionBase a, AuditSessionBase b)
    {
      return !(a == b);
    }
  }
}
