/*
 * Names the forms a password can take when it is written to a directory.
 */
using System.ComponentModel.DataAnnotations;
using BeltaTor.Localization;

namespace BeltaTor.DirectoryServices
{
    public enum DirectoryPasswordFormat
    {
        [Display(ResourceType = typeof(BeltaTor_Resources), Name = "QuotedUnicode")]
        QuotedUnicode = 0,
        [Display(ResourceType = typeof(BeltaTor_Resources), Name = "PlainText")]
        PlainText = 1,
        /// <summary>
        /// The only member without a Display attribute, so it has no localized label.
        /// </summary>
        SSHA = 2,
    }
}
