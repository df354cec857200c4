using NHibernate.Linq.Functions;
using Pleasant.DependencyInjection;

namespace MelveTec.Linq
{
    /// <summary>
    /// NHibernate's LINQ generators plus every IHqlGeneratorForMethod in the type mappings (the
    /// date functions and Equals of MelveTec's default module).
    /// </summary>
    public class ExtendedLinqtoHqlGeneratorsRegistry : DefaultLinqToHqlGeneratorsRegistry
    {
        public ExtendedLinqtoHqlGeneratorsRegistry()
        {
            foreach (var generator in Service.GetAll<IHqlGeneratorForMethod>())
            {
                this.Merge(generator);
            }
        }
    }
}
