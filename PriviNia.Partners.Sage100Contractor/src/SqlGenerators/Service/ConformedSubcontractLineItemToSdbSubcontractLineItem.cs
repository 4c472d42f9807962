/*
 * Maps a conformed subcontract item onto a Sage 100 Contractor subcontract line item. The shared
 * definition ties each line to its parent subcontract's service-side ObjectID and ServiceDbId as
 * business key. It also copies line values and resolves cost code and cost type through
 * organization-scoped joins. The insert-only and update-only definitions handle the original and
 * new subcontract amounts differently. On insert, both amounts come from the source Amount. On
 * update, the previous new amount becomes the original.
 */
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Partners.Sage100Contractor.Models;
using Subcontract = PriviNia.Core.ConformedDbModels.Subcontract;
using CostCode = PriviNia.Core.ConformedDbModels.CostCode;
using CostType = PriviNia.Core.ConformedDbModels.CostType;

namespace PriviNia.Partners.Sage100Contractor.SqlGenerators.Service
{
    // Serves as a pipeline of SOURCE.Db.SubcontractItem  to SubcontractLineItem
    internal class ConformedSubcontractLineItemToSdbSubcontractLineItem : Sage100ContractorServiceRelationship<SubcontractItem, SubcontractLineItem>
    {
        public ConformedSubcontractLineItemToSdbSubcontractLineItem(int serviceId, int organizationId,
            SyncOptions syncOptions) : base(serviceId, organizationId, syncOptions)
        {
        }

        /// <summary>
        /// For a new line, Amount seeds both amounts. A source Amount of 1000 gives
        /// OriginalSubcontractAmount 1000 and NewSubcontractAmount 1000.
        /// </summary>
        public override void DefineObjectRelationshipForInsertsOnly()
        {
            SourceField(src => src.Amount).IsEqualTo(dest => dest.OriginalSubcontractAmount).IsUsedInChangeCompare();
            SourceField(src => src.Amount).IsEqualTo(dest => dest.NewSubcontractAmount).IsUsedInChangeCompare();
        }

        public override void DefineObjectRelationshipForUpdatesOnly()
        {
            // OriginalSubcontractAmount is read from the destination row's own
            // NewSubcontractAmount rather than from the source. Continuing the example, a source
            // Amount changed to 1200 gives original 1000 and new 1200.
            DestinationField(dest => dest.OriginalSubcontractAmount).From(DestinationTable, dest => dest.NewSubcontractAmount);
            SourceField(src => src.Amount).IsEqualTo(dest => dest.NewSubcontractAmount).IsUsedInChangeCompare();
        }

        public override void DefineObjectRelationship()
        {
            base.DefineObjectRelationship();
            // LineNumber is copied without being flagged for change comparison.
            SourceField(src => src.LineNumber).IsEqualTo(dest => dest.LineNumber);

            var subContractJoin = LeftJoin<Subcontract>().On<SubcontractItem>(SourceTable, (subcon, line) => subcon.Id == line.SubContract_Id && subcon.Organization_Id == line.Organization_Id);
            var sdbSubContract = SdbTableFor<Models.Subcontract>(subContractJoin);
            // A line is identified by its parent subcontract's ObjectID and ServiceDbId, both
            // taken from the service-side table reached through the join.
            SourceField(sdbSubContract, subcon => subcon.ObjectID).IsEqualTo(line => line.ParentSubcontractRef).IsPartOfBusinessKey();
            SourceField(sdbSubContract, subcon => subcon.ServiceDbId).IsEqualTo(line => line.SubcontractSdbId).IsPartOfBusinessKey();

            SourceField(src => src.Description).IsEqualTo(dest => dest.Description).IsUsedInChangeCompare();
            // Amount is also written to RemainingAmount, so remaining equals the source amount
            // rather than being derived from billed or changed amounts.
            SourceField(src => src.Amount).IsEqualTo(dest => dest.RemainingAmount).IsUsedInChangeCompare();
            SourceField(src => src.Notes).IsEqualTo(dest => dest.Notes);

            var costCodeJoin = LeftJoin<CostCode>().On<SubcontractItem>(SourceTable, (costCode, line) => costCode.Id == line.CostCode_Id && costCode.Organization_Id == line.Organization_Id);
            var sdbCostCode = SdbTableFor<Models.CostCode>(costCodeJoin);
            SourceField(sdbCostCode, cc => cc.ServiceDbId).IsEqualTo(dest => dest.CostCodeSdbId).IsUsedInChangeCompare();

            var costTypeJoin = LeftJoin<CostType>().On<SubcontractItem>(SourceTable, (costType, line) => costType.Id == line.CostType_Id && costType.Organization_Id == line.Organization_Id);
            var sdbCostType = SdbTableFor<Models.CostType>(costTypeJoin);
            SourceField(sdbCostType, cc => cc.ServiceDbId).IsEqualTo(dest => dest.CostTypeSdbId).IsUsedInChangeCompare();


            // BilledAmount and Changes are always set to 0M rather than taken from the source.
            DestinationField(dest => dest.BilledAmount).TransformsDirectlyTo(0M);
            DestinationField(dest => dest.Changes).TransformsDirectlyTo(0M);
        }

    }
}
