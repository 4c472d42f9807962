/*
 * Uploads six Sage300 equipment data objects through their own data readers and gives each one a
 * change detector keyed by a natural key. The constructor registers every reader with an
 * UploadObject flag taken from EqCacheWriterConfig. It then builds one options object that assigns
 * a key resolver to each data-object path and wraps those options in
 * DefaultDataObjectSqliteChangeDetectorProviderV2. The GetChangeDetector override forwards each
 * request by path to that provider. The key resolvers turn a JObject record into the key kind
 * "natural" plus the string values that identify it.
 */
using System.Net.Http;
using System.Threading;
using PriviNia.Core.ConfigModels;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.ServiceConfigSchema.Attributes;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Sage300.ConfigModels;
using Velrilin.Attachments.Sage300.SystemInterfaces.eq._1.equipment_ownerships;
using Velrilin.Attachments.Sage300.SystemInterfaces.eq._1.equipment_rentals;
using Velrilin.Attachments.Sage300.SystemInterfaces.eq._1.equipment_totals;
using Velrilin.Attachments.Sage300.SystemInterfaces.eq._1.equipment_types;
using Velrilin.Attachments.Sage300.SystemInterfaces.eq._1.equipments;
using Velrilin.Attachments.Sage300.SystemInterfaces.eq._1.license_permits;
using Newtonsoft.Json.Linq;
using ChangeAndDeletionTooling;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.eq._1
{
    [ServiceRunner("sage300/eq/1 Cache Writer", typeof(EqCacheWriterConfig), typeof(Sage300SystemConfig))]
    public class EqCacheWriter : CacheWriterServiceWithDiffySupportV2<EqCacheWriterConfig, Sage300SystemConfig>
    {
        /// <summary>
        /// Built once in the constructor and reused for every GetChangeDetector call.
        /// </summary>
        private readonly IDataObjectChangeDetectorProvider _dataObjectChangeDetectorProvider;

        public EqCacheWriter(
            IServiceJobContext jobContext,
            IHttpClientFactory httpClientFactory,
            GnetLogger.ILogger logger,
            CancellationToken cancellationToken) : base(jobContext, httpClientFactory, logger, cancellationToken)
        {
            // As with the other flags, == true turns a missing config section into false. The path
            // strings used here are repeated exactly in the change-detector options below.
            RegisterDataReader<EquipmentDataReader>("sage300/eq/1/equipment", new CacheWriterObjectConfig { UploadObject = Config?.ApiConfig?.EquipmentConfig?.Enable == true });
            RegisterDataReader<EquipmentTotalDataReader>("sage300/eq/1/equipment_totals", new CacheWriterObjectConfig { UploadObject = Config?.ApiConfig?.EquipmentTotalsConfig?.Enable == true });
            RegisterDataReader<LicensePermitDataReader>("sage300/eq/1/license_permits", new CacheWriterObjectConfig { UploadObject = Config?.ApiConfig?.LicensePermitsConfig?.Enable == true });
            RegisterDataReader<EquipmentOwnershipDataReader>("sage300/eq/1/equipment_ownerships", new CacheWriterObjectConfig { UploadObject = Config?.ApiConfig?.EquipmentOwnershipsConfig?.Enable == true });
            RegisterDataReader<EquipmentTypesDataReader>("sage300/eq/1/equipment_types", new CacheWriterObjectConfig { UploadObject = Config?.ApiConfig?.EquipmentTypesConfig?.Enable == true });
            RegisterDataReader<EquipmentRentalDataReader>("sage300/eq/1/equipment_rentals", new CacheWriterObjectConfig { UploadObject = Config?.ApiConfig?.EquipmentRentalsConfig?.Enable == true });

            // OrganizationContext comes from the base class and is handed to the options.
            var opts = new DataObjectSqliteChangeDetectorProviderOptionsV2(OrganizationContext);

            // Equipment, equipment_totals, equipment_rentals and equipment_ownerships are all
            // keyed by Equipment alone. Within any one of them, two records with the same
            // Equipment value resolve to the same key.
            opts.ForDataObjectAt("sage300/eq/1/equipment")
                .UseKeyResolver(EquipmentKeyResolver);

            opts.ForDataObjectAt("sage300/eq/1/equipment_totals")
                .UseKeyResolver(EquipmentKeyResolver);

            opts.ForDataObjectAt("sage300/eq/1/license_permits")
                .UseKeyResolver(LicensePermitKeyResolver);

            opts.ForDataObjectAt("sage300/eq/1/equipment_rentals")
                .UseKeyResolver(EquipmentKeyResolver);

            opts.ForDataObjectAt("sage300/eq/1/equipment_ownerships")
                .UseKeyResolver(EquipmentKeyResolver);
            
            // Equipment types are keyed by Equipment_Type instead.
            opts.ForDataObjectAt("sage300/eq/1/equipment_types")
                .UseKeyResolver(EquipmentTypesKeyResolver);

            _dataObjectChangeDetectorProvider = new DefaultDataObjectSqliteChangeDetectorProviderV2(opts);
        }

        protected override IObjectChangeDetector GetChangeDetector(string dataObjectPointer)
        {
            return _dataObjectChangeDetectorProvider.ProvideChangeDetector(dataObjectPointer);
        }

        /// <summary>
        /// Each resolver casts the record to JObject and returns "natural" with the key values as
        /// strings. A record that is not a JObject throws InvalidCastException. A record without
        /// the property yields a null token, and its ToString call throws NullReferenceException.
        /// </summary>
        private static (string primaryPropertyKey, string[] values) EquipmentKeyResolver(object obj)
        {
            var dto = (JObject)obj;

            return ("natural", new string[] { dto["Equipment"].ToString() });
        }

        private static (string primaryPropertyKey, string[] values) EquipmentTypesKeyResolver(object obj)
        {
            var dto = (JObject)obj;

            return ("natural", new string[] { dto["Equipment_Type"].ToString() });
        }

        /// <summary>
        /// License permits use a two-part key. A record with Equipment "E1" and License__Permit
        /// "P7" resolves to ("natural", ["E1", "P7"]), so the same permit value on different
        /// equipment stays distinct.
        /// </summary>
        private static (string primaryPropertyKey, string[] values) LicensePermitKeyResolver(object obj)
        {
            var dto = (JObject)obj;

            return ("natural", new string[] { dto["Equipment"].ToString(), dto["License__Permit"].ToString() });
        }
    }

    /// <summary>
    /// Holds the cache writer's settings: one Enable flag for each data object under ApiConfig.
    /// </summary>
    public class EqCacheWriterConfig : ConfigBase
    {
        /// <summary>
        /// Five of the six sections are created here. EquipmentRentalsConfig is left null, so
        /// unless a supplied config fills it, the rentals reader registers with UploadObject false.
        /// </summary>
        public EqCacheWriterConfig()
        {
            ApiConfig = new Api
            {
                EquipmentConfig = new EquipmentConfig(),
                EquipmentTotalsConfig = new EquipmentTotalsConfig(),
                EquipmentTypesConfig = new EquipmentTypesConfig(),
                LicensePermitsConfig = new LicensePermitsConfig(),
                EquipmentOwnershipsConfig = new EquipmentOwnershipsConfig()
            };
        }

        [Title("sage300/eq/1")]
        public Api ApiConfig { get; set; }
    }

    /// <summary>
    /// Top-level Api for the cache writer, separate from the Api nested in EqActionProcessorConfig.
    /// </summary>
    public class Api
    {
        [Title("Equipments")]
        public EquipmentConfig EquipmentConfig { get; set; }

        [Title("Equipment Totals")]
        public EquipmentTotalsConfig EquipmentTotalsConfig { get; set; }

        [Title("License Permits")]
        public LicensePermitsConfig LicensePermitsConfig { get; set; }

        [Title("Equipment Ownerships")]
        public EquipmentOwnershipsConfig EquipmentOwnershipsConfig { get; set; }

        [Title("Equipment Types")]
        public EquipmentTypesConfig EquipmentTypesConfig { get; set; }

        [Title("Equipment Rentals")]
        public EquipmentRentalsConfig EquipmentRentalsConfig { get; set; }
    }

    /// <summary>
    /// Each Enable flag switches upload of one data object. Its Description names the source table
    /// or tables and the target path.
    /// </summary>
    public class EquipmentConfig
    {
        [Description("EQM_MASTER__EQUIPMENT,EQM_MASTER__EQUIPMENT_CUSTOM_FIELDS -> sage300/eq/1/equipments")]
        public bool Enable { get; set; }
    }

    public class EquipmentTotalsConfig
    {
        [Description("EQM_MASTER__EQUIPMENT -> sage300/eq/1/equipment_totals")]
        public bool Enable { get; set; }
    }

    public class EquipmentTypesConfig
    {
        [Description("EQM_MASTER__EQUIPMENT_TYPE -> sage300/eq/1/equipment_types")]
        public bool Enable { get; set; }
    }

    public class LicensePermitsConfig
    {
        [Description("EQM_MASTER__LICENSEPERMIT -> sage300/eq/1/license_permits")]
        public bool Enable { get; set; }
    }

    public class EquipmentRentalsConfig
    {
        [Description("EQM_MASTER__EQUIPMENT_RENTAL -> sage300/eq/1/equipment_rentals")]
        public bool Enable { get; set; }
    }

    public class EquipmentOwnershipsConfig
    {
        [Description("EQM_MASTER__EQUIPMENT_OWNERSHIP -> sage300/eq/1/equipment_ownerships")]
        public bool Enable { get; set; }
    }
}
