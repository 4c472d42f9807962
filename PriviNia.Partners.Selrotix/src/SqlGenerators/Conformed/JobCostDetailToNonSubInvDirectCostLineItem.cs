/*
 * Defines how new conformed direct cost line items are built from job cost detail source rows, but
 * only for details whose job cost header is not a subcontractor invoice.
 * DefineObjectRelationshipForInsertsOnly joins each detail to its job cost, cost type and job
 * phase source rows. It then looks up the matching conformed DirectCost, CostType and CostCode
 * records to fill the foreign keys. Finally it copies the description, amount, quantity, unit and
 * unit cost columns.
 */
using PriviNia.Core;
using PriviNia.Core.ApiClient;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.Extensions;
using PriviNia.Core.SqlGenerator;
using Microsoft.CodeAnalysis.CSharp.Scripting;
using GnetLogger;
using PriviNia.Partners.Selrotix.Models;
using PriviNia.Processors;
using Dapper;
using Dapper.Contrib.Extensions;
using MoreLinq;
using Newtonsoft.Json;
using SqlGenerator;
using SqlGenerator.FieldRelationships;
using SqlGenerator.FieldRelationships.Joins;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Dynamic;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using Microsoft.CodeAnalysis.Scripting;
using Job = PriviNia.Partners.Selrotix.Models.Job;
using JobCost = PriviNia.Partners.Selrotix.Models.JobCost;

namespace PriviNia.Partners.Selrotix.SqlGenerators.Conformed
{
    public class JobCostDetailToNonSubInvDirectCostLineItem : ViewpointTableRelationshipDefinitionBase<Models.JobCostDetail, PriviNia.Core.ConformedDbModels.DirectCostLineItem>
    {
        public JobCostDetailToNonSubInvDirectCostLineItem(int serviceId, int organizationId, PriviNia.Core.ConfigModels.Synchronizer.SyncOptions syncOptions, AccountDbContext conformedContext = null)
            : base(serviceId, organizationId, syncOptions, conformedContext)
        {
        }

        public JobCostDetailToNonSubInvDirectCostLineItem(ISqlGeneratorExecutionContext executionContext, ITableProvider tableProvider, AccountDbContext conformedContext, ViewpointContext sdbContext) : base(executionContext, tableProvider, conformedContext, sdbContext)
        {
        }

        /// <summary>
        /// Left empty, because every mapping in this class is insert-only.
        /// </summary>
        public override void DefineObjectRelationship()
        {
        }

        public override void DefineObjectRelationshipForInsertsOnly()
        {

            // This inner join needs a job cost matching on organization, company, APRef, job and
            // vendor. A detail with no such match, or whose match is a subcontractor invoice,
            // produces no insert.
            var joinedJobCost = this.InnerJoin<JobCost>().On<JobCostDetail>(SourceTable, (jobCost, jobCostDetail) => jobCost.OrganizationId == jobCostDetail.OrganizationId && jobCost.Company == jobCostDetail.Company
                && jobCost.APRef == jobCostDetail.APRef
                && jobCost.JobSdbId == jobCostDetail.JobSdbId
                && jobCost.VendorSdbId == jobCostDetail.VendorSdbId && jobCost.IsSubcontractorInvoice == false);


            // This is a left join, so when a job cost has no conformed DirectCost the line is
            // still inserted, with DirectCost_Id left null instead of the row being dropped.
            var joinedDirectCost = this.ConformedTableFor<DirectCost>(joinedJobCost, JoinType.Left);
            base.SourceField(joinedDirectCost, x => x.Id).IsEqualTo(b => b.DirectCost_Id);
            // The cost type uses the same pattern. A source cost type must exist for the
            // organization and CostTypeSdbId, or the detail is excluded. CostType_Id is null when
            // that cost type has no conformed record.
            var joinedCostType = this.InnerJoin<Models.CostType>().On<JobCostDetail>(SourceTable, (ct, estimate) => ct.OrganizationId == estimate.OrganizationId
                && ct.ServiceDbId == estimate.CostTypeSdbId);
            var costType = this.ConformedTableFor<PriviNia.Core.ConformedDbModels.CostType>(joinedCostType, JoinType.Left);
            SourceField(costType, x => x.Id).IsEqualTo(b => b.CostType_Id);
            // Cost codes come from the job phase matched on JobPhaseSdbId. The join is inner on
            // the source side and left on the conformed side, so CostCode_Id can be null.
            var joinedJobPhase = InnerJoin<JobPhase>().On<JobCostDetail>(SourceTable, (jp, estimate) => jp.OrganizationId == estimate.OrganizationId && jp.ServiceDbId == estimate.JobPhaseSdbId);
            var costCode = this.ConformedTableFor<PriviNia.Core.ConformedDbModels.CostCode>(joinedJobPhase, JoinType.Left);
            SourceField(costCode, x => x.Id).IsEqualTo(b => b.CostCode_Id);
            SourceField(x => x.Description).IsEqualTo(b => b.Description);
            SourceField(x => x.ActualCost).IsEqualTo(b => b.Amount);
            // On insert, Quantity is always ActualUnits. The update mapping differs: it switches
            // to ActualHours for "PR Entry" rows.
            SourceField(x => x.ActualUnits).IsEqualTo(b => b.Quantity);
            SourceField(x => x.UM).IsEqualTo(b => b.UnitOfMeasure);
            SourceField(a => a.ActualUnitCost).IsEqualTo(b => b.UnitCost);
            // The base insert rules are registered after this class's own mappings.
            base.DefineObjectRelationshipForInsertsOnly();
        }
    }
}
