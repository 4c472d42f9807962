/*
 * Defines the settings for uploading Viewpoint records: an overridden connection string, a
 * real-time switch and one options object per record type. Many sections share VpUploadOptions,
 * while record types with extra settings have their own option classes. The sections marked
 * Required are customers, employees, equipment, equipment categories, jobs, phases, job phases,
 * vendors, materials and notifications. The other sections carry no such attribute and are null
 * when not set.
 */
using System;
using PriviNia.Core.ApiSystemModels.Attributes;
using PriviNia.Core.ServiceConfigSchema.Attributes;
using PriviNia.Processors.Configurations;
using Newtonsoft.Json;

namespace PriviNia.Partners.Selrotix.ConfigModels
{
    [Title("Connector Schema")]
    public class ViewpointStreamUploadConfig : ConnectorUploadConfiguration
    {
        /// <summary>
        /// Overridden from ConnectorUploadConfiguration so that this class can attach its own
        /// title, description and both required attributes to the inherited connection string.
        /// </summary>
        [Title("Viewpoint database connection string")]
        [RequiredConfigurationAttribute]
        [Required]
        [Description("Connection String for the Viewpoint database ex: Server=VP-SERVER.TheDomain.com; Database=Viewpoint; User ID=priviniauser; Password=thePassword")]
        public override string ConnectionString { get; set; }

        /// <summary>
        /// Defaults to false, so real-time upload stays off unless it is configured.
        /// </summary>
        [Title("Enable Real-Time Upload of Records")]
        [Description("If true, supported record types will be uploaded to Velrilin as soon as they are inserted or updated in Viewpoint. Record Types currently supported: Customers, Jobs, Employees")]
        public bool EnableRealTime { get; set; }

        /// <summary>
        /// StandardOptions is not marked Required, so it may be null and must be checked before its
        /// members are read.
        /// </summary>
        [Title("Standard Options")]
        [Description("The organizations this upload is for.")]
        public StandardOptions StandardOptions { get; set; }

        /// <summary>
        /// Many sections share the VpUploadOptions type, so a change to that type affects liability
        /// templates, compliance groups, customers, equipment categories, job phases, materials and
        /// every other section declared with it.
        /// </summary>
        [Title("Liability Template Upload Options")]
        public VpUploadOptions LiabilityTemplateOptions { get; set; }
        [Title("Compliance Group Upload Options")]
        public VpUploadOptions ComplianceGroupOptions { get; set; }
        [Title("Customer Upload Options")]
        [Required]
        public VpUploadOptions CustomerOptions { get; set; }
        [Title("Employee Upload Options")]
        [Required]
        public EmployeeOptions EmployeeOptions { get; set; }
        [Title("Equipment Upload Options")]
        [Required]
        public EquipmentOptions EquipmentOptions { get; set; }
        [Title("Equipment Category Upload Options")]
        [Required]
        public VpUploadOptions EquipmentCatOptions { get; set; }
        [Title("Job Upload Options")]
        [Required]
        public JobOptions JobOptions { get; set; }
        [Title("Budget Upload Options")]
        public BudgetOptions BudgetOptions { get; set; }
        /// <summary>
        /// Subcontracts use SubcontractUploadOptions, while purchase orders and purchase order
        /// receipts each have their own option type.
        /// </summary>
        [Title("Subcontract Upload Options")]
        public SubcontractUploadOptions SubcontractOptions { get; set; }
        [Title("Purchase Order Upload Options")]
        public PurchaseOrderOptions PurchaseOrderOptions { get; set; }
        [Title("Phase Upload Options")]
        [Required]
        public PhaseUploadOptions PhaseOptions { get; set; }
        [Title("Job Phase Upload Options")]
        [Required]
        public VpUploadOptions JobPhaseOptions { get; set; }
        [Title("Vendor Upload Options")]
        [Required]
        public VendorOptions VendorOptions { get; set; }
        [Title("Material Upload Options")]
        [Required]
        public VpUploadOptions MaterialOptions { get; set; }
        /// <summary>
        /// Upload notifications use ViewpointUploadNotificationConfig, which is a separate type
        /// from ViewpointDownloadNotificationConfig on the download side.
        /// </summary>
        [Title("Notification Configuration")]
        [Required]
        public ViewpointUploadNotificationConfig NotificationConfig { get; set; }
        [Title("Job Master Department Upload Options")]
        public VpUploadOptions JobMasterDepartmentOptions { get; set; }

        [Title("Contact Upload Options")]
        public VpUploadOptions ContactOptions { get; set; }

        [Title("Firm Upload Options")]
        public FirmOptions FirmOptions { get; set; }

        [Title("Master Contracts Upload Options")]
        public MasterContractOptions MasterContractOptions { get; set; }

        [Title("RFI Upload Options")]
        public RfiOptions RfiOptions { get; set; }

        [Title("Upload Submittal Options")]
        public SubmittalOptions SubmittalOptions { get; set; }

        [Title("GL Chart of Accounts Upload Options")]
        public GLChartOfAccountsOptions GLChartOfAccountsOptions { get; set; }

        [Title("GL Chart of Account Part Upload Options")]
        public VpUploadOptions GLChartOfAccountPartOptions { get; set; }

        [Title("GL Chart of Account Part Values Upload Options")]
        public VpUploadOptions GLChartOfAccountPartValuesOptions { get; set; }

        [Title("Purchase Order Receipt Upload Options")]
        public PurchaseOrderReceiptOptions PurchaseOrderReceiptOptions { get; set; }

        [Title("Ap Transaction Header Upload Options")]
        public VpUploadOptions ApTransactionHeaderOptions { get; set; }

        [Title("Ap Transaction Detail Upload Options")]
        public VpUploadOptions ApTransactionDetailOptions { get; set; }

        [Title("Job Cost Detail Configurations")]
        public VpUploadOptions JobCostDetailOptions { get; set; }

        /// <summary>
        /// The property name is spelled ProcoreConfigrationOptions and its type is ProIntOptions.
        /// References to it must match that spelling.
        /// </summary>
        [Title("Procore Upload Configurations")]
        public ProIntOptions ProcoreConfigrationOptions { get; set; }
    }

 
}
