using Pleasant.Licensing;
using Pleasant.Licensing.Data;
using Pleasant.Logging;
using System;
using System.Linq;
using System.Runtime.Caching;
using Pleasant.Licensing.Exceptions;
using Pleasant.Core;

 

namespace Pleasant.Activation.Mvc
{
	public class ActivationManagerMvc : ActivationManager
	{
		 
		private const string StatusKey = "Status";
		private const string ActivationLeaseKey = "ActivationLease";
		
		protected MemoryCache MemoryCache { get; private set; }

		protected TimeSpan GracePeriod = new TimeSpan(0, 5, 0);



		private object ActivationLock = new object();


		public ActivationManagerMvc(IActivationRequestPlugin plugin, IActivationStore store, IActivationClient client, IProduct product, IActivationLeaseValidator leaseValidator)
			: base(plugin, store, client, product, leaseValidator)
		{
			MemoryCache = MemoryCache.Default;
		}


		/// <summary>
		/// A lease with an ActivationId overrides the cached status. It reports Valid, or
		/// Expired once its expiry date has passed. Without such a lease, the status
		/// cached by LoadActivationLease is returned.
		/// </summary>
		public override ActivationStatus Status
		{
			get
			{
				LoadActivationLease();
				if (ActivationLease != null)
				{
					if (ActivationLease.ActivationId.HasValue)
					{
						if (ActivationLease.ExpiryDate.HasValue && !(ActivationLease.ExpiryDate >= Core.Dtz.NowAndHere.DTO))
						{
							return ActivationStatus.Expired;
						}
						return ActivationStatus.Valid;
					}
				}
				// This cast assumes LoadActivationLease has stored a status. Every path through it
				// that does not return early sets one.
				return (ActivationStatus)MemoryCache[StatusKey];
			}
			protected set { MemoryCache[StatusKey] = value; }
		}



		protected override ActivationResponse ActivationLease
		{
			get
			{
				LoadActivationLease();
				return (ActivationResponse)MemoryCache[ActivationLeaseKey];
			}
			set { MemoryCache[ActivationLeaseKey] = value; }
		}


		protected override void LoadActivationLease()
		{
			var response = MemoryCache[ActivationLeaseKey] as ActivationResponse;
			var statusFromProvider = (ActivationStatus)(MemoryCache[StatusKey] ?? ActivationStatus.Unloaded);

			var hasStatus = statusFromProvider != ActivationStatus.Unloaded;
			// A lease with no expiry date counts as still valid.
			bool hasCachedLease = response != null && (Core.Dtz.NowAndHere.DTO < response.ExpiryDate || !response.ExpiryDate.HasValue);
			if (hasStatus && hasCachedLease)
			{
				return;
			}
			// Unlicensed is sticky: once the store has returned no lease, the store is
			// not read again until a successful Activate clears the cache.
			if (statusFromProvider == ActivationStatus.Unlicensed)
			{
				return;
			}

			var lease = _store.GetActivationLease();


			if (lease == null)
			{
				Status = ActivationStatus.Unlicensed;
				return;
			}

			if (!_leaseValidator.ValidateLease(lease))
			{
				Status = ActivationStatus.Invalid;
				return;
			}

			try
			{
				response = _plugin.Metadata.Packager.UnpackSigned<ActivationResponse>(lease, _plugin.Metadata, _plugin.PublicKeyXml);
				MemoryCache[ActivationLeaseKey] = response;
			}
			catch (LicensingPackagerException p)
			{
				ActivationManager.Log.Error("There were problems unpacking the response.", p);
				Status = ActivationStatus.Invalid;
				return;
			}

			if (response.ActivationId == null)
			{
				Status = ActivationStatus.Invalid;
				return;
			}
			// Only a lease whose expiry date lies in the future becomes Valid. A null expiry
			// compares false here and gives Expired.
			Status = (Core.Dtz.NowAndHere.DTO < response.ExpiryDate) ? ActivationStatus.Valid : ActivationStatus.Expired;
		}


		public override ActivationResult Activate(ActivationTransferObject response)
		{
			var result = base.Activate(response);

			if (result.Success)
			{
				// Both cached entries are dropped so the next read reloads the new lease from the
				// store.
				MemoryCache.Remove(ActivationLeaseKey);
				MemoryCache.Remove(StatusKey);
			}

			return result;
		}

		protected void ReCheckAndActivate()
		{
			ActivationResponse response;
			lock (ActivationLock)
			{
				response = MemoryCache[ActivationLeaseKey] as ActivationResponse;
				// Re-activation starts once the lease is within WarningBuffer of expiry. The lock
				// stops concurrent callers from activating twice.
				if (response != null && Core.Dtz.NowAndHere.DTO >= response.ExpiryDate - WarningBuffer)
				{
					Activate((string)null);
				}
			}
		}

		/// <summary>
		/// Each key section becomes a run of 'A' of that length, so format {5,5,5} gives
		/// "AAAAA-AAAAA-AAAAA".
		/// </summary>
		public string KeyMask { get { return string.Join("-", _product.LicenseKeyStrategy.KeyFormat.Select(section => new string('A', section)).ToArray()); } }


	}
}
