/*
 * Default dependency mappings for processing: it binds the engine, job listener and repository
 * contracts to Quartz and database classes, adds the automated-task services, and adds no mappings
 * of its own for debug.
 */
using Pleasant.DependencyInjection;
using Pleasant.DependencyInjection;
using Pleasant.Processing.Database;
using Pleasant.Processing.Quartz;
using Quartz;

namespace Pleasant.Processing.TypeMapping
{
  public class DefaultModule : ITypeMappingModule
  {
    #region ITypeMappingModule Members

    public TypeMappingModuleLevel Level
    {
      // Each read creates a new level object.
      get { return new DefaultModuleLevel( ); }
    }

    public void Build( TypeMappingCollection typeMappings )
    {
      // As a singleton, one engine is shared across the container; the repository below is
      // registered without a scope.
      typeMappings.Register<IProcessingEngine, QuartzProcessingEngine>( InstanceScope.Singleton );
      typeMappings.Register<IJobListener, LoggingJobListener>( InstanceScope.Singleton );
      typeMappings.Register<IProcessingRepository, DbProcessingRepository>( );

      // Automated tasks: one scheduler (it holds the Quartz scheduler and the registered tasks);
      // repositories come from the factory, one per unit of work.
      typeMappings.Register<IProcessingInitializer, ProcessingInitializer>( );
      // Tasks.IProcessingEngine is a different contract from the IProcessingEngine mapped above,
      // and each has its own implementation.
      typeMappings.Register<Tasks.IProcessingEngine, ProcessingEngine>( );
      typeMappings.Register<IProcessingScheduler, QuartzProcessingScheduler>( InstanceScope.Singleton );
      // The scheduler's configuration is also a singleton, registered under its own concrete type
      // with no interface.
      typeMappings.Register<QuartzProcessingSchedulerConfiguration>( InstanceScope.Singleton );
      typeMappings.Register<IProcessingRepositoryFactory, DbProcessingRepositoryFactory>( );
      typeMappings.Register<IProcessingExecutionManager, DbProcessingExecutionManager>( );
      typeMappings.Register<IAutomatedTaskValidator, AutomatedTaskValidator>( );
      typeMappings.Register<IProcessingResolverFactory, ProcessingResolverFactory>( );
    }

    /// <summary>
    /// Left empty, so this module adds no debug-only mappings.
    /// </summary>
    public void BuildDebug( TypeMappingCollection typeMappings )
    {
    }

    #endregion
  }
}
