/*
 * Two sealed instance scopes whose internal constructors stop code outside this assembly from
 * creating them.
 */
namespace Pleasant.DependencyInjection
{
  public sealed class InstancePerRootContainer : InstanceScope
  {
    internal InstancePerRootContainer() { }
  }

  public sealed class InstancePerDependency : InstanceScope
  {
    internal InstancePerDependency() { }
  }
}
