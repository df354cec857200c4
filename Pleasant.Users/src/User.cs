/*
 * Concrete, lazily loaded ActiveRecord user entity built on UserBase.
 */
namespace Pleasant.Users
{
    [Castle.ActiveRecord.ActiveRecordAttribute(Lazy = true)]
    public class User : Pleasant.Users.UserBase
    {
        public User() : 
                base()
        {
        }
    }
}
