// Stand-in for FP.Radius (not served here): an attribute as it stands on the wire (type, length, value).
using System;
using System.Linq;

namespace FP.Radius
{
    public class RadiusAttribute
    {
        public RadiusAttribute(RadiusAttributeType type, byte[] data)
        {
            if (data == null || data.Length > 253)
                throw new ArgumentException("An attribute holds 0 to 253 bytes", "data");
            Type = type;
            Data = data;
        }

        public RadiusAttributeType Type { get; private set; }

        public byte[] Data { get; private set; }

        internal byte[] GetBytes()
        {
            return new[] { (byte)Type, (byte)(Data.Length + 2) }.Concat(Data).ToArray();
        }
    }

    /// <summary>Vendor-Specific (26): vendor id (4 bytes, network order), then the vendor's type, length and value.</summary>
    public class VendorSpecificAttribute : RadiusAttribute
    {
        public VendorSpecificAttribute(uint vendorId, byte vendorType, byte[] data)
            : base(RadiusAttributeType.VENDOR_SPECIFIC, new[] { (byte)(vendorId >> 24), (byte)(vendorId >> 16), (byte)(vendorId >> 8), (byte)vendorId, vendorType, (byte)(data.Length + 2) }.Concat(data).ToArray())
        {
        }
    }
}
