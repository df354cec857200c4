/*
 * Describes the processing persistence model: four concrete record types, a map from each record
 * interface to its concrete class, no audit tables, and one relation between processors and
 * triggers. GetModelInfo bundles all four parts into a ModelInformation.
 */
using SelviTia.Support;
using System;
using System.Collections.Generic;

namespace Pleasant.Processing
{
  public class ProcessingModelHelper
  {   
    public static Type[ ] GetTypes( )
    {
      return new Type[ ] { typeof( ManualTrigger ), typeof( ProcessorInstance ), typeof( ScheduledTrigger ), typeof( TriggerInstance ) };
    }
    public static IEnumerable<KeyValuePair<Type, Type>> GetConcreteTypeMap( )
    {
      // Lets a request for an interface such as IScheduledTrigger resolve to its concrete class;
      // each of the four types in GetTypes appears here exactly once.
      return new KeyValuePair<Type, Type>[ ] { new KeyValuePair<Type, Type>( typeof( Pleasant.Processing.IManualTrigger ), typeof( ManualTrigger ) ),  new KeyValuePair<Type, Type>( typeof( Pleasant.Processing.IProcessorInstance ), typeof( ProcessorInstance ) ),  new KeyValuePair<Type, Type>( typeof( Pleasant.Processing.IScheduledTrigger ), typeof( ScheduledTrigger ) ),  new KeyValuePair<Type, Type>( typeof( Pleasant.Processing.ITriggerInstance ), typeof( TriggerInstance ) ) };
    }

    static Type[ ] GetAuditTables( )
    {
      // An empty array, so the model declares no audit tables.
      return new Type[ ] { };
    }

    public static IEnumerable<SelviTia.Support.RelationInfo> GetAuditRelationInfo( )
    {
      // Relates ProcessorInstance to TriggerInstance; the property names are given in that order,
      // "Trigger" on the processor and "Processors" on the trigger.
      return new SelviTia.Support.RelationInfo[ ] { new RelationInfo ( typeof(ProcessorInstance), typeof(TriggerInstance), RelationTypeEnum.OneToOne, "Trigger",  "Processors", false ) };
    }

    public static ModelInformation GetModelInfo()
    {
      // Each call builds new arrays, so changing one result does not affect later calls.
      return new ModelInformation( GetTypes(), GetAuditTables( ), GetConcreteTypeMap( ), GetAuditRelationInfo( ) );
    }

  }
}
