/*
 * A runnable action: a resolved processor instance together with its parameters.
 */
namespace Pleasant.Processing.Model
{
    public interface IAutomatedTaskExecutionAction
    {
        IProcessor Processor { get; }
        object Parameters { get; }
    }
}
