/*
 * Builds display details for one task action in one of two ways. Build works from a stored action
 * configuration plus its resolved processor, and Init works from a processor alone. Type names are
 * kept as strings, which the explicit Processor property turns back into a Type.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Pleasant.Extensions;
using Pleasant.Processing.Model;

namespace Pleasant.Processing.Model {
    public class AutomatedTaskActionDetail : IAutomatedTaskActionDetail {
        public string Processor { get; private set; }
        public string Name { get; private set; }
        public string Description { get; private set; }
        /// <summary>
        /// A blank name gives null. Otherwise Type.GetType resolves the name and, called this way,
        /// returns null for a name it cannot find.
        /// </summary>
        Type IAutomatedTaskAction.Processor { get { return !string.IsNullOrWhiteSpace(Processor) ? Type.GetType(Processor) : null; } }
        public object Parameters { get; private set; }
        public string ParametersType { get; private set; }
        public Type InputType { get; set; }

        public static AutomatedTaskActionDetail Build(IAutomatedTaskAction config, IProcessor processor, Type inputType) {
            var result = new AutomatedTaskActionDetail();

            result.Name = processor?.Name ?? "???";
            result.Description = processor?.Description;
            result.Processor = config.Processor?.SimpleAssemblyQualifiedName();
            // Stored parameters take priority. If there are none, a default instance of the
            // processor's parameter type is created, which needs a parameterless constructor. An
            // unresolved processor, or one without a parameter type, gives null even when config
            // held parameters.
            result.Parameters = processor?.ParameterType != null ? config.Parameters ?? Activator.CreateInstance(processor.ParameterType) : null;
            result.ParametersType = processor?.ParameterType?.SimpleAssemblyQualifiedName();
            result.InputType = inputType;
            return result;
        }

        public static AutomatedTaskActionDetail Init(IProcessor processor, Type inputType) {
            var result = new AutomatedTaskActionDetail();
            result.Name = processor.Name;
            result.Description = processor.Description;
            result.Processor = processor.GetType().SimpleAssemblyQualifiedName();
            result.Parameters = processor.ParameterType != null ? Activator.CreateInstance(processor.ParameterType) : null;
            result.ParametersType = processor.ParameterType?.SimpleAssemblyQualifiedName();
            result.InputType = inputType;
            return result;
        }
    }
}
