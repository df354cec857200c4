/*
 * Base for the NTLM message builders. It supplies flag masks, the fixed signature and message-type
 * byte arrays, a version block and a logger shared by all subclasses, while each subclass produces
 * its own bytes through Build.
 */
namespace BelriZo.Proxy.Rdp.NTLM {
  using BelriZo.Proxy.Rdp.Helper;
  using Pleasant.Logging;
  using System;

  internal abstract class NTLMBase : IByteBuildable {
    protected const byte VersionLength = 8;

    /// <summary>
    /// Each constant holds exactly one bit, so flags combine with bitwise OR into a single 32-bit
    /// value.
    /// </summary>
    protected const uint NtlmsspKey56 = 0x80000000u;
    protected const uint NtlmsspKeyExchange = 0x40000000u;
    protected const uint NtlmsspKey128 = 0x20000000u;
    protected const uint NtlmsspNegotiateVersion = 0x2000000u;
    protected const uint NtlmsspTargetInfo = 0x800000u;
    protected const uint NtlmsspNonNtSessionKey = 0x400000u;
    protected const uint NtlmsspNegotiateIdentify = 0x100000u;
    protected const uint NtlmsspNTLM2Key = 0x80000u;
    protected const uint NtlmsspTargetTypeServer = 0x20000u;
    protected const uint NtlmsspTargetTypeDomain = 0x10000u;
    protected const uint NtlmsspAlwaysSign = 0x8000u;
    protected const uint NtlmsspNegotiateNtlm = 0x200u;
    protected const uint NtlmsspNegotiateLmKey = 0x80u;
    protected const uint NtlmsspDatagram = 0x40u;
    protected const uint NtlmsspSeal = 0x20u;
    protected const uint NtlmsspSign = 0x10u;
    protected const uint NtlmsspRequestTarget = 0x4u;
    protected const uint NtlmsspOem = 0x2u;
    protected const uint NtlmsspUnicode = 0x1u;

    protected static readonly ILog Log = Pleasant.Logging.LogManager.GetCurrentClassLogger();
    /// <summary>
    /// Eight bytes, matching VersionLength. It is an instance field, so a subclass can overwrite it
    /// without affecting other messages.
    /// </summary>
    protected byte[] Version = new byte[] {0x06, 0x01, 0xb0, 0x1d, 0x0, 0x0, 0x0, 0x0F};

    protected NTLMBase() {
    }

    public static readonly byte[] Signature = new byte[] {0x4E, 0x54, 0x4C, 0x4D, 0x53, 0x53, 0x50, 0x0};
    /// <summary>
    /// The three message types are the 32-bit little-endian values 1, 2 and 3.
    /// </summary>
    public static readonly byte[] NTLMNegotiateMessageType = new byte[] {0x01, 0x0, 0x0, 0x0};
    public static readonly byte[] NTLMChallengeMessageType = new byte[] {0x02, 0x0, 0x0, 0x0};
    public static readonly byte[] NTLMAuthenticatMessageType = new byte[] {0x03, 0x0, 0x0, 0x0};

    public abstract byte[] Build();

    /// <summary>
    /// Returns the same array unchanged, with no conversion applied.
    /// </summary>
    protected static byte[] Unicode(byte[] src) {
      return src;
    }
  }
}
