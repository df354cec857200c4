using System;

namespace BeltaTor.Mvc.Models.Directory
{
  public class VMDirectory_ReconnectSelect
  {
    /// <summary>
    /// The unique ID of the entity currently being reconnected.
    /// </summary>
    public Guid Id { get; set; }
    /// <summary>
    /// The (display) name of the entity that will be reconnected.
    /// </summary>
    public string ObjectName { get; set; }
    /// <summary>
    /// The unique directory ID used to look the entity up in the new directory.
    /// </summary>
    public string UniqueDirectoryId { get; set; }
    /// <summary>
    /// The (display) name of the entity matching the chosen unique ID.
    /// </summary>
    public string DirectoryObjectName { get; set; }

    /// <summary>
    /// The unique ID of the directory containing the second instance of the object.
    /// </summary>
    public Guid DirectoryId { get; set; }

    /// <summary>
    /// Carries the grid query used to search the new directory for the matching object.
    /// </summary>
    public VMDirectory_Import GridImportRequest { get; set; }
  }
}
