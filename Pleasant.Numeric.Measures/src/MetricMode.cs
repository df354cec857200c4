/*
 * Display mode named "Metric". It is a direct DisplayMode subclass, so it has no parent, and its
 * singleton comes from SingletonFactory.
 */
namespace Pleasant.Numeric.Measures
{
    public class MetricMode : DisplayMode
    {
        public override string Name
        {
            get { return "Metric"; }
        }

        public static MetricMode Instance
        {
            get { return SingletonFactory.Get<MetricMode>(); }
        }
    }
}
