/*
 * Holds one password string as a plain settable property.
 */
using System;
using System.Web;

namespace BelriZo.Website.Api
{
    public class PasswordModel
    {
        public String Password { get; set; }
    }
}
