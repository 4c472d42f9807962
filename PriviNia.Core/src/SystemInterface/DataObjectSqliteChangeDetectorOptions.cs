/*
 * Holds the fluent, per-data-object settings for change detection and the V2 provider options that
 * turn them into SqliteChangeDetectorOptionsV2. Callers start with ForDataObjectAt, chain
 * UseKeyResolver, UseHashResolver and AndAt, and the result is stored in a dictionary keyed by the
 * lowercased path. At resolve time a path's own resolvers win over the defaults. The key resolver
 * output is flattened into a slash-joined string, and the database file path is built from the
 * parsed path, the organization id and an optional SqliteDbLocation environment variable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ChangeAndDeletionTooling;
using Velrilin.Core.InterfaceSystem;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System.Security.Cryptography;
using System.Text;
using System.IO;

namespace PriviNia.Core.SystemInterface
{
    /// <summary>
    /// V1 per-path settings; its hash resolver returns an int, unlike the string hash of the V2
    /// class below.
    /// </summary>
    public class DataObjectSqliteChangeDetectorOptions
    {
        internal string DataObjectPath { get; }
        internal Func<object, (string objectType, string[] keyComponents)> KeyResolver { get; set; }
        internal Func<object, int> HashResolver { get; set; }
        /// <summary>
        /// Back-reference to the owning provider options, needed only so AndAt can add this same
        /// object under more paths.
        /// </summary>
        private readonly DataObjectSqliteChangeDetectorProviderOptions _options;

        internal DataObjectSqliteChangeDetectorOptions(string dataObjectPath, DataObjectSqliteChangeDetectorProviderOptions options) {
            _options = options;
            DataObjectPath = dataObjectPath ?? throw new ArgumentNullException(nameof(dataObjectPath));
        }

        public DataObjectSqliteChangeDetectorOptions UseKeyResolver(Func<object, (string, string[])> keyResolver) {
            KeyResolver = keyResolver;
            return this;
        }

        public DataObjectSqliteChangeDetectorOptions UseHashResolver(Func<object, int> hashResolver) {
            HashResolver = hashResolver;
            return this;
        }

        public DataObjectSqliteChangeDetectorOptions AndAt(string dataObjectPath) {
            if (string.IsNullOrWhiteSpace(dataObjectPath)) throw new ArgumentException("Value cannot be null or whitespace.", nameof(dataObjectPath));
            // The same instance is stored under another key, so later UseKeyResolver or
            // UseHashResolver calls affect every path it was registered for, while DataObjectPath
            // keeps the first path.
            _options.OptionsForDataObjects[dataObjectPath.ToLower()] = this;
            return this;
        }

    }
    public class DataObjectSqliteChangeDetectorProviderOptionsV2
    {

        /// <summary>
        /// Keys are always lowercased before use, so "Orders" and "orders" map to one entry.
        /// </summary>
        internal Dictionary<string, DataObjectSqliteChangeDetectorOptionsV2> OptionsForDataObjects { get; } = new Dictionary<string, DataObjectSqliteChangeDetectorOptionsV2>();

        /// <summary>
        /// JSON tokens are hashed as MD5 over their compact JSON text; BitConverter.ToString turns
        /// the 16 digest bytes into 47 characters of hyphen-separated hex pairs.
        /// </summary>
        public Func<object, string> DefaultHashResolver { get; set; } = obj =>
         {
             if (obj is JToken jObj)
             {
                var md5 = MD5.Create();
                var sb = new StringBuilder();
                using (var sw = new StringWriter(sb))
                {
                    using (var writer = new JsonTextWriter(sw))
                    {
                        sb.Clear();                     
                        // Formatting.None keeps whitespace out of the text, so indentation
                        // differences don't change the hash.
                        writer.Formatting = Formatting.None;
                        jObj.WriteTo(writer);
                        return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(sb.ToString())));
                    }
                }
             }

             // Objects that are not JSON tokens get a property-based hash, converted to a string
             // to fit the V2 resolver type.
             return BasicObjectHashCalculator.CalculateHashFromProperties(obj).ToString();
         };

        /// <summary>
        /// Null unless set; a path without its own key resolver then makes
        /// GetKeyResolverForDataObject throw.
        /// </summary>
        public Func<object, (string objectType, string[] keyComponents)> DefaultKeyResolver { get; set; }

        private readonly IOrganizationContext _organizationContext;

        public DataObjectSqliteChangeDetectorProviderOptionsV2(IOrganizationContext organizationContext)
        {
            _organizationContext = organizationContext ?? throw new ArgumentNullException(nameof(organizationContext));
        }

        public DataObjectSqliteChangeDetectorOptionsV2 ForDataObjectAt(string dataObjectPath) {
            if (string.IsNullOrWhiteSpace(dataObjectPath)) throw new ArgumentException("Value cannot be null or whitespace.", nameof(dataObjectPath));
            dataObjectPath = dataObjectPath.ToLower();
            // Assigning into the dictionary replaces any earlier settings for the same path, so
            // calling this twice discards what the first call configured.
            return OptionsForDataObjects[dataObjectPath] = new DataObjectSqliteChangeDetectorOptionsV2(dataObjectPath, this);
        }

        internal Func<object, (string objectType, string[] keyComponents)> GetKeyResolverForDataObject(string dataObjectPath)
        {
            if (string.IsNullOrWhiteSpace(dataObjectPath)) throw new ArgumentException("Value cannot be null or whitespace.", nameof(dataObjectPath));
            dataObjectPath = dataObjectPath.ToLower();
            OptionsForDataObjects.TryGetValue(dataObjectPath, out var options);
            // Fallback order: the path's own resolver, then DefaultKeyResolver, else
            // InvalidOperationException; a path with options but no key resolver also falls
            // through to the default.
            var keyResolver = options?.KeyResolver ?? DefaultKeyResolver ?? throw new InvalidOperationException("No key resolver registered for object with path " + dataObjectPath + " and no default key resolver has been registered.");
            return keyResolver; 
        }

        internal SqliteChangeDetectorOptionsV2 ResolveOptionsForDataObject(string dataObjectPath)
        {
            if (string.IsNullOrWhiteSpace(dataObjectPath)) throw new ArgumentException("Value cannot be null or whitespace.", nameof(dataObjectPath));
            dataObjectPath = dataObjectPath.ToLower();
            OptionsForDataObjects.TryGetValue(dataObjectPath, out var options);
            var dataObjectPathObj = new DataObjectPath(dataObjectPath);
            // Resolved here, not inside the key lambda, so a missing resolver fails when options
            // are built instead of on the first object.
            var keyResolver = GetKeyResolverForDataObject(dataObjectPath);
            // The hash resolver falls back the same way; the key lambda captures the chosen
            // resolver and formats its output.
            return new SqliteChangeDetectorOptionsV2(GetDatabasePath(dataObjectPathObj), dataObjectPath, options?.HashResolver ?? DefaultHashResolver, o => ResolveKeyForObject(o, keyResolver));
        }

        private string ResolveKeyForObject(object obj, Func<object, (string objectType, string[] keyComponents)> keyResolver) {
            var key = keyResolver(obj);
            // Each component is URI-escaped so its own slashes can't be read as separators: type
            // "customer" with components ["a/b", "7"] gives "customer/a%2Fb/7". An empty array
            // leaves a trailing slash, and a null array throws in Select.
            return  key.objectType + "/" + string.Join("/", key.keyComponents.Select(x => Uri.EscapeDataString(x)));
        }

        private string GetDatabasePath(DataObjectPath path)
        {
            // Same layout as the V1 provider plus a diffyV3.1 folder, so V2 databases never share
            // files with V1 ones. A blank SqliteDbLocation falls back to CommonApplicationData.
            return System.IO.Path.Combine(string.IsNullOrWhiteSpace(Environment.GetEnvironmentVariable("SqliteDbLocation")) ? Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) : Environment.GetEnvironmentVariable("SqliteDbLocation"),
                                    $"Velrilin\\{path.PartnerSystemCode}\\{_organizationContext.GetOrganizationId()}\\diffyV3.1\\{path.SystemInterfaceCode}_v{path.SystemInterfaceVersion}_{path.DataObjectCode}");
        }
    }

    /// <summary>
    /// V2 per-path settings returned by ForDataObjectAt; properties left null fall back to the
    /// provider defaults.
    /// </summary>
    public class DataObjectSqliteChangeDetectorOptionsV2
    {
        internal string DataObjectPath { get; }
        internal Func<object, (string objectType, string[] keyComponents)> KeyResolver { get; set; }
        internal Func<object, string> HashResolver { get; set; }
        private readonly DataObjectSqliteChangeDetectorProviderOptionsV2 _options;

        internal DataObjectSqliteChangeDetectorOptionsV2(string dataObjectPath, DataObjectSqliteChangeDetectorProviderOptionsV2 options) {
            _options = options;
            DataObjectPath = dataObjectPath ?? throw new ArgumentNullException(nameof(dataObjectPath));
        }

        public DataObjectSqliteChangeDetectorOptionsV2 UseKeyResolver(Func<object, (string, string[])> keyResolver) {
            KeyResolver = keyResolver;
            return this;
        }

        public DataObjectSqliteChangeDetectorOptionsV2 UseHashResolver(Func<object, string> hashResolver) {
            HashResolver = hashResolver;
            return this;
        }

        public DataObjectSqliteChangeDetectorOptionsV2 AndAt(string dataObjectPath) {
            if (string.IsNullOrWhiteSpace(dataObjectPath)) throw new ArgumentException("Value cannot be null or whitespace.", nameof(dataObjectPath));
            // Shares this instance under a second lowercased path, with the same shared-mutation
            // effect as the V1 AndAt.
            _options.OptionsForDataObjects[dataObjectPath.ToLower()] = this;
            return this;
        }

    }
}
