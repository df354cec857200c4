/*
 * Defines the permission for viewing and activating the license; its identifier is a fixed
 * constant, and DefaultModule registers it as a Permission implementation.
 */
using System;
using System.Collections.Generic;
using Pleasant.Authorization;

namespace Pleasant.Activation
{
    public class LicensePermission : Permission
    {
        public const String Id = "42B47F47-02D3-47B5-B833-DF4CE1F87461";
        public override String Identifier { get { return Id; } }

        public override String Name { get { return "Administer License Status"; } }
        public override String Description { get { return "Allows viewing and activating the license."; } }
        public override IEnumerable<string> Category { get { return new[] { "Administration", "License" }; } }
    }
}
