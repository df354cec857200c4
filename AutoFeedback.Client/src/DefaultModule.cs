/*
 * Registers the container mappings: Build registers the sender itself and maps
 * ICentralizedLogSender to the autofeedback adapter, while BuildDebug maps it to
 * NullCentralizedLogSender instead.
 */
using AutoFeedback.Client;
using Pleasant.DependencyInjection;
using Pleasant.Logging;

namespace AutoFeedback.Client
{
    public class DefaultModule : ITypeMappingModule
    {
        public void Build(TypeMappingCollection typeMappings)
        {
            typeMappings.Register<AutoFeedbackSender>();
            typeMappings.Register<ICentralizedLogSender, AutofeedbackCentralizedLogSender>();
        }

        public void BuildDebug(TypeMappingCollection typeMappings)
        {
            typeMappings.Register<ICentralizedLogSender, NullCentralizedLogSender>();
        }

        public TypeMappingModuleLevel Level
        {
            // A new level object is made on each read.
            get { return new DefaultModuleLevel(); }
        }
    }
}
