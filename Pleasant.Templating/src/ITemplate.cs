/*
 * Declares the record contracts for stored templates and their content entries. A template names a
 * layout type and a data type, both also kept as strings, and owns an observable list of content
 * entries, each of which points back to its template.
 */
namespace Pleasant.Templating
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using MelveTec;
    using SelviTia.Support;
    using SelviTia.Support.Wpf;

    /// <summary>
    /// Adds change notification plus an id, timestamps and a version to the MelveTec record
    /// contract.
    /// </summary>
    public interface IModellerRecordBase : MelveTec.IModellerRecordBase, INotifyPropertyChanged
    {
        Guid Id { get; set; }
        DateTimeOffset? RecordCreatedAt { get; set; }
        DateTimeOffset? RecordModifiedAt { get; set; }
        int RecordVersion { get; set; }
    }

    public interface ITemplate : IModellerRecordBase
    {
        /// <summary>
        /// The new modifier hides the inherited members of the same name, so code typed as
        /// ITemplate binds to these declarations.
        /// </summary>
        new Guid Id { get; set; }
        new DateTimeOffset? RecordCreatedAt { get; set; }
        new DateTimeOffset? RecordModifiedAt { get; set; }
        new int RecordVersion { get; set; }
        bool Active { get; set; }
        string DataTypeString { get; set; }
        string LayoutTypeString { get; set; }
        string Name { get; set; }
        IObservableList<ITemplateContent> Parts { get; }
        ITemplateData TemplateData { get; }
        ITemplateLayout TemplateLayout { get; }
        IEnumerable<ITemplateContent> OrderedParts { get; }
        string this[Type index] { get; set; }
        Type LayoutType { get; set; }
        Type DataType { get; set; }

        void UpdateParts();
    }

    public interface ITemplateContent : IModellerRecordBase
    {
        new Guid Id { get; set; }
        new DateTimeOffset? RecordCreatedAt { get; set; }
        new DateTimeOffset? RecordModifiedAt { get; set; }
        new int RecordVersion { get; set; }
        string Content { get; set; }
        string ContentTypeString { get; set; }
        ITemplate Template { get; set; }
        /// <summary>
        /// Takes SetOptions alongside the value, unlike the plain Template setter.
        /// </summary>
        void SetTemplate(ITemplate value, SetOptions options);
        ITemplatePart TemplatePart { get; }
        void SetDefaultContent();
        Type ContentType { get; set; }
    }
}
