/*
 * Wraps a trimmed, syntax-checked email address together with a normalized form and a domain
 * produced by a caller-supplied IEmailNormalizer. Create and TryCreate share one private pipeline:
 * it rejects blank input, checks the trimmed text with DataValidation.Email.CheckEmailAddress,
 * then asks the normalizer for the mailbox and domain parts. Create throws FormatException at the
 * first failed step, while TryCreate returns false with a null result. Equality, hashing and
 * ordering all use the original Address ignoring case, not the Normalized form.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Net.Mail;
using DataValidation = Pleasant.DataValidation;

namespace Pleasant.Net.Mail
{
    public sealed class Email : IComparable, IComparable<Email>, IEquatable<Email>
    {
        public string Address { get; private set; }

        public string Mailbox
        {
            get { return Normalized.Split('@')[0]; }
        }

        public string Domain { get; private set; }

        public string Normalized { get; private set; }

        private Email()
        { }

        /// <summary>
        /// Builds an instance from parts the caller has already prepared, skipping trimming,
        /// validation and normalization; only a null address yields null.
        /// </summary>
        internal static Email CreateInternal(string address, string normalized, string domain)
        {
            if (address == null) return null;
            return new Email
            {
                Address = address,
                Normalized = normalized,
                Domain = domain
            };
        }

        public static Email Create(string address, IEmailNormalizer normalizer)
        {
            return CreateInternal(address, normalizer, true);
        }

        public static bool TryCreate(string address, IEmailNormalizer normalizer, out Email email)
        {
            email = CreateInternal(address, normalizer, false);
            return (email != null);
        }

        /// <summary>
        /// throwOnError chooses between throwing FormatException and returning null for bad input,
        /// but a null normalizer throws ArgumentNullException in both modes.
        /// </summary>
        private static Email CreateInternal(string address, IEmailNormalizer normalizer, bool throwOnError)
        {
            if (normalizer == null) throw new ArgumentNullException("normalizer");
            if (string.IsNullOrWhiteSpace(address))
            {
                if (throwOnError) throw new FormatException("Address cannot be empty");
                return null;
            }
            // Trimming comes before validation, so an Address built here has no surrounding
            // whitespace.
            address = address.Trim();

            if (!DataValidation.Email.CheckEmailAddress(address))
            {
                if(throwOnError) throw new FormatException(address + " does not appear to be an email address");
                return null;
            }

            string mail, host, domain;
            if(!normalizer.Normalize(address, out mail, out host, out domain))
            {
                if(throwOnError) throw new FormatException(address + " cannot be split using " + normalizer.GetType().Name);
                return null;
            }

            return new Email
            {
                Address = address,
                Normalized = mail + "@" + domain,
                Domain = domain
            };
        }

        public override string ToString()
        {
            return Address;
        }

        public int CompareTo(object obj)
        {
            // A null argument sorts before any Email, matching the typed overload, while a
            // non-Email argument is an ArgumentException.
            if (obj == null) return 1;
            var a = obj as Email;
            if (a == null) throw new ArgumentException("Object is not an Email", "obj");
            return CompareTo(a);
        }

        public int CompareTo(Email other)
        {
            if (other != null) return string.Compare(Address, other.Address, StringComparison.InvariantCultureIgnoreCase);
            return 1;
        }

        public override bool Equals(object obj)
        {
            var a = obj as Email;
            return a != null && Equals(a);
        }

        public bool Equals(Email other)
        {
            // Passes the lowercased Address as the comparison key, the same key GetHashCode
            // hashes.
            return Core.Op.Equals(this, (object)other, x => x.Address.ToLowerInvariant());
        }

        public override int GetHashCode()
        {
            return Core.Op.GetHashCode(Address.ToLowerInvariant());
        }

        public static bool operator ==(Email a, Email b)
        {
            // The static object.Equals settles same-reference and null cases before calling the
            // virtual Equals, so two null operands compare equal.
            return Equals(a, b);
        }

        public static bool operator !=(Email a, Email b)
        {
            return !(a == b);
        }
    }
}
