/*
 * Base class for keyed licensing records. Each record gets its key and its own empty DataBlock at
 * construction.
 */
using System;

namespace Pleasant.Licensing.Data
{
    public abstract class LicensingObject
    {
        protected LicensingObject(string key)
        {
            Key = key;
            Data = new DataBlock();
        }

        protected LicensingObject()
            : this(string.Empty)
        {}

        public string Key { get; private set; }

        public DataBlock Data { get; internal set; }

        /// <summary>
        /// Subclasses assign this through the internal setter; otherwise it stays at
        /// default(DateTimeOffset).
        /// </summary>
        public DateTimeOffset IssuedDate { get; internal set; }
    }
}
