/*
 * Display mode named "Imperial (US)". As a direct DisplayMode subclass it has no parent, and the
 * unit classes register their imperial defaults under its singleton.
 */
namespace Pleasant.Numeric.Measures
{
    public class ImperialUSMode : DisplayMode
    {
        public override string Name
        {
            get { return "Imperial (US)"; }
        }

        public static ImperialUSMode Instance
        {
            get { return SingletonFactory.Get<ImperialUSMode>(); }
        }
    }
}
