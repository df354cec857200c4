/*
 * Supports the NHibernate and ActiveRecord setup for the user model. A property accessor redirects
 * each property it is asked for to a member with an "Internal" suffix. Two helper classes each
 * list their concrete record types and pair each model interface with its concrete class: one for
 * the user model and one for OAuth2 sessions.
 */
namespace Pleasant.Users
{
   
    /// <summary>
    /// For property "Name", this accessor reads and writes the member "NameInternal", resolved
    /// through NHibernate's BasicPropertyAccessor.
    /// </summary>
    public class UsersModelInternalPropertyAccessor : NHibernate.Properties.IPropertyAccessor
    {
        /// <summary>
        /// Returning false keeps NHibernate off its reflection optimizer, so access goes through
        /// the getters and setters returned below.
        /// </summary>
        public bool CanAccessThroughReflectionOptimizer
        {
            get { return false; }
        }
        
        public NHibernate.Properties.IGetter GetGetter(System.Type theClass, string propertyName)
        {
            return accessor.GetGetter(theClass, propertyName + "Internal");
        }
        
        public NHibernate.Properties.ISetter GetSetter(System.Type theClass, string propertyName)
        {
            return accessor.GetSetter(theClass, propertyName + "Internal");
        }
        
        /// <summary>
        /// A single BasicPropertyAccessor per instance does the actual lookup once the suffix is
        /// appended.
        /// </summary>
        private NHibernate.Properties.BasicPropertyAccessor accessor = new NHibernate.Properties.BasicPropertyAccessor();
    }
    
    public class UsersModelHelper
    {
        /// <summary>
        /// A new array is built on each call, so a caller can change it without affecting later
        /// calls.
        /// </summary>
        public static System.Type[] GetTypes()
        {
            return new System.Type[] {
                typeof(Pleasant.Users.AssignedPermission),
                typeof(Pleasant.Users.Role),
                typeof(Pleasant.Users.User)
            };
        }
        
        /// <summary>
        /// Each pair maps an interface to the class that implements it, for example IUser to User.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<System.Type, System.Type>> GetConcreteTypeMap()
        {
            return new System.Collections.Generic.KeyValuePair<System.Type, System.Type>[] {
                new System.Collections.Generic.KeyValuePair<System.Type, System.Type>(typeof(Pleasant.Users.IAssignedPermission), typeof(Pleasant.Users.AssignedPermission)),
                new System.Collections.Generic.KeyValuePair<System.Type, System.Type>(typeof(Pleasant.Users.IRole), typeof(Pleasant.Users.Role)),
                new System.Collections.Generic.KeyValuePair<System.Type, System.Type>(typeof(Pleasant.Users.IUser), typeof(Pleasant.Users.User))
            };
        }
    }
}
namespace Pleasant.Users.OAuth2
{
    /// <summary>
    /// Lazy = true lets ActiveRecord load sessions through proxies.
    /// </summary>
    [Castle.ActiveRecord.ActiveRecordAttribute(Lazy = true)]
    public class OAuth2Session : Pleasant.Users.OAuth2.OAuth2SessionBase
    {
        public OAuth2Session() : 
                base()
        {
        }
    }
    
    public class OAuth2ModelHelper
    {
        /// <summary>
        /// OAuth2 types are listed separately from the user model types, with their own interface
        /// map below.
        /// </summary>
        public static System.Type[] GetTypes()
        {
            return new System.Type[] {
                typeof(Pleasant.Users.OAuth2.OAuth2Session)
            };
        }
        
        public static System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<System.Type, System.Type>> GetConcreteTypeMap()
        {
            return new System.Collections.Generic.KeyValuePair<System.Type, System.Type>[] {
                new System.Collections.Generic.KeyValuePair<System.Type, System.Type>(typeof(Pleasant.Users.OAuth2.IOAuth2Session), typeof(Pleasant.Users.OAuth2.OAuth2Session))
            };
        }
    }
}
