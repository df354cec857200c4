using System;
using System.Globalization;

using Pleasant.DependencyInjection;
using Pleasant.Logging;

namespace BeltaTor.Security {

    /// <summary>
    /// An abstract token provider using a TOTP to verify a context
    /// </summary>
    [Injectable(InjectableCardinality.ZeroOrMore)]
    public abstract class TotpVerifiableTokenProvider<TContext>: IVerifiableTokenProvider<TContext> where TContext : TotpTokenContext {

        protected abstract String GenerateModifier(TContext context);
        protected abstract SecurityToken GenerateSecurityToken(TContext context);

        protected ILog Log { get; }

        protected TotpVerifiableTokenProvider() {
            Log = LogManager.GetLogger(GetType());
        }

        private Rfc6238Options MakeRfc238Options(TContext context) {

            // The context lifespan is the TOTP time step; with the default 30 seconds each code
            // belongs to one 30-second window.
            return new Rfc6238Options() {
                Modifier = GenerateModifier(context),
                TimeStep = context.Lifespan
            };
        }

        /// <summary>
        /// Generates the token.
        /// </summary>
        /// <param name="context">The application context to generate it in.</param>
        /// <returns>A 6 digit token.</returns>
        public String Generate(TContext context) {

            var securityToken = GenerateSecurityToken(context);
            var options = MakeRfc238Options(context);
            // Zero-padded to six digits, so a code of 4271 is sent as 004271.
            return Rfc6238Service.GenerateCode(securityToken, options).ToString("D6", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Validates the specified token in the specified context.
        /// </summary>
        /// <param name="context">The context against which to validate the token.</param>
        /// <param name="token">The token.</param>
        /// <returns><em>true</em> if the token is valid; <em>false</em> otherwise.</returns>
        public bool Validate(TContext context, String token) {

            // Anything other than exactly six parseable characters is rejected before touching the
            // security token; leading zeros are accepted because Int32.TryParse ignores them.
            if(token?.Length != 6 || !Int32.TryParse(token, out var intToken)) {
                return false;
            }

            try {

                var securityToken = GenerateSecurityToken(context);
                var options = MakeRfc238Options(context);
                // A null security token fails validation rather than throwing; other exceptions
                // are logged and also return false.
                return securityToken != null && Rfc6238Service.ValidateCode(securityToken, intToken, options);

            } catch(Exception ex) {

                Log.Error("Failed to validate token with context", ex);
                return false;
            }
        }
    }
}
