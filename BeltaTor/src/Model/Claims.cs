/*
 * Three hydrators keep a list of claims, external logins or permissions in step with a string that
 * is read and written through the base class's getter and setter delegates. Each mutation calls
 * RefreshCache to reload the list if the stored string has changed, then edits the cached list,
 * then calls UpdateSerialzedData to write it back. Claims are written by a private converter as
 * objects holding Type, Value, ValueType and Issuer. Permissions are stored as a JSON array of
 * identifiers, which are resolved against every registered permission list. External logins use
 * the base class's type-tagged JSON.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Security.Claims;
using Pleasant.Extensions;
using Authorization = Pleasant.Authorization;
using DependencyInjection = Pleasant.DependencyInjection;

namespace BeltaTor.Model
{
    public class ClaimsHydrator : SerializedDataHydrator<Claim>
    {
        public ClaimsHydrator(Func<string> serializedDataGetter, Action<string> serializedDataSetter) : base(serializedDataGetter, serializedDataSetter) { }

        public void AddClaim(Claim claim)
        {
            if (claim == null)
            {
                throw new ArgumentNullException("claim");
            }
            // Reloading first makes the edit apply to what is stored now rather than to a stale
            // cache.
            RefreshCache();
            // Any claim with the same type, value and issuer is removed before the add, so adding
            // one claim twice leaves one entry. ValueType is not compared, so the newer claim's
            // value type replaces the older one.
            CachedData.RemoveMatching(
                x =>
                (x.Type == claim.Type) &&
                (x.Value == claim.Value) &&
                (x.Issuer == claim.Issuer));
            CachedData.Add(claim);
            UpdateSerialzedData();
        }

        /// <summary>
        /// With allIssuers true, every claim of this type and value is removed whatever its issuer;
        /// otherwise the issuer must also match. ValueType is ignored in both cases.
        /// </summary>
        public void RemoveClaim(Claim claim, Boolean allIssuers = false)
        {
            if (claim == null)
            {
                throw new ArgumentNullException("claim");
            }
            RefreshCache();
            CachedData.RemoveMatching(
                x =>
                (x.Type == claim.Type) &&
                (x.Value == claim.Value) &&
                (allIssuers || (x.Issuer == claim.Issuer)));
            UpdateSerialzedData();
        }

        /// <summary>
        /// Removes every claim of the given type. A null or empty issuer matches all issuers, so
        /// RemoveClaim("role") drops role claims from every issuer.
        /// </summary>
        public void RemoveClaim(String type, String issuer = null)
        {
            if (String.IsNullOrEmpty(type))
            {
                throw new ArgumentNullException("type");
            }
            RefreshCache();
            CachedData.RemoveMatching(
                x =>
                (x.Type == type) &&
                (String.IsNullOrEmpty(issuer) || (x.Issuer == issuer)));
            UpdateSerialzedData();
        }

        protected override string SerializeData(IEnumerable<Claim> data)
        {
            return JsonConvert.SerializeObject(data, new ClaimConverter());
        }

        protected override IEnumerable<Claim> DeserializeData(string data)
        {
            return JsonConvert.DeserializeObject<IEnumerable<Claim>>(data, new ClaimConverter());
        }

        /// <summary>
        /// Only these four strings survive a round trip. A claim is rebuilt through the
        /// four-argument Claim constructor, so any other data on the original claim is not stored.
        /// </summary>
        private class ClaimConverter : JsonConverter
        {
            public override void WriteJson(JsonWriter writer, Object value, JsonSerializer serializer)
            {
                var claim = value as Claim;
                if (claim == null)
                {
                    // Any value that is not a Claim is rejected rather than written as an empty
                    // object.
                    throw new ArgumentOutOfRangeException("value");
                }

                writer.WriteStartObject();

                writer.WritePropertyName("Type");
                serializer.Serialize(writer, claim.Type);

                writer.WritePropertyName("Value");
                serializer.Serialize(writer, claim.Value);

                writer.WritePropertyName("ValueType");
                serializer.Serialize(writer, claim.ValueType);

                writer.WritePropertyName("Issuer");
                serializer.Serialize(writer, claim.Issuer);

                writer.WriteEndObject();
            }

            public override Object ReadJson(
                JsonReader reader, Type objectType, Object existingValue, JsonSerializer serializer)
            {
                // The reader expects the four property names exactly as WriteJson emits them.
                var data = JObject.Load(reader);
                var type = data["Type"].Value<String>();
                var value = data["Value"].Value<String>();
                var valueType = data["ValueType"].Value<String>();
                var issuer = data["Issuer"].Value<String>();
                return new Claim(type, value, valueType, issuer);
            }

            public override bool CanConvert(Type objectType)
            {
                // Matches only the exact Claim type, so subclasses of Claim are not handled by
                // this converter.
                return (objectType == typeof(Claim));
            }
        }
    }

    /// <summary>
    /// There is no serialization override here, so logins go through the base class's type-tagged
    /// JSON and its restricted binder.
    /// </summary>
    public class ExternalLoginHydrator : SerializedDataHydrator<ExternalLoginInfo>
    {
        public ExternalLoginHydrator(Func<string> serializedDataGetter, Action<string> serializedDataSetter) : base(serializedDataGetter, serializedDataSetter) { }

        public void AddLogin(ExternalLoginInfo login)
        {
            if (login == null)
            {
                throw new ArgumentNullException("login");
            }
            RefreshCache();
            // Only one login is kept per provider; adding a login replaces any existing login for
            // the same provider.
            CachedData.RemoveMatching(
                x => 
                (x.Provider == login.Provider));
            CachedData.Add(login);
            UpdateSerialzedData();
        }

        public void RemoveLogin(String provider)
        {
            if (String.IsNullOrEmpty(provider))
            {
                throw new ArgumentNullException("provider");
            }
            // If no login matches the provider, the list is unchanged, but it is still written
            // back.
            RefreshCache();
            CachedData.RemoveMatching(
                x => 
                (x.Provider == provider));
            UpdateSerialzedData();
        }
    }

    public class PermissionsHydrator : SerializedDataHydrator<Authorization.Permission>
    {
        /// <summary>
        /// Built once per hydrator from every IPermissionList in the container, keyed by
        /// Identifier. ToDictionary throws if two lists share an identifier.
        /// </summary>
        private readonly IDictionary<String, Authorization.Permission> _allPermissions =
            DependencyInjection.Service.GetAll<Authorization.IPermissionList>()
            .SelectMany(x => x)
            .ToDictionary(x => x.Identifier, x => x);

        public PermissionsHydrator(Func<string> serializedDataGetter, Action<string> serializedDataSetter) : base(serializedDataGetter, serializedDataSetter) { }

        protected override string SerializeData(IEnumerable<Authorization.Permission> data)
        {
            // Only identifiers are stored, for example ["a","b"], so each permission object is
            // looked up again when the list is read.
            return JsonConvert.SerializeObject(data.Select(x => x.Identifier).ToList());
        }

        protected override IEnumerable<Authorization.Permission> DeserializeData(string data)
        {
            var identities = JsonConvert.DeserializeObject<IEnumerable<String>>(data);
            // Stored identifiers that are no longer registered are silently dropped from the
            // cache. They remain in the stored string until the next mutation rewrites it.
            return identities.Where(_allPermissions.ContainsKey).Select(x => _allPermissions[x]);
        }

        public void Clear()
        {
            // No reload is needed because everything is discarded. An empty list is then stored as
            // null.
            CachedData.Clear();
            UpdateSerialzedData();
        }

        public void Add(String permissionIdentifier)
        {
            if (String.IsNullOrEmpty(permissionIdentifier))
            {
                throw new ArgumentNullException("permissionIdentifier");
            }
            // Unknown identifiers are rejected before the cache is touched.
            if (!_allPermissions.ContainsKey(permissionIdentifier))
            {
                throw new ArgumentOutOfRangeException("permissionIdentifier", permissionIdentifier, "Unknown permission identifier");
            }
            Add(_allPermissions[permissionIdentifier]);
        }

        public void Add(Authorization.Permission permission)
        {
            if (permission == null)
            {
                throw new ArgumentNullException("permission");
            }
            RefreshCache();
            // The permission is added only if it is not already present, so repeated adds leave
            // one entry.
            CachedData.AddIfNotContains(permission);
            UpdateSerialzedData();
        }

        public void Remove(String permissionIdentifier)
        {
            if (String.IsNullOrEmpty(permissionIdentifier))
            {
                throw new ArgumentNullException("permissionIdentifier");
            }
            if (!_allPermissions.ContainsKey(permissionIdentifier))
            {
                throw new ArgumentOutOfRangeException("permissionIdentifier", permissionIdentifier, "Unknown permission identifier");
            }
            Remove(_allPermissions[permissionIdentifier]);
        }

        public void Remove(Authorization.Permission permission)
        {
            if (permission == null)
            {
                throw new ArgumentNullException("permission");
            }
            RefreshCache();
            // Removing a permission that is not in the list leaves the list unchanged, but it is
            // still written back.
            CachedData.Remove(permission);
            UpdateSerialzedData();
        }
    }
}
