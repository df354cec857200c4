/*
 * Decides whether to warn that few user or reset-user slots remain, and remembers a dismissal of
 * that warning in a cookie. Each static factory reads the alert threshold from global settings,
 * the slot limit from activation, and the used count, and fixes the cookie name and path.
 * GetSlotsInfoAndExpireCookie reads the dismissal cookie, builds a SlotsInfo and expires a cookie
 * that no longer matches. GenerateNewCookie builds the header value that records a dismissal at
 * the current slots-left count.
 */
using System;
using System.Web;
using Pleasant.Activation;
using BelriZo.Business.AccessVerification;
using BelriZo.Business.Data;

namespace BelriZo.Business.Slots
{
    public class SlotsCalculator
    {
        private readonly string _cookieKey;
        private readonly string _cookiePath;
        private readonly int _threshold;
        private readonly int _totalSlots;
        private readonly int _slotsUsed;

        private SlotsCalculator(string cookieKey, string cookiePath, int threshold, int totalSlots, int slotsUsed)
        {
            _cookieKey = cookieKey;
            _cookiePath = cookiePath;
            _threshold = threshold;
            _totalSlots = totalSlots;
            _slotsUsed = slotsUsed;
        }

        /// <summary>
        /// Settings for regular users: "ppsDismissSlots" cookie under "/Users".
        /// </summary>
        public static SlotsCalculator GetUserSlotsCalculator()
        {
            var globalSettings = new GlobalSettings();
            
            var threshold = globalSettings.UserAlertThreshold;
            var totalSlots = PasswordServerActivation.UserLimit;
            var slotsUsed = User.GetUsedSlots();
            
            return new SlotsCalculator("ppsDismissSlots", "/Users", threshold, totalSlots, slotsUsed);
        }

        /// <summary>
        /// Same as the user calculator, but with the reset-user threshold, limit and usage, and its
        /// own cookie name and path.
        /// </summary>
        public static SlotsCalculator GetResetUserSlotsCalculator()
        {
            var globalSettings = new GlobalSettings();

            var threshold = globalSettings.ResetUserAlertThreshold;
            var totalSlots = PasswordServerActivation.ResetUserLimit;
            var slotsUsed = ResetUser.GetUsedSlots();

            return new SlotsCalculator("ppsDismissResetSlots", "/ResetUser", threshold, totalSlots, slotsUsed);   
        }

        public SlotsInfo GetSlotsInfoAndExpireCookie(HttpRequestBase request, HttpResponseBase response)
        {
            var dismissSlots = ParseCookie(request);
            var slotsInfo = new SlotsInfo(_threshold, _totalSlots, _slotsUsed, dismissSlots);
            // The cookie is judged against SlotsLeft as just computed, so a dismissal made at a
            // different count is cleared.
            ExpireCookie(response, dismissSlots, slotsInfo.SlotsLeft);
            return slotsInfo;
        }

        /// <summary>
        /// The value records slots left with an RFC1123 expiry 14 days ahead, for example
        /// "ppsDismissSlots=3; expires=…".
        /// </summary>
        public string GenerateNewCookie(int slotsLeft)
        {
            return string.Format(
                "{0}={1}; expires={2}",
                _cookieKey,
                slotsLeft,
                DateTimeOffset.Now.AddDays(14).ToString("r")
            );
        }

        /// <summary>
        /// Returns null when no cookie is sent, and int.MinValue when the value is missing or not
        /// an integer. SlotsLeft is never negative, so int.MinValue never matches it.
        /// </summary>
        private int? ParseCookie(HttpRequestBase request)
        {
            var cookie = request.Cookies[_cookieKey];
            if (cookie == null)
                return null;

            var value = cookie.Value;
            
            if (value == null)
                return int.MinValue;

            int intValue;
            var success = int.TryParse(value, out intValue);
            return success ? intValue : int.MinValue;
        }

        private void ExpireCookie(HttpResponseBase response, int? dismissSlots, int slotsLeft)
        {
            // A cookie whose count equals the current slots left is still valid; any other value,
            // including int.MinValue, means the count has changed since the dismissal.
            if (!dismissSlots.HasValue || dismissSlots.Value == slotsLeft)
                return; // There is currently no alert. No need to expire the cookie.
            
            // Expire the cookie which caused the alert to be dismissed.
            var cookie = response.Cookies[_cookieKey];
            cookie.Expires = DateTime.Now.AddDays(-10);
            // The path must match the one the browser stored for the cookie, or the expired cookie
            // would not replace it.
            cookie.Path = _cookiePath;
        }
        
    }

    /// <summary>
    /// Computes slots left and whether the alert should show, from the limit, usage, threshold and
    /// any dismissed count.
    /// </summary>
    public class SlotsInfo
    {
        public int Threshold { get; set; }
        public int TotalSlots { get; set; }
        public int SlotsUsed { get; set; }
        public int SlotsLeft { get; set; }
        public bool HasFewLeft { get; set; }
        public int? DismissSlots { get; set; }
        public bool ShowAlert { get; set; }

        public SlotsInfo(int threshold, int totalSlots, int slotsUsed, int? dismissSlots)
        {
            // Slots left are clamped at zero, so usage above the limit reads as 0 rather than a
            // negative number.
            var slotsLeft = Math.Max(totalSlots - slotsUsed, 0);
            var hasFewLeft = slotsLeft <= threshold;

            Threshold = threshold;
            TotalSlots = totalSlots;
            SlotsUsed = slotsUsed;
            SlotsLeft = slotsLeft;
            HasFewLeft = hasFewLeft;
            DismissSlots = dismissSlots;
            // Example: threshold 5, total 20, used 17 gives 3 left and an alert unless the cookie
            // holds 3; a total of 0 never alerts.
            ShowAlert = totalSlots > 0 && hasFewLeft && (dismissSlots != slotsLeft || dismissSlots == null);
        }

    }
}
