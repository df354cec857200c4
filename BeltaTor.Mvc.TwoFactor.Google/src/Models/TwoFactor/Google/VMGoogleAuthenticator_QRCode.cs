/*
 * Plain container for an issuer, secret and user name, with no validation attributes or logic of
 * its own.
 */
using BeltaTor.Model;
using BeltaTor.TwoFactor.Google;
using Pleasant.Web.Mvc.ViewModel;
using System;

namespace BeltaTor.Mvc.Models.TwoFactor.Google {
    public class VMGoogleAuthenticator_QRCode {
        public String Issuer { get; set; }
        public String Secret { get; set; }
        public String UserName { get; set; }
    }
}
