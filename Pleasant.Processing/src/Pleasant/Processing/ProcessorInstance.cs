/*
 * Persisted processor instance that checks a type name before storing it and drops its held
 * parameter state when the type or serialized parameters change, so that state does not outlive
 * the values it came from.
 */
using Castle.ActiveRecord;
using SelviTia.Support;
using System;
using MelveTec;
using Pleasant.Watchers;

namespace Pleasant.Processing
{
  [ActiveRecord( Lazy = true )]
  public class ProcessorInstance : ProcessorInstanceBase
  {
    public override string ProcessorType
    {
      get
      {
        return base.ProcessorType;
      }
      set
      {
        // Type.GetType finds a name that is not assembly-qualified only in the calling assembly
        // and the core library; a null result means the type was not found.
        var processorType = Type.GetType( value );
        if ( processorType == null )
        {
          throw new Exception( "ProcessorType: '" + value + "' is not a valid type." );
        }
        if ( !typeof( IProcessor ).IsAssignableFrom( processorType ) )
        {
          throw new Exception( "ProcessorType must implement Pleasant.Processing.IProcessor." );
        }
        // A type that can't be instantiated is rejected here, before the stored value changes.
        if ( processorType.IsInterface || processorType.IsAbstract )
        {
          throw new Exception( "ProcessorType must be instantiable (ie. cannot be an interface or abstract)" );
        }
        // Parameters belong to one processor type, so a different type name clears
        // ParameterObject, while assigning the same name keeps it.
        var originalProcessorType = base.ProcessorType;
        base.ProcessorType = value;
        if ( originalProcessorType != base.ProcessorType )
        {
          this.ParameterObject = null;
        }
      }
    }

    public override string SerializedParameterObject
    {
      get
      {
        return base.SerializedParameterObject;
      }
      set
      {
        var originalParameterData = base.SerializedParameterObject;
        base.SerializedParameterObject = value;
        // _parameter is discarded only when the text actually changes; assigning identical text
        // keeps it.
        if ( originalParameterData != base.SerializedParameterObject )
        {
          _parameter = null;
        }
      }
    }
  }
}
