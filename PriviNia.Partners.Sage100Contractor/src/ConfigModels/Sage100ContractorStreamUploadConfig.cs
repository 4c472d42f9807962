/*
 * Holds the settings for Sage 100 Contractor stream uploads through the XML API. It adds a
 * database connection string, two API switches and a nullable Upload flag for each object kind to
 * the base ConnectorUploadConfiguration. This class keeps its own copy of the connection string,
 * separate from the cache writer and download configs, so each config must be given the string on
 * its own.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;
using PriviNia.Processors.Configurations;

namespace PriviNia.Partners.Sage100Contractor.ConfigModels
{
    public class Sage100ContractorStreamUploadConfig : ConnectorUploadConfiguration
    {
        /// <summary>
        /// This property and UseOptimizedApiUpload are plain bools, so a missing value reads as
        /// false.
        /// </summary>
        [Title("Enable or disable all XML API based uploads (if enabled, the individual config for each endpoint will be used)")]
        public bool EnableApiUploads { get; set; }

        [Title("If checked, use the optimized (aka faster) API upload to upload objects. If this is in prod, you should always check this box. This checkbox will be removed in a future version - for now, adding as a feature flag for backwards compatibility.")]
        public bool UseOptimizedApiUpload { get; set; }

        [Title("Sage 100 Contractor Database Connection String")]
        public string Sage100ContractorDbConnectionString { get; set; }

        [Title("Verbose logging?")]
        public bool? VerboseLogging { get; set; }

        /// <summary>
        /// Every per-object flag is a nullable bool, so an unset flag can be told apart from false.
        /// How null is treated is left to whatever code reads these flags.
        /// </summary>
        public bool? UploadARInvoices { get; set; }
        public bool? UploadClients { get; set; }
        public bool? UploadCostDivisions { get; set; }
        public bool? UploadCostCodes { get; set; }
        public bool? UploadEmployees { get; set; }
        public bool? UploadEquipments { get; set; }
        public bool? UploadJobs { get; set; }
        public bool? UploadVendors { get; set; }
        public bool? UploadLedgerAccounts { get; set; }
        public bool? UploadStateTax { get; set; }
        public bool? UploadTaxDistricts { get; set; }
        public bool? UploadTaxEntity { get; set; }
        public bool? UploadTaxLimitType { get; set; }
        public bool? UploadAccountRanges { get; set; }
        public bool? UploadDedicatedAccounts { get; set; }
        public bool? UploadParts { get; set; }
        public bool? UploadApInvoices { get; set; }
        public bool? UploadApInvoiceLineItems { get; set; }
        public bool? UploadArPayments { get; set; }
        public bool? UploadApPayments { get; set; }

        /// <summary>
        /// This group is declared after a blank line but works the same way as the flags above.
        /// </summary>
        public bool? UploadJobCostCodes { get; set; }
        public bool? UploadJobPhases { get; set; }
        public bool? UploadCostTypes { get; set; }
        public bool? UploadPayGroups { get; set; }
        public bool? UploadChangeOrders { get; set; }
        public bool? UploadPayrollPositions { get; set; }
        public bool? UploadBudgets { get; set; }
        public bool? UploadSubcontracts { get; set; }
        public bool? UploadPurchaseOrders { get; set; }
    }


}
