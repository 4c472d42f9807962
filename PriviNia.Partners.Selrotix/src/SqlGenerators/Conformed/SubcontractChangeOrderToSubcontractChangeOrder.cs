/*
 * Maps each Selrotix subcontract change order header to a conformed SubcontractChangeOrder. Inner
 * joins to the source Job and Subcontract rows, each converted to its conformed table, supply
 * Project_Id and Subcontract_Id. Title, number, posted date and total come straight from the
 * header, and Status is fixed.
 */
using Dapper;
using PriviNia.Core;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Partners.Selrotix.ConfigModels;
using PriviNia.Partners.Selrotix.Models;
using SourceTable = PriviNia.Partners.Selrotix.Models.SubcontractChangeOrderHeader;

namespace PriviNia.Partners.Selrotix.SqlGenerators.Conformed
{
    public class SubcontractChangeOrderToSubcontractChangeOrder : ViewpointNonKeyIdRelationshipDefinitionBase<SourceTable, PriviNia.Core.ConformedDbModels.SubcontractChangeOrder>
    {
        public SubcontractChangeOrderToSubcontractChangeOrder(int serviceId, int organizationId, SyncOptions syncOptions, AccountDbContext conformedContext = null) : base(serviceId, organizationId, syncOptions, conformedContext)
        {
        }

        public SubcontractChangeOrderToSubcontractChangeOrder(PriviNia.Core.SqlGenerator.ISqlGeneratorExecutionContext executionContext, SqlGenerator.ITableProvider tableProvider, AccountDbContext conformedContext, ViewpointContext sdbContext) : base(executionContext, tableProvider, conformedContext, sdbContext)
        {
        }

        public override void DefineObjectRelationship()
        {
            // Job supplies the project: the header's JobSdbId is matched within its
            // OrganizationId.
            var projectTable = InnerJoin<Job>().On<SourceTable>(SourceTable, (job, po) => job.OrganizationId == po.OrganizationId && job.ServiceDbId == po.JobSdbId);
            var conformedProjectTable = ConformedTableFor<PriviNia.Core.ConformedDbModels.Project>(projectTable);

            SourceField(conformedProjectTable, x => x.Id).IsEqualTo(b => b.Project_Id).IsUsedInChangeCompare();

            // The lambda names are reused here: po is the joined Subcontract row and poco is the
            // source header, matched on OrganizationId and SubcontractSdbId.
            var subcontractTable = InnerJoin<Subcontract>().On<SourceTable>(SourceTable, (po, poco) => po.OrganizationId == poco.OrganizationId && po.ServiceDbId == poco.SubcontractSdbId);
            var conformedSubcontractTable = ConformedTableFor<PriviNia.Core.ConformedDbModels.Subcontract>(subcontractTable);

            SourceField(conformedSubcontractTable, x => x.Id).IsEqualTo(b => b.Subcontract_Id).IsUsedInChangeCompare();

            SourceField(x => x.Title).IsEqualTo(b => b.Title).IsUsedInChangeCompare();

            // PostedDate is mapped to both ChangeOrderDate and ApprovalDate, so the two always
            // match.
            SourceField(a => a.PostedDate).IsEqualTo(b => b.ChangeOrderDate).IsUsedInChangeCompare();
            SourceField(a => a.ChangeOrderNumber).IsEqualTo(b => b.Number).IsUsedInChangeCompare();
            SourceField(a => a.PostedDate).IsEqualTo(b => b.ApprovalDate).IsUsedInChangeCompare();
            SourceField(a => a.TotalOfLines).IsEqualTo(b => b.Total).IsUsedInChangeCompare();
            // Status is the constant "Approved" for every row; no source field decides it.
            DestinationField(a => a.Status).TransformsDirectlyTo("Approved");
        }
    }
}
