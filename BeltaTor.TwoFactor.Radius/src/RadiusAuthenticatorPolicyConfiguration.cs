/*
 * Holds a RADIUS policy's server, port, shared secret and protocol, all set once by the JSON
 * constructor. Create and Update produce per-account configurations from it. Both enforce the
 * policy flags, and when a flag forbids an action, the ambient ClaimsPrincipal must carry the
 * account-editor permission claim instead. Update decides the target disabled state and checks the
 * disable permission, then delegates to Create, so Create's checks also apply to updates.
 */
using Newtonsoft.Json;
using Pleasant.Core;
using BeltaTor.Localization;
using System;
using System.Linq;
using System.Security.Cryptography;

namespace BeltaTor.TwoFactor.Radius
{
    public class RadiusAuthenticatorPolicyConfiguration : TwoFactorPolicyConfiguration
    {
        #region Constants

        private const RadiusAuthenticationProtocol DefaultAuthenticationProtocol = RadiusAuthenticationProtocol.CHAP;

        /// <summary>
        /// Standard RADIUS authentication port.
        /// </summary>
        private const int DefaultPort = 1812;

        /// <summary>
        /// A principal with a claim of this type whose value is AccountEditorPermission may bypass
        /// the policy's account flags in Create and Update.
        /// </summary>
        private const string PermissionClaimType = "http://schemas.priretia.com/ws/2014/12/identity/claims/permission";

        private const string AccountEditorPermission = "0B6AC5BF-885A-4190-BFE5-DB32D4F929A3";

        #endregion

        #region Properties

        public string ServerUrl { get; private set; }
        
        public int Port { get; private set; }

        public string SharedSecret { get; private set; }

        /// <summary>
        /// Used in error logs. For ServerUrl "srv" and Port 1812 it yields "srv:1812".
        /// </summary>
        public string Host
        {
            get
            {
                return String.Concat(ServerUrl, ":", Port);
            }
        }

        public RadiusAuthenticationProtocol Protocol { get; private set; }

        #endregion

        #region Constructors

        [JsonConstructor]
        public RadiusAuthenticatorPolicyConfiguration(string sharedSecret, string serverUrl, int port = DefaultPort, bool disabled = false, bool allowAccountConfigure = false, bool allowAccountDisable = false, RadiusAuthenticationProtocol protocol = DefaultAuthenticationProtocol, bool allowEnrollment = true)
            : base(RadiusAuthenticator.ProviderKey, disabled, allowAccountConfigure, allowAccountDisable, allowEnrollment)
        {
            try
            {
                // Probes MD5 once so that a process where MD5 cannot run fails at construction
                // instead of at verification. EncodeChapPassword depends on MD5.
                MD5.Create().ComputeHash(new byte[8]);
            }
            catch (Exception)
            {
                throw new IdentityOperationException();
            }

            SharedSecret = sharedSecret;
            ServerUrl = serverUrl;

            // Only negative ports are rejected. Other values are stored unchanged and later cast
            // to uint by RadiusAuthenticator.
            if (port < 0)
            {
                throw new ArgumentException(BeltaTor_TwoFactor_Radius_Resources.PortNotParsed);
            }
            Port = port;

            Protocol = protocol;
        }

        #endregion

        #region Methods

        public RadiusAuthenticatorAccountConfiguration Create(bool? disabled = null)
        {
            // A disabled policy refuses to create account configurations, whatever claims the
            // caller holds.
            if (Disabled)
            {
#pragma warning disable CS0618
                throw new IdentityOperationException(BeltaTor_TwoFactor_Radius_Resources.ConfigurationDisabled);
#pragma warning restore CS0618
            }

            var cp = System.Security.Claims.ClaimsPrincipal.Current;

            // Creation is open when either account configuration or enrollment is allowed.
            // Otherwise the caller needs the editor claim.
            if (!AllowAccountConfigure && !AllowEnrollment)
            {
                if (cp == null
                    || !cp.HasClaim(x => x.Type == PermissionClaimType && x.Value == AccountEditorPermission))
                {
#pragma warning disable CS0618
                    throw new IdentityOperationException(BeltaTor_TwoFactor_Radius_Resources.Unauthorized);
#pragma warning restore CS0618
                }
            }

            // A null disabled argument yields an enabled configuration.
            return new RadiusAuthenticatorAccountConfiguration(disabled.HasValue && disabled.Value);
        }

        public RadiusAuthenticatorAccountConfiguration Update(RadiusAuthenticatorAccountConfiguration account, bool? disabled = null)
        {
            // A null disabled argument keeps the account's current state, so the disable check
            // below does not apply.
            var di = disabled.HasValue ? disabled.Value : account.Disabled;

            var cp = System.Security.Claims.ClaimsPrincipal.Current;

            // Only a change of the disabled state is gated by AllowAccountDisable.
            if (di != account.Disabled
                && !AllowAccountDisable)
            {
                if (cp == null
                    || !cp.HasClaim(x => x.Type == PermissionClaimType && x.Value == AccountEditorPermission))
                {
#pragma warning disable CS0618
                    throw new IdentityOperationException(BeltaTor_TwoFactor_Radius_Resources.CannotDisable);
#pragma warning restore CS0618
                }
            }


            // Returns a new configuration and leaves account untouched. Create can still throw
            // here if the policy is disabled or creation is not allowed.
            return Create(di);
        }

        public override bool Equals(object obj)
        {
            RadiusAuthenticatorPolicyConfiguration oc = obj as RadiusAuthenticatorPolicyConfiguration;
            // Besides the type check and base equality, the comparison receives the same four
            // properties that GetHashCode passes. Keep both lists matching when a property is
            // added.
            return oc != null
                && base.Equals(obj)
                && Op.Equals<RadiusAuthenticatorPolicyConfiguration, string, int, string, RadiusAuthenticationProtocol>(this,
                    obj,
                    x => x.ServerUrl,
                    x => x.Port,
                    x => x.SharedSecret,
                    x => x.Protocol);
        }

        public override int GetHashCode()
        {
            // Combines the base hash with one over the four RADIUS properties by XOR.
            return base.GetHashCode() ^ Op.GetHashCode(ServerUrl, Port, SharedSecret, Protocol);
        }

        public override string ToString()
        {
            // Writes the base text first, then one property per line.
            return base.ToString() + Environment.NewLine
                + String.Format("ServerUrl: {0}", ServerUrl) + Environment.NewLine
                + String.Format("Port: {0}", Port) + Environment.NewLine
                + String.Format("SharedSecret: {0}", SharedSecret) + Environment.NewLine
                + String.Format("Protocol: {0}", Protocol);
        }

        #endregion
    }
}
