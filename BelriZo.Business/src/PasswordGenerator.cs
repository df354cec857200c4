/*
 * Generates random passwords from options for length, enabled character classes, exclusions, and
 * whether repeated or adjacent equal characters are allowed. Generate first reserves one distinct
 * random position per enabled class. It then builds the password left to right. A reserved
 * position takes a character from a randomly chosen class not yet used. Any other position draws
 * from the pool of all enabled classes and redraws until it passes the consecutive, repeat and
 * exclusion rules. Random values come from CoreRandom.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Linq;
using System.Text;
using Pleasant;
using Pleasant.Core;
using MelveTec;

namespace BelriZo.Business {

    public class PasswordGenerator {
        readonly static char[] LowerCharArray = "abcdefghijklmnopqrstuvwxyz".ToCharArray();
        readonly static char[] UpperCharArray = "ABCDEFGHIJKLMNOPQRSTUVWXYZ".ToCharArray();
        readonly static char[] NumberCharArray = "0123456789".ToCharArray();
        readonly static char[] SpecialCharArray = "`~!@#$%^&*()-_=+[]{}\\|;:'\",<".ToCharArray();
        protected PasswordGeneratorOptions Options { get; private set; }
        private readonly RNGCryptoServiceProvider _rng;

        public PasswordGenerator(PasswordGeneratorOptions options = null) {
            // Null options fall back to a fixed default PasswordGeneratorOptions.
            this.Options = options ?? new PasswordGeneratorOptions(8, false, true, true, true, true, false, null);
            _rng = new RNGCryptoServiceProvider();
        }

        protected char GetRandomCharacter(char[] allowed) {
            int upperBound = allowed.GetUpperBound(0);
            // Passes the upper bound plus one, treating GetInt32's upper limit as exclusive. For a
            // 26-letter array this is GetInt32(0, 26), giving indexes 0 to 25.
            int index = CoreRandom.GetInt32(allowed.GetLowerBound(0), upperBound + 1);
            char toReturn = allowed[index];
            return toReturn;
        }

        public String Generate() {
            IList<char[]> requiredCharSets = GetRequiredClasses();

            // Each enabled class needs its own reserved position, so, for example, length 3 with
            // four classes enabled throws.
            if (Options.Length < requiredCharSets.Count) {
                throw new Exception("Password is not long enough for the number of required character types.  Please specify a larger Maximum length.");
            }

            StringBuilder resultBuilder = new StringBuilder(Options.Length);
            List<int> usedIndexes = new List<int>(Options.Length);


            // Redraws until the position is unused, so for length 8 and four classes, four
            // distinct positions out of 0 to 7 are reserved.
            for (int requiredCharSetIndex = 0; requiredCharSetIndex < requiredCharSets.Count; requiredCharSetIndex++) {
                int index = CoreRandom.GetInt32(0, Options.Length);
                while (usedIndexes.Contains(index)) {
                    index = CoreRandom.GetInt32(0, Options.Length);
                }
                usedIndexes.Add(index);
            }

            char[] allowedChars = GetAllowedChars();
            // The newline is never in the pool, so the first character is never held back by the
            // consecutive rule.
            char prevCharAppended = '\n';
            for (int outputIndex = 0; outputIndex < Options.Length; outputIndex++) {
                char charToAppend;
                if (usedIndexes.Contains(outputIndex)) {
                    int requiredSetIndex = CoreRandom.GetInt32(0, requiredCharSets.Count);
                    char[] requiredSet = requiredCharSets[requiredSetIndex];
                    // The exclusions hold here too: the class's character is drawn from its allowed ones.
                    charToAppend = GetRandomCharacter(Options.Exclusions == null ? requiredSet : requiredSet.Where(c => Options.Exclusions.IndexOf(c) < 0).ToArray());
                    // Removing the class after use gives each reserved position a different class,
                    // so each enabled class is placed once.
                    requiredCharSets.Remove(requiredSet);
                    resultBuilder.Append(charToAppend);
                    prevCharAppended = charToAppend;
                }
                else {
                    charToAppend = GetRandomCharacter(allowedChars);
                    // With ConsecutiveCharacters off, this redraws while the pick equals the
                    // previous character, including one placed at a reserved position.
                    if (!Options.ConsecutiveCharacters) {
                        while (prevCharAppended == charToAppend) {
                            charToAppend = GetRandomCharacter(allowedChars);
                        }
                    }

                    if (!Options.RepeatCharacters) {
                        // With RepeatCharacters off, every character already built is checked,
                        // including those at reserved positions.
                        string temp = resultBuilder.ToString();
                        int index = temp.IndexOf(charToAppend);
                        while (-1 != index) {
                            charToAppend = GetRandomCharacter(allowedChars);
                            index = temp.IndexOf(charToAppend);
                        }
                    }

                    if (Options.Exclusions != null) {
                        // Exclusions is searched with IndexOf, so any character it contains is
                        // redrawn from the pool.
                        while (-1 != Options.Exclusions.IndexOf(charToAppend)) {
                            charToAppend = GetRandomCharacter(allowedChars);
                        }
                    }

                    resultBuilder.Append(charToAppend);
                    prevCharAppended = charToAppend;
                }
            }

            return resultBuilder.ToString();
        }

        /// <summary>
        /// Builds the pool in the order lower, upper, numbers, symbols; with no class enabled the
        /// pool is empty.
        /// </summary>
        private char[] GetAllowedChars() {
            IEnumerable<char> allowedChars = new List<char>();
            if (Options.IncludeLowerCase) {
                allowedChars = allowedChars.Concat(LowerCharArray);
            }

            if (Options.IncludeUpperCase) {
                allowedChars = allowedChars.Concat(UpperCharArray);
            }

            if (Options.IncludeNumbers) {
                allowedChars = allowedChars.Concat(NumberCharArray);
            }

            if (Options.IncludeSymbols) {
                allowedChars = allowedChars.Concat(SpecialCharArray);
            }
            return allowedChars.ToArray();
        }

        /// <summary>
        /// Selects the same classes as GetAllowedChars but keeps them as separate arrays, so
        /// Generate can require one character from each.
        /// </summary>
        private IList<char[]> GetRequiredClasses() {
            List<char[]> requiredCharSets = new List<char[]>();
            if (Options.IncludeLowerCase) {
                requiredCharSets.Add(LowerCharArray);
            }

            if (Options.IncludeUpperCase) {
                requiredCharSets.Add(UpperCharArray);
            }

            if (Options.IncludeNumbers) {
                requiredCharSets.Add(NumberCharArray);
            }

            if (Options.IncludeSymbols) {
                requiredCharSets.Add(SpecialCharArray);
            }

            return requiredCharSets;
        }
    }
}
