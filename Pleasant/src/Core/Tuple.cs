/*
 * Holds a pair of values that cannot be set from outside the class, with equality and hash code
 * both computed by Op over the two values.
 */
using System;

namespace Pleasant.Core {
	public class Tuple<T1, T2> {
		public T1 Value1 { get; private set; }

		public T2 Value2 { get; private set; }

		public Tuple(T1 value1, T2 value2) {
			Value1 = value1;
			Value2 = value2;
		}

		public override bool Equals(object obj) {
			return Op.Equals(this, obj, t => t.Value1, t => t.Value2);
		}

		public override int GetHashCode() {
			return Op.GetHashCode(Value1, Value2);
		}
	}
}
