using System.ComponentModel;

namespace Pleasant.Users.Mvc.Models
{
  /// <summary>
  /// One permission row with a checkbox; the identifier is posted back with the checkbox.
  /// </summary>
  public class VMSelectablePermission
  {
    public string Identifier { get; set; }

    [ReadOnly(true)]
    public string Name { get; set; }

    [ReadOnly(true)]
    public string Description { get; set; }

    public bool Selected { get; set; }
  }
}
