namespace BelriZo.Business.Data {
    using System;
    using System.IO;
    using System.Xml.Serialization;
    using Castle.ActiveRecord;
    using SelviTia.Support;
    using Pleasant.Extensions;
    using CommonServiceLocator;
    /// <summary>
    /// Processor record whose parameter object is stored as XML text in SerializedParameterObject
    /// and cached in _parameter once read or assigned.
    /// </summary>
    public abstract class ProcessorInstanceBase : ModellerRecordBase, IProcessorInstance
    {
        public const string ProcessorTypeProperty = "ProcessorType";
        public const string SerializedParameterObjectProperty = "SerializedParameterObject";
        public const string TriggerProperty = "Trigger";
        /// <summary>
        /// Creates a new instance of <see cref="ProcessorInstanceBase"/>.
        /// </summary>
        public ProcessorInstanceBase()
        {
            PartialClassInitializer<ProcessorInstanceBase>.Initialize(this);
        }
        private string _processorType;
        /// <summary>
        /// The type of the <see cref="Pleasant.Processing.IProcessor"/>this instance applies to.
        /// </summary>
        [PropertyAttribute(ColumnType = "String", Access = PropertyAccess.FieldCamelcaseUnderscore, NotNull = true)]
        public virtual string ProcessorType
        {
            get
            {
                return _processorType;
            }
            set
            {
                // Strings compare by value, so assigning the same type name again raises no
                // notification.
                if (_processorType != value)
                {
                    _processorType = value;
                    NotifyPropertyChanged(ProcessorTypeProperty);
                }
            }
        }
        private string _serializedParameterObject;
        /// <summary>
        /// The serialized <see cref="Pleasant.Processing.IProcessor.ParameterType"/> object for this processor instance;
        /// </summary>
        [PropertyAttribute(ColumnType = "StringClob", Access = PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual string SerializedParameterObject
        {
            get
            {
                return _serializedParameterObject;
            }
            set
            {
                if (_serializedParameterObject != value)
                {
                    _serializedParameterObject = value;
                    NotifyPropertyChanged(SerializedParameterObjectProperty);
                }
            }
        }
        private ITriggerInstance _trigger;
        /// <summary>
        /// The <see cref="ITriggerInstance"/> to which this processor is assigned. Can be <c>null</c> (<c>Nothing</c>).
        /// </summary>
        [BelongsTo("TriggerId", Access = PropertyAccess.FieldCamelcaseUnderscore, Type = typeof(TriggerInstance))]
        public virtual ITriggerInstance Trigger
        {
            get
            {
                return _trigger;
            }
            set
            {
                // Goes through SetTrigger with default options so that the trigger's Processors
                // collection is kept in step with this field.
                SetTrigger(value, SetOptions.Default);
            }
        }
        /// <summary>
        /// Explicit interface form; the cast throws InvalidCastException for an implementation that
        /// is not this namespace's ITriggerInstance, while null passes through.
        /// </summary>
        Pleasant.Processing.ITriggerInstance Pleasant.Processing.IProcessorInstance.Trigger
        {
            get
            {
                return Trigger;
            }
            set
            {
                Trigger = (ITriggerInstance)value;
            }
        }
        /// <summary>
        /// Sets the value of <see cref="Trigger"/>.
        /// </summary>
        /// <param name="value">A value to set.</param>
        /// <param name="options">The options for <paramref name="value"/>.</param>
        public virtual void SetTrigger(ITriggerInstance value, SetOptions options)
        {
            // Compares references through object casts so the overloaded entity operators are
            // bypassed; assigning the current trigger is a no-op with no notification.
            if ((object)_trigger != (object)value)
            {
                // Held so this processor can be removed from the previous trigger's list after the
                // field changes.
                ITriggerInstance oldValue = _trigger;
                // The field is updated before the collections. Any callback from Add or Remove
                // that sets the same trigger hits the reference check above and returns, which
                // stops recursion.
                _trigger = value;
                // Bidirectional set to False changes only the field and the notification, leaving
                // both Processors collections untouched; any other value keeps both sides in step.
                if (options.Bidirectional != BooleanOrDefault.False)
                {
                    // Contains guards keep each processor in a trigger's list at most once and
                    // avoid removing one that is absent.
                    if (oldValue != null && oldValue.Processors.Contains((IProcessorInstance)this))
                    {
                        oldValue.Processors.Remove((IProcessorInstance)this);
                    }
                    if (value != null && !value.Processors.Contains((IProcessorInstance)this))
                    {
                        value.Processors.Add((IProcessorInstance)this);
                    }
                }
                // Raised once, after both sides of the link have been updated.
                NotifyPropertyChanged(TriggerProperty);
            }
        }
        /// <summary>
        /// Sets the value of <see cref="Trigger"/>.
        /// </summary>
        /// <param name="value">A value to set.</param>
        /// <param name="options">The options for <paramref name="value"/>.</param>
        public virtual void SetTrigger(Pleasant.Processing.ITriggerInstance value, SetOptions options)
        {
            // Overload for the base interface type; the cast throws for foreign implementations.
            SetTrigger((ITriggerInstance)value, options);
        }
        /// <summary>
        /// Determines whether the specified object is equal to the current object
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>true if the specified object is equal to the current object; otherwise, false.</returns>
        /// <remarks>
        /// This checks only for object (reference) equality. Equality by primary key can be used
        /// in custom code, when needed.
        /// </remarks>
        public override bool Equals(object obj)
        {
            return EntityHelper.EntityReferenceEquals(this, obj);
        }
        /// <summary>
        /// Serves as a hash function for a particular type. IsTransient to calling GetHashCode should be considered as a
        /// buggy operation and calls to this method should be avoided for IsTransient instances.
        /// </summary>
        /// <returns>A hash code for the current Object.</returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        /// <summary>
        /// Implements the operator ==
        /// </summary>
        /// <param name="a">A to perform equality test with</param>
        /// <param name="b">B to perform equality test with</param>
        /// <returns>result of equality operator</returns>
        public static bool operator ==(ProcessorInstanceBase a, ProcessorInstanceBase b)
        {
            return EntityHelper.EntityReferenceEquals(a, b);
        }
        /// <summary>
        /// Implements the operator !=
        /// </summary>
        /// <param name="a">A to perform inequality test with</param>
        /// <param name="b">B to perform inequality test with</param>
        /// <returns>result of inequality operator</returns>
        public static bool operator !=(ProcessorInstanceBase a, ProcessorInstanceBase b)
        {
            return !(a == b);
        }
        /// <summary>
        /// Gets an instance of the <see cref="ProcessorType"/>.
        /// </summary>
        public virtual Pleasant.Processing.IProcessor Instance
        {
            get
            {
                // A missing type name yields null instead of throwing; Serialize and Deserialize
                // turn that into "Processor type not set."
                if (ProcessorType == null)
                {
                    return null;
                }
                // Resolved through the service locator on every access, so Serialize and
                // Deserialize each perform several separate resolutions.
                return (Pleasant.Processing.IProcessor)ServiceLocator.Current.GetInstance(ActualProcessorType);
            }
        }
        protected object _parameter;
        /// <summary>
        /// Gets or sets the object that represents the parameter of the current type.
        /// </summary>
        public virtual object ParameterObject
        {
            get
            {
                // Deserialized lazily and cached. A null result is not cached, so a processor
                // without a ParameterType runs Deserialize on every read.
                return _parameter ?? (_parameter = Deserialize());
            }
            set
            {
                // Serialize runs first, so a rejected value throws before either the stored text
                // or the cache changes.
                Serialize(value);
                _parameter = value;
            }
        }
        /// <summary>
        /// Gets or sets the actual type of <see cref="ProcessorType"/>
        /// </summary>
        public virtual Type ActualProcessorType
        {
            get
            {
                // Type.GetType returns null when the stored name cannot be loaded.
                return Type.GetType(ProcessorType);
            }
            set
            {
                // Reading back only gives the same type if Type.GetType can load the stored name.
                ProcessorType = value.SimpleAssemblyQualifiedName();
            }
        }
        protected virtual void Serialize(object o)
        {
            var parameter = o;
            // Clearing is checked first, so null can be assigned even when no processor type is
            // set.
            if (parameter == null)
            {
                SerializedParameterObject = null;
                return;
            }
            if (Instance == null)
            {
                throw new Exception("Processor type not set.");
            }
            if (Instance.ParameterType == null)
            {
                throw new Exception(String.Format("Processor of type {0} does not accept parameters.", ActualProcessorType.FullName));
            }
            var parameterType = parameter.GetType();
            if (!Instance.ParameterType.IsAssignableFrom(parameterType))
            {
                throw new Exception(String.Format("Processor ParameterType mis-match: {0} cannot be assigned to {1} ({2})", parameterType.FullName, Instance.ParameterType.FullName, ActualProcessorType.FullName));
            }
            // The serializer is built for the value's runtime type, while Deserialize reads with
            // Instance.ParameterType.
            var serializer = new XmlSerializer(parameterType);
            using(var ms = new MemoryStream())
            {
                serializer.Serialize(ms, parameter);
                ms.Flush();
                // Rewinds after writing. Without this, ReadToEnd starts at the end of the stream
                // and returns an empty string.
                ms.Position = 0;
                using(TextReader rdr = new StreamReader(ms))
                {
                    SerializedParameterObject = rdr.ReadToEnd();
                }
            }
        }
        protected virtual object Deserialize()
        {
            // Unlike clearing, reading always needs a processor type.
            if (Instance == null)
            {
                throw new Exception("Processor type not set.");
            }
            // Processors that take no parameters always read as null.
            if (Instance.ParameterType == null)
            {
                return null;
            }
            // A null or empty stored text gives a fresh default object. ParameterType then needs a
            // public parameterless constructor, or Activator throws.
            if (String.IsNullOrEmpty(SerializedParameterObject))
            {
                return Activator.CreateInstance(Instance.ParameterType);
            }
            // Stored XML must match ParameterType; other XML makes Deserialize throw
            // InvalidOperationException.
            var serializer = new XmlSerializer(Instance.ParameterType);
            using(TextReader rdr = new StringReader(this.SerializedParameterObject))
            {
                return serializer.Deserialize(rdr);
            }
        }
    }
}
