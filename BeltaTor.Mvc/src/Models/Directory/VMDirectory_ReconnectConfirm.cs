/*
 * Carries the entity's Id and name, plus the chosen unique directory ID and the matching directory
 * object name, for confirmation.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace BeltaTor.Mvc.Models.Directory
{
  public class VMDirectory_ReconnectConfirm
  {
    public Guid Id { get; set; }

    public string ObjectName { get; set; }

    public string UniqueDirectoryId { get; set; }
    public string DirectoryObjectName { get; set; }
  }
}
