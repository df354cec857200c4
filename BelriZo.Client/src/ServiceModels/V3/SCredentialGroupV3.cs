/*
 * Group model whose custom field values are byte arrays rather than strings; Children and
 * Credentials hide the base lists with V3 types and, unlike the field dictionaries, start null.
 */
using System.Collections.Generic;

namespace BelriZo.Client.ServiceModels.V3
{
    public class SCredentialGroupV3 : CredentialGroupServiceModel
    {
        public Dictionary<string, byte[]> CustomUserFields;
        public Dictionary<string, byte[]> CustomApplicationFields;
        public new List<SCredentialGroupV3> Children;
        public new List<SCredentialV3> Credentials;

        public SCredentialGroupV3()
        {
            CustomUserFields = new Dictionary<string, byte[]>();
            CustomApplicationFields = new Dictionary<string, byte[]>();
        }
    }
}
