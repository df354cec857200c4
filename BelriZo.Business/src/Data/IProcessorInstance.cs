using System;
using Pxm = Pleasant.Processing;
using Pleasant.Templating;
using SelviTia.Support;
using SelviTia.Support.Wpf;
using Pleasant.Processing;

namespace BelriZo.Business.Data
{
    /// <summary>
    /// Defines the BelriZo IProcessorInstance interface.
    /// </summary>
    public interface IProcessorInstance
    : Pxm.IProcessorInstance, IModellerRecordBase
    {
        /// <summary>
        /// Gets or sets the unique identifier of the processor instance.
        /// </summary>
        new Guid Id { get; set; }
        /// <summary>
        /// Gets or sets the record created at datetime.
        /// </summary>
        DateTimeOffset? RecordCreatedAt { get; set; }
        /// <summary>
        /// Gets or sets the record modified at datetime.
        /// </summary>
        DateTimeOffset? RecordModifiedAt { get; set; }
        /// <summary>
        /// Gets or sets the version of the record.
        /// </summary>
        int RecordVersion { get; set; }
        /// <summary>
        /// Gets or sets the full name of the processor type.
        /// </summary>
        string ProcessorType { get; set; }
        /// <summary>
        /// Gets or sets a JSON string representing the processor's parameter object.
        /// </summary>
        string SerializedParameterObject { get; set; }
        /// <summary>
        /// Gets or sets the trigger of the processor instance.
        /// </summary>
        ITriggerInstance Trigger { get; set; }
        /// <summary>
        /// Sets the trigger of the processor instance with options.
        /// </summary>
        void SetTrigger(ITriggerInstance value, SetOptions options);
    }
}
