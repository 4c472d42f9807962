/*
 * Base cache writer for the ec/1 equipment objects. Its constructor registers seven data readers,
 * one per pointer, and then builds a SQLite-backed change detector provider whose key resolvers
 * turn each cached JSON row into a natural key. Whether a registered reader's output is uploaded
 * comes from the matching Enable switch in EcCacheWriterConfig. The base class asks
 * GetChangeDetector for a detector per pointer, and the provider answers with the resolver
 * registered for that pointer. The pointer strings used for registration and for the resolvers
 * must therefore match exactly.
 */
using System.Threading;
using ChangeAndDeletionTooling;
using Dapper;
using GnetLogger;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.ConfigModels;
using Velrilin.Attachments.Spectrum.Extensions;
using Velrilin.Attachments.Spectrum.SystemInterfaces.ec._1.Equipment;
using Velrilin.Attachments.Spectrum.SystemInterfaces.ec._1.cost_categories;
using Velrilin.Attachments.Spectrum.SystemInterfaces.ec._1.equipment_status;
using Velrilin.Attachments.Spectrum.SystemInterfaces.ec._1.equipment_types;
using Velrilin.Attachments.Spectrum.SystemInterfaces.ec._1.equipment_yards;
using System.Net.Http;
using Autofac;
using Velrilin.Attachments.Spectrum.SystemInterfaces.ec._1.meter_readings;
using Velrilin.Attachments.Spectrum.SystemInterfaces.ec._1.meter_histories;
using Velrilin.Attachments.Spectrum.SystemInterfaces.ec._1.meter_histories._DataAccess;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ec._1
{
    public abstract class EcCacheWriter : CacheWriterServiceWithDiffySupportV2<EcCacheWriterConfig, SpectrumSystemConfig>
    {
        /// <summary>
        /// Built once in the constructor and shared by every GetChangeDetector call.
        /// </summary>
        private readonly DefaultDataObjectSqliteChangeDetectorProviderV2 _changeDetectorProvider;

        protected EcCacheWriter(IServiceJobContext jobContext, IHttpClientFactory httpClientFactory, ILogger logger, CancellationToken cancellationToken) : base(jobContext, httpClientFactory, logger, cancellationToken)
        {
            // Each pointer constant is used twice, once for the reader and once for its key
            // resolver below, so both registrations stay on the same string.
            const string equipment = "spectrum/ec/1/equipment";
            RegisterDataReader<EquipmentDataReader>(equipment, new CacheWriterObjectConfig
            {
                UploadObject = Config?.ApiConfig?.EquipmentConfig?.Enable == true
            });

            const string equipmentStatus = "spectrum/ec/1/equipment_status";
            RegisterDataReader<equipment_status.EquipmentStatusDataReader>(equipmentStatus, new CacheWriterObjectConfig()
            {
                UploadObject = Config?.ApiConfig?.EquipmentStatusConfig?.Enable == true
            });

            const string equipmentTypes = "spectrum/ec/1/equipment_types";
            RegisterDataReader<equipment_types.EquipmentTypesDataReader>(equipmentTypes, new CacheWriterObjectConfig()
            {
                UploadObject = Config?.ApiConfig?.EquipmentTypeConfig?.Enable == true
            });

            const string costCategories = "spectrum/ec/1/cost_categories";
            RegisterDataReader<cost_categories.CostCategoriesDataReader>(costCategories, new CacheWriterObjectConfig()
            {
                UploadObject = Config?.ApiConfig?.CostCategoriesConfig?.Enable == true
            });

            const string equipmentYards = "spectrum/ec/1/equipment_yards";
            RegisterDataReader<equipment_yards.EquipmentYardsDataReader>(equipmentYards, new CacheWriterObjectConfig()
            {
                UploadObject = Config?.ApiConfig?.EquipmentYardsConfig?.Enable == true
            });

            const string meterReadings = "spectrum/ec/1/meter_readings";
            RegisterDataReader<meter_readings.MeterReadingsDataReader>(meterReadings, new CacheWriterObjectConfig()
            {
                UploadObject = Config?.ApiConfig?.MeterReadingsConfig?.Enable == true
            });

            const string meterHistories = "spectrum/ec/1/meter_histories";
            RegisterDataReader<meter_histories.MeterHistoriesDataReader>(meterHistories, new CacheWriterObjectConfig()
            {
                UploadObject = Config?.ApiConfig?.MeterHistoriesConfig?.Enable == true
            });

            // Fallback resolver keyed on Company_Code and Equipment_Code. Each of the seven
            // pointers registered here also gets its own resolver below.
            var options = new DataObjectSqliteChangeDetectorProviderOptionsV2(OrganizationContext)
            {
                DefaultKeyResolver = obj => ("natural", new[] { ((JObject)obj)["Company_Code"].ToString(), ((JObject)obj)["Equipment_Code"].ToString() })
            };
            options.ForDataObjectAt(equipment).UseKeyResolver(EquipmentKeyResolver);
            options.ForDataObjectAt(equipmentStatus).UseKeyResolver(EquipmentStatusKeyResolver);
            options.ForDataObjectAt(equipmentTypes).UseKeyResolver(EquipmentTypeKeyResolver);
            options.ForDataObjectAt(costCategories).UseKeyResolver(CostCategoryKeyResolver);
            options.ForDataObjectAt(equipmentYards).UseKeyResolver(EquipmentYardsKeyResolver);
            options.ForDataObjectAt(meterReadings).UseKeyResolver(MeterReadingsKeyResolver);
            options.ForDataObjectAt(meterHistories).UseKeyResolver(MeterHistoriesKeyResolver);
            _changeDetectorProvider = new DefaultDataObjectSqliteChangeDetectorProviderV2(options);
        }

        /// <summary>
        /// Each resolver returns the key kind "natural" plus the key parts in a fixed order. For
        /// example, Company_Code "01" and Cost_Category_Code "LAB" give ("natural", ["01", "LAB"]).
        /// Every object must carry the named fields, because a missing field yields a null token
        /// and calling ToString on it throws.
        /// </summary>
        private static (string, string[]) CostCategoryKeyResolver(object obj)
        {
            var input = (JObject)obj;
            return ("natural", new[] { input["Company_Code"].ToString(), input["Cost_Category_Code"].ToString() });
        }

        /// <summary>
        /// Status_Type is a third key part, so the same Equipment_Status under two different types
        /// produces two distinct keys.
        /// </summary>
        private static (string, string[]) EquipmentStatusKeyResolver(object obj)
        {
            var input = (JObject)obj;
            return ("natural", new[] { input["Company_Code"].ToString(), input["Equipment_Status"].ToString(), input["Status_Type"].ToString() });
        }

        private static (string, string[]) EquipmentTypeKeyResolver(object obj)
        {
            var input = (JObject)obj;
            return ("natural", new[] { input["Company_Code"].ToString(), input["Equipment_Type"].ToString() });
        }

        private static (string, string[]) EquipmentKeyResolver(object obj)
        {
            var input = (JObject)obj;
            return ("natural", new[] { input["Company_Code"].ToString(), input["Equipment_Code"].ToString() });
        }

        private static (string, string[]) EquipmentYardsKeyResolver(object obj)
        {
            var input = (JObject)obj;
            return ("natural", new[] { input["Company_Code"].ToString(), input["Yard_Code"].ToString() });
        }

        /// <summary>
        /// Meter readings use a single key part: the __concatenatedKey field on each row, which the
        /// meter data readers add through ConcatenatedKeyBuilder.
        /// </summary>
        private static (string, string[]) MeterReadingsKeyResolver(object obj)
        {
            var input = (JObject)obj;
            return ("natural", new[] { input["__concatenatedKey"].ToString() });
        }

        /// <summary>
        /// Same single-part key as meter readings. The add handler builds this field from the same
        /// key columns as the reader, so an added history gets its key from the same inputs as that
        /// row on a full read.
        /// </summary>
        private static (string, string[]) MeterHistoriesKeyResolver(object obj)
        {
            var input = (JObject)obj;
            return ("natural", new[] { input["__concatenatedKey"].ToString() });
        }

        /// <summary>
        /// Hands out the detector for the given pointer from the shared provider. The pointer is
        /// resolved with whatever resolver was configured for it in the constructor.
        /// </summary>
        protected override IObjectChangeDetector GetChangeDetector(string dataObjectPointer)
        {
            return _changeDetectorProvider.ProvideChangeDetector(dataObjectPointer);
        }
    }
}
