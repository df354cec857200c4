/*
 * Entry model with byte-array custom field values and access flags, without SCredential's
 * attachments, tags and comment prompts; its dictionaries start empty.
 */
using System.Collections.Generic;

namespace BelriZo.Client.ServiceModels.V3
{
    public class SCredentialV3 : CredentialServiceModel
    {
        public Dictionary<string, byte[]> CustomUserFields;
        public Dictionary<string, byte[]> CustomApplicationFields;
        public bool HasModifyEntriesAccess;
        public bool HasViewEntryContentsAccess;

        public SCredentialV3()
        {
            CustomUserFields = new Dictionary<string, byte[]>();
            CustomApplicationFields = new Dictionary<string, byte[]>();
        }
    }
}
