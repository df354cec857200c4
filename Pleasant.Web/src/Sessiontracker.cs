/*
 * Tracks a visitor across requests. Each construction reads the current HttpContext, bumps a
 * visit-count cookie and records this request's referrer, URL and time. It keeps the first-seen
 * referrer, URL and timestamp in cookies that are written once and afterwards only read back.
 * MostRecentTrackableReferrer is static and reads the instance kept in Session["Tracker"], so a
 * SessionTracker must already be stored there for the session.
 */
namespace Pleasant.Web {
    using System;
    using System.Web;
    using Pleasant.Extensions;

    public class SessionTracker {
        private readonly HttpContext _Context;

        public int VisitCount { get; protected set; }
        public string OriginalReferrer { get; protected set; }
        public string OriginalUrl { get; protected set; }
        public DateTimeOffset OriginalTimestamp { get; protected set; }
        public Uri SessionReferrer { get; protected set; }

        public void SetSessionReferrer(Uri referrer) {
            SessionReferrer = referrer;
        }

        public static Uri MostRecentTrackableReferrer {
            get {
                var sessionReferrer = ((SessionTracker) HttpContext.Current.Session["Tracker"]).SessionReferrer;
                // The session's referrer wins; only when it is null is the original-referrer
                // cookie parsed, and a blank or unparsable value gives null.
                if (sessionReferrer == null) {
                    try {
                        var originalValue = ((SessionTracker) HttpContext.Current.Session["Tracker"]).OriginalReferrer;
                        return string.IsNullOrWhiteSpace(originalValue)
                            ? null
                            : new Uri(originalValue);
                    } catch { return null; }
                } else {
                    return sessionReferrer;
                }
            }
        }

        public Uri SessionUrl { get; protected set; }
        public DateTimeOffset SessionTimestamp { get; protected set; }

        public SessionTracker() {
            _Context = HttpContext.Current;

            IncrementVisitCount();

            if (_Context.Request.UrlReferrer != null) {
                SessionReferrer = _Context.Request.UrlReferrer;
            }
            // SessionReferrer is set first, so a first visit stores this request's referrer as the
            // original; when there is no referrer, null is passed on.
            OriginalReferrer = SetOrGetOriginalValue("OriginalReferrer", SessionReferrer);

            if (_Context.Request.Url != null) {
                SessionUrl = _Context.Request.Url;
            }
            SessionTimestamp = DateTimeOffset.Now;

            OriginalUrl = SetOrGetOriginalValue("OriginalUrl", SessionUrl);
            try {
                // The original time is stored as UTC ticks and rebuilt with a zero offset; a value
                // that fails to parse falls back to this request's time.
                OriginalTimestamp = new DateTimeOffset(long.Parse(SetOrGetOriginalValue("OriginalTimestamp", SessionTimestamp.UtcDateTime.Ticks.ToString())), TimeSpan.Zero);
            }
            catch {
                OriginalTimestamp = SessionTimestamp;
            }
        }

        void IncrementVisitCount() {
            // A cookie of "5" gives 6. A missing or non-integer value, including one outside the
            // int range, restarts the count at 1, and the new count is always written back.
            if (CookieExists("VisitCount") && int.TryParse(GetCookie("VisitCount").Value, out var visitCount)) {
                VisitCount = visitCount + 1;
            }
            else {
                VisitCount = 1;
            }
            SetCookie("VisitCount", VisitCount.ToString());
        }

        bool CookieExists(string key) {
            return !(_Context.Request.Cookies.Get(key) == null);
        }

        HttpCookie GetCookie(string key) {
            return _Context.Request.Cookies.Get(key);
        }

        void SetCookie(string name, string value) {
            // Expiry is four calendar years from now, computed through the AssumeLocal and
            // AddCalendarYears extensions; Set replaces any cookie of the same name already on the
            // response.
            var cookie = new HttpCookie(name, value) { Expires = DateTime.Now.AssumeLocal().AddCalendarYears(4).DT };
            _Context.Response.Cookies.Set(cookie);
        }

        string SetOrGetOriginalValue(string name, Uri newValue) {
            return SetOrGetOriginalValue(name, newValue?.ToString());
        }

        string SetOrGetOriginalValue(string name, string newValue) {
            // The first write wins: an existing cookie is returned as it is and not rewritten, so
            // its value and expiry stay as first set.
            if (!CookieExists(name)) {
                SetCookie(name, newValue);
                return newValue;
            }
            else {
                return GetCookie(name).Value;
            }
        }
    }
}
