/*
 * Immutable pairing of a resolved processor instance with its parameters; the Execute extension
 * passes both to Processor.Execute.
 */
namespace Pleasant.Processing.Model
{
    public class AutomatedTaskExecutionAction : IAutomatedTaskExecutionAction
    {
        public IProcessor Processor { get; }

        public object Parameters { get; }

        public AutomatedTaskExecutionAction(IProcessor processor, object parameters)
        {
            Processor = processor;
            Parameters = parameters;
        }
    }
}
