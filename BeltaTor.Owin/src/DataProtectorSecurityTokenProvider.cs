using System;
using System.Globalization;
using System.Text;
using System.Web;
using BeltaTor.Model;
using BeltaTor.Security;
using IDataProtector = Microsoft.Owin.Security.DataProtection.IDataProtector;

namespace BeltaTor.Owin
{
    /// <summary>
    /// Tokens that carry the user, the purpose, the user's security stamp and the expiry, protected
    /// by the host's data protector: a token holds for that user and purpose until the lifespan
    /// ends or the stamp changes.
    /// </summary>
    public class DataProtectorSecurityTokenProvider : ISecurityTokenProvider
    {
        private readonly IDataProtector protector;

        public DataProtectorSecurityTokenProvider(IDataProtector protector)
        {
            if (protector == null)
                throw new ArgumentNullException("protector");
            this.protector = protector;
        }

        public string GenerateToken(IUser user, string verificationValue, TimeSpan? lifespan)
        {
            var expiry = lifespan.HasValue ? DateTimeOffset.UtcNow.Add(lifespan.Value).UtcTicks.ToString(CultureInfo.InvariantCulture) : "";
            var ticket = string.Join("\n", user.Id, verificationValue, user.Info.SecurityStamp, expiry);
            return HttpServerUtility.UrlTokenEncode(protector.Protect(Encoding.UTF8.GetBytes(ticket)));
        }

        public bool ValidateToken(IUser user, string verificationValue, string token, TimeSpan? lifespan)
        {
            try
            {
                var ticket = Encoding.UTF8.GetString(protector.Unprotect(HttpServerUtility.UrlTokenDecode(token))).Split('\n');
                return ticket.Length == 4 && ticket[0] == user.Id.ToString() && ticket[1] == verificationValue && ticket[2] == user.Info.SecurityStamp
                    && (ticket[3] == "" || new DateTimeOffset(long.Parse(ticket[3], CultureInfo.InvariantCulture), TimeSpan.Zero) > DateTimeOffset.UtcNow);
            }
            catch (Exception)
            {
                // A token that does not decode or unprotect is not valid.
                return false;
            }
        }
    }
}
