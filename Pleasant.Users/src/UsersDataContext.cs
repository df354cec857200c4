using System.Collections.Generic;
using MelveTec;
using System.Linq.Expressions;

namespace Pleasant.Users
{
    public class UsersDataContext : DataContextBase
    {
        /// <summary>
        /// A list of all the users that could possibly work in this pharmacy.
        /// </summary>
        public IList<IUser> Users
        {
            get
            {
                return EditList(()=>Users);
            }
        }

        /// <summary>
        /// This list shows all the roles that are available in this pharmacy.
        /// This is only roles that have NO parents, no parent-child relationships.
        /// </summary>
        public IEnumerable<IRole> DirectRoles
        {
            get
            {
                return ReadList(()=>DirectRoles);
            }
        }
    }
}
