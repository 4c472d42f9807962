/*
 * Defines the Viewpoint upload connector settings: the database connection string, a real-time
 * toggle, one required options object per record type, and the notification settings. Each options
 * class has an UploadFromViewpoint switch. Some classes add filters or mapping choices, such as
 * date cutoffs, category exclusions, description override rules, and name- or email-based matching
 * to other records.
 */
using System;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace PriviNia.Partners.Viewpoint.ConfigModels
{
	/// <summary>
	/// Builds on ViewpointCompanyConfig and adds the upload-specific groups below.
	/// </summary>
	[TitleAttribute("Connector Schema")]
	public class ViewpointUploadConfig : ViewpointCompanyConfig
	{
		/// <summary>
		/// Expects key=value pairs for Server, Database, User ID and Password, as in the example.
		/// </summary>
		[TitleAttribute("Viewpoint database connection string")]
		[RequiredAttribute]
		[Description("Connection String for the Viewpoint database ex: Server=VP-SERVER.TheDomain.com;" +
		             " Database=Viewpoint; User ID=priviniauser; Password=thePassword")]
		public string ViewPointDbConnectionString { get; set; }

		/// <summary>
		/// Per the description, only customers, jobs and employees support real-time upload, so
		/// this flag does not affect other types.
		/// </summary>
		[TitleAttribute("Enable Real-Time Upload of Records")]
		[Description("If true, supported record types will be uploaded to Velrilin as soon as they are inserted or updated in Viewpoint. " +
		             "Record Types currently supported: Customers, Jobs, Employees")]
            public bool EnableRealTime { get; set; }

		[TitleAttribute("Customer Upload Options")]
		[RequiredAttribute]
		public CustomerOptions CustomerOptions { get; set; }

		[TitleAttribute("Employee Upload Options")]
		[RequiredAttribute]
		public EmployeeOptions EmployeeOptions { get; set; }

		[TitleAttribute("Equipment Upload Options")]
		[RequiredAttribute]
		public EquipmentOptions EquipmentOptions { get; set; }

		[TitleAttribute("Equipment Category Upload Options")]
		[RequiredAttribute]
		public EquipmentCatOptions EquipmentCatOptions { get; set; }

		[TitleAttribute("Firm Upload options")]
		[RequiredAttribute]
		public FirmOptions FirmOptions { get; set; }

		[TitleAttribute("Job Upload Options")]
		[RequiredAttribute]
		public JobOptions JobOptions { get; set; }

		[TitleAttribute("Phase Upload Options")]
		[RequiredAttribute]
		public PhaseOptions PhaseOptions { get; set; }

		[TitleAttribute("Vendor Upload Options")]
		[RequiredAttribute]
		public VendorOptions VendorOptions { get; set; }

		[TitleAttribute("Notification Configuration")]
		[RequiredAttribute]
		public ViewpointUploadNotificationConfig NotificationConfig { get; set; }
	}

	public class CustomerOptions
	{
		[TitleAttribute("Upload Customers from Viewpoint?")]
		public bool UploadFromViewpoint { get; set; }

		
	}

	public class EmployeeOptions
	{
		[TitleAttribute("Upload Employees from Viewpoint?")]
		public bool UploadFromViewpoint { get; set; }

		/// <summary>
		/// Nullable, so the cutoff can be left unset.
		/// </summary>
		[TitleAttribute("Exclude Employees Terminated Before a certain date?")]
		[Description("This option only applies to employees that have a value in their 'Date Terminated' box. " +
		             "(NOTE: This option will be ignored when uploading other records that are dependent on Employees, " +
		             "such as Jobs or Equipment.)")]
		public DateTime? EmployeeTerminatedExcludeDate { get; set; }
	}

	public class EquipmentOptions
	{
		[TitleAttribute("Upload Equipment from Viewpoint?")]
		public bool UploadFromViewpoint { get; set; }

		/// <summary>
		/// Nullable like the employee cutoff. Equipment with no SoldDate is never excluded by it.
		/// </summary>
		[TitleAttribute("Exclude Equipment sold before a given date?")]
		[Description("Any equipment whose 'SoldDate' value is before this date will not be uploaded. If a piece of equipment " +
		             "has no SoldDate value, it will be uploaded regardless.")]
		public DateTime? EquipExcludeSoldDate { get; set; }

		[TitleAttribute("Exclude Categories of Equipment")]
		[Description("List Tool Categories that will NOT be synced from Viewpoint.")]
		public string[] EquipCategoryExclusions { get; set; }


		/// <summary>
		/// Each entry pairs one category with one rule; the supported shortcodes are listed on
		/// ViewpointDescriptionOverrides.
		/// </summary>
		[TitleAttribute("Override Equipment Descriptions")]
		[Description("Adding an Override Rule allows you to select a Category and set a Rule for it " +
		             "that will create a new Description for each Item in the Category, based on " +
		             "properties of the Category and Item.")]
		public ViewpointDescriptionOverrides[] EquipmentDescriptionOverrides { get; set; }

		/// <summary>
		/// Matching compares the Dealer text with vendor names and only considers active, owned
		/// equipment.
		/// </summary>
		[TitleAttribute("Attempt to map Equipment 'dealers' to Vendors?")]
		[Description("If true, the system will attempt to match the 'Dealer' field of active, owned equipment " +
					 "to an existing Vendor. The mapping will be attempted by matching the text in the Dealer field " +
		             "to a Vendor's name.")]
		public bool MapDealersToVendors { get; set; }
	}

	public class EquipmentCatOptions
	{
		[TitleAttribute("Upload Equipment Categories from Viewpoint?")]
		public bool UploadFromViewpoint { get; set; }

		
	}

	public class JobOptions
	{
		[TitleAttribute("Upload Jobs from Viewpoint?")]
		public bool UploadFromViewpoint { get; set; }

		/// <summary>
		/// Matching uses email addresses on both sides; when false, uploaded jobs carry no project
		/// manager.
		/// </summary>
		[TitleAttribute("Attempt to Map Project Managers to Employees?")]
		[Description("If true, The system will attempt to map Project Managers to Employees by matching email " +
		             "addresses in both tables. Employees will then be mapped to Jobs. If false, uploaded " +
		             "Jobs will not have a Project Manager assigned to them.")]
		public bool ManagersArePeopleToo { get; set; }
	}

	/// <summary>
	/// Two separate switches, mirroring the job phase and phase master sources that
	/// CostCodeSyncOptions also keeps apart.
	/// </summary>
	public class PhaseOptions
	{
		[TitleAttribute("Upload Phases (from the Phase Master) from Viewpoint?")]
		public bool UploadFromViewpoint { get; set; }

		[TitleAttribute("Upload JobPhases from Viewpoint?")]
		public bool UploadJobPhasesFromViewpoint { get; set; }
	}

	public class VendorOptions
	{
		[TitleAttribute("Upload Vendors from Viewpoint?")]
		public bool UploadFromViewpoint { get; set; }
	}

	/// <summary>
	/// Firms have no matching entry among the options in ViewpointSynchronizerConfig.
	/// </summary>
	public class FirmOptions
	{
		[TitleAttribute("Upload Project Firms?")]
		public bool UploadFromViewpoint { get; set; }
	}
}
