/*
 * Describes a type's public readable properties for templates: name, description, base type after
 * unwrapping collections and Nullable, and whether that base type has members of its own. The
 * rendering engine uses these names to whitelist properties, and Members lets a caller walk the
 * tree level by level. GetMemberMetadata is a deferred Select, so each enumeration constructs
 * fresh metadata objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Pleasant.Extensions;

namespace Pleasant.Templating
{
    public class DropMemberMetadata
    {
        private const System.Reflection.BindingFlags BindingFlags =
            System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance;

        /// <summary>
        /// Without this exclusion, string would count as having members through its Length
        /// property.
        /// </summary>
        private static readonly Type[] HasMembersExcluded =
        {
            typeof (string)
        };

        private DropMemberMetadata(System.Reflection.PropertyInfo property)
        {
            // Set more complext values at the beginning to excape early if an exception is thrown.
            var type = property.PropertyType;
            BaseType = GetBaseType(type);
            IsNullable = IsNullableType(type);
            IsEnumerable = IsEnumerableType(type);
            HasMembers = !HasMembersExcluded.Contains(BaseType) && ExposedMembers(BaseType).Any();
            Name = property.Name;
            // The description comes from the property's DescriptionAttribute, else from the base
            // type's, else it is an empty string.
            var definition = property.GetCustomAttributes(typeof(DescriptionAttribute), false)
                .FirstOrDefault() ??
                BaseType.GetCustomAttributes(typeof(DescriptionAttribute), false)
                .FirstOrDefault();
            Description = definition != null ? ((DescriptionAttribute)definition).Description : string.Empty;
        }

        public string Name { get; private set; }

        public string Description { get; private set; }

        public Type BaseType { get; private set; }

        public bool IsNullable { get; private set; }

        public bool IsEnumerable { get; private set; }

        public bool HasMembers { get; private set; }

        /// <summary>
        /// For example, a List&lt;int?&gt; property gives "Int32?[]", an int gives "Int32", and a
        /// string gives "String".
        /// </summary>
        public string Definition
        {
            get
            {
                return string.Format(
                    "{0}{1}{2}",
                    BaseType.Name,
                    IsNullable ? "?" : "",
                    IsEnumerable ? "[]" : ""
                );
            }
        }

        public override string ToString()
        {
            return string.Format("{0} ({1})", Name, Definition);
        }

        /// <summary>
        /// Null rather than empty when there are no members. Each read builds a new sequence.
        /// </summary>
        public IEnumerable<DropMemberMetadata> Members
        {
            get
            {
                return !HasMembers ? null : GetMemberMetadata(BaseType);
            }
        }

        public static IEnumerable<DropMemberMetadata> GetMemberMetadata(Type type)
        {
            return ExposedMembers(type).Select(p => new DropMemberMetadata(p));
        }

        /// <summary>
        /// Only instance properties with a public getter are kept. Properties declared on Drop or
        /// DropBase are left out, so drop plumbing is never offered to templates.
        /// </summary>
        private static IEnumerable<System.Reflection.PropertyInfo> ExposedMembers(Type type)
        {
            return type.GetProperties(BindingFlags)
                .Where(mi => mi.GetGetMethod() != null)
                .Where(mi => mi.DeclaringType != typeof(DotLiquid.Drop))
                .Where(mi => mi.DeclaringType != typeof(DotLiquid.DropBase));
        }

        protected static bool IsEnumerableType(Type type)
        {
            // String implements IEnumerable of char but is treated as a scalar here.
            return type.HasInterface<IEnumerable>() && type != typeof(string);
        }

        protected static bool IsNullableType(Type type)
        {
            type = GetEnumerableType(type);
            return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>);
        }

        /// <summary>
        /// Returns the element type of IEnumerable&lt;T&gt;, and Object for a non-generic
        /// collection such as ArrayList. A type that is itself IEnumerable&lt;T&gt; needs the first
        /// branch because GetInterfaces does not list the type itself.
        /// </summary>
        protected static Type GetEnumerableType(Type type)
        {
            if (!type.HasInterface<IEnumerable>() || type == typeof(string))
            {
                return type;
            }
            var genericEnumerable = type.IsInterface && type.IsGenericType &&
                type.GetGenericTypeDefinition() == typeof(IEnumerable<>) ? type :
                type.GetInterfaces().FirstOrDefault(i => i.IsGenericType &&
                    i.GetGenericTypeDefinition() == typeof(IEnumerable<>));
            return genericEnumerable != null ? genericEnumerable.GetGenericArguments()[0] : typeof(Object);
        }

        /// <summary>
        /// Unwraps int? to int and leaves every other type unchanged.
        /// </summary>
        protected static Type GetNullableType(Type type)
        {
            if (!type.IsGenericType || !(type.GetGenericTypeDefinition() == typeof(Nullable<>)))
            {
                return type;
            }
            return type.GetGenericArguments()[0];
        }

        protected static Type GetBaseType(Type type)
        {
            return GetNullableType(GetEnumerableType(type));
        }
    }
}
