/*
 * Builds the data blocks sent with activation and deactivation requests, and exposes the plugin
 * metadata and the public key from the plugin configuration. Both blocks carry the installed
 * version and build date from the version provider. The activation block also carries an install
 * key held in a global key-value store and, when email settings exist in the repository, each
 * configured email address with its notification choices. The store is obtained once from the
 * factory, at construction.
 */
using Pleasant.Licensing;

namespace BelriZo.ActivationRequestPlugin
{
    using System;
    using Pleasant.Activation;
    using Pleasant.Configuration;
    using MelveTec;
    using Pleasant.EnvironmentInfo;
    using Pleasant.Licensing.Data;
    using BelriZo.Licensing.Segments;

    public class ActivationRequestPlugin : IActivationRequestPlugin
    {
        private const string GlobalInstallKey = "PasswordManagerInstallKey";

        private readonly IVersionInfoProvider _versionInfoProvider;
        private readonly IGlobalKeyValueStore _keyValueStore;
        private readonly Licensing.IPluginConfig _pluginConfig;

        public ActivationRequestPlugin(IVersionInfoProvider versionInfoProvider, Func<IGlobalKeyValueStore> keyValueStoreFactory, Licensing.IPluginConfig pluginConfig)
        {
            _versionInfoProvider = versionInfoProvider;
            // The factory runs only here, so every later property read uses this same store
            // instance.
            _keyValueStore = keyValueStoreFactory();
            _pluginConfig = pluginConfig;
        }

        public IActivationPluginMetadata Metadata => new Licensing.PluginMetadataV2();

        public string PublicKeyXml => _pluginConfig.PublicKeyXml;


        public DataBlock ActivationRequestData
        {
            get
            {
                var result = new DataBlock();
                result.Segment<Pleasant.Licensing.Data.Segments.InstalledVersion>().Version = _versionInfoProvider.Version;
                result.Segment<Pleasant.Licensing.Data.Segments.InstalledVersion>().BuildDate = _versionInfoProvider.BuildDate;

                // The install key is generated once and then read back on every later call, so
                // repeated activation requests from one install carry the same GUID.
                if (!_keyValueStore.ContainsKey(GlobalInstallKey))
                {
                    _keyValueStore.Add(GlobalInstallKey, Guid.NewGuid().ToString());
                }
                // Guid.Parse throws a FormatException if the stored value is not a valid GUID.
                var installKey = Guid.Parse(_keyValueStore[GlobalInstallKey]);
                result.Segment<Pleasant.Licensing.Data.Segments.InstallKey>().Value = installKey;

                using (var session = new DataScope())
                {
                    var emailSettings = session.Repository.SingleOrDefault<Business.Data.IEmailSettings>();
                    if (emailSettings != null)
                    {
                        // Email entries are numbered from 1 because i is incremented before use:
                        // with two configured details, the first goes to index 1 and the second to
                        // index 2.
                        int i = 0;
                        foreach (var setting in emailSettings.EmailDetails)
                        {
                            i++;
                            result.Segment<EmailSettingsV2>().UpdateEmailAddress(i, setting.EmailAddress);
                            result.Segment<EmailSettingsV2>().UpdateEmailsPerYear(i, setting.EmailsPerYear);
                            result.Segment<EmailSettingsV2>().UpdateNotifyMajorVersions(i, setting.MajorVersionsEmail);
                            result.Segment<EmailSettingsV2>().UpdateNotifyMinorVersions(i, setting.MinorVersionsEmail);
                            result.Segment<EmailSettingsV2>().UpdateNotifySecurityAlert(i, setting.SecurityAlertsEmail);
                        }
                    }
                }
                return result;
            }
        }

        public DataBlock DeactivationRequestData
        {
            get
            {
                // Deactivation sends only the version segment, with no install key or email data.
                var result = new DataBlock();
                result.Segment<Pleasant.Licensing.Data.Segments.InstalledVersion>().Version = _versionInfoProvider.Version;
                result.Segment<Pleasant.Licensing.Data.Segments.InstalledVersion>().BuildDate = _versionInfoProvider.BuildDate;
                return result;
            }
        }

    }
}
