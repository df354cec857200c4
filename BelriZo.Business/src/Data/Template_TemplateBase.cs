/*
 * Defines the persisted template record: its name, active flag, stored layout and data type names,
 * and its Parts collection of content rows. The constructor hooks the collection's add and remove
 * events so that each content placed in or taken out of Parts has its Template set or cleared.
 * This pairs with the content's SetTemplate, so either side can be changed first. The Pleasant
 * interface view of Parts is a cached casting wrapper over the same collection.
 */
using System;
using System.Collections.Generic;
using Castle.ActiveRecord;
using NHibernate.Envers.Mapping;
using NHibernate.Envers.Mapping.Settings;
using Pleasant.Security;
using NHibernate.Envers.Exceptions;
using Pleasant;
using Pleasant.Extensions;
using Pleasant.Watchers;
using SelviTia.Support;
using SelviTia.Support.Wpf;
using Pleasant.DependencyInjection;
using MelveTec;
using Pleasant.Logging;
using Pleasant.Processing;
using Pleasant.Products;
using Pleasant.VirtualFileSystem;

namespace BelriZo.Business.Data
{
#region Class TemplateBase

public abstract partial class TemplateBase
:
    ModellerRecordBase,
    ITemplate
{
    #region Constructor

    public TemplateBase()
    {
        _parts = new AutomaticObservableCollection<ITemplateContent>(new ObservableList<ITemplateContent>());
        // The handlers are attached to the wrapper rather than the inner list, so they stay in
        // place when PartsInternal swaps in a different inner list.
        _parts.ItemAdded += PartsItemAdded;
        _parts.ItemRemoved += PartsItemRemoved;
        
        PartialClassInitializer<TemplateBase>.Initialize(this);
    }

    #endregion
    #region Public Property

    public const string ActiveProperty = "Active";

    private bool _active;
    
    [Property(Access = PropertyAccess.Property, NotNull = true, ColumnType = "Boolean", Default = "false")]
    public virtual bool Active
    {
        get { return _active; }
        set
        {
            if(_active != value)
            {
                _active = value;
                NotifyPropertyChanged(ActiveProperty);
            }
        }
    }

    #endregion
    #region Public Property

    public const string DataTypeStringProperty = "DataTypeString";

    private string _dataTypeString;
    
    /// <summary>
    /// Nullable, because a template may have no data type; content defaults then come from the part
    /// alone.
    /// </summary>
    [Property(Access = PropertyAccess.Property, ColumnType = "String")]
    public virtual string DataTypeString
    {
        get { return _dataTypeString; }
        set
        {
            if(_dataTypeString != value)
            {
                _dataTypeString = value;
                NotifyPropertyChanged(DataTypeStringProperty);
            }
        }
    }

    #endregion
    #region Public Property

    public const string LayoutTypeStringProperty = "LayoutTypeString";

    private string _layoutTypeString;
    
    /// <summary>
    /// NotNull means a layout must be chosen before a template can be saved.
    /// </summary>
    [Property(Access = PropertyAccess.Property, NotNull = true, ColumnType = "String")]
    public virtual string LayoutTypeString
    {
        get { return _layoutTypeString; }
        set
        {
            if(_layoutTypeString != value)
            {
                _layoutTypeString = value;
                NotifyPropertyChanged(LayoutTypeStringProperty);
            }
        }
    }

    #endregion
    #region Public Property

    public const string NameProperty = "Name";

    private string _name;
    
    [Property(Access = PropertyAccess.Property, NotNull = true, ColumnType = "String")]
    public virtual string Name
    {
        get { return _name; }
        set
        {
            if(_name != value)
            {
                _name = value;
                NotifyPropertyChanged(NameProperty);
            }
        }
    }

    #endregion
    #region Public Property

    public const string PartsProperty = "Parts";

    private AutomaticObservableCollection<ITemplateContent> _parts;

    /// <summary>
    /// Reading or replacing the inner list goes through _parts, so the wrapper that Parts returns
    /// stays the same instance.
    /// </summary>
    private IObservableList<ITemplateContent> PartsInternal{ get { return _parts.List; } set { _parts.List = value; } }
    
    /// <summary>
    /// Inverse = true leaves the relation to each content row's TemplateId. AllDeleteOrphan deletes
    /// rows removed from Parts when the template is saved.
    /// </summary>
    [HasMany(typeof(TemplateContent), CollectionType = typeof(ObservableBagType<ITemplateContent>), Cascade = ManyRelationCascadeEnum.AllDeleteOrphan, ColumnKey = "TemplateId", Inverse = true, RelationType = RelationType.Bag, Lazy = true, OptimisticLock = false, CustomAccess = "BelriZo.Business.Data.BelriZoModelInternalPropertyAccessor, BelriZo.Business", Index = "Position")]
    public virtual IObservableList<ITemplateContent> Parts
    {
        get { return _parts; }
    }
    
    IObservableList<Pleasant.Templating.ITemplateContent> Pleasant.Templating.ITemplate.Parts
    {
        get
        {
            // Created on first access and then reused, so every read returns the same view over
            // Parts.
            if(_pleasantTemplatingParts == null) { _pleasantTemplatingParts = new CastingObservableListWrapper<Pleasant.Templating.ITemplateContent, ITemplateContent>(Parts); }
            return _pleasantTemplatingParts;
        }
    }
    
    private CastingObservableListWrapper<Pleasant.Templating.ITemplateContent, ITemplateContent> _pleasantTemplatingParts;

    #endregion

    /// <summary>
    /// The cast requires this instance to be the concrete Template class. The content's SetTemplate
    /// then finds itself already in Parts and does not add it again.
    /// </summary>
    private void PartsItemAdded(ITemplateContent item) { item.Template = (Template)this; }
    /// <summary>
    /// Clearing Template unlinks the content side too; with the orphan cascade, the row is deleted
    /// on save.
    /// </summary>
    private void PartsItemRemoved(ITemplateContent item) { item.Template = null; }

    public override bool Equals(object obj) { return EntityHelper.EntityReferenceEquals(this, obj); }
    public override int GetHashCode() { return base.GetHashCode(); }
    public static bool operator ==(TemplateBase a, TemplateBase b) { return EntityHelper.EntityReferenceEquals(a, b); }
    public static bool operator !=(TemplateBase a, TemplateBase b) { return !(a == b); }

}

#endregion

#region Class Template

[ActiveRecord(Lazy=true)]public class Template
:
    TemplateBase
{
    #region Constructor

    public Template()
    {
    }

    #endregion
}

#endregion

}
