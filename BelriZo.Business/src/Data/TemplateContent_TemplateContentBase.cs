/*
 * Defines the persisted content row of a template: the text of one part, the stored type name of
 * the part it fills, and the owning Template. Assigning Template goes through SetTemplate, which
 * moves the row from the old template's Parts to the new one. The template's own add and remove
 * handlers set Template back, so either side can be changed first.
 */
using System;
using System.Linq;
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
#region Class TemplateContentBase

public abstract partial class TemplateContentBase
:
    ModellerRecordBase,
    ITemplateContent
{
    #region Constructor

    public TemplateContentBase()
    {
        PartialClassInitializer<TemplateContentBase>.Initialize(this);
    }

    #endregion
    #region Public Property

    public const string ContentProperty = "Content";

    private string _content;
    
    /// <summary>
    /// Stored as a character large object, so part text is not limited by an ordinary string column
    /// length.
    /// </summary>
    [Property(Access = PropertyAccess.Property, ColumnType = "StringClob")]
    public virtual string Content
    {
        get { return _content; }
        set
        {
            if(_content != value)
            {
                _content = value;
                NotifyPropertyChanged(ContentProperty);
            }
        }
    }

    #endregion
    #region Public Property

    public const string ContentTypeStringProperty = "ContentTypeString";

    private string _contentTypeString;
    
    /// <summary>
    /// Together with TemplateId in the TemplateIdentifier unique key, each template can hold at
    /// most one content row per part type name.
    /// </summary>
    [Property(Access = PropertyAccess.Property, NotNull = true, ColumnType = "String", UniqueKey = "TemplateIdentifier")]
    public virtual string ContentTypeString
    {
        get { return _contentTypeString; }
        set
        {
            if(_contentTypeString != value)
            {
                _contentTypeString = value;
                NotifyPropertyChanged(ContentTypeStringProperty);
            }
        }
    }

    #endregion
    #region Public Property

    public const string TemplateProperty = "Template";

    private ITemplate _template;
    
    /// <summary>
    /// Update = false writes the TemplateId column on insert only. NotNull requires every saved
    /// content row to belong to a template.
    /// </summary>
    [BelongsTo("TemplateId", Type = typeof(Template), Access = PropertyAccess.FieldCamelcaseUnderscore, Update = false, NotNull = true, UniqueKey="TemplateIdentifier")]
    public virtual ITemplate Template
    {
        get { return _template; }
        set { SetTemplate((ITemplate)value, SetOptions.Default); }
    }
    
    /// <summary>
    /// The setter casts to the business ITemplate, so a Pleasant template that does not implement
    /// it throws InvalidCastException.
    /// </summary>
    Pleasant.Templating.ITemplate Pleasant.Templating.ITemplateContent.Template
    {
        get
        {
            return this.Template;
        }
        set
        {
            this.Template = (ITemplate)value;
        }
    }
    
    public virtual void SetTemplate(ITemplate value, SetOptions options)
    {
        // The field is assigned before the collections are touched. When adding to value.Parts
        // makes the template's handler set Template back to the same template, this check ends the
        // re-entrant call.
        if((object)_template != value)
        {
            ITemplate oldTemplate = _template;
            _template = value;
            // Only an explicit False skips keeping Parts in step. The casts require this instance
            // to be the concrete TemplateContent class.
            if(options.Bidirectional != BooleanOrDefault.False)
            {
                if(oldTemplate != null && oldTemplate.Parts.Contains((TemplateContent)this)) { oldTemplate.Parts.Remove((TemplateContent)this); }
                if(value != null && !value.Parts.Contains((TemplateContent)this)) { value.Parts.Add((TemplateContent)this); }
            }
            NotifyPropertyChanged(TemplateProperty);
        }
    }
    
    public virtual void SetTemplate(Pleasant.Templating.ITemplate value, SetOptions options)
    {
        SetTemplate((ITemplate)value, options);
    }

    #endregion

    public override bool Equals(object obj) { return EntityHelper.EntityReferenceEquals(this, obj); }
    public override int GetHashCode() { return base.GetHashCode(); }
    public static bool operator ==(TemplateContentBase a, TemplateContentBase b) { return EntityHelper.EntityReferenceEquals(a, b); }
    public static bool operator !=(TemplateContentBase a, TemplateContentBase b) { return !(a == b); }

}

#endregion

#region Class TemplateContent

[ActiveRecord(Lazy=true)]public class TemplateContent
:
    TemplateContentBase
{
    #region Constructor

    public TemplateContent()
    {
    }

    #endregion
}

#endregion

}
