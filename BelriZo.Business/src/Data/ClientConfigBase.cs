/*
 * Persists a client configuration: a unique name, an optional client string and a configuration
 * XML document kept in a large text column. It owns a set of config rules through an
 * AutomaticObservableCollection whose ItemAdded and ItemRemoved handlers set or clear each rule's
 * ClientConfig. Because the collection mapping is inverse, that rule-side reference is what stores
 * the rule's ClientConfigId. Setters notify only when the value actually changes, and IAuditNamed
 * reports the Id and Name.
 */
namespace BelriZo.Business.Data
{
  using System;
  using System.Collections.Generic;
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


  public abstract class ClientConfigBase : ModellerRecordBase, IClientConfig, IAuditNamed
  {

    public ClientConfigBase()
    {
      // The wrapper is built and its handlers attached before PartialClassInitializer runs, so the
      // collection is live from construction onward.
      _configRules = new AutomaticObservableCollection<IConfigRule>(new ObservableList<IConfigRule>());
      _configRules.ItemAdded += ConfigRulesItemAdded;
      _configRules.ItemRemoved += ConfigRulesItemRemoved;
      PartialClassInitializer<ClientConfigBase>.Initialize(this);
    }

    #region Collections

    #region ConfigRules

    /// <summary>
    /// Defines the ConfigRules property name.
    /// </summary>
    public const string ConfigRulesProperty = "ConfigRules";
    private AutomaticObservableCollection<IConfigRule> _configRules;

    /// <summary>
    /// Only the inner list is replaced; the wrapper, its handlers and any reference already
    /// returned by ConfigRules stay the same.
    /// </summary>
    private IObservableList<IConfigRule> ConfigRulesInternal
    {
      get
      {
        return _configRules.List;
      }

      set
      {
        _configRules.List = value;
      }
    }

    /// <summary>
    /// Gets the value of the ConfigRules property.
    /// </summary>
    /// <remarks>
    /// This collection's item type is ConfigRule.
    /// </remarks>
    [HasMany(typeof(ConfigRule), Lazy = true, RelationType = RelationType.Set, Inverse = true, ColumnKey = "ClientConfigId", OptimisticLock = false, CustomAccess = "BelriZo.Business.Data.BelriZoModelInternalPropertyAccessor, BelriZo.Business", CollectionType = typeof(ObservableBagType<IConfigRule>))]
    public virtual IObservableList<IConfigRule> ConfigRules
    {
      // Returns the wrapper, so additions and removals pass through the handlers. The inverse set
      // declares no cascade, so removing a rule clears its ClientConfig without deleting the rule.
      get
      {
        return _configRules;
      }
    }

    private void ConfigRulesItemAdded(IConfigRule item)
    {
      // The cast requires the concrete object to be a ClientConfig; any other subclass throws
      // InvalidCastException here.
      item.ClientConfig = (ClientConfig)this;
    }

    private void ConfigRulesItemRemoved(IConfigRule item)
    {
      item.ClientConfig = null;
    }
    #endregion

    #endregion

    #region Properties

    public const string ClientProperty = "Client";
    private string _client;
    /// <summary>
    /// Unlike the other columns here, Client has no NotNull, so null is a valid stored value.
    /// </summary>
    [Property(ColumnType = "String", Access = PropertyAccess.FieldCamelcaseUnderscore)]
    public virtual string Client
    {
      get
      {
        return _client;
      }

      set
      {
        if (_client == value)
        {
          return;
        }

        _client = value;
        NotifyPropertyChanged(ClientProperty);
      }
    }

    public const string ConfigXmlProperty = "ConfigXml";
    private string _configXml;
    /// <summary>
    /// StringClob maps to a large-object text column, so the XML is not bound by an ordinary string
    /// column length. NotNull means it must be set before a save.
    /// </summary>
    [Property(ColumnType = "StringClob", Access = PropertyAccess.FieldCamelcaseUnderscore, NotNull = true)]
    public virtual string ConfigXml
    {
      get
      {
        return _configXml;
      }

      set
      {
        if (_configXml == value)
        {
          return;
        }

        _configXml = value;
        NotifyPropertyChanged(ConfigXmlProperty);
      }
    }

    /// <summary>
    /// Defines the Name property name.
    /// </summary>
    public const string NameProperty = "Name";
    /// <summary>
    /// Name is non-null and unique across configurations, and it is also the value AuditName
    /// reports.
    /// </summary>
    private string _name;

    /// <summary>
    /// Gets or sets the value of the Name property.
    /// </summary>
    [Property(ColumnType = "String", Access = PropertyAccess.FieldCamelcaseUnderscore, NotNull = true, Unique = true)]
    public virtual string Name
    {
      get
      {
        return _name;
      }

      set
      {
        if (_name == value)
        {
          return;
        }

        _name = value;
        NotifyPropertyChanged(NameProperty);
      }
    }

    #endregion

    /// <summary>
    /// Gets the value of the AuditId property as part of the IAuditNamed interface.
    /// </summary>
    public virtual System.Guid AuditId
    {
      get
      {
        return Id;
      }
    }

    /// <summary>
    /// Gets the value of the AuditName property as part of the IAuditNamed interface.
    /// </summary>
    public virtual string AuditName
    {
      get
      {
        return Name;
      }
    }

    public override bool Equals(object obj)
    {
      return EntityHelper.EntityReferenceEquals(this, obj);
    }

    public override int GetHashCode()
    {
      return base.GetHashCode();
    }

    public static bool operator ==(ClientConfigBase a, ClientConfigBase b)
    {
      // Writing a == b here would call this operator again, so it calls the helper directly; !=
      // negates the result.
      return EntityHelper.EntityReferenceEquals(a, b);
    }

    public static bool operator !=(ClientConfigBase a, ClientConfigBase b)
    {
      return !(a == b);
    }
  }
}
