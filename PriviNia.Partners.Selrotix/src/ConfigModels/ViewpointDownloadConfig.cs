/*
 * Defines the settings for moving conformed data into Viewpoint: a database connection string, a
 * flat set of on/off switches per record type, and nested option classes for record types with
 * extra switches such as attachments, updates or batch posting. ConfigDataSource,
 * TimeSheetConfigOptions and TimesheetEarnRateMap hold per-source and timesheet settings, but no
 * property of ViewpointDownloadConfig refers to them. ViewpointDownloadNotificationConfig narrows
 * the notification base to four named notification kinds. Nested option objects are reference
 * types with no initializers, so a section that is not set is null and must be checked before its
 * flags are read.
 */
using System;
using System.Linq;
using PriviNia.Core.ApiSystemModels.Attributes;
using PriviNia.Core.ConfigModels;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace PriviNia.Partners.Selrotix.ConfigModels
{
    [Title("Connector schema")]
    public class ViewpointDownloadConfig : ConfigBase
    {
        /// <summary>
        /// Marked RequiredConfiguration but not Required, unlike DefaultCompany in the company
        /// config. Nothing in this class checks the format of the string.
        /// </summary>
        [Title("Viewpoint Database Connection String")]
        [RequiredConfigurationAttribute]
        [Description("Connection String for the Viewpoint database ex: Server=VP-SERVER.TheDomain.com; Database=Viewpoint; User ID=priviniauser; Password=thePassword")]
        public string ViewPointDbConnectionString { get; set; }

        /// <summary>
        /// Employee downloads use an options object rather than a bool, so inserts, updates,
        /// attachments and direct deposits can each be switched on separately.
        /// </summary>
        [Title("Download PrEmployees into Viewpoint")]
        public DownloadPrEmployeeOptions DownloadPrEmployeeOptions { get; set; }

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
        /// The property is named DownloadApInvoicesOptions while its type is
        /// DownloadApInvoiceOptions. Code must refer to the property by the name as spelled here.
        /// </summary>
        [Title("Download AP Invoices")]
        public DownloadApInvoiceOptions DownloadApInvoicesOptions { get; set; }

        [Title("Download AR Invoices")]
        public bool DownloadArInvoices { get; set; }

        [Title("Download Submittals")]
        public bool DownloadSubmittals { get; set; }

        [Title("Download Subcontracts")]
        public bool DownloadSubcontracts { get; set; }

        [Title("Download Change Orders")]
        public bool DownloadChangeOrders { get; set; }

        [Title("Download Contacts")]
        public bool DownloadContacts { get; set; }

        [Title("Download Time Entries")]
        public bool DownloadTimeEntries { get; set; }

        /// <summary>
        /// PM issues, drawing logs and RFIs each use a two-flag options class. In each one, the
        /// attachment flag is described as depending on the main flag.
        /// </summary>
        [Title("PM Issue Download Options")]
        public DownloadPmIssueOptions DownloadPmIssueOptions { get; set; }

        [Title("PM Drawing Logs Options")]
        public DownloadPmDrawingLogOptions DownloadPmDrawingLogOptions { get; set; }

        [Title("Insurance Options")]
        public InsuranceOptions InsuranceOptions { get; set; }

        /// <summary>
        /// The property is named DownloadRfiOptions, while its type is DownloadPmRfiOptions.
        /// </summary>
        [Title("DownLoad PM Request For Informations")]
        public DownloadPmRfiOptions DownloadRfiOptions { get; set; }

        [Title("Download Jobs")]
        public bool DownloadJobs { get; set; }

        [Title("Download Job Phases")]
        public bool DownloadJobPhases { get; set; }

        [Title("Download Original Estimates")]
        public bool DownloadOriginalEstimates { get; set; }

        /// <summary>
        /// This member and the two change-order flags below carry no Title attribute, unlike every
        /// other member of this class.
        /// </summary>
        public ViewpointDownloadNotificationConfig NotificationConfig { get; set; }

        public bool DownloadSubcontractChangeOrders { get; set; }

        public bool DownloadPurchaseOrderChangeOrders { get; set; }

    }

    /// <summary>
    /// Groups the AP invoice switches. Each one defaults to false except AutoPostApInvoiceBatch,
    /// which is nullable, so an unset value (null) stays distinct from an explicit false.
    /// </summary>
    public  class  DownloadApInvoiceOptions
    {
        [Title("Download AP Invoices")]
        public bool DownloadApInvoices { get; set; }

        [Title("Download AP Invoice Attachments")]
        [Description("Selecting this will enter the related Attachment Files to AP Invoices.")]
        public bool DownloadApInvoiceAttachments { get; set; }

        [Title("Auto Post Approved AP Invoice Batches")]
        [Description("Selecting this will post the Approved AP Invoice Batch.")]
        public bool? AutoPostApInvoiceBatch { get; set; }


        [Title("Apply Validation Logid")]
        [Description("Apply validation logic when inserting Ap Invoices")]
        public bool ApplyValidationLogic { get; set; }
    }


    /// <summary>
    /// The description ties DownloadPrEmployees to inserts only and leaves updates to
    /// UpdatePrEmployees. All five flags are plain bools and default to false.
    /// </summary>
    public class DownloadPrEmployeeOptions
    {
        [Title("Download PrEmployees")]
        [Description("This will allow for inserts only, there is an explicit flag for updates if they are needed.")]
        public bool DownloadPrEmployees { get; set; }
        [Title("Ensure that sort names are unique.")]
        public bool EnsureSortNameUniqueness { get; set; }

        [Title("Update PrEmployees.")]
        [Description("Only turn this on if you are absolutely sure it is needed!")]
        public bool UpdatePrEmployees { get; set; }
        [Title("Download PrEmployee Attachments")]
        [Description("Selecting this will enter the related attachments for PrEmployees.")]
        public bool DownloadPrEmployeeAttachments { get; set; }

        [Title("Download PrEmployee Direct Deposits")]
        [Description("Selecting this will download PrEmployee Direct Deposits Info")]
        public bool DownloadPrEmployeeDirectDeposits { get; set; }


    }

    /// <summary>
    /// All four flags are nullable bools, so each one can be unset (null), true or false. The
    /// descriptions map them to coverage sets, coverages, compliances and policies in an external
    /// insurance system.
    /// </summary>
    public class InsuranceOptions
    {
        [Title("Download Vendor Insurance Coverage Sets")]
        [Description("Division Templates in myCOI")]
        public bool? DownloadVendorInsuranceCoverageSets { get; set; }

        [Title("Download Vendor Insurance Coverages")]
        [Description("Insurance Sets in myCOI")]
        public bool? DownloadVendorInsuranceCoverages { get; set; }

        [Title("Download Vendor / Subcontract Compliances")]
        [Description("Vendor / Assignment Compliances in myCOI")]
        public bool? DownloadVendorCompliances { get; set; }

        [Title("Download Vendor / Subcontract Insurance Policies")]
        [Description("Policy Status Details / Summaries in myCOI")]
        public bool? DownloadVendorInsurancePolicies { get; set; }
    }

    /// <summary>
    /// Nothing in this class stops DownloadPmDrawLogAttachments from being true while
    /// DownloadPmDrawLogs is false.
    /// </summary>
    public class DownloadPmDrawingLogOptions
    {
        [Title("Download PM Drawing Logs")]
        public bool DownloadPmDrawLogs { get; set; }

        [Title("Download PM Drawing Log Attachment Files")]
        [Description("Selecting this will enter the related Attachment Files to Downloaded Drawing Logs. In order for Drawing Log Attachments to be Downloaded Drawing Logs must also be selected to Download.")]
        public bool DownloadPmDrawLogAttachments { get; set; }
    }

    /// <summary>
    /// As with drawing logs, the attachment flag and the main flag are independent bools here, and
    /// both default to false.
    /// </summary>
    public class DownloadPmIssueOptions
    {
        [Title("Download PM Issues")]
        public bool DownloadPmIssues { get; set; }

        [Title("Download PM Issue Attachment Files")]
        [Description("Selecting this will enter the related Attachment Files to Downloaded Issues. In order for Issue Attachments to be Downloaded Issues must also be selected to Download.")]
        public bool DownloadPmIssueAttachments { get; set; }

    }

    /// <summary>
    /// The attachment flag here is named DownloadRfiAttachments, without the Pm prefix used by the
    /// main flag.
    /// </summary>
    public class DownloadPmRfiOptions
    {
        [Title("Download PM Rfis")]
        public bool DownloadPmRfis { get; set; }
        [Title("Download PM Rfi Attachment Files")]
        [Description("Selecting this will enter the related Attachment Files to Downloaded Rfis. In order for Rfi Attachments to be Downloaded Issues must also be selected to Download.")]
        public bool DownloadRfiAttachments { get; set; }
    }

    /// <summary>
    /// Per-source settings, where ServiceId identifies the source service these values apply to.
    /// Non-nullable numbers such as PayType and MaterialCostType read as 0 when omitted, so a 0
    /// cannot be told apart from an unset value. RecType, EquipmentCostType and
    /// QuantityToolCostType are nullable and stay null when left blank.
    /// </summary>
    public class ConfigDataSource
    {
        [Title("Source Service ID ")]
        [Description("Enter the Velrilin Service ID for the service you want to customize specific values for. This allows you to configure certain behaviors for the VP Download service based on the original source of the data that is being downloaded.  For example, if you are downloading Conformed data that was sourced from Papercut, you may want to configure it differently from data you are downloading that was sourced from Wright's Express.")]
        public int ServiceId { get; set; }
        [Title("Report Path")]
        [Description("Enter the path (On the Velrilin server) of an SSRS report that generates a report that will be run and attached to inserted records")]
        public string ReportPath { get; set; }

        /// <summary>
        /// CostCenterEntrySetting chooses between the Job field and the Reviewer Group. According
        /// to its description, ReviewerGroupFormat below applies only to the Reviewer Group choice.
        /// </summary>
        [Title("Cost Center Entry options")]
        [Description("Choose whether to enter CostCenter values into the Job field or the Reviewer Group field in Viewpoint")]
        public CostCenterEntrySetting CostCenterEntrySetting { get; set; }
        [Title("Reviewer Group Prefix")]
        [Description("If entering CostCenters as Reviewer Groups, The ReviewerGroup name will be prefixed with the contents of this field.")]
        public string ReviewerGroupFormat { get; set; }

        [Description("Enter the PayType to use for AP Invoice Lines")]
        public int PayType { get; set; }

        [Title("AR Invoice RecType")]
        [Description("Enter the RecType to use for AR Invoice records. If no value is entered, the default Viewpoint value will be used.")]
        public Int32? RecType { get; set; }

        /// <summary>
        /// The column name is given as free text. The model does not check that such a column
        /// exists in APUL.
        /// </summary>
        [Description("Enter the name of the field in the APUL table that the invoice line's WorkOrder value should be placed")]
        public string WorkOrderFieldName { get; set; }

        [Description("Enter the Cost Type to use when inserting JC Material Usage records (Job Cost only)")]
        public int MaterialCostType { get; set; }

        [Description("(optional) Enter the Cost Type to use when inserting JC Equipment Usage records (Job Cost only). If left blank, Viewpoint sets this value for you. Recommended you do not change this unless you know what you're doing!")]
        public Int32? EquipmentCostType { get; set; }

        [Description("(optional) The cost type to use if the line has metadata property called 'quantitytool'")]
        public Int32? QuantityToolCostType { get; set; }

        [Description("Enter a Reviewer Group to use on AP Invoice Lines where no Job number or GL Account number is present")]
        public string DefaultReviewerGroup { get; set; }
    }

    /// <summary>
    /// Timesheet settings. Company is a single int, unlike the company arrays in the company
    /// configs, and defaults to 0. HourTypeMappings is null until configured, and the model does
    /// not check that every earn type is mapped.
    /// </summary>
    public class TimeSheetConfigOptions
    {
        [Title("Download Timesheets into Viewpoint?")]
        public bool DownloadTimeSheets { get; set; }

        [Title("Hours Type Viewpoint Earn Type mappings")]
        [Description("Must map each EarnType in Viewpoint to a Conformed Hour Type.")]
        public TimesheetEarnRateMap[] HourTypeMappings { get; set; }

        public int Company { get; set; }
    }

    /// <summary>
    /// Maps one conformed HourType to one Viewpoint earn code. The array that holds these maps can
    /// contain the same HourType more than once.
    /// </summary>
    public class TimesheetEarnRateMap
    {
        /// <summary>
        /// Core resolves here through the enclosing PriviNia namespace, so the full type name is
        /// PriviNia.Core.ConformedDbModels.Cosa.HourType.
        /// </summary>
        public Core.ConformedDbModels.Cosa.HourType HourType { get; set; }
        public string EarnRateCode { get; set; }
    }

    /// <summary>
    /// Narrows the notification base for downloads. NotifyMeOf is overridden only to attach a
    /// title, a description and an Items list of four values. Its entries are plain strings, so
    /// matching them against those names depends on exact spelling.
    /// </summary>
    public class ViewpointDownloadNotificationConfig : NotificationConfigBase
    {
        [Title("Notify Me Of:")]
        [Description("Select the types of notification you would like to recieve")]
        [PriviNia.Core.ServiceConfigSchema.Attributes.Items(new string[] {
            "ApInserts",
            "ArInserts",
        "MatJobCostInserts",
        "EquipJobCostInserts"
        })]
        public override string[] NotifyMeOf { get; set; }
    }
}
