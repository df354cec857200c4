/*
 * Posted data that completes a reconnect. Validation fails when UniqueDirectoryId is missing or
 * blank.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace BeltaTor.Mvc.Models.Directory
{
  public class VMDirectory_ReconnectFinalize
  {
    public Guid Id { get; set; }

    [Required]
    public string UniqueDirectoryId { get; set; }
    public string DirectoryObjectName { get; set; }
  }
}
