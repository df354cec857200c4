/*
 * Base for processors in a chain. Subclasses supply the name, description, parameter type,
 * accepted input types, output type and Execute. The protected helpers build Accepts checks and
 * reject unsupported inputs.
 */
using System;
using System.Linq;

namespace Pleasant.Processing
{
    public abstract class ProcessorBase : IProcessor
    {
        #region IProcessor Members

        public abstract string Name { get; }

        public abstract string Description { get; }

        public abstract Type ParameterType { get; }

        public abstract bool Accepts(Type type);

        public abstract Type YieldsFor(Type input);

        public abstract IEnumerableDataSourceFactory Execute(object parameters, IEnumerableDataSourceFactory dataSourceFactory);
        #endregion

        protected static bool AcceptsAny(Type type, params Type[] accepts)
        {
            if (type == null)
            {
                return false;
            }
            // Null never matches, and an empty list accepts every non-null type. Otherwise the
            // test is true when one listed type can be assigned to type. For example,
            // AcceptsAny(typeof(object), typeof(string)) is true, but AcceptsAny(typeof(string),
            // typeof(object)) is false.
            return accepts.Length == 0 || accepts.Any(type.IsAssignableFrom);
        }

        protected static bool AcceptsNull(Type type)
        {
            return type == null;
        }

        protected void ThrowExceptionIfNotAccepted(Type type)
        {
            if (!Accepts(type))
            {
                throw new Exception(string.Format("{0} does not accept {1}.", Name, type.FullName));
            }
        }
    }
}
