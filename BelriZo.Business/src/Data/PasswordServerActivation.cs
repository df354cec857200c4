/*
 * Exposes a static, process-wide view of the product's license state, drawn from two sources: the
 * lease data block held by an injected activation manager, and a legacy key registration checked
 * against the embedded public key. Initialize must run before any member that reads
 * ActivationManager, or that member throws a NullReferenceException. The legacy registration check
 * is cached after its first run, together with its user info, expiry date and feature list in
 * static fields. Feature flags combine explicit lease values with an edition-to-feature map.
 * UpdateRegistrationInfo exchanges an expired legacy key for a new one fetched from the store
 * server.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Net;
using System.Text;
using System.Security.Policy;

using Newtonsoft.Json;
using BelriZo.Licensing.Segments;
using BelriZo.Business.Activation;
using BelriZo.Business.Properties;
using Pleasant.Activation;
using Pleasant.Licensing.Data.Segments;
using Pleasant.Logging;
using Pleasant.Registration;

namespace BelriZo.Business.Data
{
  public class PasswordServerActivation
  {
    private const string ApplicationName = "BelriZo";
    private const string OldKeyFileName = "KeyFile.txt";
    private static readonly System.Security.Policy.Url AssemblyIdentity = new Url(ApplicationName);

    #region Fields & Properties

    private static readonly Pleasant.Logging.ILog Log = Pleasant.Logging.LogManager.GetCurrentClassLogger();

    public static readonly string DefaultDemoModeKey = "DefaultDemoMode";
    public static readonly string DefaultModeReset = "Reset";

    private static Pleasant.Registration.Registration _registration;
    private static Pleasant.Registration.Registration Registration
    {
      get
      {
        // Created lazily on first use from the application name, the legacy key file name and the
        // public key in AppInfo.
        return _registration ?? (_registration = new Registration(ApplicationName, OldKeyFileName, AppInfo.PublicKeyXml));
      }
    }

    private static string _userInfo = null;
    private static DateTimeOffset? _oldSubscriptionExpiryDate = null;
    private static System.Collections.Generic.IList<string> _oldRegisteredFeatures;

    private static Pleasant.Registration.RegistrationResult? _oldRegistrationResult;
    private static Pleasant.Registration.RegistrationResult OldRegistrationResult
    {
      get
      {
        if (_oldRegistrationResult == null)
        {
          // The out parameters fill the static user info, expiry and feature fields, so those
          // fields only hold data once this property has been read.
          _oldRegistrationResult = Registration.IsRegistered(out _userInfo, out _oldSubscriptionExpiryDate, out _oldRegisteredFeatures);
        }
        return _oldRegistrationResult.Value;
      }
    }

    public static Pleasant.Activation.ActivationManager ActivationManager { get; private set; }

    /// <summary>
    /// With no lease, an empty DataBlock is used, so callers never dereference a null lease and
    /// fall through to the defaults below, such as the UserLimit of 3.
    /// </summary>
    private static Pleasant.Licensing.Data.DataBlock Lease { get { return ActivationManager.LeaseData ?? new Pleasant.Licensing.Data.DataBlock(); } }


    public static DateTimeOffset? MaintenanceExpiryDate
    {
      get
      {
        try
        {
          return Lease.Segment<MaintainanceLifespan>().Expiry;
        }
        catch (FormatException)
        {
          // If the typed segment cannot parse the expiry, the raw entry is parsed with an
          // invariant-culture month/day/year, 12-hour clock, AM/PM and offset pattern; if that
          // also fails, FormatException reaches the caller.
          return DateTimeOffset.ParseExact(Lease["LifespanMaintainanceExpiry"], "M/d/yyyy h:mm:ss tt K", CultureInfo.InvariantCulture);
        }

      }
    }

    public static bool MaintenanceExpired
    {
      // A lifted comparison with null yields false, so the second clause is what makes a missing
      // maintenance date count as expired.
      get { return (MaintenanceExpiryDate < DateTimeOffset.Now) || (MaintenanceExpiryDate == null); }
    }

    public static DateTimeOffset? SubscriptionExpiryDate
    {
      get
      {
        if (ActivationManager.Status == ActivationStatus.Old)
        {
          // For a legacy install, a date is reported only when the legacy check returned
          // RegistrationExpired; any other result gives null, so GetFeatureList adds no key expiry
          // line.
          return OldRegistrationResult == RegistrationResult.RegistrationExpired ? _oldSubscriptionExpiryDate : null;
        }

        try
        {
          return Lease.Segment<SubscriptionLifespan>().Expiry;
        }
        catch (FormatException)
        {
          return DateTimeOffset.ParseExact(Lease["LifespanSubscriptionExpiry"], "M/d/yyyy h:mm:ss tt K", CultureInfo.InvariantCulture);
        }
      }
    }

    public static bool IsRegistered
    {
      get
      {
        // Only Valid and Expired count as registered, so legacy and every other status are
        // unregistered here, and HasFeature then grants every feature.
        return ActivationManager.Status == ActivationStatus.Valid || ActivationManager.Status == ActivationStatus.Expired;
      }
    }

    public static string Edition
    {
      get
      {
        return Lease.Segment<Edition>().Name;
      }
    }

    public static string EditionKey
    {
      get
      {
        return Lease.Segment<Edition>().EditionKey;
      }
    }

    public static string LicenseKey
    {
      get
      {
        return Lease.Segment<Edition>().LicenseKey;
      }
    }

    public static string RenewUpgradeLink
    {
      get
      {
        // Dashes are stripped from the key before it goes into the renew query string; without a
        // license key the purchase page is used instead.
        return LicenseKey != null ? string.Format("https://store.vendor.example/PasswordServer/UpgradeRenew?EnteredLicenseKey={0}", (LicenseKey.Replace("-", "")))
          : PurchaseUrl;
      }
    }
    public static bool IsMultiTenantDemo
    {
      get
      {
        // The && short-circuit means the feature list is read only after the legacy check reports
        // RegistrationExpired.
        return OldRegistrationResult == RegistrationResult.RegistrationExpired && _oldRegisteredFeatures.Any(s => s.Contains("MultiTenantDemo"));
      }
    }

    public static bool IsResetEdition
    {
      get
      {
        var defaultDemoMode = ConfigurationManager.AppSettings[PasswordServerActivation.DefaultDemoModeKey];
        // A missing app setting yields null, and calling Equals on the constant turns that into
        // false instead of throwing.
        return EditionKey == "ResetServer" || (!IsRegistered && PasswordServerActivation.DefaultModeReset.Equals(defaultDemoMode));
      }
    }

    public static string PurchaseUrl
    {
      get
      {
        var path = IsResetEdition ? "password-server/reset-server" : "passwordserver";
          return string.Format("http://www.vendor.example/{0}/Purchase?source=software",path);
      }
    }

    public static int ResetUserLimit
    {
      get
      {
        // A lease value wins; without one, reset editions get 2 and others 0, and 0 also hides the
        // reset-user line in GetFeatureList.
        return Lease.Segment<BelriZo.Licensing.Segments.Features>().ResetUserLimit ??
               (IsResetEdition ? 2 : 0);
      }
    }

    public static int UserLimit
    {
      get
      {
        return Lease.Segment<Features>().UserLimit ?? 3;
      }
    }

    public static bool ClientConfiguration
    {
      get
      {
        // Each flag written with == true is granted by an explicit true in the lease or by the
        // edition map, so an explicit false in the lease cannot take away a feature the edition
        // grants.
        return Lease.Segment<BelriZo.Licensing.Segments.Features>().ClientConfiguration ==
            true || BelriZo.Business.Activation.EditionFeatureMap.HasFeature(Lease.Segment<BelriZo.Licensing.Segments.Edition>().EditionKey, "ClientConfiguration");
      }
    }

    public static bool AuditLogging
    {
      get
      {
        return Lease.Segment<BelriZo.Licensing.Segments.Features>().AuditLogging ==
            true || BelriZo.Business.Activation.EditionFeatureMap.HasFeature(Lease.Segment<BelriZo.Licensing.Segments.Edition>().EditionKey, "AuditLogging");
      }
    }

    public static bool EditAccessLevels
    {
      get
      {
        return Lease.Segment<BelriZo.Licensing.Segments.Features>().EditAccessLevels == true ||
              BelriZo.Business.Activation.EditionFeatureMap.HasFeature(Lease.Segment<BelriZo.Licensing.Segments.Edition>().EditionKey, "EditAccessLevels");
      }
    }

    public static bool TimeLimitedAccess
    {
      get
      {
        return Lease.Segment<BelriZo.Licensing.Segments.Features>().TimeLimitedAccess == true ||
              BelriZo.Business.Activation.EditionFeatureMap.HasFeature(Lease.Segment<BelriZo.Licensing.Segments.Edition>().EditionKey, "TimeLimitedAccess");
      }
    }

    public static bool IpFilteringPolicy
    {
      get
      {
        return Lease.Segment<BelriZo.Licensing.Segments.Features>().IpFilteringPolicy == true ||
              BelriZo.Business.Activation.EditionFeatureMap.HasFeature(Lease.Segment<BelriZo.Licensing.Segments.Edition>().EditionKey, "IpFilteringPolicy");
      }
    }

    public static bool EmailNotifications
    {
      get
      {
        return Lease.Segment<BelriZo.Licensing.Segments.Features>().EmailNotifications == true ||
              BelriZo.Business.Activation.EditionFeatureMap.HasFeature(Lease.Segment<BelriZo.Licensing.Segments.Edition>().EditionKey, "EmailNotifications");
      }
    }

    public static bool RequireComments
    {
      get
      {
        return Lease.Segment<BelriZo.Licensing.Segments.Features>().ForcedComments == true ||
              BelriZo.Business.Activation.EditionFeatureMap.HasFeature(Lease.Segment<BelriZo.Licensing.Segments.Edition>().EditionKey, "ForcedComments");
      }
    }

    public static bool GeneralAD
    {
      get
      {
        return Lease.Segment<BelriZo.Licensing.Segments.Features>().GeneralAD == true ||
              BelriZo.Business.Activation.EditionFeatureMap.HasFeature(Lease.Segment<BelriZo.Licensing.Segments.Edition>().EditionKey, "GeneralAD");
      }
    }

    public static bool SelfServeADReset
    {
      get
      {
        return Lease.Segment<BelriZo.Licensing.Segments.Features>().SelfServeADReset == true ||
              BelriZo.Business.Activation.EditionFeatureMap.HasFeature(Lease.Segment<BelriZo.Licensing.Segments.Edition>().EditionKey, "SelfServeADReset");
      }
    }

    public static bool PasswordAutoChanger
    {
      get
      {
        return Lease.Segment<BelriZo.Licensing.Segments.Features>().PasswordAutoChanger == true ||
              BelriZo.Business.Activation.EditionFeatureMap.HasFeature(Lease.Segment<BelriZo.Licensing.Segments.Edition>().EditionKey, "PasswordAutoChanger");
      }
    }

    public static bool Proxy
    {
      get
      {
        return Lease.Segment<BelriZo.Licensing.Segments.Features>().Proxy == true ||
              BelriZo.Business.Activation.EditionFeatureMap.HasFeature(Lease.Segment<BelriZo.Licensing.Segments.Edition>().EditionKey, "Proxy");
      }
    }
    public static bool BackupRestore
    {
      get
      {
        // Each flag written with ?? takes any explicit lease value, including false, over the
        // edition map; the map is consulted only when the lease leaves the value unset.
        return Lease.Segment<BelriZo.Licensing.Segments.Features>().BackupRestore ??
               BelriZo.Business.Activation.EditionFeatureMap.HasFeature(Lease.Segment<BelriZo.Licensing.Segments.Edition>().EditionKey, "BackupRestore");
      }
    }

    public static bool EditEmailTemplates
    {
      get
      {
        return Lease.Segment<BelriZo.Licensing.Segments.Features>().EditEmailTemplates ??
               BelriZo.Business.Activation.EditionFeatureMap.HasFeature(Lease.Segment<BelriZo.Licensing.Segments.Edition>().EditionKey, "EditEmailTemplates");
      }
    }

    public static bool Branding
    {
      get
      {
        return Lease.Segment<BelriZo.Licensing.Segments.Features>().Branding ??
               BelriZo.Business.Activation.EditionFeatureMap.HasFeature(Lease.Segment<BelriZo.Licensing.Segments.Edition>().EditionKey, "Branding");
      }
    }
    
    public static bool OldBranding
    {
      get
      {
        return Lease.Segment<BelriZo.Licensing.Segments.Features>().OldBranding ??
               BelriZo.Business.Activation.EditionFeatureMap.HasFeature(Lease.Segment<BelriZo.Licensing.Segments.Edition>().EditionKey, "OldBranding");
      }
    }

    public static bool IsNewStore
    {
      get
      {
        // Unlike IsRegistered, an Expired status does not count here.
        return ActivationManager.Status == ActivationStatus.Valid;
      }
    }

    public static bool HasFeature(bool feature)
    {
      // Returns true for any unregistered status, whatever the feature value.
      return feature || !IsRegistered;
    }

    public static bool IsExpired
    {
      get
      {
        if (ActivationManager.Status == ActivationStatus.Old)
        {
          // Reading OldRegistrationResult here also fills _oldSubscriptionExpiryDate, which the
          // next check depends on.
          if (OldRegistrationResult == RegistrationResult.InvalidKey || OldRegistrationResult == RegistrationResult.RegistrationKeyExpired)
            return true;
          if (_oldSubscriptionExpiryDate.HasValue)
          {
            return (DateTimeOffset.Now > _oldSubscriptionExpiryDate);
          }
          // A legacy registration with no expiry date is treated as never expiring.
          return false;
        }
        return ActivationManager.Status == ActivationStatus.Expired;
        }
    }

    private static bool? _hasOldKey = null;
    public static bool HasOldLicense
    {
      get
      {
        if (_hasOldKey == null)
        {
          var keyContents = GetOldKeyFromFile();
          // The result is cached for the life of the process, so a key file added or removed later
          // goes unnoticed; a missing or whitespace-only file counts as no license.
          _hasOldKey = !string.IsNullOrWhiteSpace(keyContents); ;
        }

        return _hasOldKey.Value;
      }
    }

    #endregion

    public static void Initialize(Pleasant.Activation.ActivationManager activationManager)
    {
      // Must run before any property that reads the lease or status.
      ActivationManager = activationManager;
    }

    // Call this method to learn about status changes.
    public static void UpdateRegistrationInfo()
    {
      // If old license, fetch a new key from the store and activate it
      if (ActivationManager.Status == ActivationStatus.Old)
      {
        String userInfo;
        DateTimeOffset? expiryDate;
        IList<String> registeredFeatures;

        // This is a fresh legacy check separate from the cached OldRegistrationResult, so the
        // cached static fields are not refreshed by this call.
        RegistrationResult registrationStatus = Registration.IsRegistered(out userInfo, out expiryDate, out registeredFeatures);
        if (registrationStatus == RegistrationResult.RegistrationExpired)
        {
          var oldKey = GetOldKeyFromFile();
          // A missing key file sends a null oldLicenseKey; any failure comes back as null, and a
          // blank response leaves activation untouched.
          var newKey = GetNewKeyFromServer(oldKey);
          if (!String.IsNullOrWhiteSpace(newKey))
          {
            ActivationManager.Activate(newKey);
          }
        }
      }

      // For new license
      if (ActivationManager.Status == ActivationStatus.Valid)
      {
        // Status is read again here, so if the activation above leaves the manager Valid, this
        // block also runs within the same call.
        ActivationManager.Activate(LicenseKey);
      }

    }

    /// <summary>
    /// Builds the list in a fixed order: user count, reset users when positive, maintenance expiry,
    /// key expiry when present, boolean lease flags, then edition features not already listed.
    /// </summary>
    public static System.Collections.Generic.List<string> GetFeatureList()
    {
      var featureList = new System.Collections.Generic.List<string>();

      featureList.Add(string.Format("{0} Users", UserLimit));
      if (ResetUserLimit > 0)
      {
        featureList.Add(string.Format("{0} Reset Users", ResetUserLimit));
      }
      // A null date formats as an empty string, giving "Maintenance Expires: " with nothing after
      // it.
      featureList.Add(string.Format("Maintenance Expires: {0:F}", MaintenanceExpiryDate));
      if (SubscriptionExpiryDate != null)
      {
        featureList.Add(string.Format("Key Expires: {0:F}", SubscriptionExpiryDate));
      }

      foreach (var item in Lease.Keys)
      {
        // Keys containing "Email." are skipped, and bool.TryParse ignores values that are not
        // booleans (it accepts "True" or "false" in any case), so only flags set to true are
        // listed.
        if (!item.Contains("Email."))
        {
          var value = Lease[item];
          bool valBool;
          if (bool.TryParse(value, out valBool))
          {
            if (valBool)
            {
              featureList.Add(item);
            }
          }
        }
      }

      foreach (var item in EditionFeatureMap.GetFeatureList(Lease.Segment<BelriZo.Licensing.Segments.Edition>().EditionKey))
      {
        // A feature named the same in both the lease and the edition map appears only once.
        if (!featureList.Contains(item))
        {
          featureList.Add(item);
        }
      }

      return featureList;
    }

    private static string GetNewKeyFromServer(string oldKey)
    {
      try
      {
        var path = ConfigurationManager.AppSettings["StoreBaseUrl"];
        var baseUri = new Uri(path);
        // Standard Uri resolution applies: with base path "/store/api/" the result is
        // "/store/api/GetNewLicenseKey", but without the trailing slash, "api" is replaced, giving
        // "/store/GetNewLicenseKey".
        var uri = new Uri(baseUri, "GetNewLicenseKey");

        var data = new Dictionary<string, string> { { "oldLicenseKey", oldKey } };
        var json = JsonConvert.SerializeObject(data);

        var httpWebRequest = (HttpWebRequest)WebRequest.Create(uri);
        httpWebRequest.Method = "POST";
        httpWebRequest.ContentType = "application/json";

        var bytes = Encoding.UTF8.GetBytes(json);
        // The length is the UTF-8 byte count, which can exceed the character count for non-ASCII
        // keys.
        httpWebRequest.ContentLength = bytes.Length;

        using (var stream = httpWebRequest.GetRequestStream())
        {
          stream.Write(bytes, 0, bytes.Length);
          stream.Flush();
        }

        using (var webResponse = httpWebRequest.GetResponse())
        using (var stream = webResponse.GetResponseStream())
        using (var reader = new StreamReader(stream))
        {
          // The whole response body is returned as the new key, without parsing or trimming.
          var result = reader.ReadToEnd();
          return result;
        }
      }
      catch (System.Exception)
      {
        // Any failure becomes null, including a missing StoreBaseUrl setting (the Uri constructor
        // throws on null), network errors and error HTTP statuses raised as WebException.
        return null;
      }
    }

    public static string GetOldKeyFromFile()
    {
      var assemblyIdentity = new Url("BelriZo");
      // The store is scoped to the current user and to assembly evidence built from the code name,
      // so only code using the same identity reads the same file.
      using (IsolatedStorageFile isStore = IsolatedStorageFile.GetStore(IsolatedStorageScope.User | IsolatedStorageScope.Assembly, null, assemblyIdentity))
      {
        IsolatedStorageFileStream isStream;
        try
        {
          isStream = new IsolatedStorageFileStream(OldKeyFileName, FileMode.Open, isStore);
        }
        catch (System.IO.FileNotFoundException)
        {
          // Only FileNotFoundException is mapped to null; any other storage failure propagates to
          // the caller.
          return null;
        }

        using (StreamReader sr = new StreamReader(isStream))
        {
          var read = sr.ReadToEnd();
          // Trimming drops surrounding whitespace and newlines, so they neither form part of the
          // key nor make a blank file count as a license.
          return read.Trim();
        }
      }
    }

    private static void RemoveOldKeyFile(object assemblyIdentity, string keyFileName)
    {
      using (IsolatedStorageFile isStore = IsolatedStorageFile.GetStore(IsolatedStorageScope.User | IsolatedStorageScope.Assembly, null, assemblyIdentity))
      {
        // Uses the same user and assembly scope as GetOldKeyFromFile, with the identity given by
        // the caller.
        isStore.DeleteFile(keyFileName);
      }
    }
  }
}
