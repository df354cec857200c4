using System;
using System.Net;
using System.Security.Cryptography;

using BeltaTor.Localization;

namespace BeltaTor.Security
{
    /// <summary>
    /// TOTP with HMAC-SHA1. The counter is the number of whole time steps since the Unix epoch.
    /// </summary>
    public static class Rfc6238Service
    {
        private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        private static readonly System.Text.Encoding Encoding = new System.Text.UTF8Encoding(false, true);

        // https://tools.ietf.org/search/rfc4226
        private static readonly int[] PinDigits = {
            1,
            10,
            100,
            1000,
            10000,
            100000,
            1000000,
            10000000,
            100000000,
        };

        /// <summary>
        /// Computes a Totp code for the provided data.
        /// </summary>
        private static int ComputeTotp(HashAlgorithm hashAlgorithm, ulong timestepNumber, string modifier, int pinLength)
        {
            // Limited to 1..8 digits. PinDigits has exactly nine entries, so index 8 is the
            // largest that is valid.
            if (pinLength < 1 || pinLength > 8)
                throw new ArgumentOutOfRangeException("pinLength", BeltaTor_Resources.PinLengthInvalid);

            var pinDigits = PinDigits[pinLength];

            // The counter is encoded as 8 bytes, big-endian, whatever the host byte order is.
            var counter = BitConverter.GetBytes(IPAddress.HostToNetworkOrder((long)timestepNumber));
            var hash = hashAlgorithm.ComputeHash(ApplyModifier(counter, modifier));

            // Dynamic truncation. The low nibble of the last byte picks a 4-byte window; for SHA-1
            // the window starts at an offset between 0 and 15.
            var offset = hash[hash.Length - 1] & 0xf;

            // Masking the top bit gives a non-negative 31-bit value. For example, 0x50EF7F19 gives
            // 872921 after % 1000000.
            int result = ((hash[offset] & 0x7f) << 24)
                | ((hash[offset + 1] & 0xff) << 16)
                | ((hash[offset + 2] & 0xff) << 8)
                | (hash[offset + 3] & 0xff);

            return result % pinDigits;
        }

        /// <summary>
        /// The modifier's UTF-8 bytes are appended after the counter. A null or empty modifier
        /// leaves the counter unchanged.
        /// </summary>
        private static byte[] ApplyModifier(byte[] input, string modifier)
        {
            if (string.IsNullOrEmpty(modifier))
                return input;

            var modifierBytes = Encoding.GetBytes(modifier);

            var combined = new byte[checked(input.Length + modifierBytes.Length)];
            Buffer.BlockCopy(input, 0, combined, 0, input.Length);
            Buffer.BlockCopy(modifierBytes, 0, combined, input.Length, modifierBytes.Length);

            return combined;
        }

        /// <summary>
        /// Gets the current Timestep Number (as used in the OTP algorithm).
        /// </summary>
        private static ulong GetCurrentTimeStepNumber(TimeSpan? timeStep)
        {
            // A null time step defaults to 30 seconds. A zero time step would cause a division by
            // zero.
            timeStep = timeStep ?? TimeSpan.FromSeconds(30);
            TimeSpan delta = DateTime.UtcNow - UnixEpoch;
            return (ulong)(delta.Ticks / timeStep.Value.Ticks);
        }

        /// <summary>
        /// Generates a code based upon the provided security token.
        /// </summary>
        /// <param name="securityToken">Security token with which to generate code</param>
        /// <param name="modifier">Provides a modifier to prevent cross-application authentication. It should be specific to the entity being authenticated and context of usage.</param>
        /// <param name="timeStep">The time-step to use to correlate different client samples and increase latitude of code validation.</param>
        /// <param name="pinLength">The number of digits long the pin should be.</param>
        [Obsolete("Use the version that accepts Rfc6238Options")]
        public static int GenerateCode(SecurityToken securityToken, string modifier = null, TimeSpan? timeStep = default(TimeSpan?), int pinLength = 6)
        {
            return GenerateCode(securityToken, new Rfc6238Options
            {
                Modifier = modifier,
                TimeStep = timeStep ?? TimeSpan.FromSeconds(30),
                PinLength = pinLength
            });
        }

        /// <summary>
        /// Generates a code based upon the provided security token.
        /// </summary>
        /// <param name="securityToken">Security token with which to generate code</param>
        /// <param name="options">Options specifying how to validate</param>
        public static int GenerateCode(SecurityToken securityToken, Rfc6238Options options)
        {
            // A null options object takes the defaults: a 30 second step, 6 digits and one earlier
            // step allowed.
            options = options ?? new Rfc6238Options();

            var currentTimeStep = GetCurrentTimeStepNumber(options.TimeStep);
            using (var alg = new HMACSHA1(securityToken.GetDataNoClone()))
            {
                return ComputeTotp(alg, currentTimeStep, options.Modifier, options.PinLength);
            }
        }

        /// <summary>
        /// Checks whether the provided code is valid based upon the current time.
        /// </summary>
        /// <param name="securityToken">Security token with which to check code</param>
        /// <param name="code">Code being validated</param>
        /// <param name="modifier">Provides a modifier to prevent cross-application authentication. It should be specific to the entity being authenticated and context of usage.</param>
        /// <param name="timeStep">The time-step to use to correlate different client samples and increase latitude of code validation.</param>
        /// <param name="validationAllowance">Provides the manner in which codes prior to the current one are considered valid. This is necessary based upon latency with client/server code generation and latitude requirements for the user.</param>
        /// <param name="validationForwardAllowance">Provides the manner in which codes in the future to the current one are considered valid. This is necessary based upon latency with client/server code generation and latitude requirements for the user.</param>
        [Obsolete("Use the version that accepts Rfc6238Options")]
        public static bool ValidateCode(SecurityToken securityToken, int code, string modifier = null, TimeSpan? timeStep = default(TimeSpan?), int validationAllowance = 1, int validationForwardAllowance = 0)
        {
            return ValidateCode(securityToken, code, new Rfc6238Options
            {
                Modifier = modifier,
                TimeStep = timeStep ?? TimeSpan.FromSeconds(30),
                ValidationAllowance = validationAllowance,
                ValidationForwardAllowance = validationForwardAllowance,
                PinLength = 6
            });
        }

        /// <summary>
        /// Checks whether the provided code is valid based upon the current time.
        /// </summary>
        /// <param name="securityToken">Security token with which to check code</param>
        /// <param name="code">Code being validated</param>
        /// <param name="options">Options to use when validating</param>
        public static bool ValidateCode(SecurityToken securityToken, int code, Rfc6238Options options)
        {
            options = options ?? new Rfc6238Options();

            var currentTimeStep = GetCurrentTimeStepNumber(options.TimeStep);
            using (var alg = new HMACSHA1(securityToken.GetDataNoClone()))
            {
                // Checks the current step and ValidationAllowance earlier steps. With allowance 1
                // and a 30 second step, a code stays valid for 30 to 60 seconds.
                for (int i = 0; i <= options.ValidationAllowance; i++)
                {
                    var computed = ComputeTotp(alg, currentTimeStep - (ulong)i, options.Modifier, options.PinLength);
                    if (computed == code)
                    {
                        return true;
                    }
                }

                // Future steps start at 1, so the current step is never checked twice.
                for (int i = 1; i <= options.ValidationForwardAllowance; i++)
                {
                    var computed = ComputeTotp(alg, currentTimeStep + (ulong)i, options.Modifier, options.PinLength);
                    if (computed == code)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
