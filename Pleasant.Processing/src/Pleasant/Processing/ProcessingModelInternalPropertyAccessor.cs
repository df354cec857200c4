/*
 * NHibernate property accessor that sends each mapped property to a member with the same name plus
 * "Internal" through the basic reflection accessor; for example, "Trigger" is read and written as
 * "TriggerInternal".
 */
using System;
using NHibernate.Properties;

namespace Pleasant.Processing
{
  public class ProcessingModelInternalPropertyAccessor : IPropertyAccessor
  {
    BasicPropertyAccessor accessor = new BasicPropertyAccessor( );

    #region IPropertyAccessor Members

    public bool CanAccessThroughReflectionOptimizer
    {
      get { return false; }
    }

    public IGetter GetGetter( Type theClass, string propertyName )
    {
      return accessor.GetGetter( theClass, propertyName + "Internal" );
    }

    public NHibernate.Properties.ISetter GetSetter( Type theClass, string propertyName )
    {
      return accessor.GetSetter( theClass, propertyName + "Internal" );
    }

    #endregion
  }
}
