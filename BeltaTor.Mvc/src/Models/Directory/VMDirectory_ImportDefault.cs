/*
 * Supplies an import model for the base DirectorySchema in which both schema hooks and
 * ApplyToQuery are empty. The query and the schema pass through this type unchanged.
 */
namespace BeltaTor.Mvc.Models.Directory
{
    using BeltaTor.DirectoryServices;

    public class VMDirectory_ImportDefault : VMDirectory_Import<DirectorySchema>
    {
        protected override void ApplyGroupsQueryFromSchema(DirectorySchema schema)
        {
        }

        protected override void ApplyUsersQueryFromSchema(DirectorySchema schema)
        {
        }

        public override void ApplyToQuery(DirectoryQuery query)
        {
        }
    }
}
