/*
 * Upload configuration extending the connector upload settings. It holds the company codes to read
 * from, parallel processing options, one flag per record type to upload, nested employee and work
 * order site options, and a date filter for purchase order data. EmployeeUploadOptions groups the
 * two employee flags.
 */
using System;
using PriviNia.Core.ServiceConfigSchema.Attributes;
using PriviNia.Core.SqlGenerator;
using PriviNia.Processors.Configurations;

namespace PriviNia.Partners.SeltaZa.ConfigModels
{
    public class SeltaZaUploadConfig : ConnectorUploadConfiguration
    {
        /// <summary>
        /// One string can name several companies separated by commas; for example, "01,02" names
        /// two companies.
        /// </summary>
        [Title("Spectrum company code"), Description("Specify the company code you want to upload data from. Multiple codes should be separated by comma.")]
        public string CompanyCode { get; set; }

        /// <summary>
        /// Left null when unconfigured; the default of 10 for MaxDegreeOfParallelism applies only
        /// once this object exists.
        /// </summary>
        [Title("Parallel Processing")]
        public ParallelProcessOptions ParallelProcessOptions { get; set; }

        /// <summary>
        /// Nested so that both employee flags sit under one setting; null when that section is
        /// absent.
        /// </summary>
        [Title("Employees Upload Options")]
        public EmployeeUploadOptions EmployeeUploadOptions { get; set; }
        [Title("Upload Vendors")]
        public bool UploadVendors { get; set; }
        [Title("Upload Jobs")]
        public bool UploadJobs { get; set; }
        [Title("Upload Customers")]
        public bool UploadCustomers { get; set; }
        [Title("Upload CostTypes")]
        public bool UploadCostTypes { get; set; }
        [Title("Upload Job Phases")]
        public bool UploadJobPhases { get; set; }
        [Title("Upload Equipment")]
        public bool UploadEquipment { get; set; }
        [Title("Upload Equipment Cost Categories")]
        public bool UploadEquipmentCostCategories { get; set; }
        [Title("Upload Work Orders")]
        public bool UploadWorkOrders { get; set; }

        /// <summary>
        /// The work order address flag and the site UDF flag live in WoSiteUploadOptions, separate
        /// from the flat flags around them.
        /// </summary>
        [Title("Work Order Address Upload Options")]
        public WoSiteUploadOptions WoSitesUploadOptions { get; set; }

        [Title("Upload Work Order GL Departments")]
        public bool UploadWorkOrderGlDepartments { get; set; }
        [Title("Upload PR Departments")]
        public bool UploadPrDepartments { get; set; }
        [Title("Upload GL Departments")]
        public bool UploadGlDepartments { get; set; }
        /// <summary>
        /// Its description names GL_MASTER_MC as the source table.
        /// </summary>
        [Title("Upload GL Accounts"), Description("Uploads GL Accounts from the GL_MASTER_MC table.")]
        public bool UploadGlAccounts { get; set; }
        [Title("Upload CR Contacts")]
        public bool UploadContacts { get; set; }
        [Title("Upload PA Control File")]
        public bool UploadPaControlFile { get; set; }
        [Title("Upload EM Cost Centers")]
        public bool UploadCostCenter { get; set; }
        [Title("Upload Service Contracts")]
        public bool UploadServiceContracts { get; set; }
        [Title("Upload Pre Time Cards")]
        public bool UploadPreTimeCards { get; set; }
        [Title("Upload Work Order Notes")]
        public bool UploadWorkOrderNotes { get; set; }
        [Title("Upload Company Information")]
        public bool UploadCompanyInformation { get; set; }

        [Title("Upload Check History")]
        public bool UploadCheckHistory { get; set; }
        [Title("Upload Purchase Order")]
        public bool UploadPurchaseOrders { get; set; }

        /// <summary>
        /// Nullable, so it can be left unset. Its description applies it to PO headers, details,
        /// packing lists and receiving history by PO_Order_Date.
        /// </summary>
        [Title("Purchase Order Date Filter"), Description("Exclude PO Headers, PO Details, PO Packing List Headers, PO Packing List Details and PO Receiving History prior to the specified date? This date will filter the uploads by PO_Order_Date")]
        public DateTime? PurchaseOrderDateFilter { get; set; }
        [Title("Upload Packing List Entry")]
        public bool UploadPackingListEntries { get; set; }
    }
    /// <summary>
    /// Groups the employee record flag and the employee user defined field flag under one nested
    /// setting in the upload config.
    /// </summary>
    public class EmployeeUploadOptions
    {
        [Title("Upload Employees")]
        public bool UploadEmployees { get; set; }
        [Title("Upload PR Employee User Defined Fields")]
        public bool UploadPrEmpUDFs { get; set; }
    }
}
