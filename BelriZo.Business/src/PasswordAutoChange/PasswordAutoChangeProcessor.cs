/*
 * Runs one password auto-change pass for a single credential host as a processing step. When the
 * auto-changer feature is active, Execute builds a fresh internal data context, makes it the
 * ambient context, and passes it with the host id from the parameters to the lazily resolved
 * business layer. Execute returns null on both paths, and YieldsFor reports no output type.
 */
namespace BelriZo.Business.PasswordAutoChange
{
    using System;

    using BelriZo.Business.Data;

    using Pleasant.DependencyInjection;
    using Pleasant.Processing;

    using Processor = Pleasant.Processing.Processor<PasswordAutoChangeProcessorParameters>;

    /// <summary>
    /// Marked Serializable, so instances can pass through .NET serialization along with the rest of
    /// the processing job.
    /// </summary>
    [Serializable]
    public class PasswordAutoChangeProcessorParameters
    {
        public Guid CredentialHostId { get; set; }
    }

    public class PasswordAutoChangeProcessor : Processor
    {
        /// <summary>
        /// Lazy, so the business layer is resolved only when Execute reaches ChangePasswords and
        /// never when the feature check returns early.
        /// </summary>
        protected Lazy<IPasswordAutoChangeBusinessLayer> AutoChangeBusinessLayer { get; private set; }

        public PasswordAutoChangeProcessor(Lazy<IPasswordAutoChangeBusinessLayer> autoChangeBusinessLayer)
        {
            // Rejecting null here makes the failure happen at construction rather than later at
            // the .Value access in Execute.
            if (autoChangeBusinessLayer == null)
            {
                throw new ArgumentNullException("autoChangeBusinessLayer");
            }
            
            this.AutoChangeBusinessLayer = autoChangeBusinessLayer;
        }

        public override string Description
        {
            get
            {
                return "This processor automatically changes passwords associated to servers.";
            }
        }

        public override string Name
        {
            get
            {
                return "PasswordAutoChangeProcessor";
            }
        }

        public override bool Accepts(Type type)
        {
            return AcceptsNull(type);
        }

        public override System.Type YieldsFor(Type input)
        {
            return null;
        }

        public override IEnumerableDataSourceFactory Execute(PasswordAutoChangeProcessorParameters processorParam, IEnumerableDataSourceFactory dataSourceFactory)
        {
            // With the feature off, nothing is created and the business layer is never resolved.
            if (!PasswordServerActivation.HasFeature(PasswordServerActivation.PasswordAutoChanger))
            {
                return null;
            }

            // Each run gets its own context, tagged with a new random Guid string and marked as an
            // internal audit session.
            BelriZoDataContext context = new BelriZoDataContext(Guid.Empty, "PasswordAutoChange Processor", "0.0.0.0", Guid.NewGuid().ToString(), AuditSessionType.Internal);
            // The context is registered as ambient before ChangePasswords runs, so code reading
            // the provider sees the same context that is passed explicitly.
            Service.Get<AmbientBelriZoDataContextProvider>().SetContext(context);

			this.AutoChangeBusinessLayer.Value.ChangePasswords(context, processorParam.CredentialHostId, null, false);

            return null;
        }
    }
}
