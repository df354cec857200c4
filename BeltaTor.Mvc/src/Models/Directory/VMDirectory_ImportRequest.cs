/*
 * Carries a directory import request: an Id, the directory administrator's user name and password
 * (the password rendered as a password input), and the unique directory ids of the entries to
 * import.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using BeltaTor.Mvc.Localization;

namespace BeltaTor.Mvc.Models.Directory
{
    public class VMDirectory_ImportRequest
    {
        public Guid Id { get; set; }

        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "DirectoryAdminUser")]
        public string UserName { get; set; }

        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "Password")]
        [DataType(DataType.Password)]
        public string Password { get; set; }

        public IEnumerable<string> UniqueDirectoryIds { get; set; }
    }
}
