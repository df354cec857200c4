/*
 * UK imperial mode, with ImperialUSMode as its parent, and it inherits the name "Imperial (US)".
 * The new Instance hides the base accessor so this type gets its own singleton.
 */
namespace Pleasant.Numeric.Measures
{
    public class ImperialUKMode : ImperialUSMode
    {
        public static new ImperialUKMode Instance
        {
            get { return SingletonFactory.Get<ImperialUKMode>(); }
        }
    }
}
