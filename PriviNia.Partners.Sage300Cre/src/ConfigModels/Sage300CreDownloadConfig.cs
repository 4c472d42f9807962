/*
 * Settings for downloading from a Sage 300 CRE company database: a data source name and database
 * path, plus nested groups for commitments, debug logging, admin login, employees and a default
 * attachment directory. Each nested group is its own small class defined below.
 */
using PriviNia.Core.ConfigModels;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace PriviNia.Partners.Sage300Cre.ConfigModels {
    public class Sage300CreDownloadConfig : ConfigBase {
        [Title("Data Source Name (DSN)")]
        public string DataSourceName { get; set; }
        [Title("Path to Company Database (DBQ)")]
        public string Dbq { get; set; }



        [Title("Commitment Options")]
        public TableOptions CommitmentOptions { get; set; }
        [Title("Debug Configuration")]
        public Sage300CreDebugOptions Sage300CreDebugOptions { get; set; }       
        [Title("Sage 300 Application login info with Admin Access")]
        public Sage300CreUserConfig Sage300CreUserConfig { get; set; }
        [Title("Employee Options")]
        public EmployeeDownloadOptions EmployeeDownloadOptions { get; set; }
        [Title("Default Attachment Directory")]
        public string DefaultAttachmentDirectory { get; set; }



    }

    public class EmployeeDownloadOptions {
        public bool DownloadEmployees { get; set; }
    }

    /// <summary>
    /// The nullable Update allows three states (null, true, false); what null means is decided
    /// wherever this is read.
    /// </summary>
    public class TableOptions
    {
        public bool? Update { get; set; }
    }

    /// <summary>
    /// Groups a module's license key, its targets XML location and a nullable download switch.
    /// </summary>
    public class Sage300CreModuleConfig
    {
        [Title("The license key for the module. Should be provided to customer by Sage")]
        public string Key { get; set; }
        [Title("The xml file that lists the targets for this module")]
        public string TargetsUrl { get; set; }
        public bool? Download { get; set; }
    }

    /// <summary>
    /// Admin login for the Sage 300 application, with both values held as plain strings.
    /// </summary>
    public class Sage300CreUserConfig
    {
        [Title("Username")]
        public string Username { get; set; }
        [Title("Password")]
        public string Password { get; set; }
    }

    public class Sage300CreDebugOptions
    {
        [Title("Verbose Logging")]
        public bool? VerboseLogging { get; set; }
    }
}
