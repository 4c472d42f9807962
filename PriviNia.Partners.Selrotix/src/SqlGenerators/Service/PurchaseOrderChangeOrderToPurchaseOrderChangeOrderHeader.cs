/*
 * Maps conformed purchase order change orders onto Selrotix PurchaseOrderChangeOrderHeader rows,
 * the header that the change order item mapping links to through its ServiceDbId.
 * DefineObjectRelationship inner-joins the conformed project and purchase order, takes job and PO
 * identifiers from their sdb tables, and copies title, date, number and total from the change
 * order itself. Every mapped field is marked for change comparison.
 */
using PriviNia.Core;
using PriviNia.Core.SqlGenerator;
using SqlGenerator;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.ConfigModels.Synchronizer;
using System.Linq.Expressions;
using PriviNia.Partners.Selrotix.Models;
using SqlGenerator.FieldRelationships.Joins;
using SqlGenerator.Extensions;
using PurchaseOrderChangeOrder = PriviNia.Core.ConformedDbModels.PurchaseOrderChangeOrder;
using PurchaseOrder = PriviNia.Partners.Selrotix.Models.PurchaseOrder;

namespace PriviNia.Partners.Selrotix.SqlGenerators.Service
{
    public class PurchaseOrderChangeOrderToPurchaseOrderChangeOrderHeader : ViewpointConformedToNonKeyIdSdbRelationship<PurchaseOrderChangeOrder, PurchaseOrderChangeOrderHeader>
    {
        public PurchaseOrderChangeOrderToPurchaseOrderChangeOrderHeader(int serviceId, int organizationId, SyncOptions syncOptions, AccountDbContext conformedContext = null)
            : base(serviceId, organizationId, syncOptions, conformedContext) { }

        public PurchaseOrderChangeOrderToPurchaseOrderChangeOrderHeader(ISqlGeneratorExecutionContext executionContext, ITableProvider tableProvider, AccountDbContext conformedContext,
            ViewpointContext sdbContext) : base(executionContext, tableProvider, conformedContext, sdbContext) { }

        public override void DefineObjectRelationship()
        {

            // Inner join on organization and project id: a change order without a conformed
            // project produces no header.
            var projectConformedJoin = InnerJoin<Project>().On<PurchaseOrderChangeOrder>(SourceTable, (job, po) => job.Organization_Id == po.Organization_Id && job.Id == po.Project_Id);
            // The sdb job table is requested with JoinType.Right, as is the sdb PO table below.
            var jobSdbTable = SdbTableFor<Job>(projectConformedJoin, JoinType.Right);

            SourceField(jobSdbTable, x => x.ServiceDbId).IsEqualTo(b => b.JobSdbId).IsUsedInChangeCompare();
            // Both the job's ServiceDbId and its KeyId are carried, along with its Company.
            SourceField(jobSdbTable, x => x.KeyId).IsEqualTo(b => b.JobKeyId).IsUsedInChangeCompare();
            SourceField(jobSdbTable, x => x.Company).IsEqualTo(b => b.Company).IsUsedInChangeCompare();
            
            // Also an inner join, so a header needs both a project and a purchase order in the
            // conformed data.
            var purchaseOrderConformedJoin = InnerJoin<PriviNia.Core.ConformedDbModels.PurchaseOrder>().On<PurchaseOrderChangeOrder>(SourceTable,
                (po, poco) => po.Organization_Id == poco.Organization_Id && po.Id == poco.PurchaseOrder_Id);

            var poSdbTable = SdbTableFor<PurchaseOrder>(purchaseOrderConformedJoin, JoinType.Right);
            SourceField(poSdbTable, x => x.ServiceDbId).IsEqualTo(b => b.PurchaseOrderSdbId).IsUsedInChangeCompare();
            SourceField(poSdbTable, x => x.PurchaseOrderNumber).IsEqualTo(b => b.PurchaseOrderNumber).IsUsedInChangeCompare();
            SourceField(x => x.Title).IsEqualTo(b => b.Title).IsUsedInChangeCompare();

            // ChangeOrderDate is copied as it stands, with no today fallback like the item
            // mapping's ActualDate.
            SourceField(a => a.ChangeOrderDate).IsEqualTo(b => b.PostedDate).IsUsedInChangeCompare();
            SourceField(a => a.Number).IsEqualTo(b => b.ChangeOrderNumber).IsUsedInChangeCompare();
            // The header total comes from the change order's own Total, not from summing its item
            // rows here.
            SourceField(a => a.Total).IsEqualTo(b => b.TotalOfLines).IsUsedInChangeCompare();
        }

    }
}
