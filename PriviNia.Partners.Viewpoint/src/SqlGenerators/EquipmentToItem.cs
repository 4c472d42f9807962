/*
 * Declares how source equipment rows become conformed item rows. The mapping builds a business-key
 * number from the equipment code and company, copies descriptive fields, and picks purchase or
 * lease dates by ownership status. It also resolves manufacturer, model, category, employee,
 * vendor and cost center ids through left joins. DefineObjectRelationship holds the general
 * mapping, while DefineObjectRelationshipForInsertsOnly adds fixed cost and quantity defaults and
 * then calls the base version. The company configuration and separator set in the constructor feed
 * both the number expression and the employee join, so both build suffixed numbers the same way.
 */
using System;
using System.Data.Entity;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.SqlGenerator;
using PriviNia.Partners.Viewpoint.Models;
using PriviNia.Partners.Viewpoint.ConfigModels;
using SqlGenerator;

namespace PriviNia.Partners.Viewpoint.SqlGenerators
{
	public class EquipmentToItem : ViewpointTableRelationshipDefinitionBase<Equipment, Item>
	{
		/// <summary>
		/// Text placed between the code and the company suffix; after construction it is never null
		/// or empty.
		/// </summary>
		private readonly string _numberSeparator;
		private readonly ICompanyConfig _companyConfiguration;

		public EquipmentToItem(ICompanyConfig companyConfiguration, string numberSeparator, int serviceId, int organizationId, bool isSystemOfRecord, PriviNia.Core.AccountDbContext conformedContext = null) : base(serviceId, organizationId, isSystemOfRecord, conformedContext)
		{
			_companyConfiguration = companyConfiguration;
			// A null or empty separator falls back to "-", so code "EX1" in company 3 becomes
			// "EX1-C3".
			_numberSeparator = string.IsNullOrEmpty(numberSeparator) ? "-" : numberSeparator;
		}

		/// <summary>
		/// A new item starts with a quantity on hand of 1 and every cost and other quantity at 0;
		/// the base implementation is called only after these are set.
		/// </summary>
		public override void DefineObjectRelationshipForInsertsOnly()
		{
			DestinationField(t => t.StandardCost, false).TransformsDirectlyTo(0.0);
			DestinationField(t => t.AverageCost, false).TransformsDirectlyTo(0.0);
			DestinationField(t => t.QuantityOnHand, false).TransformsDirectlyTo(1.0);
			DestinationField(t => t.QuantityBackOrdered, false).TransformsDirectlyTo(0.0);
			DestinationField(t => t.QuantityAllocated, false).TransformsDirectlyTo(0.0);
			DestinationField(t => t.QuantityOnBackOrder, false).TransformsDirectlyTo(0.0);
			DestinationField(t => t.QuantityOnOrder, false).TransformsDirectlyTo(0.0);

			base.DefineObjectRelationshipForInsertsOnly();
		}
			
		public override void DefineObjectRelationship()
		{
			// Default-company rows keep the trimmed code; others get the separator, "C" and the
			// company appended. For example, code " EX1 " in company 2 with "-" gives "EX1-C2".
			// This number is the business key that matches existing items.
			DestinationField(t => t.Number, false)
				.Case()
					.When(SourceTable, c => c.Company == _companyConfiguration.DefaultCompany)
						.Then(SourceTable, c => c.EquipmentCode.Trim())
				.Else(SourceTable, c => c.EquipmentCode.Trim() + _numberSeparator + "C" + c.Company)
				.IsPartOfBusinessKey(EqualitySetting.Normal, CaseSensitivitySetting.Normal);

			// Equipment without a code has nothing to build a number from, so it is left out of
			// the source.
			SourceWhere(s => (s.EquipmentCode != null));

			SourceField(s => s.Description).IsEqualTo(t => t.Description).IsUsedInChangeCompare();
			SourceField(s => s.EquipmentNotes).IsEqualTo(t => t.Notes).IsUsedInChangeCompare();
			SourceField(s => s.PurchasedPrice).IsEqualTo(t => t.StandardPrice).IsUsedInChangeCompare();
			SourceField(s => s.ReplacementCost).IsEqualTo(t => t.CurrentCost).IsUsedInChangeCompare();
			SourceField(s => s.LicenseState).IsEqualTo(t => t.LicenseState).IsUsedInChangeCompare();
			SourceField(s => s.LicenseNumber).IsEqualTo(t => t.LicenseNumber).IsUsedInChangeCompare();
			SourceField(s => s.LicenseExpirationDate).IsEqualTo(t => t.LicenseExpiration).IsUsedInChangeCompare();
			SourceField(s => s.VINSerialNumber).IsEqualTo(t => t.SerialNumber).IsUsedInChangeCompare();
			SourceField(s => s.OwnershipStatus).IsEqualTo(t => t.OwnershipStatus).IsUsedInChangeCompare();
			SourceField(s => s.Status).IsEqualTo(t => t.Status).IsUsedInChangeCompare();

			// Owned ("O") equipment takes its purchase date and leased ("L") equipment its lease
			// start; any other status gives null. DateSoldLeaseEnd below follows the same split
			// with sold and lease end dates.
			DestinationField(t => t.DatePurchLeaseStart, false)
				.Case()
					.When(SourceTable, s => s.OwnershipStatus == "O")
						.Then(SourceTable, s => s.PurchasedDate)
					.When(SourceTable, s => s.OwnershipStatus == "L")
						.Then(SourceTable, s => s.LeaseStartDate)
				.Else(null);

			DestinationField(t => t.DateSoldLeaseEnd, false)
				.Case()
					.When(SourceTable, s => s.OwnershipStatus == "O")
						.Then(SourceTable, s => s.SoldDate)
					.When(SourceTable, s => s.OwnershipStatus == "L")
						.Then(SourceTable, s => s.LeaseEndDate)
				.Else(null);

			// A null or empty make is compared as an empty string and other makes are trimmed.
			// This is the same normalization EquipmentToManufacturer applies when it writes Name.
			var manufacturerTable = LeftJoin<Manufacturer>()
				.On(SourceTable, (tma, s) => (string.IsNullOrEmpty(s.Make) ? string.Empty : s.Make.Trim()) == tma.Name && tma.Organization_Id == s.OrganizationId);

			var equipmentCategoryTable = LeftJoin<EquipmentCategory>().On(SourceTable, (c, s) => s.Category_Id == c.Id);

			// The category comes from the equipment category through the conformed type mapping,
			// not through a direct join on Category.
			var categoryTable = ConformedType<Category>().For(equipmentCategoryTable);
			SourceField(categoryTable, c => c.Id).IsEqualTo(t => t.Category_Id).IsUsedInChangeCompare();

			// A model matches only when organization, category, manufacturer and model type Tool
			// all agree. Year, description and name must each match after trimming, and an empty
			// stored value also accepts a missing source value. These are the key fields
			// EquipmentToModel builds.
			var modelTable = LeftJoin<Model>()
				.On(SourceTable, manufacturerTable, categoryTable, (tmo, s, tma, tc) => tmo.Organization_Id == s.OrganizationId
																						&& tc.Id == tmo.Category_Id
																						&& tma.Id == tmo.Manufacturer_Id
																						&& ((tmo.Year == "" && s.Year == null) || tmo.Year.Trim() == s.Year.Trim())
																						&& ((string.IsNullOrEmpty(tmo.Description) && string.IsNullOrEmpty(s.Description)) || tmo.Description.Trim() == s.Description.Trim())
																						&& ((tmo.Name == "" && s.Model == null) || tmo.Name.Trim() == s.Model.Trim())
																						&& tmo.ModelType == ModelType.Tool);

			SourceField(modelTable, sm => sm.Id).IsEqualTo(t => t.Model_Id).IsUsedInChangeCompare();

			// The source operator is resolved to its code, and that code is then matched to the
			// shared employee's number within the same organization. Outside the default company
			// the number carries the employee's company suffix, as EmployeeToEmployee builds it.
			var equipmentTale = LeftJoin<PriviNia.Partners.Viewpoint.Models.Employee>().On(SourceTable, (se, s) => s.Operator_Id == se.Id);
			var employeeTable = LeftJoin<PriviNia.Core.ConformedDbModels.Employee>()
				.On(equipmentTale, (te, se) => se.OrganizationId == te.Organization_Id
												&& ((se.Company == _companyConfiguration.DefaultCompany && se.EmployeeCode.ToString().Trim() == te.Number)
													|| (se.Company != _companyConfiguration.DefaultCompany && se.EmployeeCode.ToString().Trim() + _numberSeparator + "C" + se.Company == te.Number)));
			// Both joins are left joins, so this stays null when the operator or its matching
			// employee is absent.
			SourceField(employeeTable, se => se.Id).IsEqualTo(t => t.EmployeeAssignedTo_Id).IsUsedInChangeCompare();

			// Vendor and cost center are each found in two steps: source id to source row, then
			// source code to the conformed number in the same organization, compared after
			// trimming.
			var vendorTable = LeftJoin<PriviNia.Partners.Viewpoint.Models.Vendor>().On(SourceTable, (sv, s) => sv.Id == s.LeasedFromVendor_Id);
			var conformedVendorTable = LeftJoin<PriviNia.Core.ConformedDbModels.Vendor>()
				.On(vendorTable, (tv, sv) => sv.OrganizationId == tv.Organization_Id && sv.Code.ToString().Trim() == tv.Number.Trim());
			SourceField(conformedVendorTable, tv => tv.Id).IsEqualTo(t => t.Vendor_Id).IsUsedInChangeCompare();

			var jobTable = LeftJoin<Job>().On(SourceTable, (sj, s) => sj.Id == s.Job_Id);
			var costCenterTable = LeftJoin<PriviNia.Core.ConformedDbModels.CostCenter>()
				.On(jobTable, (tc, sj) => tc.Organization_Id == sj.OrganizationId && sj.JobCode.Trim() == tc.Number.Trim());
			SourceField(costCenterTable, tc => tc.Id).IsEqualTo(t => t.CostCenter_Id).IsUsedInChangeCompare();
		}
	}
}
