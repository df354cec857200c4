/*
 * Two processor bases adapt the untyped Execute(object, factory) entry point to typed overloads.
 * Processor accepts only null parameters and reports a null ParameterType. Processor<TParam>
 * requires a non-null argument assignable to TParam, casts it and reports typeof(TParam). Both
 * seal the untyped members, so subclasses implement only the typed Execute.
 */
using System;

namespace Pleasant.Processing
{
    public abstract class Processor : ProcessorBase
    {
        public abstract IEnumerableDataSourceFactory Execute(IEnumerableDataSourceFactory dataSourceFactory);

        public sealed override Type ParameterType
        {
            get { return null; }
        }

        public override sealed IEnumerableDataSourceFactory Execute(object parameters, IEnumerableDataSourceFactory dataSourceFactory)
        {
            // Any non-null argument is rejected because this processor declares no parameter type.
            if (parameters != null)
            {
                throw new ArgumentException(String.Format("Processor {0} expected no parameters, was passed: {1}", Name, parameters.GetType().FullName), "parameters");
            }

            return Execute(dataSourceFactory);
        }
    }

    public abstract class Processor<TParam> : ProcessorBase
        where TParam : new()
    {
        public abstract IEnumerableDataSourceFactory Execute(TParam parameters, IEnumerableDataSourceFactory dataSourceFactory);

        public sealed override Type ParameterType
        {
            get { return typeof(TParam); }
        }

        public override sealed IEnumerableDataSourceFactory Execute(object parameters, IEnumerableDataSourceFactory dataSourceFactory)
        {
            if (parameters == null)
            {
                throw new ArgumentNullException(String.Format("Processor {0} expected parameter of type: {1}", Name, ParameterType.FullName), "parameters");
            }

            // IsAssignableFrom lets subclasses of TParam through; for example, a derived options
            // object passes and is cast to TParam.
            if (!ParameterType.IsAssignableFrom(parameters.GetType()))
            {
                throw new ArgumentNullException(String.Format("Processor {0} expected parameter of type: {1}, was passed: {2}", Name, ParameterType.FullName, parameters.GetType().FullName), "parameters");
            }

            return Execute((TParam)parameters, dataSourceFactory);
        }
    }
}
