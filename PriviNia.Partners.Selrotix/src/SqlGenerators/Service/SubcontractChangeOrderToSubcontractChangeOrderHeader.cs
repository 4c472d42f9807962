/*
 * Maps a conformed subcontract change order onto a SubcontractChangeOrderHeader by declaring joins
 * and field pairings in DefineObjectRelationship, which the base class consumes. The change order
 * reaches its Job through the conformed Project, and its subcontract through the conformed
 * Subcontract. It then copies identifiers from those rows, plus its own title, date, number and
 * total, into the header. Every pairing here is flagged with IsUsedInChangeCompare.
 */
using PriviNia.Core;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.SqlGenerator;
using PriviNia.Partners.Selrotix.Models;
using SqlGenerator;
using SqlGenerator.FieldRelationships.Joins;
using SubcontractChangeOrder = PriviNia.Core.ConformedDbModels.SubcontractChangeOrder;

namespace PriviNia.Partners.Selrotix.SqlGenerators.Service
{
    public class SubcontractChangeOrderToSubcontractChangeOrderHeader 
        : ViewpointConformedToNonKeyIdSdbRelationship<SubcontractChangeOrder, SubcontractChangeOrderHeader>
    {
        /// <summary>
        /// Passes the service, organization and sync options through to the base; conformedContext
        /// may be left null.
        /// </summary>
        public SubcontractChangeOrderToSubcontractChangeOrderHeader(int serviceId, int organizationId,  SyncOptions syncOptions, AccountDbContext conformedContext = null)
            : base(serviceId, organizationId, syncOptions, conformedContext)
        { }

        /// <summary>
        /// Builds the mapping from an existing execution context, table provider and both database
        /// contexts, all handed to the base unchanged.
        /// </summary>
        public SubcontractChangeOrderToSubcontractChangeOrderHeader(ISqlGeneratorExecutionContext executionContext, ITableProvider tableProvider, AccountDbContext conformedContext, ViewpointContext sdbContext)
            : base(executionContext, tableProvider, conformedContext, sdbContext)
        { }

        public override void DefineObjectRelationship()
        {
            // Inner join on both organization and id, so a change order only pairs with a project
            // in its own organization.
            TableJoinWithPredicate<Project, SubcontractChangeOrder> joinToJob = InnerJoin<Project>().On<SubcontractChangeOrder>(SourceTable, (job, po) => job.Organization_Id == po.Organization_Id &&
                                                                                                                                      job.Id == po.Project_Id);


            // The Job table is looked up from the joined project and requested as a left join.
            ITable<Job> job = SdbTableFor<Job>(joinToJob, JoinType.Left);


            // The job's service id, key id and company are copied onto the header as its job
            // reference.
            SourceField(job, x => x.ServiceDbId)
                .IsEqualTo(b => b.JobSdbId)
                .IsUsedInChangeCompare();

            SourceField(job, x => x.KeyId)
                .IsEqualTo(b => b.JobKeyId)
                .IsUsedInChangeCompare();

            SourceField(job, x => x.Company)
                .IsEqualTo(b => b.Company)
                .IsUsedInChangeCompare();

            // Same two-key inner join, here from the change order's Subcontract_Id to the
            // conformed subcontract.
            TableJoinWithPredicate<Core.ConformedDbModels.Subcontract, SubcontractChangeOrder> joinToSubcontract = InnerJoin<Core.ConformedDbModels.Subcontract>().On<SubcontractChangeOrder>(SourceTable, (po, poco) => po.Organization_Id == poco.Organization_Id &&
                                                                                                                                             po.Id == poco.Subcontract_Id);

            ITable<Models.Subcontract> subcontract = SdbTableFor<Models.Subcontract>(joinToSubcontract, JoinType.Left);

           
            SourceField(subcontract, x => x.ServiceDbId)
                .IsEqualTo(b => b.SubcontractSdbId)
                .IsUsedInChangeCompare();

            SourceField(subcontract, x => x.SubcontractNumber)
                .IsEqualTo(b => b.SubcontractNumber)
                .IsUsedInChangeCompare();


            SourceField(x => x.Title)
                .IsEqualTo(b => b.Title)
                .IsUsedInChangeCompare();

            // The change order date becomes the header's PostedDate.
            SourceField(a => a.ChangeOrderDate)
                .IsEqualTo(b => b.PostedDate)
                .IsUsedInChangeCompare();


            SourceField(a => a.Number)
                .IsEqualTo(b => b.ChangeOrderNumber)
                .IsUsedInChangeCompare();

            // Total feeds the header's TotalOfLines field.
            SourceField(a => a.Total)
                .IsEqualTo(b => b.TotalOfLines)
                .IsUsedInChangeCompare();
        }
    }
}
