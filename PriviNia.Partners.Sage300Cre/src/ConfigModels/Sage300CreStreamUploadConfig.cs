/*
 * Upload settings for the Sage 300 CRE connector, built on ConnectorUploadConfiguration. It holds
 * two sets of database connection details (Timberline and Pervasive) and one option group per Sage
 * module. Each module group has one upload switch per table. Tables whose switch is
 * ActiveUploadOptions can also be limited to active records; the others use plain UploadOptions.
 * Both option types are defined in the system config file.
 */
using PriviNia.Core.ConfigModels;
using PriviNia.Core.ServiceConfigSchema.Attributes;
using PriviNia.Partners.Sage300Cre.XmlMessagingApi;
using PriviNia.Processors.Configurations;
using Newtonsoft.Json;
using System.Reflection;

namespace PriviNia.Partners.Sage300Cre.ConfigModels
{
    public class Sage300CreStreamUploadConfig : ConnectorUploadConfiguration
    {
		/// <summary>
		/// Timberline and Pervasive each get their own connection string, plus a data path or
		/// database names.
		/// </summary>
		[Title("Timberline Config Options")]
        public TimberlineConfigOptions TimberlineConfigOptions { get; set; }
        [Title("Pervasive Config Options")]
        public PervasiveConfigOptions PervasiveConfigOptions { get; set; }
		
        [Title("General Ledger Module Config Options")]
        public GeneralLedgerOptions GeneralLedgerOptions { get; set; }
        [Title("Job Cost Module Config Options")]
        public JobCostOptions JobCostOptions { get; set; }
        [Title("Service Management Module Config Options")]
        public ServiceManagementOptions ServiceManagementOptions { get; set; }
        [Title("Payroll Module Config Options")]
        public PayrollOptions PayrollOptions { get; set; }
        [Title("Accounts Payable Module Config Options")]
        public AccountsPayableOptions AccountsPayableOptions { get; set; }

        [Title("Accounts Receivable Module Config Options")]
        public AccountReivableOptions AccountReivableOptions { get; set; }
        /// <summary>
        /// The debug group is the only one here whose flag has an initial value.
        /// </summary>
        [Title("Debugging Options")]
        public Sage300CreStreamUploadDebugOptions Sage300CreStreamUploadDebugOptions { get; set; }        
    }

    public class Sage300CreStreamUploadDebugOptions
    {
        /// <summary>
        /// Starts as false rather than null, so a config that omits this field reads as logging
        /// off.
        /// </summary>
        [Title("Enable Verbose Logging")]
        public bool? VerboseLogging { get; set; } = false;
    }

    public class TimberlineConfigOptions
    {
        [Title("Timberline ConnectionString")]
        public string TimberlineConnectionString { get; set; }
        [Title("Timberline Data Path")]
        public string TimberlinePathString { get; set; }
    }

    /// <summary>
    /// The Pervasive connection names two databases: construction and service management.
    /// </summary>
    public class PervasiveConfigOptions
    {
        [Title("Pervasive ConnectionString")]
        public string PervasiveConnectionString { get; set; }
        [Title("Pervasive Construction Db Name")]
        public string PervasiveConstrucDbName { get; set; }
        [Title("Pervasive Service Management Db Name")]
        public string PervasiveServiceManagementDbName { get; set; }
    }

    public class GeneralLedgerOptions
    {
        [Title("Upload General Ledger Accounts")]
        public UploadOptions UploadAllAccount_GLM { get; set; }
    }

    public class JobCostOptions
    {
        [Title("Upload JcmMasterCostCodeTm")]
        public UploadOptions UploadAllJcmMasterCostCodeTm { get; set; }
        /// <summary>
        /// A condensed upload of the same cost code table, switched separately from the full model
        /// above.
        /// </summary>
        [Title("Upload Lite JcmMasterCostCodeTm")]
        [Description("Enabling this will upload a condensed version of the Jcm Master Cost Codes separate from the full model")]
        public UploadOptions UploadAllJcmMasterCostCodeTmLite { get; set; }
        [Title("Upload JcmMasterStandardCostCodeTm")]
        public UploadOptions UploadAllJcmMasterStandardCostCodeTm { get; set; }
        [Title("Upload JcmMasterExtraTm")]
        public UploadOptions UploadAllJcmMasterExtraTm { get; set; }
        /// <summary>
        /// Jobs and commitments use ActiveUploadOptions, so they also carry the active-only switch;
        /// the other job cost tables do not.
        /// </summary>
        [Title("Upload JcmMasterJobTm")]
        public ActiveUploadOptions UploadAllJcmMasterJobTm { get; set; }
        [Title("Upload JcmMasterCommitmentTm")]
        public ActiveUploadOptions UploadAllJcmMasterCommitmentTm { get; set; }
    }

    public class ServiceManagementOptions
    {
        [Title("Upload Employee_SM")]
        public UploadOptions UploadAllEmployee_SM { get; set; }
    }

    public class PayrollOptions
    {
        [Title("Upload PrmMasterEmployeeTm")]
        public UploadOptions UploadAllPrmMasterEmployeeTm { get; set; }
        [Title("Upload Certified Classes")]
        public UploadOptions UploadAllPrsSystemCertifiedClass { get; set; }
        [Title("Upload Departments")]
        public UploadOptions UploadAllPrsSystemDepartment { get; set; }
        [Title("Upload Union Classes")]
        public UploadOptions UploadAllPrsSystemUnionClass { get; set; }
    }

    public class AccountsPayableOptions
    {
        /// <summary>
        /// Vendors also accept the active-only switch.
        /// </summary>
        [Title("Upload ApmMasterVendorTm")]
        public ActiveUploadOptions UploadAllApmMasterVendorTm { get; set; }
    }
	
	    /// <summary>
	    /// The class name is spelled AccountReivableOptions, and the property in the root config
	    /// uses the same spelling.
	    /// </summary>
	    public class AccountReivableOptions
    {
        [Title("Upload ArmMasterCustomerTm")]
        public UploadOptions UploadAllArmMasterCustomerTm { get; set; }
    }
}
