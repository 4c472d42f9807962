/*
 * Maps a conformed subcontract change order onto a Sage 100 Contractor change order. Text fields
 * and dates are copied across, with Title stored in UserDefined1. Type and Status are chosen by
 * CASE chains that compare the source string with enum member names and fall back to a default
 * when nothing matches. The job and job phase are resolved through joins scoped by organization,
 * and their service-side ids are written to the change order. DelayRequested is given a constant.
 */
using System;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Partners.Sage100Contractor.Models;

namespace PriviNia.Partners.Sage100Contractor.SqlGenerators.Service
{
    public class ConformedSubcontractChangeOrderToChangeOrder : Sage100ContractorServiceRelationship<SubcontractChangeOrder, ChangeOrder>
    {
        public ConformedSubcontractChangeOrderToChangeOrder(int serviceId, int organizationId, SyncOptions syncOptions) : base(serviceId, organizationId, syncOptions)
        {
        }

        public override void DefineObjectRelationship()
        {
            base.DefineObjectRelationship();
            // Title has no dedicated destination column here and is carried in UserDefined1.
            SourceField(src => src.Title).IsEqualTo(dest => dest.UserDefined1).IsUsedInChangeCompare();
            SourceField(src => src.Description).IsEqualTo(dest => dest.Description).IsUsedInChangeCompare();
            SourceField(src => src.Notes).IsEqualTo(dest => dest.Notes).IsUsedInChangeCompare();
            SourceField(src => src.Reason).IsEqualTo(dest => dest.Reason).IsUsedInChangeCompare();


            // Each branch compares the source text with the enum member name produced by
            // ToString(), so the source must hold exactly that name. For example,
            // "ArchitectInitiated" maps to ChangeOrderTypes.ArchitectInitiated. Any other text,
            // including null, falls to the Else and becomes FieldEngineering.
            DestinationField(dest => dest.Type).Case()
                .When<SubcontractChangeOrder>(SourceTable, src => src.Type == ChangeOrderTypes.FieldEngineering.ToString())
                .Then(ChangeOrderTypes.FieldEngineering)
                .When<SubcontractChangeOrder>(SourceTable, src => src.Type == ChangeOrderTypes.ArchitectInitiated.ToString())
                .Then(ChangeOrderTypes.ArchitectInitiated)
                .When<SubcontractChangeOrder>(SourceTable, src => src.Type == ChangeOrderTypes.FieldRequest.ToString())
                .Then(ChangeOrderTypes.FieldRequest)
                .When<SubcontractChangeOrder>(SourceTable, src => src.Type == ChangeOrderTypes.SubBackcharge.ToString())
                .Then(ChangeOrderTypes.SubBackcharge)
                .When<SubcontractChangeOrder>(SourceTable, src => src.Type == ChangeOrderTypes.CrossCharge.ToString())
                .Then(ChangeOrderTypes.CrossCharge)
                .When<SubcontractChangeOrder>(SourceTable, src => src.Type == ChangeOrderTypes.InternalRequest.ToString())
                .Then(ChangeOrderTypes.InternalRequest)
                .Else(ChangeOrderTypes.FieldEngineering);

            // This follows the same name-matching scheme as Type. "Void" maps to
            // ChangeOrderStatus.Void, while any unlisted or null status ends up as Open, so an
            // unrecognized source value never leaves Status unset.
            DestinationField(dest => dest.Status).Case()
                .When<SubcontractChangeOrder>(SourceTable, src => src.Status == ChangeOrderStatus.Approved.ToString())
                .Then(ChangeOrderStatus.Approved)
                .When<SubcontractChangeOrder>(SourceTable, src => src.Status == ChangeOrderStatus.Open.ToString())
                .Then(ChangeOrderStatus.Open)
                .When<SubcontractChangeOrder>(SourceTable, src => src.Status == ChangeOrderStatus.Review.ToString())
                .Then(ChangeOrderStatus.Review)
                .When<SubcontractChangeOrder>(SourceTable, src => src.Status == ChangeOrderStatus.Disputed.ToString())
                .Then(ChangeOrderStatus.Disputed)
                .When<SubcontractChangeOrder>(SourceTable, src => src.Status == ChangeOrderStatus.Void.ToString())
                .Then(ChangeOrderStatus.Void)
                .When<SubcontractChangeOrder>(SourceTable, src => src.Status == ChangeOrderStatus.Rejected.ToString())
                .Then(ChangeOrderStatus.Rejected)
                .Else(ChangeOrderStatus.Open);

            // Number is mapped without IsUsedInChangeCompare, unlike the fields around it, so it
            // is not among the fields flagged for comparison.
            SourceField(src => src.Number).IsEqualTo(dest => dest.ChangeNumber);
            SourceField(src => src.ChangeOrderDate).IsEqualTo(dest => dest.OrderDate).IsUsedInChangeCompare();
            SourceField(src => src.InvoicedDate).IsEqualTo(dest => dest.InvoicedDate).IsUsedInChangeCompare();
            SourceField(src => src.ApprovalDate).IsEqualTo(dest => dest.ApprovedDate).IsUsedInChangeCompare();

            // The project is matched on Project_Id and Organization_Id, then resolved to the
            // service-side job table. Its ServiceDbId becomes JobSdbId.
            var jobJoin = LeftJoin<Project>().On<SubcontractChangeOrder>(SourceTable, (proj, change) => change.Project_Id == proj.Id && change.Organization_Id == proj.Organization_Id);
            var sdbJobTbl = SdbTableFor<Job>(jobJoin);
            SourceField(sdbJobTbl, proj => proj.ServiceDbId).IsEqualTo(sdbChg => sdbChg.JobSdbId).IsUsedInChangeCompare();

            // The phase comes from the Sage100JobPhase_Id foreign key and is matched within the
            // same organization. Its service-side ServiceDbId fills JobPhaseSdbId.
            var phaseJoin = LeftJoin<Sage100JobPhase>().On<SubcontractChangeOrder>(SourceTable, (phase, change) => change.Sage100JobPhase_Id == phase.Id && change.Organization_Id == phase.Organization_Id);
            var sdbPhaseTbl = SdbTableFor<JobPhase>(phaseJoin);
            SourceField(sdbPhaseTbl, phase => phase.ServiceDbId).IsEqualTo(sdbChg => sdbChg.JobPhaseSdbId).IsUsedInChangeCompare();

            // DelayRequested is always written as 0, whatever the source holds.
            DestinationField(dest => dest.DelayRequested).TransformsDirectlyTo(0);
        }
       
    }
}
