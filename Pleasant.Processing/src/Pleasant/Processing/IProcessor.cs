/*
 * A processing step: it declares its parameter type and which inputs it accepts and what each
 * yields, and turns parameters plus an input data-source factory into an output factory.
 */
using Pleasant.DependencyInjection;
using System;

namespace Pleasant.Processing
{
  [DependencyInjection.Injectable( DependencyInjection.InjectableCardinality.ExactlyOne )]
  public interface IProcessor
  {
    string Name { get; }
    string Description { get; }

    Type ParameterType { get; }

    bool Accepts( Type type );
    Type YieldsFor( Type input );

    IEnumerableDataSourceFactory Execute(
      object parameters,
      IEnumerableDataSourceFactory dataSourceFactory
      );
  }
}
