/*
 * Wraps a request so the client's browser version can be compared against a threshold.
 */
namespace Pleasant.Web {
    using System;
    using System.Web;

    public class VisitorInfo {

        public HttpRequest Request { get; protected set; }

        public VisitorInfo(HttpRequest request) {
            Request = request;
        }

        public bool? BrowserVersionAtleast(float ie, float firefox) {

            // Only a firefox argument of 0 and an ie argument other than 8 get past these checks.
            if (ie == 8.0f) {
                throw new NotSupportedException("Unfortunately, we can not detect if IE8+ is installed as it pretends to be IE7. Perhaps looking at the minor version will help?");
            }
            if (firefox != 0.0f) {
                throw new NotImplementedException();
            }

            if (Request.Browser.Browser == "IE") {
                // Adds the major and minor versions, so "7.0" gives 7; browsers other than IE
                // return null.
                return (Request.Browser.MajorVersion + Request.Browser.MinorVersion) >= ie;
            }
            return null;
        }

    }

}
