/*
 * Registers one data reader for each hq/v2 object, 25 in all, from company_parameters through
 * unit_of_measures. Each reader is registered under a "vista/hq/2/..." pointer, and its upload is
 * switched on by that object's Enable flag in CacheWriterConfig.ApiConfig. The HTTP client
 * factory, logger and cancellation token pass straight to the base service. The change-detector
 * provider is kept here. GetChangeDetector is overridden to forward each data object pointer to
 * that provider.
 */
using Autofac;
using ChangeAndDeletionTooling;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.ServiceConfigSchema.Attributes;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.hq.v2.company_parameters;
using Velrilin.Attachments.Vista.hq.v2.compliance_codes;
using Velrilin.Attachments.Vista.hq.v2.compliance_groups;
using Velrilin.Attachments.Vista.hq.v2.contacts;
using Velrilin.Attachments.Vista.hq.v2.countries;
using Velrilin.Attachments.Vista.hq.v2.earn_types;
using Velrilin.Attachments.Vista.hq.v2.escalation_indexes;
using Velrilin.Attachments.Vista.hq.v2.escalation_materials;
using Velrilin.Attachments.Vista.hq.v2.frequency_codes;
using Velrilin.Attachments.Vista.hq.v2.groups;
using Velrilin.Attachments.Vista.hq.v2.hold_codes;
using Velrilin.Attachments.Vista.hq.v2.insurance_codes;
using Velrilin.Attachments.Vista.hq.v2.liability_types;
using Velrilin.Attachments.Vista.hq.v2.material_categories;
using Velrilin.Attachments.Vista.hq.v2.materials;
using Velrilin.Attachments.Vista.hq.v2.payment_terms;
using Velrilin.Attachments.Vista.hq.v2.project_statuses;
using Velrilin.Attachments.Vista.hq.v2.reason_codes;
using Velrilin.Attachments.Vista.hq.v2.reviewer_groups;
using Velrilin.Attachments.Vista.hq.v2.reviewers;
using Velrilin.Attachments.Vista.hq.v2.roles;
using Velrilin.Attachments.Vista.hq.v2.smsa_codes;
using Velrilin.Attachments.Vista.hq.v2.standard_notes;
using Velrilin.Attachments.Vista.hq.v2.tax_codes;
using Velrilin.Attachments.Vista.hq.v2.unit_of_measures;
using System.Net.Http;
using System.Threading;

namespace Velrilin.Attachments.Vista.hq.v2
{
    /// <summary>
    /// The attribute reads the ServiceRunnerName constant, so the registered runner name and the
    /// constant cannot drift apart.
    /// </summary>
    [ServiceRunner(ServiceRunnerName, typeof(CacheWriterConfig), typeof(ViewpointSystemConfig))]
    public class CacheWriter : CacheWriterServiceWithDiffySupportV2<CacheWriterConfig, ViewpointSystemConfig>
    {
        /// <summary>
        /// Used only by GetChangeDetector. The constructor does not check it for null, so a null
        /// provider surfaces only when a detector is first requested.
        /// </summary>
        private readonly IDataObjectChangeDetectorProvider _dataObjectChangeDetectorProvider;

        internal const string ServiceRunnerName = "vista/hq/2 Cache Writer";


        /// <summary>
        /// Only the change-detector provider stays in this class. Every other dependency goes to
        /// the base constructor before the readers are registered.
        /// </summary>
        public CacheWriter(IServiceJobContext jobContext, IDataObjectChangeDetectorProvider dataObjectChangeDetectorProvider, IHttpClientFactory httpClientFactory, GnetLogger.ILogger logger, CancellationToken cancellationToken)
            : base(jobContext, httpClientFactory, logger, cancellationToken)
        {
            _dataObjectChangeDetectorProvider = dataObjectChangeDetectorProvider;

            // Every object folder declares a class called DataReader, so with all those using
            // directives the bare name would be ambiguous. That is why each registration spells
            // out the full namespace. UploadObject is false when Config, ApiConfig or the object's
            // section is null, so an absent section disables that reader. Adding an object takes
            // its using, a registration here under a new pointer, and an Enable section in
            // CacheWriterConfig.ApiConfig.
            RegisterDataReader<Velrilin.Attachments.Vista.hq.v2.company_parameters.DataReader>("vista/hq/2/company_parameters", new CacheWriterObjectConfig() { UploadObject = this.Config?.ApiConfig?.CompanyParameters?.Enable ?? false }, null);

            RegisterDataReader<Velrilin.Attachments.Vista.hq.v2.compliance_codes.DataReader>("vista/hq/2/compliance_codes", new CacheWriterObjectConfig() { UploadObject = this.Config?.ApiConfig?.ComplianceCodes?.Enable ?? false }, null);

            RegisterDataReader<Velrilin.Attachments.Vista.hq.v2.compliance_groups.DataReader>("vista/hq/2/compliance_groups", new CacheWriterObjectConfig() { UploadObject = this.Config?.ApiConfig?.ComplianceGroups?.Enable ?? false }, null);

            RegisterDataReader<Velrilin.Attachments.Vista.hq.v2.contacts.DataReader>("vista/hq/2/contacts", new CacheWriterObjectConfig() { UploadObject = this.Config?.ApiConfig?.Contacts?.Enable ?? false }, null);

            RegisterDataReader<Velrilin.Attachments.Vista.hq.v2.countries.DataReader>("vista/hq/2/countries", new CacheWriterObjectConfig() { UploadObject = this.Config?.ApiConfig?.Countries?.Enable ?? false }, null);

            RegisterDataReader<Velrilin.Attachments.Vista.hq.v2.earn_types.DataReader>("vista/hq/2/earn_types", new CacheWriterObjectConfig() { UploadObject = this.Config?.ApiConfig?.EarnTypes?.Enable ?? false }, null);

            RegisterDataReader<Velrilin.Attachments.Vista.hq.v2.escalation_indexes.DataReader>("vista/hq/2/escalation_indexes", new CacheWriterObjectConfig() { UploadObject = this.Config?.ApiConfig?.EscalationIndexes?.Enable ?? false }, null);

            RegisterDataReader<Velrilin.Attachments.Vista.hq.v2.escalation_materials.DataReader>("vista/hq/2/escalation_materials", new CacheWriterObjectConfig() { UploadObject = this.Config?.ApiConfig?.EscalationMaterials?.Enable ?? false }, null);

            RegisterDataReader<Velrilin.Attachments.Vista.hq.v2.frequency_codes.DataReader>("vista/hq/2/frequency_codes", new CacheWriterObjectConfig() { UploadObject = this.Config?.ApiConfig?.FrequencyCodes?.Enable ?? false }, null);

            RegisterDataReader<Velrilin.Attachments.Vista.hq.v2.groups.DataReader>("vista/hq/2/groups", new CacheWriterObjectConfig() { UploadObject = this.Config?.ApiConfig?.Groups?.Enable ?? false }, null);

            RegisterDataReader<Velrilin.Attachments.Vista.hq.v2.hold_codes.DataReader>("vista/hq/2/hold_codes", new CacheWriterObjectConfig() { UploadObject = this.Config?.ApiConfig?.HoldCodes?.Enable ?? false }, null);

            RegisterDataReader<Velrilin.Attachments.Vista.hq.v2.insurance_codes.DataReader>("vista/hq/2/insurance_codes", new CacheWriterObjectConfig() { UploadObject = this.Config?.ApiConfig?.InsuranceCodes?.Enable ?? false }, null);

            RegisterDataReader<Velrilin.Attachments.Vista.hq.v2.liability_types.DataReader>("vista/hq/2/liability_types", new CacheWriterObjectConfig() { UploadObject = this.Config?.ApiConfig?.LiabilityTypes?.Enable ?? false }, null);

            RegisterDataReader<Velrilin.Attachments.Vista.hq.v2.material_categories.DataReader>("vista/hq/2/material_categories", new CacheWriterObjectConfig() { UploadObject = this.Config?.ApiConfig?.MaterialCategories?.Enable ?? false }, null);

            // This is the cached side of the same materials object whose actions ActionProcessor
            // registers under vista/hq/2/materials/... The two services read separate flags, so
            // enabling one does not enable the other.
            RegisterDataReader<Velrilin.Attachments.Vista.hq.v2.materials.DataReader>("vista/hq/2/materials", new CacheWriterObjectConfig() { UploadObject = this.Config?.ApiConfig?.Materials?.Enable ?? false }, null);

            RegisterDataReader<Velrilin.Attachments.Vista.hq.v2.payment_terms.DataReader>("vista/hq/2/payment_terms", new CacheWriterObjectConfig() { UploadObject = this.Config?.ApiConfig?.PaymentTerms?.Enable ?? false }, null);

            RegisterDataReader<Velrilin.Attachments.Vista.hq.v2.project_statuses.DataReader>("vista/hq/2/project_statuses", new CacheWriterObjectConfig() { UploadObject = this.Config?.ApiConfig?.ProjectStatuses?.Enable ?? false }, null);

            RegisterDataReader<Velrilin.Attachments.Vista.hq.v2.reason_codes.DataReader>("vista/hq/2/reason_codes", new CacheWriterObjectConfig() { UploadObject = this.Config?.ApiConfig?.ReasonCodes?.Enable ?? false }, null);

            RegisterDataReader<Velrilin.Attachments.Vista.hq.v2.reviewer_groups.DataReader>("vista/hq/2/reviewer_groups", new CacheWriterObjectConfig() { UploadObject = this.Config?.ApiConfig?.ReviewerGroups?.Enable ?? false }, null);

            RegisterDataReader<Velrilin.Attachments.Vista.hq.v2.reviewers.DataReader>("vista/hq/2/reviewers", new CacheWriterObjectConfig() { UploadObject = this.Config?.ApiConfig?.Reviewers?.Enable ?? false }, null);

            RegisterDataReader<Velrilin.Attachments.Vista.hq.v2.roles.DataReader>("vista/hq/2/roles", new CacheWriterObjectConfig() { UploadObject = this.Config?.ApiConfig?.Roles?.Enable ?? false }, null);

            // The config property is SMSACodes, in capitals, while the pointer and namespace use
            // smsa_codes.
            RegisterDataReader<Velrilin.Attachments.Vista.hq.v2.smsa_codes.DataReader>("vista/hq/2/smsa_codes", new CacheWriterObjectConfig() { UploadObject = this.Config?.ApiConfig?.SMSACodes?.Enable ?? false }, null);

            RegisterDataReader<Velrilin.Attachments.Vista.hq.v2.standard_notes.DataReader>("vista/hq/2/standard_notes", new CacheWriterObjectConfig() { UploadObject = this.Config?.ApiConfig?.StandardNotes?.Enable ?? false }, null);

            RegisterDataReader<Velrilin.Attachments.Vista.hq.v2.tax_codes.DataReader>("vista/hq/2/tax_codes", new CacheWriterObjectConfig() { UploadObject = this.Config?.ApiConfig?.TaxCodes?.Enable ?? false }, null);

            // Last of the 25 registrations. Each passes null as its final argument, as the others
            // do.
            RegisterDataReader<Velrilin.Attachments.Vista.hq.v2.unit_of_measures.DataReader>("vista/hq/2/unit_of_measures", new CacheWriterObjectConfig() { UploadObject = this.Config?.ApiConfig?.UnitOfMeasures?.Enable ?? false }, null);
        }

        /// <summary>
        /// Returns whatever the provider gives for the pointer, with no caching or fallback in this
        /// class. A null or unknown pointer is handled, or not, entirely by the provider.
        /// </summary>
        protected override IObjectChangeDetector GetChangeDetector(string dataObjectPointer)
        {
            return _dataObjectChangeDetectorProvider.ProvideChangeDetector(dataObjectPointer);
        }
    }
}
