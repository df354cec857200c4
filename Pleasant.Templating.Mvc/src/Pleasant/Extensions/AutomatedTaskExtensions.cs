/*
 * Finds the second type argument of the TemplateProcessor<,> that an action's processor class
 * derives from.
 */
using Pleasant.Processing.Model;
using Pleasant.Templating;
using System;

namespace Pleasant.Extensions
{
    public static class AutomatedTaskExtensions
    {
        public static Type TemplateProcessorOutputType(this IAutomatedTaskActionDetail action)
        {
            if (action == null)
            {
                throw new ArgumentNullException("action");
            }

            Type processorType = ((IAutomatedTaskAction)action).Processor;
            // Climbs base classes until a constructed TemplateProcessor<,> appears; reaching null
            // means the chain has none.
            while (processorType != null && (!processorType.IsGenericType || processorType.GetGenericTypeDefinition() != typeof(TemplateProcessor<,>)))
            {
                processorType = processorType.BaseType;
            }

            if (processorType == null)
            {
                throw new InvalidOperationException(string.Format("{0} is not a Template Processor action.", action.Name));
            }

            // For a processor deriving from TemplateProcessor<A, B>, index 1 returns B.
            return processorType.GetGenericArguments()[1];
        }
    }
}
