/*
 * Maps a SeltaZa work order row onto a conformed work order as a set of field relationships
 * declared through fluent calls. DefineObjectRelationship sets the business key, the fields
 * compared for change detection, a computed Active flag, and ship-to address fields taken from a
 * left-joined address row. ActivateValratoFeatures adds two more left joins to department rows and
 * derives WorkOrderType and Department from whichever join matched. Both methods build on the same
 * inherited SourceTable.
 */
using System.Linq.Expressions;
using SqlGenerator;
using SqlGenerator.FieldRelationships;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core;
using ConformedDbModels = PriviNia.Core.ConformedDbModels;
using PriviNia.Partners.SeltaZa.Models;

namespace PriviNia.Partners.SeltaZa.SqlGenerators
{
    public class WorkOrderToWorkOrder : SeltaZaRelationshipBase<WorkOrder, ConformedDbModels.WorkOrder>
    {
        public WorkOrderToWorkOrder(int serviceId, int organizationId, SyncOptions syncOptions,
            AccountDbContext conformedContext = null)
            : base(serviceId, organizationId, syncOptions, conformedContext)
        {
        }

        public override void DefineObjectRelationship()
        {
            // Source text is trimmed before it is mapped, so trailing padding in SeltaZa values is
            // not seen as a change.
            SourceField(s => s.Description.Trim())
                .IsEqualTo(d => d.Description)
                .IsUsedInChangeCompare();

            // Trimmed Code is the only field this class marks as part of the business key; it is
            // not used in change comparison.
            SourceField(s => s.Code.Trim())
                .IsEqualTo(d => d.Number)
                .IsPartOfBusinessKey();
            
            SourceField(s => s.ContractNumber.Trim())
                .IsEqualTo(d => d.ContractCode)
                .IsUsedInChangeCompare();

            SourceField(s => s.WoJobNumber.Trim())
                .IsEqualTo(d => d.JobNumber)
                .IsUsedInChangeCompare();

            // A HoldStatus of "C" gives false and any other value gives true, so "H" maps to true.
            // A null HoldStatus fails the SQL equality test and falls to Else, which is also true.
            DestinationField(d => d.Active, false)
                .Case()
                .When(SourceTable, order => order.HoldStatus == "C").Then(false)
                .Else(true)
                .IsUsedInChangeCompare();

            // Address rows are matched on company code and organization, and on the work order's
            // WoJobNumber equalling the address Code. The same WoJobNumber also feeds JobNumber
            // above.
            var addressJoin = LeftJoin<WorkOrderAddress>()
                .On<WorkOrder>(SourceTable, (address, wo) => address.CompanyCode == wo.CompanyCode
                                                             && wo.WoJobNumber == address.Code
                                                             && address.OrganizationId == wo.OrganizationId);

            SourceField(addressJoin, s => s.ShipToAddress1)
                .IsEqualTo(s => s.Address1)
                .IsUsedInChangeCompare();
            
            SourceField(addressJoin, s => s.ShipToAddress2)
                .IsEqualTo(s => s.Address2)
                .IsUsedInChangeCompare();
            
            SourceField(addressJoin, s => s.ShipToName)
                .IsEqualTo(s => s.SiteDescription)
                .IsUsedInChangeCompare();
            
            SourceField(addressJoin, s => s.ShipToCity)
                .IsEqualTo(s => s.City)
                .IsUsedInChangeCompare();
            
            SourceField(addressJoin, s => s.ShipToState)
                .IsEqualTo(s => s.State)
                .IsUsedInChangeCompare();
            
            SourceField(addressJoin, s => s.ShipToZipCode)
                .IsEqualTo(s => s.Zip)
                .IsUsedInChangeCompare();
        }

        public void ActivateValratoFeatures()
        {
            // This non-contract join compares characters two to four of the trimmed department
            // code and the trimmed division. The code must end in "SW" and ContractNumber must be
            // null or empty. For example, department "D123SW" and division "X123" both yield
            // "123".
            var departmentJoin = LeftJoin<PrDepartment>()
                .On<WorkOrder>(SourceTable, (department, wo) => department.Code.Trim().Substring(1, 3) ==
                                                                wo.WoJobDivision.Trim().Substring(1, 3) &&
                                                                string.IsNullOrEmpty(wo.ContractNumber) &&
                                                                department.Code.Trim().EndsWith("SW") &&
                                                                wo.OrganizationId == department.OrganizationId &&
                                                                department.CompanyCode == wo.CompanyCode);
            // This contract join compares characters two to four of the department code with the
            // first three characters of the contract number, and it needs an "SA" suffix. For
            // example, "D456SA" matches contract "456-01". Unlike the join above, it does not
            // check for an empty contract.
            var contractDepartmentJoin = LeftJoin<PrDepartment>()
                .On<WorkOrder>(SourceTable, (department, wo) => department.Code.Trim().Substring(1, 3) ==
                                                                wo.ContractNumber.Trim().Substring(0, 3) &&
                                                                department.Code.Trim().EndsWith("SA") &&
                                                                wo.OrganizationId == department.OrganizationId &&
                                                                department.CompanyCode == wo.CompanyCode);

            // The When branches are evaluated in order, so a row matching both joins gets "Service
            // Work Order". A row matching neither gets null.
            DestinationField(d => d.WorkOrderType, false).Case()
                .When(departmentJoin, s => s.ServiceDbId != null).Then("Service Work Order")
                .When(contractDepartmentJoin, s => s.ServiceDbId != null).Then("Service Work Order Against Contracts")
                .Else(null)
                .IsUsedInChangeCompare();

            // Each department join is paired with its conformed Department table so that the
            // Department field below can take the conformed row.
            var valratoDepartment = ConformedTableFor<ConformedDbModels.Department>(departmentJoin);
            var valratoContractDepartment = ConformedTableFor<ConformedDbModels.Department>(contractDepartmentJoin);

            // Coalescing prefers the non-contract department and falls back to the contract one,
            // which matches the order used for WorkOrderType.
            DestinationField(d => d.Department, false)
                .From(valratoDepartment, valratoContractDepartment,
                    (department, department1) => department ?? department1)
                .IsUsedInChangeCompare();
        }
    }
}
