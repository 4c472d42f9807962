/*
 * Sets up a cache writer service for a fixed set of data objects and supplies each one's change
 * detector from an injected provider. The constructor first runs the base constructor with the job
 * context, HTTP client factory, logger and cancellation token. It then stores the provider and
 * registers one data reader per object. Each registration carries its own upload switch, read from
 * that object's Enable flag in the API config. GetChangeDetector overrides a base hook by handing
 * the requested data object pointer straight to the stored provider.
 */
using System.Net.Http;
using System.Threading;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;
using GnetLogger;

namespace Velrilin.Attachments.Vista.em.v2
{
    /// <summary>
    /// The attribute names this runner with the ServiceRunnerName constant and lists the same two
    /// config types that are given as generic arguments to the base class, so changing one pair
    /// without the other makes them disagree.
    /// </summary>
    [ServiceRunner(ServiceRunnerName, typeof(CacheWriterConfig), typeof(ConfigModels.ViewpointSystemConfig))]
    public class CacheWriter : CacheWriterServiceWithDiffySupportV2<CacheWriterConfig, ConfigModels.ViewpointSystemConfig>
    {
        /// <summary>
        /// Set once in the constructor and read only by GetChangeDetector; being readonly, it
        /// cannot be swapped after construction.
        /// </summary>
        private readonly IDataObjectChangeDetectorProvider _dataObjectChangeDetectorProvider;

        /// <summary>
        /// Attribute arguments must be compile-time constants, which is why the runner name is a
        /// const rather than a static field; internal keeps it visible to the rest of the assembly.
        /// </summary>
        internal const string ServiceRunnerName = "vista/em/2 Cache Writer";

        /// <summary>
        /// Config is read in this body, which runs only after the base constructor has finished.
        /// Every registration guards the whole chain with null-conditionals, so a missing Config,
        /// ApiConfig or per-object section turns that object's upload off instead of throwing.
        /// </summary>
        public CacheWriter(IServiceJobContext jobContext, IDataObjectChangeDetectorProvider dataObjectChangeDetectorProvider, IHttpClientFactory httpClientFactory, ILogger logger, CancellationToken cancellationToken)
            : base(jobContext, httpClientFactory, logger, cancellationToken)
        {
            // Stored before any reader is registered, so the provider is already in place if
            // registration reaches GetChangeDetector.
            _dataObjectChangeDetectorProvider = dataObjectChangeDetectorProvider;
            // Worked case: if ApiConfig.categories is null, the ?.Enable step yields null and ??
            // false gives UploadObject = false. If the section exists with Enable = true,
            // UploadObject is true. Each call pairs the reader type with its own static Pointer
            // and a new CacheWriterObjectConfig, so no config instance is shared between objects.
            RegisterDataReader<categories.DataReader>(categories.DataReader.Pointer, new CacheWriterObjectConfig()
            {
                UploadObject = Config?.ApiConfig?.categories?.Enable ?? false
            });
            RegisterDataReader<company_parameters.DataReader>(company_parameters.DataReader.Pointer, new CacheWriterObjectConfig()
            {
                UploadObject = Config?.ApiConfig?.company_parameters?.Enable ?? false
            });
            RegisterDataReader<component_transfers.DataReader>(component_transfers.DataReader.Pointer, new CacheWriterObjectConfig()
            {
                UploadObject = Config?.ApiConfig?.component_transfers?.Enable ?? false
            });
            RegisterDataReader<component_types.DataReader>(component_types.DataReader.Pointer, new CacheWriterObjectConfig()
            {
                UploadObject = Config?.ApiConfig?.component_types?.Enable ?? false
            });
            RegisterDataReader<cost_codes.DataReader>(cost_codes.DataReader.Pointer, new CacheWriterObjectConfig()
            {
                UploadObject = Config?.ApiConfig?.cost_codes?.Enable ?? false
            });
            RegisterDataReader<cost_types.DataReader>(cost_types.DataReader.Pointer, new CacheWriterObjectConfig()
            {
                UploadObject = Config?.ApiConfig?.cost_types?.Enable ?? false
            });
            RegisterDataReader<departments.DataReader>(departments.DataReader.Pointer, new CacheWriterObjectConfig()
            {
                UploadObject = Config?.ApiConfig?.departments?.Enable ?? false
            });
            RegisterDataReader<equipment.DataReader>(equipment.DataReader.Pointer, new CacheWriterObjectConfig()
            {
                UploadObject = Config?.ApiConfig?.equipment?.Enable ?? false
            });
            RegisterDataReader<equipment_parts.DataReader>(equipment_parts.DataReader.Pointer, new CacheWriterObjectConfig()
            {
                UploadObject = Config?.ApiConfig?.equipment_parts?.Enable ?? false
            });
            RegisterDataReader<equipment_warranties.DataReader>(equipment_warranties.DataReader.Pointer, new CacheWriterObjectConfig()
            {
                UploadObject = Config?.ApiConfig?.equipment_warranties?.Enable ?? false
            });
            // The fuel batch objects register reader classes with Em-prefixed names, unlike the
            // generic DataReader used elsewhere. The pattern is otherwise the same, including
            // taking the Pointer from the same class that is passed as the type argument.
            RegisterDataReader<fuel_batch_entries.EmFuelBatchEntriesDataReader>(fuel_batch_entries.EmFuelBatchEntriesDataReader.Pointer, new CacheWriterObjectConfig()
            {
                UploadObject = Config?.ApiConfig?.fuel_batch_entries?.Enable ?? false
            });
            RegisterDataReader<fuel_batches.EmFuelBatchesDataReader>(fuel_batches.EmFuelBatchesDataReader.Pointer, new CacheWriterObjectConfig()
            {
                UploadObject = Config?.ApiConfig?.fuel_batches?.Enable ?? false
            });
            RegisterDataReader<job_templates.DataReader>(job_templates.DataReader.Pointer, new CacheWriterObjectConfig()
            {
                UploadObject = Config?.ApiConfig?.job_templates?.Enable ?? false
            });
            RegisterDataReader<location_transfers.DataReader>(location_transfers.DataReader.Pointer, new CacheWriterObjectConfig()
            {
                UploadObject = Config?.ApiConfig?.location_transfers?.Enable ?? false
            });
            RegisterDataReader<locations.DataReader>(locations.DataReader.Pointer, new CacheWriterObjectConfig()
            {
                UploadObject = Config?.ApiConfig?.locations?.Enable ?? false
            });
            RegisterDataReader<meter_batch_entries.DataReader>(meter_batch_entries.DataReader.Pointer, new CacheWriterObjectConfig()
            {
                UploadObject = Config?.ApiConfig?.meter_batch_entries?.Enable ?? false
            });
            RegisterDataReader<meter_batches.DataReader>(meter_batches.DataReader.Pointer, new CacheWriterObjectConfig()
            {
                UploadObject = Config?.ApiConfig?.meter_batches?.Enable ?? false
            });
            RegisterDataReader<meter_readings.DataReader>(meter_readings.DataReader.Pointer, new CacheWriterObjectConfig()
            {
                UploadObject = Config?.ApiConfig?.meter_readings?.Enable ?? false
            });
            RegisterDataReader<rev_breakdown_codes.DataReader>(rev_breakdown_codes.DataReader.Pointer, new CacheWriterObjectConfig()
            {
                UploadObject = Config?.ApiConfig?.rev_breakdown_codes?.Enable ?? false
            });
            RegisterDataReader<rev_category_rates.DataReader>(rev_category_rates.DataReader.Pointer, new CacheWriterObjectConfig()
            {
                UploadObject = Config?.ApiConfig?.rev_category_rates?.Enable ?? false
            });
            RegisterDataReader<rev_codes.DataReader>(rev_codes.DataReader.Pointer, new CacheWriterObjectConfig()
            {
                UploadObject = Config?.ApiConfig?.rev_codes?.Enable ?? false
            });
            RegisterDataReader<rev_equipment_rates.DataReader>(rev_equipment_rates.DataReader.Pointer, new CacheWriterObjectConfig()
            {
                UploadObject = Config?.ApiConfig?.rev_equipment_rates?.Enable ?? false
            });
            RegisterDataReader<rev_templates.DataReader>(rev_templates.DataReader.Pointer, new CacheWriterObjectConfig()
            {
                UploadObject = Config?.ApiConfig?.rev_templates?.Enable ?? false
            });
            RegisterDataReader<shops.DataReader>(shops.DataReader.Pointer, new CacheWriterObjectConfig()
            {
                UploadObject = Config?.ApiConfig?.shops?.Enable ?? false
            });
            RegisterDataReader<std_maint_groups.DataReader>(std_maint_groups.DataReader.Pointer, new CacheWriterObjectConfig()
            {
                UploadObject = Config?.ApiConfig?.std_maint_groups?.Enable ?? false
            });
            // The usage objects are registered in the order rules, batches, batch entries. The
            // entries reader follows its batches reader here, but the batch and entry pairs for
            // fuel and meters are registered entries first.
            RegisterDataReader<usage_rules.DataReader>(usage_rules.DataReader.Pointer, new CacheWriterObjectConfig()
            {
                UploadObject = Config?.ApiConfig?.usage_rules?.Enable ?? false
            });
            RegisterDataReader<usage_batches.DataReader>(usage_batches.DataReader.Pointer, new CacheWriterObjectConfig()
            {
                UploadObject = Config?.ApiConfig?.usage_batches?.Enable ?? false
            });
            RegisterDataReader<usage_batch_entries.DataReader>(usage_batch_entries.DataReader.Pointer, new CacheWriterObjectConfig()
            {
                UploadObject = Config?.ApiConfig?.usage_batch_entries?.Enable ?? false
            });
            // Work orders are the last registration and use WorkOrderDataReader instead of a class
            // named DataReader. Adding an object means adding a matching section with an Enable
            // flag to ApiConfig, following this same three-part pattern.
            RegisterDataReader<work_orders.WorkOrderDataReader>(work_orders.WorkOrderDataReader.Pointer, new CacheWriterObjectConfig()
            {
                UploadObject = Config?.ApiConfig?.work_orders?.Enable ?? false
            });
        }

        /// <summary>
        /// The pointer is forwarded unchanged, with no caching or fallback here. Each call asks the
        /// provider again, and whatever it returns, including null, goes back to the caller as is.
        /// </summary>
        protected override ChangeAndDeletionTooling.IObjectChangeDetector GetChangeDetector(string dataObjectPointer)
        {
            // If the constructor was given a null provider, the failure shows up here as a
            // NullReferenceException on first use rather than at construction.
            return _dataObjectChangeDetectorProvider.ProvideChangeDetector(dataObjectPointer);
        }
    }
}
