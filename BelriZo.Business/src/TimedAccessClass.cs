/*
 * A Processor that clears expired time-limited access. When the TimeLimitedAccess feature is
 * active, Execute builds an internal BelriZoDataContext and calls CheckAndDeleteExpiredAccessRows
 * on the security business layer. It produces no output: YieldsFor and Execute both return null.
 */
using Pleasant.Processing;
using System;
using BelriZo.Business.Data;

namespace BelriZo.Business
{
    public class TimedAccessClass : Processor
    {
        protected Lazy<Security.ISecurityBusinessLayer> SecurityBusinessLayer { get; private set; }

        public TimedAccessClass(Lazy<Security.ISecurityBusinessLayer> securityBusinessLayer)
		{
            if (securityBusinessLayer == null) throw new ArgumentNullException("securityBusinessLayer");
            // Held as a Lazy, so the security layer is resolved only on the first Execute that
            // passes the feature check.
            SecurityBusinessLayer = securityBusinessLayer;
		}

        public override string Description
        {
            get { return "Allows an access rule to be granted for only a limited amount of time"; }
        }
        public override string Name
        {
            get { return "Time Limited Access Processor"; }
        }

        public override bool Accepts(Type type)
        {
            return AcceptsNull(type);
        }
        public override Type YieldsFor(Type input)
        {
            return null;
        }
        public override IEnumerableDataSourceFactory Execute(IEnumerableDataSourceFactory dataSourceFactory)
        {
            if (!PasswordServerActivation.HasFeature(PasswordServerActivation.TimeLimitedAccess))
                return null;

            // The context is built from fixed values, a new GUID string on each run and
            // AuditSessionType.Internal.
            var context = new BelriZoDataContext(Guid.Empty, "Timed Access Processor", "0.0.0.0", Guid.NewGuid().ToString(), AuditSessionType.Internal);
            SecurityBusinessLayer.Value.CheckAndDeleteExpiredAccessRows(context);
            return null;
        }
    }
}
