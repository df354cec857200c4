/*
 * Disposable, untyped data sources and the factories that create them, which processors take as
 * input and return as output.
 */
using System;
using System.Collections.Generic;
using Pleasant.Collections;

namespace Pleasant.Processing
{
  public interface IEnumerableDataSource : IDisposable
  {
    System.Collections.IEnumerable GetData( );
  }

  public interface IEnumerableDataSourceFactory
  {
    IEnumerableDataSource Create( );
  }
}
