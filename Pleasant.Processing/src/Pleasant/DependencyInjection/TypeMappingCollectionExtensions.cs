/*
 * Extension methods that register processor and trigger types in a TypeMappingCollection; each
 * throws ArgumentNullException for a null collection before registering anything.
 */
using Pleasant.Processing;
using System;

namespace Pleasant.DependencyInjection
{
  public static class TypeMappingCollectionExtensions
  {
    public static void RegisterProcessor<TProcessor>( this TypeMappingCollection typeMappings ) where TProcessor : class, IProcessor
    {
      if ( typeMappings == null )
      {
        throw new ArgumentNullException( "typeMappings" );
      }
      typeMappings.Register<IProcessor, TProcessor>( );
      // A processor is mapped both under IProcessor and as its own type, so it resolves either
      // way; a trigger gets only the ITrigger mapping.
      typeMappings.Register<TProcessor>( );
    }

    public static void RegisterTrigger<TTrigger>( this TypeMappingCollection typeMappings ) where TTrigger : class, ITrigger
    {
      if ( typeMappings == null )
      {
        throw new ArgumentNullException( "typeMappings" );
      }
      typeMappings.Register<ITrigger, TTrigger>( );
    }
  }
}
