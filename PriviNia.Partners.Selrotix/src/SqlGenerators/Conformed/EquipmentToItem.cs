/*
 * Builds the conformed Item row for each piece of source equipment that has an equipment code.
 * Plain columns are copied, two date columns are chosen by ownership status, and five foreign keys
 * are filled by left-joining related source tables and resolving each one to its conformed table's
 * Id. The model join relies on the same trimmed Year, Model, Description and Make values, and on
 * the NoManufacturerName constant, that EquipmentToSdbModel and EquipmentToSdbManufacturer write,
 * so those mappings and this join must stay in step.
 */
using PriviNia.Core.ConfigModels.Synchronizer;
using SqlGenerator;
using SqlGenerator.FieldRelationships.Joins;
using System;

namespace PriviNia.Partners.Selrotix.SqlGenerators.Conformed
{
    public class EquipmentToItem : ViewpointTableRelationshipDefinitionBase<Models.Equipment, PriviNia.Core.ConformedDbModels.Item>
    {
        public EquipmentToItem(int serviceId, int organizationId, SyncOptions syncOptions, PriviNia.Core.AccountDbContext conformedContext = null) 
            : base(serviceId, organizationId, syncOptions, conformedContext)
        {

        }

        public EquipmentToItem(PriviNia.Core.SqlGenerator.ISqlGeneratorExecutionContext executionContext, ITableProvider tableProvider,
            PriviNia.Core.AccountDbContext conformedContext, ViewpointContext sdbContext) 
            : base(executionContext, tableProvider, conformedContext, sdbContext)
        {

        }

        public override void DefineObjectRelationshipForInsertsOnly()
        {
            // New items start with zero costs and quantities except QuantityOnHand, which is 1.0,
            // so each inserted item counts as one unit on hand. None of these columns appears in
            // DefineObjectRelationship.
            base.DestinationField(t => t.StandardCost, false).TransformsDirectlyTo(0.0);
            base.DestinationField(t => t.AverageCost, false).TransformsDirectlyTo(0.0);
            base.DestinationField(t => t.QuantityOnHand, false).TransformsDirectlyTo(1.0);
            base.DestinationField(t => t.QuantityBackOrdered, false).TransformsDirectlyTo(0.0);
            base.DestinationField(t => t.QuantityAllocated, false).TransformsDirectlyTo(0.0);
            base.DestinationField(t => t.QuantityOnBackOrder, false).TransformsDirectlyTo(0.0);
            base.DestinationField(t => t.QuantityOnOrder, false).TransformsDirectlyTo(0.0);
            base.DefineObjectRelationshipForInsertsOnly();

        }

        public override void DefineObjectRelationship()
        {
            // The trimmed equipment code becomes Number, and the filter on the next line drops
            // rows whose code is null.
            base.DestinationField(t => t.Number, false).From(SourceTable, s => s.EquipmentCode.Trim());
            base.SourceWhere(s => s.EquipmentCode != null);
            base.SourceField(s => s.Description).IsEqualTo(t => t.Description).IsUsedInChangeCompare();
            base.SourceField(s => s.EquipmentNotes).IsEqualTo(t => t.Notes).IsUsedInChangeCompare();
            base.SourceField(s => s.PurchasedPrice).IsEqualTo(t => t.StandardPrice).IsUsedInChangeCompare();
            base.SourceField(s => s.ReplacementCost).IsEqualTo(t => t.CurrentCost).IsUsedInChangeCompare();
            base.SourceField(s => s.LicenseState).IsEqualTo(t => t.LicenseState).IsUsedInChangeCompare();
            base.SourceField(s => s.LicenseNumber).IsEqualTo(t => t.LicenseNumber).IsUsedInChangeCompare();
            base.SourceField(s => s.LicenseExpirationDate).IsEqualTo(t => t.LicenseExpiration).IsUsedInChangeCompare();
            base.SourceField(s => s.VINSerialNumber).IsEqualTo(t => t.SerialNumber).IsUsedInChangeCompare();
            base.SourceField(s => s.OwnershipStatus).IsEqualTo(t => t.OwnershipStatus).IsUsedInChangeCompare();
            base.SourceField(s => s.Status).IsEqualTo(t => t.Status).IsUsedInChangeCompare();

            // Status O takes PurchasedDate and status L takes LeaseStartDate; any other value,
            // including null, falls to Else and gives null. The matching Case for DateSoldLeaseEnd
            // uses SoldDate and LeaseEndDate in the same way.
            base.DestinationField(t => t.DatePurchLeaseStart).Case()
                .When(SourceTable, s => s.OwnershipStatus == "O").Then(SourceTable, s => s.PurchasedDate)
                .When(SourceTable, s => s.OwnershipStatus == "L").Then(SourceTable, s => s.LeaseStartDate)
                .Else(null);

            base.DestinationField(t => t.DateSoldLeaseEnd).Case()
                .When(SourceTable, s => s.OwnershipStatus == "O").Then(SourceTable, s => s.SoldDate)
                .When(SourceTable, s => s.OwnershipStatus == "L").Then(SourceTable, s => s.LeaseEndDate)
                .Else(null);

            // As a left join, this keeps equipment that has no category. A match needs key,
            // organization and company to agree, and the conformed Category found through it
            // supplies Category_Id.
            var eqCategory = base.LeftJoin<Models.EquipmentCategory>().On(SourceTable,
                (ec, equip) => (long)equip.CategoryKeyID == ec.KeyId
                               && equip.OrganizationId == ec.OrganizationId
                               && equip.Company == ec.Company);

            var eqCategoryConformed = base.ConformedTableFor<PriviNia.Core.ConformedDbModels.Category>(eqCategory);

            base.SourceField(eqCategoryConformed, c => c.Id).IsEqualTo(t => t.Category_Id).IsUsedInChangeCompare();

            // Each text column matches either on the trimmed equipment value or when both sides
            // are empty. For example, an equipment Year of ' 2019' trims to '2019' and matches a
            // model Year of '2019'. A null or empty make matches the model whose EquipmentMake is
            // NoManufacturerName.
            var eqModel = base.LeftJoin<Models.SdbModelView>()
                              .On<Models.Equipment, PriviNia.Core.ConformedDbModels.Category>(SourceTable, eqCategoryConformed,
                              (model, equip, category) => model.OrganizationId == equip.OrganizationId 
                              && model.Company == equip.Company
                              && equip.CategoryKeyID == model.CategoryKeyId
                              && (equip.Year.Trim() == model.Year || (string.IsNullOrEmpty(equip.Year) && string.IsNullOrEmpty(model.Year)))
                              && (equip.Model.Trim() == model.EquipmentModel || (string.IsNullOrEmpty(equip.Model) && string.IsNullOrEmpty(model.EquipmentModel)))
                              && (equip.Description.Trim() == model.EquipmentDescription || (string.IsNullOrEmpty(equip.Description) && string.IsNullOrEmpty(model.EquipmentDescription)))
                              && (equip.Make.Trim() == model.EquipmentMake || (string.IsNullOrEmpty(equip.Make) && model.EquipmentMake == EquipmentToSdbManufacturer.NoManufacturerName)));

            var eqModelConformed = base.ConformedTableFor<PriviNia.Core.ConformedDbModels.Model>(eqModel);

            base.SourceField(eqModelConformed, sm => sm.Id).IsEqualTo(t => t.Model_Id).IsUsedInChangeCompare();

            // Equipment with no matching employee still comes through this left join, and the
            // resolved conformed employee Id fills EmployeeAssignedTo_Id.
            var eqEmployee = base.LeftJoin<Models.Employee>()
                .On(SourceTable, (employee, equipment) => (long?)equipment.EmployeeKeyID == employee.KeyId && employee.OrganizationId == equipment.OrganizationId);

            var eqEmployeeConformed = base.ConformedTableFor<PriviNia.Core.ConformedDbModels.Employee>(eqEmployee);

            base.SourceField(eqEmployeeConformed, se => se.Id).IsEqualTo(t => t.EmployeeAssignedTo_Id).IsUsedInChangeCompare();

            // The vendor is the one the equipment is leased from, matched by LeasedFromVendorKeyId
            // within the same organization; its conformed Id fills Vendor_Id.
            var eqVendor = base.LeftJoin<Models.Vendor>()
                .On(SourceTable, (sv, s) => sv.KeyId == s.LeasedFromVendorKeyId && sv.OrganizationId == s.OrganizationId);

            var eqVendorConformed = base.ConformedTableFor<PriviNia.Core.ConformedDbModels.Vendor>(eqVendor);

            base.SourceField(eqVendorConformed, tv => tv.Id).IsEqualTo(t => t.Vendor_Id).IsUsedInChangeCompare();

            // Jobs resolve to conformed CostCenter rows, and the CostCenter Id fills
            // CostCenter_Id.
            var eqJob = base.LeftJoin<Models.Job>()
                .On(SourceTable, (sj, s) => sj.KeyId == s.JobKeyID && sj.OrganizationId == s.OrganizationId);

            var eqJobConformed = base.ConformedTableFor<PriviNia.Core.ConformedDbModels.CostCenter>(eqJob);

            base.SourceField(eqJobConformed, tc => tc.Id).IsEqualTo(t => t.CostCenter_Id).IsUsedInChangeCompare();
        }
    }
}
