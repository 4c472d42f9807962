/*
 * Defines the Viewpoint synchronizer settings, with one options object per record type. Each
 * options property is tagged with the sync procedure name, the conformed record type and whether
 * Viewpoint may act as system of record. GetSyncerList reads those tags by reflection and pairs
 * them with the configured options to build the syncer list. Adding a syncable record type
 * therefore means adding a SyncOptions property that carries a SyncOptions attribute. Cost code
 * options use their own type, with separate flags for job phases and phase master records.
 */
using PriviNia.Core.ConfigModels;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.ServiceConfigSchema.Attributes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace PriviNia.Partners.Viewpoint.ConfigModels
{
	/// <summary>
	/// The generic argument ties the base class's filter to ViewpointSynchronizerFilter.
	/// </summary>
	public class ViewpointSynchronizerConfig : SynchronizerConfigBase<ViewpointSynchronizerFilter>
	{
		[TitleAttribute("Options for syncing Customers to other systems")]
		[SyncOptions("VPLoadCustomers", typeof(Customer), true)]
		public SyncOptions SyncCustomers { get; set; }

		[TitleAttribute("Options for syncing Jobs to other systems as CostCenters")]
		[SyncOptions("VPLoadCostCenters", typeof(CostCenter), true)]
		public SyncOptions SyncCostCenters { get; set; }

		[TitleAttribute("Options for syncing Jobs to other systems as Locations")]
		[SyncOptions("VPLoadLocations", typeof(Location), true)]
		public SyncOptions SyncLocations { get; set; }

		[TitleAttribute("Options for syncing Employees to other systems")]
		[SyncOptions("VPLoadEmployees", typeof(Employee), true)]
		public SyncOptions SyncEmployees { get; set; }

		[TitleAttribute("Options for syncing Equipment Categories to other systems")]
		[SyncOptions("VPLoadEquipmentCategories", typeof(Category), true)]
		public SyncOptions SyncCategories { get; set; }

		
		/// <summary>
		/// The false third argument becomes CanBeSystemOfRecord, which GetSyncerList passes to
		/// Syncer regardless of the IsSystemOfRecord value set here.
		/// </summary>
		[TitleAttribute("Sync Equipment to Manufacturers")]
		[Description("Options for syncing Makes (Manufacturers) from Equipment records to other systems. Required for syncing " +
		             "Models and Items. NOTE: Regardless of settings here, Viewpoint will NOT be considered the System of " +
		             "Record for Manufacturers.")]
		[SyncOptions("VPLoadManufacturers", typeof(Manufacturer), false)]
		public SyncOptions SyncManufacturers { get; set; }

		/// <summary>
		/// As with manufacturers, CanBeSystemOfRecord is false. Models must sync before items can.
		/// </summary>
		[TitleAttribute("Sync Equipment to Models")]
		[Description("Models are created from by taking all unique combination of the following Equipment fields: " +
		             "Description, Model, Make (Manufacturer), Category Code, Year. Required for syncing Items. " +
		             "NOTE: Regardless of settings here, Viewpoint will NOT be considered the System of " +
		             "Record for Models.")]
		[SyncOptions("VPLoadModels", typeof(Model), false)]
		public SyncOptions SyncModels { get; set; }

		[TitleAttribute("Options for syncing Equipment to other systems as Items")]
		[SyncOptions("VPLoadEquipment", typeof(Item), true)]
		public SyncOptions SyncItems { get; set; }

		/// <summary>
		/// This property is typed CostCodeSyncOptions rather than SyncOptions, so GetSyncerList's
		/// type filter skips it and its attribute is not read there.
		/// </summary>
		[TitleAttribute("Options for syncing Phases to other systems ")]
		[Description("NOTE: you should NOT activate both Job Phase sync and Phase Master sync")]
		[SyncOptions("VPLoadCostCodes", typeof(CostCode), true)]
		public CostCodeSyncOptions SyncCostCodes { get; set; }


		[TitleAttribute("Options for syncing Vendors to other systems ")]
		[SyncOptions("VPLoadVendors", typeof(Vendor), true)]
		public SyncOptions SyncVendors { get; set; }

		/// <summary>
		/// Worked case from the description: with default company 1, Job 556 in company 2 becomes
		/// 556-C2. A value set here replaces the hyphen.
		/// </summary>
		[TitleAttribute("Number-company/group separator")]
		[Description("The separator used when syncing numbers for objects outside of the default group/company. If you have an object " +
		             "(e.g. Jobs) that has a company number different from the default company, the Number will include its " +
		             "company number. This character separates the Number from the company number. The default character is a " +
		             "hyphen (-). Example: if our configuration has a default company of 1 and a Job is synced whose Number is 556 " +
		             "and company is 2, the number will be 556-C2 in conformed. If specified, the hyphen will be replaced by the " +
		             "string below.")]
		public string NumberSeparator { get; set; }

		/// <summary>
		/// Builds one Syncer per public instance property whose declared type is exactly
		/// SyncOptions. Nine properties in this class qualify.
		/// </summary>
		public List<Syncer> GetSyncerList()
		{
			// The PropertyType check is exact equality, so CostCodeSyncOptions and any subclass of
			// SyncOptions are left out. Reflection returns properties in no guaranteed order, so
			// callers should not rely on the list order.
			var fields = typeof(ViewpointSynchronizerConfig).GetProperties(BindingFlags.Instance | BindingFlags.Public).Where(p => p.PropertyType == typeof(SyncOptions));

			if (fields == null) throw new Exception();

			// Each property yields its current value, which is null if never set and is passed to
			// Syncer as is. A qualifying property without SyncOptionsAttribute gives a null at and
			// throws NullReferenceException when its RecordType is read.
			var viewpointSyncers =
					fields.Select(pi => new {pi, so = (SyncOptions)pi.GetValue(this)})
							.Select(a => new {a, at = a.pi.GetCustomAttribute<SyncOptionsAttribute>()})
							.Select(a => new Syncer(a.a.so, a.at.RecordType, a.at.SyncProcName, a.at.CanBeSystemOfRecord))
							.ToList();

			return viewpointSyncers;
		}

	}

	/// <summary>
	/// Per record type: whether to publish records to conformed and whether Viewpoint records may
	/// update data from other systems.
	/// </summary>
	public class SyncOptions
	{
		[TitleAttribute("Sync to Conformed?")]
		[Description("If true, this type of record will be made available to other systems")]
		public bool SyncToConformed { get; set; }

		[TitleAttribute("Is Viewpoint the \"System of Record\" for this type of record?")]
		[Description("If false, records from Viewpoint will not be allowed to update data from other systems. Such records " +
		             "will only be used to create new data")]
		public bool IsSystemOfRecord { get; set; }
	}

	/// <summary>
	/// Holds two independent flag pairs, one for Job Phases and one for Phase Master records.
	/// SyncCostCodes' description warns against enabling both.
	/// </summary>
	public class CostCodeSyncOptions
	{
		[TitleAttribute("Sync Job Phases Conformed?")]
		[Description("If true, Job Phases will be made available to other systems")]
		public bool SyncToConformed { get; set; }

		[TitleAttribute("Is Viewpoint the \"System of Record\" for Cost Codes of record sourced from Job Phases?")]
		[Description("If false, records from Viewpoint will not be allowed to update Cost Codes from other systems. Such records " +
		             "will only be used to create new data")]
		public bool IsSystemOfRecord { get; set; }

		[TitleAttribute("Sync Phase Master records to Conformed?")]
		[Description("If true, Phase Master records (aka Phases not associated directly with Jobs) type of record will be made available to other systems")]
		public bool SyncPhaseMasterToConformed { get; set; }

		[TitleAttribute("Is Viewpoint the \"System of Record\" for Cost Codes of record sourced from Phase Master?")]
		[Description("If false, records from Viewpoint will not be allowed to update Cost Codes from other systems. Such records " +
					 "will only be used to create new data")]
		public bool IsSystemOfRecordForPhaseMaster { get; set; }


	}


	
}
