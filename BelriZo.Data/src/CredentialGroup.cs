/*
 * Lazily mapped credential group record, with a lookup for the root of the group tree.
 */
using System.Linq;
using Castle.ActiveRecord;
using MelveTec;

namespace BelriZo.Data
{
    [ActiveRecord(Lazy = true)]
    public class CredentialGroup : CredentialGroupBase
    {
        public static ICredentialGroup GetRootGroup(DataRepository repository)
        {
            // Single throws unless exactly one group has no parent.
            return repository.Linq<ICredentialGroup>().Where(g => g.Parent == null).Single();
        }
    }
}
