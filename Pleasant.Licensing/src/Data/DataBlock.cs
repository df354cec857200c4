/*
 * A string-to-string dictionary that offers read-only dictionary access and also allows adds,
 * removes and bulk copies. A write replaces any existing value for its key instead of failing on a
 * duplicate. Segment<T> hands out a typed view that reads and writes this same dictionary, so
 * changes made through a segment show up here and the reverse.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Pleasant.Licensing.Data
{
    public class DataBlock : IReadOnlyDictionary<string, string>
    {
        /// <summary>
        /// Protected so that subclasses can reach the underlying dictionary. The private setter
        /// means it is assigned only in the constructor.
        /// </summary>
        protected IDictionary<string, string> Data { get; private set; }

        public DataBlock()
        {
            Data = new Dictionary<string, string>();
        }

        public DataBlock(IEnumerable<KeyValuePair<string, string>> data) : this()
        {
            CopyFrom(data);
        }
        
        /// <summary>
        /// A null source is ignored. A later entry with the same key overwrites an earlier one, and
        /// keys already present but absent from the source are kept.
        /// </summary>
        public void CopyFrom(IEnumerable<KeyValuePair<string, string>> source)
        {
            if (source == null)
            {
                return;
            }
            
            foreach (var entry in source)
            {
                Data[entry.Key] = entry.Value;
            }
        }
        
        /// <summary>
        /// Works like the plain CopyFrom but stores transform(key, value). For example, a transform
        /// returning value.ToUpper() stores ("a", "x") as "X".
        /// </summary>
        public void CopyFrom(IEnumerable<KeyValuePair<string, string>> source, Func<string, string, string> transform)
        {
            if (source == null)
            {
                return;
            }
            
            foreach (var entry in source)
            {
                Data[entry.Key] = transform(entry.Key, entry.Value);
            }
        }

        /// <summary>
        /// Copies the entries into a new block, so later changes to either block do not affect the
        /// other. The result is a plain DataBlock even when called on a subclass.
        /// </summary>
        public DataBlock Clone()
        {
            return new DataBlock(this);
        }

        public void Add(string key, string value)
        {
            // Null, empty and whitespace keys are rejected, while a null value is accepted.
            if (string.IsNullOrWhiteSpace(key))
            {
                throw new ArgumentNullException("key");
            }
            Data[key] = value;
        }

        public void Remove(string key)
        {
            if (string.IsNullOrWhiteSpace(key))
            {
                throw new ArgumentNullException("key");
            }

            // Removing a key that is not present does nothing.
            Data.Remove(key);
        }

        public void Clear()
        {
            Data.Clear();
        }

        public string Value(string key)
        {
            if (string.IsNullOrWhiteSpace(key))
            {
                throw new ArgumentNullException("key");
            }
            // Unlike TryGetValue, a missing key makes the dictionary throw KeyNotFoundException.
            return Data[key];
        }

        /// <summary>
        /// The getter throws on a missing key, like Value, and the setter adds or overwrites, like
        /// Add.
        /// </summary>
        public string this[string index]
        {
            get { return Value(index); }
            set { Add(index, value); }
        }

        public TSegment Segment<TSegment>() where TSegment : DataSegment, new()
        {
            // Each call makes a new segment bound to this block. The segment keeps no data of its
            // own.
            var seg = new TSegment();
            seg.Parent = this;
            return seg;
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
        {
            return Data.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public int Count
        {
            get { return Data.Count; }
        }

        public IEnumerable<string> Keys
        {
            get { return Data.Keys; }
        }

        public IEnumerable<string> Values
        {
            get { return Data.Values; }
        }

        /// <summary>
        /// TryGetValue and ContainsKey skip the blank-key check, so an empty or whitespace key
        /// simply reports not found.
        /// </summary>
        public bool TryGetValue(string key, out string value)
        {
            return Data.TryGetValue(key, out value);
        }

        public bool ContainsKey(string key)
        {
            return Data.ContainsKey(key);
        }

        public override string ToString()
        {
            // Produces one line per entry in the form "<key> value". The line order follows the
            // dictionary's enumeration.
            return string.Join(Environment.NewLine, Data.Select(kvp => string.Format("<{0}> {1}", kvp.Key, kvp.Value)));
        }
    }
}
