using System;
using System.Security.Cryptography;


namespace Pleasant.Core
{
    public static class CoreRandom
    {
        /// <summary>
        /// Create a random set of 8-bit units, using cryptographically strong random number 
        /// generation provided by the OS. 
        /// </summary>
        /// <param name="numberOfBytes">Length of the array of random data to generate</param>
        /// <returns>An array of random data</returns>
        public static byte[] GetBytes(int numberOfBytes) {
            byte[] returnValue = new byte[numberOfBytes];
            using (var rng = new RNGCryptoServiceProvider()) {
                rng.GetBytes(returnValue);
            }

            return returnValue;
        }

        /// <summary>
        /// Returns a random signed 32-bit (#bytes = 4) integer between Pow(10, numberOfDigits-1) and Pow(10, numberOfDigits).
        /// </summary>
        /// <param name="numberOfDigits">The number of digits the returned integer is to be.  
        /// An exception will be thrown if this is not in the range [1 ... 9]</param>
        /// <returns>A random signed 32-bit (#bytes = 4) integer with numberOfDigits digits.</returns>
        public static int GetInt32WithDigits(int numberOfDigits) {
            // The bounds keep both limits within int: nine digits gives [100000000, 1000000000),
            // and 10^9 is still below int.MaxValue.
            if (numberOfDigits > 9 || numberOfDigits < 1) {
                throw new Exception("For GenerateRandomInt32, numberOfDigits must be between 1 and 9.");
            }

            // The upper bound is exclusive, so 3 digits gives a value in [100, 1000).
            return CoreRandom.GetInt32(CoreMath.Pow(10, numberOfDigits - 1), CoreMath.Pow(10, numberOfDigits));
        }

        /// <summary>
        /// Returns a random signed 64-bit (#bytes = 8) integer between Pow(10, numberOfDigits-1) and Pow(10, numberOfDigits).
        /// </summary>
        /// <param name="numberOfDigits">The number of digits the returned integer is to be.  
        /// An exception will be thrown if this is not in the range [1...18].</param>
        /// <returns>A random signed 64-bit (#bytes = 8) integer with numberOfDigits digits.</returns>
        public static long GetInt64WithDigits(int numberOfDigits) {
            // Eighteen digits keeps 10^18 below long.MaxValue, which is about 9.2 * 10^18.
            if (numberOfDigits > 18 || numberOfDigits < 1) {
                throw new Exception("For GenerateRandomInt64, numberOfDigits must be between 1 and 18.");
            }

            // The upper bound is exclusive, so 18 digits gives [10^17, 10^18).
            return CoreRandom.GetInt64(CoreMath.Pow(10L, numberOfDigits - 1), CoreMath.Pow(10L, numberOfDigits));
        }

        /// <summary>
        /// Returns a random signed 32-bit (#bytes = 4) integer between int.MinValue 
        /// and int.MaxValue.
        /// </summary>
        /// <returns>A random signed 32-bit integer.</returns>
        /// 
        public static int GetInt32() {
            return BitConverter.ToInt32(CoreRandom.GetBytes(4), 0);
        }

        /// <summary>
        /// Returns a random signed 32-bit (#bytes = 4) integer between 0 and max.
        /// </summary>
        /// <param name="max">The maximum value of the returned signed integer (exclusive).</param>
        /// <returns>A random integer in [0, max)</returns>
        public static int GetInt32(int max) {
            // With two's complement signed integers, MinValue is 100... and is the only signed 
            // int where the absolute value is larger than MaxValue.  Since max cannot 
            // be negative here, conversion to an unsigned integer is safe.
            if (max < 0) {
                throw new ArgumentException("Maximum cannot be negative.", "max");
            }
            // Now that max is known to be non-negative, the cast keeps its value.
            var uMax = (uint) max;

            // After we have the max (2^32), we can determine how many bits it takes (32).
            int requiredBits = CoreMath.NumberOfBits(uMax);

            // There is only a 50% chance we get an acceptable random number each iteration.
            return (int) CoreRandom.GetUInt32RandomBits(requiredBits, uMax);
        }

        /// <summary>
        /// Returns a random signed 32-bit (#bytes = 4) integer between min and max.
        /// </summary>
        /// <param name="min">The minimum value of the returned signed integer (inclusive).</param>
        /// <param name="max">The maximum value of the returned signed integer (exclusive).</param>
        /// <returns>A random integer in [min, max)</returns>
        public static int GetInt32(int min, int max) {
            // The range width is found as the difference of the two shifted values. An offset
            // below that width is drawn and then added back to the shifted min.
            uint uPositiveMin = CoreMath.GetShiftedAbsolute(min);
            uint uMax = CoreMath.GetShiftedAbsolute(max) - uPositiveMin;

            // After we have the max (2^32), we can determine how many bits it takes (32).
            int requiredBits = CoreMath.NumberOfBits(uMax);

            // There is only a 50% chance we get an acceptable random number each iteration.
            long returnValue = CoreRandom.GetUInt32RandomBits(requiredBits, uMax);

            // The offset plus the shifted min is mapped back to a signed value in [min, max).
            return CoreMath.GetUnshiftedAbsolute((uint) returnValue + uPositiveMin);
        }


        public static uint GetUInt32() {
            return BitConverter.ToUInt32(CoreRandom.GetBytes(4), 0);
        }

        /// <summary>
        /// Generates a random number between 0 and 2^numberOfBits that is less than max.
        /// </summary>
        private static uint GetUInt32RandomBits(int numberOfBits, uint max) {
            if (numberOfBits > 32) {
                throw new ArgumentException("Cannot generate more than 32 bits.", "numberOfBits");
            }

            uint returnValue;
            do {
                returnValue = CoreRandom.GetUInt32();

                // Keep only the right numberOfBits of this int in the returnValue.
                if (numberOfBits < 32) {
                    // Masking keeps only the low bits, so each draw lies in [0, 2^numberOfBits).
                    returnValue = returnValue & ((1U << numberOfBits) - 1);
                }
            } while (returnValue >= max);

            return returnValue;
        }

        /// <summary>
        /// Returns a random signed 64-bit (#bytes = 8) integer between long.MinValue 
        /// and long.MaxValue.
        /// </summary>
        /// <returns>A random signed 64-bit integer.</returns>
        public static long GetInt64() {
            return BitConverter.ToInt64(CoreRandom.GetBytes(8), 0);
        }

        /// <summary>
        /// Returns a random signed 64-bit (#bytes = 8) integer between 0 and max.
        /// </summary>
        /// <param name="max">The maximum value of the returned signed integer (exclusive).</param>
        /// <returns>A random integer in [0, max)</returns>
        public static long GetInt64(long max) {
            // With two's complement signed integers, MinValue is 100... and is the only signed 
            // long where the absolute value is larger than MaxValue.  Since max cannot 
            // be negative here, conversion to an unsigned integer is safe.
            if (max < 0) {
                throw new ArgumentException("Maximum cannot be negative.", "max");
            }
            var uMax = (ulong) max;

            // After we have the max (2^64), we can determine how many bits it takes (64).
            int requiredBits = CoreMath.NumberOfBits(uMax);

            // There is only a 50% chance we get an acceptable random number each iteration.
            return (long) CoreRandom.GetUInt64RandomBits(requiredBits, uMax);
        }

        /// <summary>
        /// Returns a random signed 64-bit (#bytes = 8) integer between min and max.
        /// </summary>
        /// <param name="min">The minimum value of the returned signed integer (inclusive).</param>
        /// <param name="max">The maximum value of the returned signed integer (exclusive).</param>
        /// <returns>A random integer in [min, max)</returns>
        public static long GetInt64(long min, long max) {
            ulong uPositiveMin = CoreMath.GetShiftedAbsolute(min);
            ulong uMax = CoreMath.GetShiftedAbsolute(max) - uPositiveMin;

            // After we have the max (2^64), we can determine how many bits it takes (64).
            int requiredBits = CoreMath.NumberOfBits(uMax);

            // There is only a 50% chance we get an acceptable random number each iteration.
            ulong returnValue = CoreRandom.GetUInt64RandomBits(requiredBits, uMax);

            // The offset plus the shifted min is mapped back to a signed value in [min, max).
            return CoreMath.GetUnshiftedAbsolute(returnValue + uPositiveMin);
        }


        public static ulong GetUInt64() {
            return BitConverter.ToUInt64(CoreRandom.GetBytes(8), 0);
        }

        /// <summary>
        /// Generates a random number between 0 and 2^numberOfBits that is less than max.
        /// </summary>
        private static ulong GetUInt64RandomBits(int numberOfBits, ulong max) {
            if (numberOfBits > 64) {
                throw new ArgumentException("Cannot generate more than 64 bits.", "numberOfBits");
            }

            ulong returnValue;
            do {
                returnValue = CoreRandom.GetUInt64();

                // Keep only the right numberOfBits of this long in the returnValue.
                if (numberOfBits < 64) {
                    returnValue = returnValue & ((1UL << numberOfBits) - 1);
                }
            } while (returnValue >= max);

            return returnValue;
        }
    }
}
