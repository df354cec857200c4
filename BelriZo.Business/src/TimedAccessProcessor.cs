/*
 * Processor that yields no output type. Each run deletes expired access rows through the security
 * business layer, but only when PasswordServerActivation reports the TimeLimitedAccess feature.
 */
using System;
using BelriZo.Business.Data;
using BelriZo.Business.Security;
using Pleasant.Processing;

namespace BelriZo.Business
{
    public class TimedAccessProcessor : Processor
    {
        /// <summary>
        /// Lazy, so the security layer is resolved only on the first run that passes the feature
        /// check.
        /// </summary>
        private Lazy<ISecurityBusinessLayer> SecurityBusinessLayer { get; }
        private IInternalOperationContextProvider InternalContextProvider { get; }

        public TimedAccessProcessor(Lazy<ISecurityBusinessLayer> securityBusinessLayer,
            IInternalOperationContextProvider internalContextProvider)
        {
            this.SecurityBusinessLayer = securityBusinessLayer ?? throw new ArgumentNullException(nameof(securityBusinessLayer));
            this.InternalContextProvider = internalContextProvider ?? throw new ArgumentNullException(nameof(internalContextProvider));
        }

        public override string Name => "Time Limited Access Processor";
        public override string Description => "Allows an access rule to be granted for only a limited amount of time";

        public override bool Accepts(Type type)
        {
            return AcceptsNull(type);
        }

        public override Type YieldsFor(Type input)
        {
            return null;
        }

        /// <summary>
        /// Returns null both when the feature is off and after the cleanup, so callers get no data
        /// source either way.
        /// </summary>
        public override IEnumerableDataSourceFactory Execute(IEnumerableDataSourceFactory dataSourceFactory)
        {
            if(!PasswordServerActivation.HasFeature(PasswordServerActivation.TimeLimitedAccess))
            {
                return null;
            }

            // The internal context is named for this processor and disposed once the deletion
            // returns; the business layer receives it as a data context.
            using (var ctx = this.InternalContextProvider.Build("Timed Access Processor"))
            {
                this.SecurityBusinessLayer.Value.CheckAndDeleteExpiredAccessRows(ctx.ToDataContext());
            }
            return null;
        }
    }
}
