// Stand-in for FP.Radius (not served here): packet codes (RFC 2865 section 3, and the password codes IANA lists).
namespace FP.Radius
{
    public enum RadiusCode : byte
    {
        ACCESS_REQUEST = 1,
        ACCESS_ACCEPT = 2,
        ACCESS_REJECT = 3,
        PASSWORD_ACCEPT = 8,
        ACCESS_CHALLENGE = 11,
    }

    /// <summary>Attribute types (RFC 2865 section 5).</summary>
    public enum RadiusAttributeType : byte
    {
        USER_NAME = 1,
        USER_PASSWORD = 2,
        CHAP_PASSWORD = 3,
        VENDOR_SPECIFIC = 26,
    }
}
