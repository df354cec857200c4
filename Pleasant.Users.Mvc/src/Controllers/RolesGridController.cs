/*
 * Supplies the roles grid's query: all roles sorted by name, shown as VMRole rows, behind the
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
  public class RolesGridController : GridController<VMRole, IRole>
  {
    protected override IQueryable<IRole> Query(DataRepository repo)
    {
      return repo.Linq<IRole>().OrderBy(r => r.Name);
    }
  }
}
