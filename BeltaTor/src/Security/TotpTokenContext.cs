using System;

namespace BeltaTor.Security {

    /// <summary>
    /// A context for a timed one-time password
    /// </summary>
    /// <remarks>
    /// This serves as a foundation for classes that need to configure a TOTP.
    /// </remarks>
    public abstract class TotpTokenContext {

        /// <summary>
        /// Gets or sets the duration the short lived token should be valid for
        /// </summary>
        /// <remarks>The default lifespan is 30 seconds, and it is <b>not recommended</b> to increase it beyond 60 seconds.</remarks>
        public TimeSpan Lifespan { get; set; } = TimeSpan.FromSeconds(30);
    }
}
