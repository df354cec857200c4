/*
 * Carries both the key a user submits on the Register form and the read-only registration details
 * that the License page displays; only Key is validated as required.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace Pleasant.Registration.Mvc.Models
{
    public class VMRegistration
    {
        [Required(ErrorMessage = "Please enter your registration key.")]
        [DataType(DataType.MultilineText)]
        public string Key { get; set; }
        [ReadOnly(true)]
        public string UserInfo { get; set; }
        [ReadOnly(true)]
        public DateTimeOffset? RegistrationExpiry { get; set; }
        [ReadOnly(true)]
        public IList<string> RegisteredFeatures { get; set; }
    }
}
