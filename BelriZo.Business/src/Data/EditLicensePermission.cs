/*
 * Permission for viewing and editing the product license. Identifier returns the Id constant, so
 * code can refer to this permission by that string without creating an instance.
 */
using System.ComponentModel;
using Common.Logging;
using Pleasant.Authorization;

namespace BelriZo.Business.Data
{
    public class EditLicensePermission : Permission
    {
        public const string Id = "EAAC07BB-2F69-4F87-8B08-18B3F33840DB";

        public override string Identifier
        {
            get
            {
                return Id;
            }
        }

        public override string Name
        {
            get
            {
                return "View and Edit License";
            }
        }

        public override string Description
        {
            get
            {
                return "Allows the user to view and edit the product license.";
            }
        }
    }
}
