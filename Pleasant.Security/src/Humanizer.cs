using System.Collections.Generic;
using System.Text;
using Pleasant.Core;
using Pleasant.Extensions;

namespace Pleasant.Security
{
    /// <summary>
    /// Translates a going about among machines gibberish into something a human can eke out some sense of.
    /// </summary>
    /// <example>
    /// <code>
    /// var hello = "Hello, World!";
    /// Console.WriteLine(hello);
    /// 
    /// var humanized = Humanizer.HumanizeAlgorithmC(hello.ToBytes(), 5);
    /// Console.WriteLine(humanized);
    /// 
    /// var dehumanized = Humanizer.DehumanizeAlgorithmC(humanized);
    /// Console.WriteLine(dehumanized.ToStringUTF8());
    /// </code>
    /// </example>
    public static class Humanizer
    {
        /// <summary>
        /// Alphabet used for algorithm C, for filling templates.
        /// </summary>
        private const string AlphabetAlgorithmC = "CDEFGHJKMNPQRTUVWXY34679";
        /// <summary>
        /// Character used to pad AlgorithmC
        /// </summary>
        private const char PaddingAlgorithmC = 'A';

        /// <summary>
        /// Encodes a byte array in a hyphen-separated, human-friendly, gibberish template with an alphabet of 24 characters.
        /// </summary>
        public static string HumanizeAlgorithmC(this byte[] data, int segmentLength)
        {
            // Encode uses base 24 with the 24 characters of the alphabet. Only the final segment
            // is padded up to segmentLength.
            return SplitAndPad(Encode(data, AlphabetAlgorithmC), segmentLength, PaddingAlgorithmC);
        }

        /// <summary>
        /// Dehumanizes a string produced with HumanizeC back into the original byte array.
        /// </summary>
        public static byte[] DehumanizeAlgorithmC(this string data)
        {
            // Upper-casing lets users type the key in lower case. 'A' is not in the alphabet, so
            // it can only be padding.
            return Decode(UnpadAndJoin(data.ToUpperInvariant(), PaddingAlgorithmC), AlphabetAlgorithmC);
        }

        private static string SplitAndPad(string data, int segmentLength, char pad)
        {
            var split = data.SplitIntoLines(segmentLength);
            // If the encoded text is empty, the split result must still hold at least one element,
            // or this indexing throws.
            while (split[split.Length - 1].Length < segmentLength)
                split[split.Length - 1] += pad;
            return split.StringJoin("-");
        }

        private static string UnpadAndJoin(string data, char pad)
        {
            // Removes all hyphens and trailing padding. The alphabet never contains 'A', so
            // trimming cannot eat real data.
            return data.Replace("-", "").TrimEnd(pad);
        }

        /// <summary>
        /// Encodes a byte array using a particular alphabet.
        /// </summary>
        public static string Encode(byte[] data, string alphabet)
        {
            var intData = new int[data.Length];
            for (int i = 0; i < data.Length; i++)
                intData[i] = data[i] + 1;
            var result = CoreConvert.ConvertBase(intData, 257, alphabet.Length);
            var sb = new StringBuilder();
            foreach (var i in result)
            {
                // Digits in base alphabet.Length fit in a byte only while the alphabet has at most
                // 256 characters.
                var b = (byte)i;
                sb.Append(alphabet[b]);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Decodes a byte array using a particular alphabet.
        /// </summary>
        public static byte[] Decode(string data, string alphabet)
        {
            var alphaDict = new Dictionary<char,int>();
            for (int i = 0; i < alphabet.Length; i++)
                alphaDict[alphabet[i]] = i;
            var sourceList = new List<int>();
            foreach (var c in data)
                sourceList.Add(alphaDict[c]);
            var intArray = CoreConvert.ConvertBase(sourceList.ToArray(), alphabet.Length, 257);
            var result = new byte[intArray.Length];
            for (int i = 0; i < intArray.Length; i++)
                result[i] = (byte)(intArray[i] - 1);
            return result;
        }
    }
}
