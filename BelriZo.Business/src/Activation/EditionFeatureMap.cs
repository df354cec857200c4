/*
 * Maps edition names to fixed lists of feature names and answers whether an edition includes a
 * feature. Both edition and feature keys match case-sensitively, since the dictionary and lists
 * use default string comparison. Unknown or blank editions have no features.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelriZo.Business.Activation
{
    public class EditionFeatureMap
    {
        /// <summary>
        /// Standard has no entries, so HasFeature is false for every feature under it.
        /// </summary>
        private static readonly List<string> StandardFeatures = new List<string>();
        private static readonly List<string> EnterpriseFeatures = new List<string>()
        {
            "AuditLogging",
            "BackupRestore",
            "ClientConfiguration",
            "EditAccessLevels",
            "EmailNotifications",
            "GeneralAD"
        };
        private static readonly List<string> EnterprisePlusFeatures = new List<string>()
        {
            "AuditLogging",
            "BackupRestore",
            "ClientConfiguration",
            "EditAccessLevels",
            "EmailNotifications",
            "ForcedComments",
            "GeneralAD",
            "PasswordAutoChanger",
            "SelfServeADReset",
            "TimeLimitedAccess",
            "EditEmailTemplates",
            "Branding"
        };
        private static readonly List<string> EnterprisePlusProxyFeatures = new List<string>()
        {
            "AuditLogging",
            "BackupRestore",
            "ClientConfiguration",
            "EditAccessLevels",
            "EmailNotifications",
            "ForcedComments",
            "GeneralAD",
            "PasswordAutoChanger",
            "Proxy",
            "SelfServeADReset",
            "TimeLimitedAccess",
            "EditEmailTemplates",
            "Branding"
        };
        private static readonly List<string> ResetServerFeatures = new List<string>()
        {
            "GeneralAD",
            "SelfServeADReset",
            "AuditLogging"
        };

        /// <summary>
        /// GetFeatureList hands out these lists themselves, so a caller that changes a returned
        /// list changes it for every later lookup.
        /// </summary>
        private static readonly Dictionary<string, List<string>> Map = new Dictionary<string, List<string>>()
        {
            { "Standard", StandardFeatures },
            { "Enterprise", EnterpriseFeatures },
            { "EnterprisePlus", EnterprisePlusFeatures },
            { "EnterprisePlusProxy", EnterprisePlusProxyFeatures },
            { "ResetServer", ResetServerFeatures },
        };

        public static bool HasFeature(string editionKey, string featureKey)
        {
            // Guards the lookup, because Dictionary.ContainsKey throws on a null key; a
            // whitespace-only key passes this check and is simply not found.
            if (string.IsNullOrEmpty(editionKey))
            {
                return false;
            }

            // HasFeature("Enterprise", "Proxy") finds the edition but not the feature, so it
            // returns false; with "EnterprisePlusProxy" it returns true.
            return Map.ContainsKey(editionKey) && Map[editionKey].Contains(featureKey);
        }

        public static List<string> GetFeatureList(string editionKey)
        {
            if (!string.IsNullOrWhiteSpace(editionKey) && Map.ContainsKey(editionKey))
            {
                return Map[editionKey];
            }

            // Unknown or blank editions get a fresh empty list, not one from the map.
            return new List<string>();
        }
    }
}
