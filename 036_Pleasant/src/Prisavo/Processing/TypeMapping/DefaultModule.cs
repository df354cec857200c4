using Pleasant.DependencyInjection;
using Pleasant.DependencyInjection;
using Prisavo.Processing.DataSources;
using Quartz;

namespace Prisavo.Processing.TypeMapping
{
  public class DefaultModule : ITypeMappingModule
  {
    #region ITypeMappingModule Members

    public TypeMappingModuleLevel Level
    {
      get { return new DefaultModuleLevel( ); }
    }

    public void Build( TypeMappingCollection typeMappings )
    {
      // Engine and job listener are singletons so all callers share one scheduler and one
      // listener.
      typeMappings.Register<IProcessingEngine, QuartzProcessingEngine>( InstanceScope.Singleton );
      typeMappings.Register<IJobListener, LoggingJobListener>( InstanceScope.Singleton );
      // The repository uses the default scope, unlike the engine and listener.
      typeMappings.Register<IProcessingRepository, DbProcessingRepository>( );
    }

    public void BuildDebug( TypeMappingCollection typeMappings )
    {
    }

    #endregion
  }
}
