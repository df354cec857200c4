/*
 * Lets NHibernate reach a mapped collection through a private property with the same name plus
 * Internal. For example, Feedbacks becomes FeedbacksInternal.
 */
namespace AutoFeedback.Data
{
  using System;
  using NHibernate.Properties;
  
  public class AutoFeedbackModelInternalPropertyAccessor : IPropertyAccessor
  {
    private NHibernate.Properties.BasicPropertyAccessor accessor = new NHibernate.Properties.BasicPropertyAccessor();
    public bool CanAccessThroughReflectionOptimizer
    {
      get
      {
        // False stops NHibernate's reflection optimizer from bypassing these renamed getters and
        // setters.
        return false;
      }
    }
    public NHibernate.Properties.IGetter GetGetter(System.Type theClass, string propertyName)
    {
      return accessor.GetGetter(theClass, (propertyName + "Internal"));
    }
    public NHibernate.Properties.ISetter GetSetter(System.Type theClass, string propertyName)
    {
      return accessor.GetSetter(theClass, (propertyName + "Internal"));
    }
  }
}
