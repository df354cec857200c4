/*
 * Persists which processor type to run, its parameter object as XML text, and the trigger it
 * belongs to. The processor type is stored as a type-name string, and Instance resolves it through
 * the service locator on every read. Writing ParameterObject checks the value against the
 * processor's ParameterType, then stores it as XML. Reading ParameterObject parses that XML once
 * and caches the result. Assigning Trigger also updates the trigger's Processors collection, and
 * the equality operators and Equals all go through EntityHelper.EntityReferenceEquals.
 */
namespace Pleasant.Processing {  
  using System;
  using Pleasant.Watchers;
  using Castle.ActiveRecord;
  using System.IO;
  using System.Xml;
  using System.Xml.Serialization;
  using CommonServiceLocator;
  using Pleasant.Extensions;
  using SelviTia.Support;
  
  public partial class ProcessorInstanceBase {
    
    private string _processorType;
    
    private string _serializedParameterObject;
    
    private ITriggerInstance _trigger;
    
    /// <summary>
    /// Cache for ParameterObject. Null means the stored XML has not been parsed yet, so the next
    /// read runs Deserialize.
    /// </summary>
    protected object _parameter;
    
    public ProcessorInstanceBase() {
      SelviTia.Support.PartialClassInitializer<ProcessorInstanceBase>.Initialize(this);
    }
    
    [Castle.ActiveRecord.PropertyAttribute(ColumnType="String", Access=Castle.ActiveRecord.PropertyAccess.FieldCamelcaseUnderscore, NotNull=true)]
    public virtual System.String ProcessorType {
      get {
        return this._processorType;
      }
      set {
        // Change notification fires only when the string actually differs, so assigning the same
        // value is silent.
        if ((this._processorType != value)) {
          this._processorType = value;
          this.NotifyPropertyChanged("ProcessorType");
        }
      }
    }
    
    [Castle.ActiveRecord.PropertyAttribute(ColumnType="StringClob", Access=Castle.ActiveRecord.PropertyAccess.FieldCamelcaseUnderscore)]
    public virtual System.String SerializedParameterObject {
      get {
        return this._serializedParameterObject;
      }
      set {
        if ((this._serializedParameterObject != value)) {
          this._serializedParameterObject = value;
          this.NotifyPropertyChanged("SerializedParameterObject");
        }
      }
    }
    
    [Castle.ActiveRecord.BelongsToAttribute("TriggerId", Access=Castle.ActiveRecord.PropertyAccess.FieldCamelcaseUnderscore, Type=typeof(Pleasant.Processing.TriggerInstance))]
    public virtual Pleasant.Processing.ITriggerInstance Trigger {
      get {
        return this._trigger;
      }
      set {
        this.SetTrigger(value, SelviTia.Support.SetOptions.Default);
      }
    }
    
    public virtual void SetTrigger(Pleasant.Processing.ITriggerInstance value, SelviTia.Support.SetOptions options) {
      if ((this._trigger != value)) {
        Pleasant.Processing.ITriggerInstance old = this._trigger;
        this._trigger = value;
        // Unless Bidirectional is False, the old and new triggers' Processors lists are updated.
        // The Contains checks stop double adds and missed removes. The casts need this to be a
        // ProcessorInstance at runtime.
        if ((options.Bidirectional != SelviTia.Support.BooleanOrDefault.False)) {
          if (((old != null) 
                  && old.Processors.Contains(((Pleasant.Processing.ProcessorInstance)(this))))) {
            old.Processors.Remove(((Pleasant.Processing.ProcessorInstance)(this)));
          }
          if (((value != null) 
                  && !value.Processors.Contains(((Pleasant.Processing.ProcessorInstance)(this))))) {
            value.Processors.Add(((Pleasant.Processing.ProcessorInstance)(this)));
          }
        }
        this.NotifyPropertyChanged("Trigger");
      }
    }
    
    public override bool Equals(object obj) {
      return SelviTia.Support.EntityHelper.EntityReferenceEquals(this, obj);
    }
    
    public override int GetHashCode() {
      return base.GetHashCode();
    }
    
    public static bool operator ==(ProcessorInstanceBase a, ProcessorInstanceBase b) {
      return SelviTia.Support.EntityHelper.EntityReferenceEquals(a, b);
    }
    
    public static bool operator !=(ProcessorInstanceBase a, ProcessorInstanceBase b) {
      // Defined as the negation of ==, so both operators share EntityReferenceEquals and cannot
      // disagree.
      return (a == b) == false;
    }
  }
  
  public abstract partial class ProcessorInstanceBase : MelveTec.ModellerRecordBase, Pleasant.Processing.IProcessorInstance {
    
    public virtual Pleasant.Processing.IProcessor Instance {
      get {
        if (this.ProcessorType == null) {
          return null;
        }
        // A fresh locator lookup happens on each access, and Serialize and Deserialize read
        // Instance several times, so each read repeats the lookup.
        return ((Pleasant.Processing.IProcessor)(ServiceLocator.Current.GetInstance(this.ActualProcessorType)));
      }
    }

    // optimisation to avoid repeated xml parse
    public virtual object ParameterObject {
      get {
        // When Deserialize returns null, for a processor with no ParameterType, nothing is cached,
        // and every later read calls Deserialize again.
        return _parameter ?? (_parameter = Deserialize());
      }
      set {
        Serialize(value);
        // The cache is cleared rather than set to value, so the next read returns a newly
        // deserialized copy built from the stored XML, not the object that was assigned.
        _parameter = null;
      }
    }
    
    public virtual System.Type ActualProcessorType {
      get {
        return System.Type.GetType(this.ProcessorType);
      }
      set {
        // Whatever string this produces must be resolvable by Type.GetType in the getter above, or
        // ActualProcessorType and Instance cannot find the processor.
        this.ProcessorType = value.SimpleAssemblyQualifiedName();
      }
    }
    
    protected virtual void Serialize(object o) {
      // A null parameter just clears the stored XML, so it needs no processor type and skips every
      // check below.
      if (o == null) {
        SerializedParameterObject = null;
        return;
      }
      if (this.Instance == null)
        throw new Exception("Processor type not set.");
      if (this.Instance.ParameterType == null)
        throw new Exception(string.Format("Processor of type {0} does not accept parameters.", ActualProcessorType.FullName));

      
      var type = o.GetType();
        
      // IsAssignableFrom accepts subclasses, so an object whose class derives from ParameterType
      // passes this check.
      if (!Instance.ParameterType.IsAssignableFrom(type)) {
        throw new Exception(string.Format("Processor ParameterType mis-match: {0} cannot be assigned to {1} ({2})", type.FullName, Instance.ParameterType.FullName,  ActualProcessorType.FullName));
      }        
      // The serializer is built from the object's runtime type, not from ParameterType.
      var xmlSerializer = new XmlSerializer(type);
      using (var ms = new MemoryStream()) {
        xmlSerializer.Serialize(ms, o);
        ms.Flush();
        // Serialize leaves the stream position at the end, so it must be rewound here or ReadToEnd
        // returns an empty string.
        ms.Position = 0;
        using (var reader = new StreamReader(ms))
          SerializedParameterObject = reader.ReadToEnd();
      }
    }
    
    protected virtual object Deserialize() {
      if (this.Instance == null)
        throw new Exception("Processor type not set.");
      // A processor that declares no ParameterType has no parameter object, so this returns null.
      if (this.Instance.ParameterType == null)
        return null;
      // With nothing stored, this returns a new default ParameterType object from its
      // parameterless constructor, so readers get an object rather than null.
      if (string.IsNullOrEmpty(SerializedParameterObject)) return Activator.CreateInstance(Instance.ParameterType);
      var xmlSerializer = new XmlSerializer(Instance.ParameterType);
      using (var s = new StringReader(SerializedParameterObject))
      using (var xmlReader = XmlReader.Create(s, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null })) {
        return xmlSerializer.Deserialize(xmlReader);
      }
    }
  }
}
