/*
 * Defines the connector's settings for working with a Viewpoint database: a required connection
 * string, a real-time flag, one upload-options section per record type, and a notification
 * section. Several record types share the generic VpUploadOptions, which pairs an upload switch
 * with a C# filter script held as text. Jobs, employees, equipment and vendors use dedicated
 * option types instead. AdditionalQueryColumn maps a remote Viewpoint table and column to a local
 * model field name.
 */
using PriviNia.Core;
using PriviNia.Core.ConfigModels;
using PriviNia.Core.ServiceConfigSchema.Attributes;
using PriviNia.Core.ApiSystemModels.Attributes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PriviNia.Partners.Selrotix.ConfigModels
{
    [Title("Connector Schema")]
    public class ViewpointUploadConfig : ConfigBase
    {
        /// <summary>
        /// Marked with both RequiredConfiguration and Required; the Description shows the expected
        /// SQL Server key=value connection-string format.
        /// </summary>
        [Title("Viewpoint database connection string")]
        [RequiredConfiguration, Required, Description("Connection String for the Viewpoint database ex: Server=VP-SERVER.TheDomain.com; Database=Viewpoint; User ID=priviniauser; Password=thePassword")]
        public string ViewPointDbConnectionString { get; set; }
        /// <summary>
        /// This is the only top-level setting without Required, so leaving it unset gives false.
        /// </summary>
        [Title("Enable Real-Time Upload of Records"), Description("If true, supported record types will be uploaded to Velrilin as soon as they are inserted or updated in Viewpoint. Record Types currently supported: Customers, Jobs, Employees")]
        public bool EnableRealTime { get; set; }
        /// <summary>
        /// Every section from here down is marked Required.
        /// </summary>
        [Title("Customer Upload Options"), Required]
        public VpUploadOptions CustomerOptions { get; set; }
        [Title("Employee Upload Options"), Required]
        public EmployeeOptions EmployeeOptions { get; set; }
        [Title("Equipment Upload Options"), Required]
        public EquipmentOptions EquipmentOptions { get; set; }
        [Title("Equipment Category Upload Options"), Required]
        public VpUploadOptions EquipmentCatOptions { get; set; }
        [Title("Job Upload Options"), Required]
        public JobOptions JobOptions { get; set; }       
        [Title("Phase Upload Options"), Required]
        public VpUploadOptions PhaseOptions { get; set; }
        [Title("Job Phase Upload Options"), Required]
        public VpUploadOptions JobPhaseOptions { get; set; }
        [Title("Vendor Upload Options"), Required]
        public VendorOptions VendorOptions { get; set; }
        [Title("Material Upload Options"), Required]
        public VpUploadOptions MaterialOptions { get; set; }

        [Title("Notification Configuration"), Required]
        public ViewpointUploadNotificationConfig NotificationConfig { get; set; }
    }

    /// <summary>
    /// Overriding NotifyMeOf lets this class attach its own Items list, here two choices: project
    /// manager and equipment dealer mapping failures.
    /// </summary>
    public class ViewpointUploadNotificationConfig : NotificationConfigBase
    {
        [Title("Notify Me Of:"), Description("Select the types of notification you would like to recieve"), Items("ProjectManagerMappingFailures", "EquipmentDealerMappingFailures")]
        public override string[] NotifyMeOf { get; set; }
    }

    public class VpUploadOptions
    {
        [Title("Upload from Viewpoint?")]
        public bool UploadFromViewpoint { get; set; }

        /// <summary>
        /// The script is stored as plain text. According to its Description, it receives one
        /// IEnumerable named Objects and must return an IEnumerable.
        /// </summary>
        [Title("Filter script"), Description("Allows you to filter down the set of data from Viewpoint. Not implemented for all objects. There is only one object: an IEnumerable of the object in question, called Objects. This must include a return statement that returns an IEnumerable.")]
        public string CSharpScript { get; set; }
    }

    /// <summary>
    /// None of these three strings is marked Required or given a default, so any of them can be
    /// null in a loaded configuration.
    /// </summary>
    public class AdditionalQueryColumn
    {
        [Title("Remote Viewpoint Database Table Name")]
        public string VpTableName { get; set; }

        [Title("Remote Viewpoint Database Column Name")]
        public string VpSqlColumnName { get; set; }

        [Title("Local Model Field Name")]
        public string ModelFieldName { get; set; }
    }
}
