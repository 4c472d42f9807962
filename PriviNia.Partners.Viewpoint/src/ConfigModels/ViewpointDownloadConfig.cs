/*
 * Settings for the download service: the target and attachment database connections, an attachment
 * directory, per-source overrides, timesheet and notification options, and flags that choose which
 * conformed record kinds are written. ConfigDataSource holds the options that vary with the
 * service the data first came from, identified by ServiceId.
 */
using System.Collections.Generic;
using PriviNia.Core.ApiSystemModels.Attributes;
using PriviNia.Core.ConfigModels;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace PriviNia.Partners.Viewpoint.ConfigModels
{
    [Title("Connector schema")]
    public class ViewpointDownloadConfig : ConfigBase
    {
        /// <summary>
        /// Holds one entry per source service; each entry's ServiceId names the source it
        /// customizes.
        /// </summary>
        public IList<ConfigDataSource> DataSources { get; set; }

        /// <summary>
        /// Holds the attachment directory named in its title, although the property name refers to
        /// invoices.
        /// </summary>
        [Title("Attachment Directory")]
        [Description("Directory in which Velrilin will create attachments for Viewpoint records")]
        [RequiredConfiguration]
        public string InvoiceDirectory { get; set; }
        [Title("Attachment Database Connection String")]
        [Description("Database in which Velrilin will create attachments for Viewpoint records")]
        [RequiredConfiguration]
        public string AttachmentDatabaseConnectionString { get; set; }

        /// <summary>
        /// The description's example uses the SqlClient key-value connection string form.
        /// </summary>
        [Title("Viewpoint Database Connection String")]
        [Description("Connection String for the Viewpoint database " +
            "ex: Server=VP-SERVER.TheDomain.com; Database=Viewpoint; User ID=priviniauser; Password=thePassword")]
        [RequiredConfiguration]
        public string ViewPointDbConnectionString { get; set; }

        /// <summary>
        /// Null unless supplied; DownloadTimeSheets inside it is the timesheet flag.
        /// </summary>
        [Title("Time Entry configuration options")]
        public TimeSheetConfigOptions TimeSheetConfigOptions { get; set; }

        public ViewpointDownloadNotificationConfig NotificationConfig { get; set; }

        /// <summary>
        /// Each Download flag is a plain bool and defaults to false when absent.
        /// </summary>
        [Title("Download Conformed Vendors into Viewpoint")]
        public bool DownloadVendors { get; set; }

        [Title("Download Conformed Customers into Viewpoint")]
        public bool DownloadCustomers { get; set; }

        [Title("Download Conformed Materials into Viewpoint")]
        public bool DownloadMaterialModels { get; set; }

        [Title("Download Conformed Purchase Orders into Viewpoint")]
        public bool DownloadPurchaseOrders { get; set; }

        [Title("Download Job Cost Material Usage Records")]
        public bool DownloadJobCostMaterialUsageRecords { get; set; }

        [Title("Download Job Cost Equipment Usage Records")]
        public bool DownloadJobCostEquipmentUsageRecords { get; set; }

        /// <summary>
        /// Nullable, so it has three states: true, false, and unset (null), which a consumer can
        /// tell apart from an explicit false.
        /// </summary>
        [Title("Auto Post Approved AP Invoice Batches")]
        [Description("Selecting this will post the Approved AP Invoice Batches.")]
        public bool? AutoPostApInvoiceBatch { get; set; }
    }

    /// <summary>
    /// Options applied to data from the source service identified by ServiceId, as its description
    /// explains.
    /// </summary>
    public class ConfigDataSource
    {
        [Title("Source Service ID ")]
        [Description("Enter the Velrilin Service ID for the service you want to customize specific values for. " +
            "This allows you to configure certain behaviors for the VP Download service based on the original " +
            "source of the data that is being downloaded.  For example, if you are downloading Conformed data " +
            "that was sourced from Papercut, you may want to configure it differently from data you are " +
            "downloading that was sourced from Wright's Express.")]
        public int ServiceId { get; set; }

        [Title("Report Path")]
        [Description("Enter the path (On the Velrilin server) of an SSRS report that generates a report that will be " +
            "run and attached to inserted records")]
        public string ReportPath { get; set; }

        [Title("Cost Center Entry options")]
        [Description("Choose whether to enter CostCenter values into the Job field or the Reviewer Group field in Viewpoint")]
        public CostCenterEntrySetting CostCenterEntrySetting { get; set; }

        /// <summary>
        /// Used as a prefix for the reviewer group name when CostCenterEntrySetting sends cost
        /// centers to the Reviewer Group field.
        /// </summary>
        [Title("Reviewer Group Prefix")]
        [Description("If entering CostCenters as Reviewer Groups, The ReviewerGroup name will be prefixed " +
            "with the contents of this field.")]
        public string ReviewerGroupFormat { get; set; }

        /// <summary>
        /// Non-nullable, so an unset PayType reads 0. RecType below is different: there null means
        /// the default value is used.
        /// </summary>
        [Description("Enter the PayType to use for AP Invoice Lines")]
        public int PayType { get; set; }

        [Title("AR Invoice RecType")]
        [Description("Enter the RecType to use for AR Invoice records. If no value is entered, the default Viewpoint value will be used.")]
        public int? RecType { get; set; }

        [Description("Enter the name of the field in the APUL table that the invoice line's WorkOrder value should be placed")]
        public string WorkOrderFieldName { get; set; }

        /// <summary>
        /// Also non-nullable. JCCBRecord.CreateFromConformedRecord rejects a cost type below 1, so
        /// a 0 here fails there if it is passed in as costType.
        /// </summary>
        [Description("Enter the Cost Type to use when inserting JC Material Usage records (Job Cost only)")]
        public int MaterialCostType { get; set; }

        /// <summary>
        /// Null leaves the cost type to the target system, as the description says.
        /// </summary>
        [Description("(optional) Enter the Cost Type to use when inserting JC Equipment Usage records (Job Cost only). If left blank, Viewpoint sets this value for you. Recommended you do not change this unless you know what you're doing!")]
        public int? EquipmentCostType { get; set; }

        /// <summary>
        /// Applies only when a line carries a metadata property named 'quantitytool'.
        /// </summary>
        [Description("(optional) The cost type to use if the line has metadata property called 'quantitytool'")]
        public int? QuantityToolCostType { get; set; }

        [Description("Enter a Reviewer Group to use on AP Invoice Lines where no Job number or GL Account number is present")]
        public string DefaultReviewerGroup { get; set; }

        [Title("Send Papercut/WEX invoices to AP Transaction Entry?")]
        [Description("Insert Papercut/WEX incoices to AP Transaction Entry(Approved Invoices)")]
        public bool InsertApprovedApInvoices { get; set; }
    }
}
