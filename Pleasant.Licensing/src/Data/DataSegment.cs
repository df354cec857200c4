/*
 * Base class for typed views over a DataBlock. Subclasses read and write string entries through
 * the Getter and Setter helpers, which parse and serialize values. Parent must be set before any
 * helper runs, and DataBlock.Segment does this. A null value removes the key, and a missing key
 * reads as null.
 */
using System;
using System.Collections.Generic;

namespace Pleasant.Licensing.Data
{
    public abstract class DataSegment
    {
        /// <summary>
        /// Write-only property; the block is reachable only through the helpers below.
        /// </summary>
        internal DataBlock Parent
        {
            set { Data = value; }
        }

        private DataBlock Data { get; set; }

        protected T Getter<T>(string key, Func<string, T> parser) where T : class
        {
            if (Data.ContainsKey(key))
            {
                // The parser receives the stored text, and any exception it throws on bad text
                // propagates to the caller.
                return parser(Data[key]);
            }
            else
            {
                return null;
            }
        }

        protected void Setter<T>(string key, T value, Func<T, string> serializer) where T : class
        {
            if (value == null)
            {
                Data.Remove(key);
            }
            else
            {
                Data[key] = serializer(value);
            }
        }

        protected void Setter<T>(string key, T value) where T : class
        {
            // The default serialization uses ToString, so the stored text follows the type's own
            // formatting.
            Setter(key, value, x => x.ToString());
        }

        protected T? NullableGetter<T>(string key, Func<string, T> parser) where T : struct
        {
            if (Data.ContainsKey(key))
            {
                return parser(Data[key]);
            }
            else
            {
                return default(T?);
            }
        }

        protected void NullableSetter<T>(string key, T? value, Func<T, string> serializer) where T : struct
        {
            if (!value.HasValue)
            {
                Data.Remove(key);
            }
            else
            {
                Data[key] = serializer(value.Value);
            }
        }

        protected void NullableSetter<T>(string key, T? value) where T : struct
        {
            NullableSetter(key, value, x => x.ToString());
        }
    }
}
