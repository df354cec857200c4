// Stand-in for Nito.KitchenSink.CRC (not served here): CRC-16 as a hash algorithm, computed bit by bit from a
// definition (polynomial, initial value, final XOR, reflection); the hash is the CRC's two bytes, least significant
// first.
using System;
using System.Security.Cryptography;

namespace Nito.KitchenSink.CRC
{
    public sealed class CRC16 : HashAlgorithm
    {
        private readonly Definition _definition;
        private ushort _crc;

        public CRC16(Definition definition)
        {
            _definition = definition;
            HashSizeValue = 16;
            Initialize();
        }

        public override void Initialize()
        {
            _crc = _definition.Initializer;
        }

        protected override void HashCore(byte[] array, int ibStart, int cbSize)
        {
            for (var i = ibStart; i < ibStart + cbSize; i++)
            {
                _crc ^= (ushort)((_definition.ReverseDataBytes ? Reverse(array[i], 8) : array[i]) << 8);
                for (var bit = 0; bit < 8; bit++)
                    _crc = (ushort)((_crc & 0x8000) != 0 ? (_crc << 1) ^ _definition.TruncatedPolynomial : _crc << 1);
            }
        }

        protected override byte[] HashFinal()
        {
            var result = (ushort)((_definition.ReverseResultBeforeFinalXor ? Reverse(_crc, 16) : _crc) ^ _definition.FinalXorValue);
            return new[] { (byte)result, (byte)(result >> 8) };
        }

        private static ushort Reverse(int value, int bits)
        {
            var result = 0;
            for (var i = 0; i < bits; i++)
                result |= ((value >> i) & 1) << (bits - 1 - i);
            return (ushort)result;
        }

        public sealed class Definition
        {
            public ushort TruncatedPolynomial { get; set; }
            public ushort Initializer { get; set; }
            public ushort FinalXorValue { get; set; }
            public bool ReverseDataBytes { get; set; }
            public bool ReverseResultBeforeFinalXor { get; set; }

            /// <summary>CRC-16/X-25 (ISO 3309, HDLC): polynomial 0x1021, reflected, 0xFFFF in and out.</summary>
            public static Definition X25
            {
                get
                {
                    return new Definition { TruncatedPolynomial = 0x1021, Initializer = 0xFFFF, FinalXorValue = 0xFFFF, ReverseDataBytes = true, ReverseResultBeforeFinalXor = true };
                }
            }
        }
    }
}
