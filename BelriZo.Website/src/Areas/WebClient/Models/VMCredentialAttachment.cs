/*
 * Presents a file attachment business object in the web client: the constructor registers mappings
 * for the id, the file name and the linked attachment data, and DisplayFileName shortens long
 * names for display.
 */
using BelriZo.Localization;
using BelriZo.Business.Data;
using Pleasant.Web.Mvc.ViewModel;
using System;
using System.ComponentModel.DataAnnotations;

namespace BelriZo.Website.Areas.WebClient.Models {
    public class VMCredentialAttachment : VMBase<VMCredentialAttachment, IFileAttachment> {

        /// <summary>
        /// Longest file name shown in full; longer names are cut to this many characters.
        /// </summary>
        private const int FileNameTruncateLength = 34;
        private ModelMap IdMap, FileNameMap, FileDataIdMap;

        public string FileName { get; set; }

        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "Filename")]
        public string DisplayFileName {
            get {
                // FileName must be set before this is read, since its Length is taken directly; a
                // 40-character name shows as its first 34 characters plus "...", 37 in all, while
                // a name of exactly 34 stays unchanged.
                return FileName.Length <= FileNameTruncateLength
                    ? FileName
                    : FileName.Substring(0, FileNameTruncateLength) + "...";
            }
        }

        public Guid FileDataId { get; set; }

        public VMCredentialAttachment() : base(true) {
            IdMap = ModelMap(m => m.Id);
            FileNameMap = ModelMap(m => m.FileName);
            // The attachment data link is registered through ModelMapId with its interface type
            // rather than as a plain value like the two maps above.
            FileDataIdMap = ModelMapId<IFileAttachmentData>(m => m.FileAttachmentData);
            
        }
    }
    
    public class VMCredentialAttachments {
        public Guid Id { get; set; }
    }

}
