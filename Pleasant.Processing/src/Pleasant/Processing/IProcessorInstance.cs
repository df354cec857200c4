/*
 * Stored setup of one processor within a trigger: the processor type as a string and a
 * System.Type, its parameters in serialized and object form, its owning trigger, and a resolved
 * IProcessor.
 */
using SelviTia.Support;
using System;

namespace Pleasant.Processing
{
  public interface IProcessorInstance : IModellerRecordBase
  {
    Guid Id { get; set; }
    DateTimeOffset? RecordCreatedAt { get; set; }
    DateTimeOffset? RecordModifiedAt { get; set; }
    int RecordVersion { get; set; }
    string ProcessorType { get; set; }
    string SerializedParameterObject { get; set; }
    ITriggerInstance Trigger { get; set; }
    void SetTrigger( ITriggerInstance value, SetOptions options );
    IProcessor Instance { get; }
    object ParameterObject { get; set; }
    System.Type ActualProcessorType { get; set; }
  }
}
