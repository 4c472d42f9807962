/*
 * Defines how a conformed purchase order maps onto a Selrotix purchase order row through field
 * rules. Insert-only rules find the project's SDB job for its id and number and stamp both company
 * columns from the CompanyGroupConfiguration. The shared rules find the vendor's SDB record, copy
 * header fields, and build a Status case from the status maps in the sync options, with Pending as
 * the fixed first test and the fallback. Both constructors read those maps from the sync options
 * and keep them in Options.
 */
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.SqlGenerator;
using PriviNia.Partners.Selrotix.ConfigModels;
using PriviNia.Partners.Selrotix.Models;
using SqlGenerator;
using PriviNia.Core;

namespace PriviNia.Partners.Selrotix.SqlGenerators.Service
{
    public class PurchaseOrderToPurchaseOrder : ViewpointConformedToSdbRelationship<PriviNia.Core.ConformedDbModels.PurchaseOrder, Models.PurchaseOrder>
    {
        /// <summary>
        /// Status maps read at construction; when null, Status is built from the Pending test and
        /// the Else branch alone.
        /// </summary>
        public PurchaseOrderSyncOptions.PurchaseOrderStatusMap[] Options { get; }
        private CompanyGroupConfiguration Groups { get; }

        public PurchaseOrderToPurchaseOrder(int serviceId, int organizationId, CompanyGroupConfiguration companyConfiguration,  PurchaseOrderSyncOptions syncOptions, PriviNia.Core.AccountDbContext conformedContext = null) 
            : base(serviceId, organizationId, syncOptions, conformedContext)
        {
            Options = syncOptions.PurchaseOrderStatusMaps;
            Groups = companyConfiguration;
        }

        public PurchaseOrderToPurchaseOrder(CompanyGroupConfiguration companyConfiguration, ISqlGeneratorExecutionContext executionContext, ITableProvider tableProvider, PriviNia.Core.AccountDbContext conformedContext, ViewpointContext sdbContext) 
            : base(executionContext, tableProvider, conformedContext, sdbContext)
        {
            // Requires the execution context's SyncOptions to be a PurchaseOrderSyncOptions; any
            // other type makes this cast throw.
            Options = ((PurchaseOrderSyncOptions)executionContext.SyncOptions).PurchaseOrderStatusMaps;
            Groups = companyConfiguration;
        }

        public override void DefineObjectRelationshipForInsertsOnly()
        {
            base.DefineObjectRelationshipForInsertsOnly();

            //Need Job for the JobKeyId and JobCode
            var project = InnerJoin<Project>().On<PriviNia.Core.ConformedDbModels.PurchaseOrder>(SourceTable, (job, estimate) => job.Organization_Id == estimate.Organization_Id && job.Id == estimate.Project_Id);
            var s_job = this.SdbTableFor<Job>(project);
            this.SourceField<Job>(s_job, x => x.ServiceDbId).IsEqualTo(b => b.JobSdbId).IsUsedInChangeCompare();
            this.SourceField<Job>(s_job, x => x.JobCode).IsEqualTo(b => b.JobNumber).IsUsedInChangeCompare();
            // Company and JobCompany both take the configured CompanyId.
            this.DestinationField(a => a.Company).TransformsDirectlyTo(Groups.CompanyId);
            this.DestinationField(a => a.JobCompany).TransformsDirectlyTo(Groups.CompanyId);
        }

        public override void DefineObjectRelationship()
        {
            var vendor = InnerJoin<PriviNia.Core.ConformedDbModels.Vendor>().On<PriviNia.Core.ConformedDbModels.PurchaseOrder>(SourceTable, (ven, po) => ven.Organization_Id == po.Organization_Id && ven.Id == po.Vendor_Id);
            // The vendor's SDB record supplies its id, group and code, matched on organization as
            // well as id.
            var s_vendor = this.SdbTableFor<Models.Vendor>(vendor);
            this.SourceField<Models.Vendor>(s_vendor, x => x.ServiceDbId).IsEqualTo(b => b.VendorSdbId).IsUsedInChangeCompare();
            this.SourceField<Models.Vendor>(s_vendor, x => x.Group).IsEqualTo(b => b.VendorGroup).IsUsedInChangeCompare();
            this.SourceField<Models.Vendor>(s_vendor, x => x.Code).IsEqualTo(b => b.VendorCode).IsUsedInChangeCompare();

            this.SourceField(x => x.Number).IsEqualTo(b => b.PurchaseOrderNumber).IsUsedInChangeCompare();
            // Title feeds the destination Description, and the conformed Description goes to
            // Notes.
            this.SourceField(x => x.Title).IsEqualTo(b => b.Description).IsUsedInChangeCompare();
            this.SourceField(x => x.Description).IsEqualTo(b => b.Notes).IsUsedInChangeCompare();
            this.SourceField(x => x.ExpectedDate).IsEqualTo(b => b.ExpectedDate).IsUsedInChangeCompare();
            this.SourceField(x => x.OrderDate).IsEqualTo(b => b.OrderDate).IsUsedInChangeCompare();

            this.SourceField(a => a.Approved).IsEqualTo(b => b.Approved).IsUsedInChangeCompare();
            // The conformed PostingDate fills BatchDate.
            this.SourceField(a => a.PostingDate).IsEqualTo(b => b.BatchDate).IsUsedInChangeCompare();

            this.SourceField(po => po.ComplianceGroup).IsEqualTo(b => b.ComplianceGroup).IsUsedInChangeCompare();

            // Branches are added in order: the fixed Pending test, then one per map in array
            // order, then Else Pending. For example, a map from "Approved" to some status sends an
            // Approved order to that status, and a status with no map ends up Pending.
            var @case = this.DestinationField(b => b.Status).Case().When<PriviNia.Core.ConformedDbModels.PurchaseOrder>(SourceTable, sc => sc.Status == "Pending").Then(PurchaseOrderStatus.Pending);

            if(Options != null)
            {
                foreach(var map in Options)
                {
                    // foreach gives each iteration its own map variable, so every branch captures
                    // its own ConformedStatus and PurchaseOrderStatus, not those of the last map.
                    @case.When<PriviNia.Core.ConformedDbModels.PurchaseOrder>(SourceTable, s => s.Status == map.ConformedStatus).Then(map.PurchaseOrderStatus);
                }
            }

            // Else closes the case with Pending, and only the finished Status rule is marked
            // IsUsedInChangeCompare.
            @case.Else(PurchaseOrderStatus.Pending).IsUsedInChangeCompare();
        }
    }
}
