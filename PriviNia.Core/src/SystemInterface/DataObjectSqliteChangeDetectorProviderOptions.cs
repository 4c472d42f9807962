/*
 * Holds the V1 provider options: a dictionary of per-path settings plus default key and hash
 * resolvers, turned per data object path into SqliteChangeDetectorOptions. Hashes are ints here.
 * JSON tokens use Json.NET's deep token hash and other objects a property-based hash. Path lookup,
 * fallback to defaults and key formatting follow the same rules as the V2 options. The
 * organization id is read from the injected context each time a database path is built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ChangeAndDeletionTooling;
using Newtonsoft.Json.Linq;
using Velrilin.Core.InterfaceSystem;

namespace PriviNia.Core.SystemInterface
{
    public class DataObjectSqliteChangeDetectorProviderOptions
    {
        /// <summary>
        /// One static comparer serves every instance; its GetHashCode hashes a token's whole
        /// structure, so equal JSON content gives equal ints.
        /// </summary>
        private static JTokenEqualityComparer _jTokenEqualityComparer = new JTokenEqualityComparer();

        internal Dictionary<string, DataObjectSqliteChangeDetectorOptions> OptionsForDataObjects { get; } = new Dictionary<string, DataObjectSqliteChangeDetectorOptions>();

        /// <summary>
        /// Can be replaced in configure; it is read only when options are resolved, so the last
        /// assigned value is used.
        /// </summary>
        public Func<object, int> DefaultHashResolver { get; set; } = obj =>
        {
            if(obj is JToken jtoken)
                return _jTokenEqualityComparer.GetHashCode(jtoken); 

            return BasicObjectHashCalculator.CalculateHashFromProperties(obj);
        };

        private readonly IOrganizationContext _organizationContext;

        public DataObjectSqliteChangeDetectorProviderOptions(IOrganizationContext organizationContext)
        {
            _organizationContext = organizationContext ?? throw new ArgumentNullException(nameof(organizationContext));
        }

        public DataObjectSqliteChangeDetectorOptions ForDataObjectAt(string dataObjectPath) {
            if (string.IsNullOrWhiteSpace(dataObjectPath)) throw new ArgumentException("Value cannot be null or whitespace.", nameof(dataObjectPath));
            dataObjectPath = dataObjectPath.ToLower();
            // Overwrites any existing entry for the lowercased path.
            return OptionsForDataObjects[dataObjectPath] = new DataObjectSqliteChangeDetectorOptions(dataObjectPath, this);
        }

        public Func<object, (string objectType, string[] keyComponents)> DefaultKeyResolver { get; set; }

        public Func<object, (string objectType, string[] keyComponents)> GetKeyResolverForDataObject(string dataObjectPath)
        {
            if (string.IsNullOrWhiteSpace(dataObjectPath)) throw new ArgumentException("Value cannot be null or whitespace.", nameof(dataObjectPath));
            dataObjectPath = dataObjectPath.ToLower();
            OptionsForDataObjects.TryGetValue(dataObjectPath, out var options);
            // Per-path resolver, then the default, otherwise InvalidOperationException naming the
            // lowercased path.
            var keyResolver = options?.KeyResolver ?? DefaultKeyResolver ?? throw new InvalidOperationException("No key resolver registered for object with path " + dataObjectPath + " and no default key resolver has been registered.");
            return keyResolver; 
        }

        public SqliteChangeDetectorOptions ResolveOptionsForDataObject(string dataObjectPath)
        {
            if (string.IsNullOrWhiteSpace(dataObjectPath)) throw new ArgumentException("Value cannot be null or whitespace.", nameof(dataObjectPath));
            dataObjectPath = dataObjectPath.ToLower();
            OptionsForDataObjects.TryGetValue(dataObjectPath, out var options);
            var dataObjectPathObj = new DataObjectPath(dataObjectPath);
            var keyResolver = GetKeyResolverForDataObject(dataObjectPath);
            // The key resolver has already been checked above, so the returned options always
            // carry a usable key function.
            return new SqliteChangeDetectorOptions(GetDatabasePath(dataObjectPathObj), dataObjectPath, options?.HashResolver ?? DefaultHashResolver, o => ResolveKeyForObject(o, keyResolver));
        }

        private string ResolveKeyForObject(object obj, Func<object, (string objectType, string[] keyComponents)> keyResolver) {
            var key = keyResolver(obj);
            // Builds "type/escaped/components", escaping each part with Uri.EscapeDataString so a
            // slash inside a component becomes %2F.
            return key.objectType + "/" + string.Join("/", key.keyComponents.Select(x => Uri.EscapeDataString(x)));
        }

        private string GetDatabasePath(DataObjectPath path)
        {
            // The folder layout is base\Velrilin\partner\organization\interface_vVersion_object, so
            // each organization gets its own database.
            return System.IO.Path.Combine(string.IsNullOrWhiteSpace(Environment.GetEnvironmentVariable("SqliteDbLocation")) ? Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) : Environment.GetEnvironmentVariable("SqliteDbLocation"),
                                    $"Velrilin\\{path.PartnerSystemCode}\\{_organizationContext.GetOrganizationId()}\\{path.SystemInterfaceCode}_v{path.SystemInterfaceVersion}_{path.DataObjectCode}");
        }
    }
}
