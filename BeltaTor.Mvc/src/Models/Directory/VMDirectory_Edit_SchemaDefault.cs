/*
 * Default schema editor: FromModel stores the schema for display, and SaveToModel writes nothing
 * back, so no edits from this view model ever reach the schema.
 */
using BeltaTor.DirectoryServices;

namespace BeltaTor.Mvc.Models.Directory
{
  public class VMDirectory_Edit_SchemaDefault : VMDirectory_Edit_Schema<DirectorySchema>
  {
    public VMDirectory_Edit_SchemaDefault()
      : base(false)
    {
    }

    public DirectorySchema Schema { get; set; }

    public override void SaveToModel(DirectorySchema schema)
    {
      // Nothing to save.
    }

    public override void FromModel(DirectorySchema schema)
    {
      this.Schema = schema;
    }
  }
}
