using System.Linq;

namespace BelriZo.Business
{
    /// <summary>
    /// Class containing the options for password generation
    /// </summary>
    public class PasswordGeneratorOptions
    {
        /// <summary>
        /// Used as the length when the caller passes none.
        /// </summary>
        private const int DefaultLength = 8;

        /// <summary>
        /// Gets or sets the password length
        /// </summary>
        public int Length { get; private set; }

        /// <summary>
        /// Gets or sets a flag to prevent consecutive characters
        /// </summary>
        public bool ConsecutiveCharacters { get; private set; }
        
        /// <summary>
        /// Gets or sets a flag representing whether or not to repeat a character across the password
        /// </summary>
        public bool RepeatCharacters { get; private set; }

        /// <summary>
        /// Gets or sets a flag representing whether or not to include lower case characters
        /// </summary>
        public bool IncludeLowerCase { get; private set; }

        /// <summary>
        /// Gets or sets a flag representing whether or not to include upper case characters
        /// </summary>
        public bool IncludeUpperCase { get; private set; }

        /// <summary>
        /// Gets or sets a flag representing whether or not to include numeric characters
        /// </summary>
        public bool IncludeNumbers { get; private set; }

        /// <summary>
        /// Gets or sets a flag representing whether or not to include symbol characters
        /// </summary>
        public bool IncludeSymbols { get; private set; }

        /// <summary>
        /// Gets or sets characters to exclude from the password
        /// </summary>
        public string Exclusions { get; private set; }

        /// <summary>
        /// All options are fixed at construction. With only defaults this gives eight characters of
        /// lower case, upper case and digits, repeats allowed, consecutive characters not allowed,
        /// no symbols and no exclusions.
        /// </summary>
        public PasswordGeneratorOptions(int length = DefaultLength, bool consecutiveCharacters = false, bool repeatCharacters = true, bool includeLowerCase = true, bool includeUpperCase = true, bool includeNumbers = true, bool includeSymbols = false, string exclusions = null)
        {
            Length = length;
            ConsecutiveCharacters = consecutiveCharacters;
            RepeatCharacters = repeatCharacters;
            IncludeLowerCase = includeLowerCase;
            IncludeUpperCase = includeUpperCase;
            IncludeNumbers = includeNumbers;
            IncludeSymbols = includeSymbols;
            Exclusions = exclusions;
        }
    }
}
