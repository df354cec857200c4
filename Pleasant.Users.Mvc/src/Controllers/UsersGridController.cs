/*
 * Supplies the users grid's query: all users sorted by username, shown as VMUser rows, behind the
 * admin permission.
 */
using System.Linq;
using MelveTec;
using Pleasant.Users.Mvc.Filters;
using Pleasant.Users.Mvc.Models;
using Pleasant.Web.Mvc.Grid;

namespace Pleasant.Users.Mvc.Controllers
{
  [Permission("0B6AC5BF-885A-4190-BFE5-DB32D4F929A3")]
  public class UsersGridController : GridController<VMUser, IUser>
  {
    protected override IQueryable<IUser> Query(DataRepository repo)
    {
      return repo.Linq<IUser>().OrderBy(u => u.Username);
    }
  }
}
