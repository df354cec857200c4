/*
 * Lists the persisted entity classes and pairs each entity interface with its concrete class.
 * AutoFeedbackDB uses both lists when it builds the database engine and its model.
 */
namespace AutoFeedback.Data
{
  using System;
  using System.Collections.Generic;
  
  public class AutoFeedbackModelHelper
  {
    public static System.Type[] GetTypes()
    {
      // A new array is built on each call, so a caller that changes it does not affect later
      // calls.
      System.Type[] types = new System.Type[5];
      types[0] = typeof(AutoFeedback.Data.Feedback);
      types[1] = typeof(AutoFeedback.Data.Error);
      types[2] = typeof(AutoFeedback.Data.FeatureUsage);
      types[3] = typeof(AutoFeedback.Data.AppInfo);
      types[4] = typeof(AutoFeedback.Data.Occurrence);
      return types;
    }
    public static System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<System.Type, System.Type>> GetConcreteTypeMap()
    {
      // Each class returned by GetTypes appears here once, paired with its interface. Adding an
      // entity therefore means adding it in both methods.
      System.Collections.Generic.KeyValuePair<System.Type, System.Type>[] mappings = new System.Collections.Generic.KeyValuePair<System.Type, System.Type>[5];
      mappings[0] = new System.Collections.Generic.KeyValuePair<System.Type, System.Type>(typeof(IFeedback), typeof(Feedback));
      mappings[1] = new System.Collections.Generic.KeyValuePair<System.Type, System.Type>(typeof(IError), typeof(Error));
      mappings[2] = new System.Collections.Generic.KeyValuePair<System.Type, System.Type>(typeof(IFeatureUsage), typeof(FeatureUsage));
      mappings[3] = new System.Collections.Generic.KeyValuePair<System.Type, System.Type>(typeof(IAppInfo), typeof(AppInfo));
      mappings[4] = new System.Collections.Generic.KeyValuePair<System.Type, System.Type>(typeof(IOccurrence), typeof(Occurrence));
      return mappings;
    }
  }
}
