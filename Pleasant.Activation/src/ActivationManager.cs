/*
 * Keeps a product's activation state against a licensing server. It builds encrypted activation
 * and deactivation requests through the plugin's packager, then either sends them with the client
 * or hands them out for manual transfer, and it unpacks the signed lease that comes back. The
 * store keeps the license key, the pending request id and the raw lease between runs. Status and
 * the lease properties load the stored lease lazily, and the cached _status gates that load so it
 * runs only while the status is Unloaded. Activation and deactivation update the caches directly
 * and raise domain events.
 */
using System;

using Pleasant.Licensing;
using Pleasant.Licensing.Exceptions;
using Pleasant.Licensing.Data;

using Pleasant.Core;
using Pleasant.Logging;
using Pleasant.Events.Domain;
using Pleasant.DependencyInjection;

using Pleasant.Activation.Events.Lease;
using Pleasant.Activation.Events.License;
using Pleasant.Activation.Events.Manager;

namespace Pleasant.Activation
{
    /// <summary>
    /// The cached status and lease live on the instance, so every caller sharing it sees the same
    /// loaded state.
    /// </summary>
    [Injectable(InjectableCardinality.One)]
    public class ActivationManager
    {
        /// <summary>
        /// Prefixed to the exception message in both the log entry and the returned failure when a
        /// client call throws.
        /// </summary>
        public const String CommunicationErrorMsg = "Could not communicate with licensing authority: ";

        #region Members
        protected static readonly ILog Log = LogManager.GetCurrentClassLogger();

        protected readonly IActivationRequestPlugin _plugin;
        protected readonly IActivationStore _store;
        protected readonly IActivationClient _client;
        protected readonly IProduct _product;
        protected readonly IActivationLeaseValidator _leaseValidator;

        /// <summary>
        /// Starts at the enum's first member, Unloaded, which is what lets LoadActivationLease run
        /// the first time.
        /// </summary>
        protected ActivationStatus _status;
        /// <summary>
        /// Unpacked form of the lease; null until one is unpacked or accepted, and set back to null
        /// by deactivation.
        /// </summary>
        protected ActivationResponse _activationLease;

        protected readonly TimeSpan MaxTimedInterval = new TimeSpan(24, 0, 0, 0);
        protected TimeSpan WarningBuffer = new TimeSpan(0, 5, 0);
        #endregion

        #region Constructor
        /// <summary>
        /// The first four dependencies are rejected when null; the lease validator is stored as
        /// given and first used by the lazy load.
        /// </summary>
        public ActivationManager(IActivationRequestPlugin plugin, IActivationStore store, IActivationClient client, IProduct product, IActivationLeaseValidator leaseValidator)
        {
            if (plugin == null) { throw new ArgumentNullException("plugin"); }
            if (store == null) { throw new ArgumentNullException("store"); }
            if (client == null) { throw new ArgumentNullException("client"); }
            if (product == null) { throw new ArgumentNullException("product"); }

            _plugin = plugin;
            _store = store;
            _client = client;
            _product = product;
            _leaseValidator = leaseValidator;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Each read re-checks expiry against the current time when the cached lease has an
        /// activation id, so a Valid lease expiring at 10:00 reads Expired at 10:01 without
        /// reloading.
        /// </summary>
        public virtual ActivationStatus Status
        {
            get
            {
                LoadActivationLease();
                if (ActivationLease != null)
                {
                    // A lease without an activation id keeps the status already set for it, which
                    // is Invalid on both the load and the activation paths.
                    if (ActivationLease.ActivationId != null)
                        _status = ActivationLease.ExpiryDate >= Dtz.NowAndHere.DTO ? ActivationStatus.Valid : ActivationStatus.Expired;
                }
                return _status;
            }
            protected set { _status = value; }
        }

        /// <summary>
        /// The getter triggers the lazy load; the setter bypasses it and is how Activate and
        /// DeactivateProduct replace the cache.
        /// </summary>
        protected virtual ActivationResponse ActivationLease
        {
            get
            {
                LoadActivationLease();
                return _activationLease;
            }
            set { _activationLease = value; }
        }

        /// <summary>
        /// Every path that returns normally sets a status other than Unloaded, so the store is read
        /// at most once per instance.
        /// </summary>
        protected virtual void LoadActivationLease()
        {
            if (_status != ActivationStatus.Unloaded)
                return;

            ActivationTransferObject lease = _store.GetActivationLease();

            if (lease == null)
            {
                Status = ActivationStatus.Unlicensed;
                return;
            }

            // The validator runs before unpacking, so a lease from another plugin version or
            // product is rejected without touching the packager.
            if (!_leaseValidator.ValidateLease(lease))
            {
                Status = ActivationStatus.Invalid;
                return;
            }

            try
            {
                // Only LicensingPackagerException is caught; any other exception reaches whoever
                // read Status or a lease property.
                _activationLease = _plugin.Metadata.Packager.UnpackSigned<ActivationResponse>(lease, _plugin.Metadata, _plugin.PublicKeyXml);
            }
            catch (LicensingPackagerException ex)
            {
                Log.Error("There were problems unpacking the response.", ex);
                Status = ActivationStatus.Invalid;
                return;
            }

            // Activate persists rejected responses too, so a stored lease can unpack without an
            // activation id; it stays cached but counts as Invalid.
            if (_activationLease.ActivationId == null)
            {
                Status = ActivationStatus.Invalid;
                return;
            }

            // ExpiredLeaseEvent is raised only here, at load time, not when a later Status read
            // finds the lease expired.
            Status = _activationLease.ExpiryDate >= Dtz.NowAndHere.DTO ? ActivationStatus.Valid : ActivationStatus.Expired;
            if (_status == ActivationStatus.Expired)
            {
                DomainEvents.Raise(new ExpiredLeaseEvent());
            }
        }

        /// <summary>
        /// Reading these triggers the lazy load; each yields null when no lease is cached, such as
        /// when the stored lease was missing, failed validation or failed to unpack.
        /// </summary>
        public virtual int? ActivationId
        {
            get { return ActivationLease == null ? (int?)null : ActivationLease.ActivationId; }
        }

        public virtual DateTimeOffset? LeaseIssuedDate
        {
            get { return ActivationLease == null ? (DateTimeOffset?)null : ActivationLease.IssuedDate; }
        }

        public virtual DateTimeOffset? LeaseExpiryDate
        {
            get { return ActivationLease == null ? (DateTimeOffset?)null : ActivationLease.ExpiryDate; }
        }

        /// <summary>
        /// Always returns a new DataBlock, empty when no lease is cached, so callers never get
        /// null.
        /// </summary>
        public virtual DataBlock LeaseData
        {
            get
            {
                DataBlock ret = new DataBlock();

                if (ActivationLease != null)
                    ret.CopyFrom(ActivationLease.Data);

                return ret;
            }
        }

        /// <summary>
        /// First step of manual activation: the packed request is returned for out-of-band transfer
        /// and nothing is sent through the client.
        /// </summary>
        public virtual LicensingServiceResult GenerateActivationRequest(string licenseKey = null)
        {
            if (String.IsNullOrWhiteSpace(licenseKey))
                licenseKey = _store.GetLicenseKey();

            if (String.IsNullOrWhiteSpace(licenseKey))
            {
                return LicensingServiceResult.Failed("License key must be provided");
            }

            DataBlock activationData = _plugin.ActivationRequestData;
            ActivationRequest request = new ActivationRequest(licenseKey, activationData);
            ActivationTransferObject activationTransferObject = _plugin.Metadata.Packager.PackEncrypted(request, _plugin.Metadata, _plugin.PublicKeyXml);

            // The saved request id is what Activate(ActivationTransferObject) matches against;
            // calling this again overwrites it, so only the latest request's response is accepted.
            _store.SaveLicenseKey(licenseKey);
            _store.SaveRequestId(request.RequestId);

            return LicensingServiceResult.Succeeded(activationTransferObject);
        }

        /// <summary>
        /// Second step of manual activation. A failure clears the key saved by
        /// GenerateActivationRequest; the request id survives an unpack error or id mismatch, so
        /// the same response path can be retried.
        /// </summary>
        public virtual ActivationResult Activate(ActivationTransferObject response)
        {
            Guid? requestId = _store.GetRequestId();

            if (requestId == null)
            {
                Log.Error("There was no Manual Request granted.");
                return ActivationResult.Failed("No manual activation request in progress");
            }

            ActivationResult ret = Activate(response, (Guid)requestId);

            if (!ret.Success)
            {
                _store.ClearLicenseKey();
            }

            return ret;
        }

        /// <summary>
        /// Online activation: unlike the manual path, the request id is passed straight to the
        /// inner Activate and never stored, and the key is saved only after success.
        /// </summary>
        public virtual ActivationResult Activate(string licenseKey = null)
        {
            if (String.IsNullOrWhiteSpace(licenseKey))
                licenseKey = _store.GetLicenseKey();

            if (String.IsNullOrWhiteSpace(licenseKey))
            {
                return ActivationResult.Failed("License key must be provided");
            }

            DataBlock activationData = _plugin.ActivationRequestData;
            ActivationRequest request = new ActivationRequest(licenseKey, activationData);
            ActivationTransferObject activationTransferObject = _plugin.Metadata.Packager.PackEncrypted(request, _plugin.Metadata, _plugin.PublicKeyXml);
            LicensingServiceResult response = null;

            try
            {
                response = _client.RequestActivation(activationTransferObject);
            }
            catch (Exception ex)
            {
                Log.Error(CommunicationErrorMsg + ex.Message, ex);
                return ActivationResult.Failed(CommunicationErrorMsg + ex.Message);
            }

            if (!response.Success)
            {
                Log.Error(response.ErrorMessage);
                return ActivationResult.Failed("Licensing Server error: " + response.ErrorMessage);
            }

            ActivationResult ret = Activate(response.Response, request.RequestId);

            if (ret.Success)
            {
                _store.SaveLicenseKey(licenseKey);
            }

            return ret;
        }

        /// <summary>
        /// Shared by both flows. The order matters: the id match comes before any store change, and
        /// a rejected response is still persisted and cached before the activation id check.
        /// </summary>
        protected virtual ActivationResult Activate(ActivationTransferObject response, Guid requestId)
        {
            ActivationResponse unpackedResponse;

            try
            {
                unpackedResponse = _plugin.Metadata.Packager.UnpackSigned<ActivationResponse>(response, _plugin.Metadata, _plugin.PublicKeyXml);
            }
            catch (LicensingPackagerException ex)
            {
                Log.Error("Error unpacking Activation Response: " + ex.Message, ex);
                return ActivationResult.Failed("Error unpacking Activation Response: " + ex.Message);
            }

            // A response to any other request is refused and leaves the store and caches
            // untouched.
            if (unpackedResponse.RequestId != requestId)
            {
                Log.Error("Error processing Activation Response");
                return ActivationResult.Failed("Error processing Activation Response");
            }

            // Cleared once the response is matched, so a rejected activation also ends the pending
            // manual request.
            _store.ClearRequestId();

            _store.SaveActivationLease(response);

            ActivationLease = unpackedResponse;

            if (unpackedResponse.ActivationId == null)
            {
                Log.Error("Activation rejected");
                Status = ActivationStatus.Invalid;
                return ActivationResult.Failed("Activation rejected");
            }

            // Status is not assigned on success; the next Status read derives Valid or Expired
            // from the cached lease, or loads the just-saved lease if the status was still
            // Unloaded.
            DomainEvents.Raise(new ActivateEvent());

            return ActivationResult.Succeeded;
        }

        /// <summary>
        /// Needs a stored key and a cached lease with an activation id, and an expired lease still
        /// qualifies. On a communication or server failure, the local key, lease and status are
        /// kept.
        /// </summary>
        public virtual ActivationResult DeactivateProduct()
        {
            string licenseKey = _store.GetLicenseKey();

            if (String.IsNullOrEmpty(licenseKey))
            {
                return ActivationResult.Failed("No license key found");
            }

            ActivationResponse last = ActivationLease;

            if (last == null || last.ActivationId == null)
            {
                return ActivationResult.Failed("No current activation to deactivate");
            }

            DataBlock data = _plugin.DeactivationRequestData;
            DeactivationRequest request = new DeactivationRequest(licenseKey, (int)last.ActivationId, data);
            ActivationTransferObject activationTransferObject = _plugin.Metadata.Packager.PackEncrypted(request, _plugin.Metadata, _plugin.PublicKeyXml);
            LicensingServiceResult response = null;

            try
            {
                response = _client.RequestDeactivation(activationTransferObject);
            }
            catch (Exception ex)
            {
                Log.Error(CommunicationErrorMsg + ex.Message, ex);
                return ActivationResult.Failed(CommunicationErrorMsg + ex.Message);
            }

            if (!response.Success)
            {
                Log.Error("Licensing Server error: " + response.ErrorMessage);
                return ActivationResult.Failed("Licensing Server error: " + response.ErrorMessage);
            }

            _store.ClearLicenseKey();
            _store.ClearActivationLease();

            // Unlicensed rather than Unloaded keeps the lazy load from reading the store again.
            Status = ActivationStatus.Unlicensed;
            ActivationLease = null;

            DomainEvents.Raise(new DeactivateEvent());

            return ActivationResult.Succeeded;
        }
        #endregion
    }
}
