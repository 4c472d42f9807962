/*
 * Builds the mapping from Sage change orders to conformed subcontract change orders. Job and job
 * phase are joined to resolve conformed project and job phase Ids. The user-defined fields,
 * reason, number and dates are copied, and the integer type and status codes are turned into enum
 * member names through CASE expressions. The conformed rows written here are what the change
 * detail mapping inner-joins to for its SubcontractChangeOrder_Id, so a change order that fails to
 * map here also drops its detail lines there.
 */
using System;
using System.Linq;
using PriviNia.Core;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Partners.Sage100Contractor.Database;
using PriviNia.Partners.Sage100Contractor.Models;
using SqlGenerator;
using SqlGenerator.FieldRelationships.Joins;

using GS = System.Guid;
using GN = System.Nullable<System.Guid>;

namespace PriviNia.Partners.Sage100Contractor.SqlGenerators.Conformed
{
    // ChangeOrder To SubcontractChangeOrder
    public class ChangeOrderToSubcontractChangeOrder : Sage100ContractorConformedRelationship<ChangeOrder, SubcontractChangeOrder>
    {
        public ChangeOrderToSubcontractChangeOrder(int serviceId, int organizationId, SyncOptions syncOptions, AccountDbContext conformedContext) 
            : base(serviceId, organizationId, syncOptions, conformedContext)
        {
        }

        public override void DefineObjectRelationship()
        {
            base.DefineObjectRelationship();

            // Lookup Job ( Projects )
            {
                // This is a left join, so a change order with no job still maps with no Project_Id
                // match. As with every lookup here, OrganizationId is matched too, so a lookup
                // stays inside one organization.
                var table = LeftJoin<Job>().On<ChangeOrder>(SourceTable, (job, change) => change.JobSdbId == job.ServiceDbId && change.OrganizationId == job.OrganizationId);
                var conformedTable = ConformedTableFor<Core.ConformedDbModels.Project>(table);
                SourceField(conformedTable, src => src.Id).IsEqualTo(dest => dest.Project_Id).IsUsedInChangeCompare();
            }

            // Lookup Job Phase ( JobPhases )
            {
                var table = LeftJoin<JobPhase>().On<ChangeOrder>(SourceTable, (phase, change) => change.JobPhaseSdbId == phase.ServiceDbId && change.OrganizationId == phase.OrganizationId);
                // The phase resolves to the conformed Sage100JobPhase table rather than a generic
                // type.
                var conformedTable = ConformedTableFor<Sage100JobPhase>(table);
                SourceField(conformedTable, src => src.Id).IsEqualTo(dest => dest.Sage100JobPhase_Id).IsUsedInChangeCompare();
            }

            // UserDefined1 becomes Title and UserDefined2 becomes Description.
            SourceField(src => src.UserDefined1).IsEqualTo(dest => dest.Title).IsUsedInChangeCompare();
            SourceField(src => src.UserDefined2).IsEqualTo(dest => dest.Description).IsUsedInChangeCompare();
            SourceField(src => src.Reason).IsEqualTo(dest => dest.Reason).IsUsedInChangeCompare();

            // Each When compares the stored int with the enum value cast to int, and the matching
            // Then writes the enum member's name. For example, a Type equal to
            // (int)ChangeOrderTypes.CrossCharge yields "CrossCharge". Any code outside the six
            // listed values falls to Else(null). Unlike the SourceField mappings, no
            // IsUsedInChangeCompare is chained here.
            DestinationField(dest => dest.Type, false)
                .Case()
                    .When<ChangeOrder>(SourceTable, src => src.Type == (int)ChangeOrderTypes.FieldEngineering)
                    .Then(ChangeOrderTypes.FieldEngineering.ToString())
                .When<ChangeOrder>(SourceTable, src => src.Type == (int)ChangeOrderTypes.ArchitectInitiated)
                    .Then(ChangeOrderTypes.ArchitectInitiated.ToString())
                .When<ChangeOrder>(SourceTable, src => src.Type == (int)ChangeOrderTypes.FieldRequest)
                    .Then(ChangeOrderTypes.FieldRequest.ToString())
                .When<ChangeOrder>(SourceTable, src => src.Type == (int)ChangeOrderTypes.SubBackcharge)
                    .Then(ChangeOrderTypes.SubBackcharge.ToString())
                .When<ChangeOrder>(SourceTable, src => src.Type == (int)ChangeOrderTypes.CrossCharge)
                    .Then(ChangeOrderTypes.CrossCharge.ToString())
                .When<ChangeOrder>(SourceTable, src => src.Type == (int)ChangeOrderTypes.InternalRequest)
                    .Then(ChangeOrderTypes.InternalRequest.ToString())
                .Else(null)
                ;

            // Status follows the same pattern: the six listed values become their names, and
            // anything else becomes null. An enum member added without a matching When here is
            // stored as null.
            DestinationField(dest => dest.Status, false)
                .Case()
                    .When<ChangeOrder>(SourceTable, src => src.Status == (int)ChangeOrderStatus.Approved)
                    .Then(ChangeOrderStatus.Approved.ToString())
                .When<ChangeOrder>(SourceTable, src => src.Status == (int)ChangeOrderStatus.Open)
                    .Then(ChangeOrderStatus.Open.ToString())
                .When<ChangeOrder>(SourceTable, src => src.Status == (int)ChangeOrderStatus.Review)
                    .Then(ChangeOrderStatus.Review.ToString())
                .When<ChangeOrder>(SourceTable, src => src.Status == (int)ChangeOrderStatus.Disputed)
                    .Then(ChangeOrderStatus.Disputed.ToString())
                .When<ChangeOrder>(SourceTable, src => src.Status == (int)ChangeOrderStatus.Void)
                    .Then(ChangeOrderStatus.Void.ToString())
                .When<ChangeOrder>(SourceTable, src => src.Status == (int)ChangeOrderStatus.Rejected)
                    .Then(ChangeOrderStatus.Rejected.ToString())
                .Else(null)
                ;

            // ChangeNumber becomes Number. Among the dates, OrderDate is renamed ChangeOrderDate
            // and ApprovedDate is renamed ApprovalDate, while InvoicedDate keeps its name.
            SourceField(src => src.ChangeNumber).IsEqualTo(dest => dest.Number).IsUsedInChangeCompare();
            SourceField(src => src.OrderDate).IsEqualTo(dest => dest.ChangeOrderDate).IsUsedInChangeCompare();
            SourceField(src => src.InvoicedDate).IsEqualTo(dest => dest.InvoicedDate).IsUsedInChangeCompare();
            SourceField(src => src.ApprovedDate).IsEqualTo(dest => dest.ApprovalDate).IsUsedInChangeCompare();
        }
    }
}
