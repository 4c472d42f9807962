/*
 * Maps Sage 100 Contractor purchase orders onto conformed purchase orders. Header columns are
 * copied first, some under other names: the source Notes goes to Title and ScheduledDate goes to
 * ExpectedDate. The order is then joined to its vendor, job and job phase in the service database
 * on service id and organization. The ids of the matching conformed Vendor, Project and
 * Sage100JobPhase rows are stored on the destination.
 */
using PriviNia.Core.ConformedDbModels;
using PriviNia.Partners.Sage100Contractor.Models;

namespace PriviNia.Partners.Sage100Contractor.SqlGenerators.Conformed
{
    public class PurchaseOrderToConformedPurchaseOrder : Sage100ContractorConformedRelationship<Models.PurchaseOrder, Core.ConformedDbModels.PurchaseOrder>
    {
        public PurchaseOrderToConformedPurchaseOrder(int serviceId, int organizationId, Core.ConfigModels.Synchronizer.SyncOptions syncOptions, Core.AccountDbContext conformedContext) : base(serviceId, organizationId, syncOptions, conformedContext) { }

        public override void DefineObjectRelationship()
        {
            base.DefineObjectRelationship();
            this.SourceField(a => a.OrderDate).IsEqualTo(b => b.OrderDate).IsUsedInChangeCompare();
            this.SourceField(a => a.ScheduledDate).IsEqualTo(b => b.ExpectedDate).IsUsedInChangeCompare();
            this.SourceField(a => a.Notes).IsEqualTo(b => b.Title).IsUsedInChangeCompare();
            this.SourceField(a => a.Description).IsEqualTo(b => b.Description).IsUsedInChangeCompare();
            this.SourceField(a => a.OrderNumber).IsEqualTo(b => b.Number).IsUsedInChangeCompare();
            // Status is converted to its string form before it is mapped, so the conformed Status
            // column holds text.
            this.SourceField(a => (a.Status.ToString())).IsEqualTo(b => b.Status).IsUsedInChangeCompare();
            // The join types here are the reverse of those for the job and job phase: the source
            // vendor join is inner, while the conformed vendor lookup is left.
            var vendorJoin = this.InnerJoin<Models.Vendor>().On(this.SourceTable, (vendor, purchaseOrder) => (vendor.ServiceDbId == purchaseOrder.VendorSdbId && vendor.OrganizationId == purchaseOrder.OrganizationId));
            var conformedVendor = this.ConformedTableFor<Core.ConformedDbModels.Vendor>(vendorJoin, SqlGenerator.FieldRelationships.Joins.JoinType.Left);
            this.SourceField(conformedVendor, a => a.Id).IsEqualTo(b => b.Vendor_Id).IsUsedInChangeCompare();

            // The order's job is matched as its project, so its conformed counterpart is a Project
            // row.
            var project = this.LeftJoin<Models.Job>().On(this.SourceTable, (job, purchaseOrder) => (job.ServiceDbId == purchaseOrder.JobSdbId && job.OrganizationId == purchaseOrder.OrganizationId));
            var conformedProject = this.ConformedTableFor<Core.ConformedDbModels.Project>(project, SqlGenerator.FieldRelationships.Joins.JoinType.Inner);
            this.SourceField(conformedProject, a => a.Id).IsEqualTo(b => b.Project_Id).IsUsedInChangeCompare();

            var jobPhaseJoin = this.LeftJoin<Models.JobPhase>().On(this.SourceTable, (jobPhase, purchaseOrder) => (jobPhase.ServiceDbId == purchaseOrder.JobPhaseSdbId && jobPhase.OrganizationId == purchaseOrder.OrganizationId));
            var conformedJobPhase = this.ConformedTableFor<Sage100JobPhase>(jobPhaseJoin, SqlGenerator.FieldRelationships.Joins.JoinType.Inner);
            this.SourceField(conformedJobPhase, a => a.Id).IsEqualTo(b => b.Sage100JobPhase_Id).IsUsedInChangeCompare();

        }

    }


}
