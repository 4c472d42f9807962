/*
 * Maps a conformed cost code onto the service CostCode by pairing its number and description. It
 * then reaches the service Division through the cost code's StandardCostCode, matched on both Id
 * and Organization_Id, and binds two division keys.
 */
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;

namespace PriviNia.Partners.Sage100Contractor.SqlGenerators.Service
{
	class ConformedCostCodeToCostCode : Sage100ContractorServiceRelationship<CostCode, Models.CostCode>
	{
        public ConformedCostCodeToCostCode(int serviceId, int organizationId, SyncOptions syncOptions) : base(serviceId, organizationId, syncOptions) { }

		public override void DefineObjectRelationship()
		{
			base.DefineObjectRelationship();

            // field compares:
            SourceField(a => a.Number)
                .IsEqualTo(b => b.ObjectRef)
                .IsUsedInChangeCompare();

            SourceField(a => a.description)
                .IsEqualTo(b => b.Desc)
                .IsUsedInChangeCompare();

			// join statements from conformed to service db tables:

			var standardCostCodeTable = LeftJoin<StandardCostCode>()
				.On<CostCode>(SourceTable, (standardCostCode, costCode) =>
					standardCostCode.Organization_Id == costCode.Organization_Id &&
					standardCostCode.Id == costCode.StandardCostCode_Id);

			// The Division is taken from the standard cost code join, not from the cost code
			// itself.
			var Divisions = SdbTableFor<Models.Division>(standardCostCodeTable);

			// bindings to source fields in the service db:
			SourceField(
					Divisions,
					s => s.ServiceDbId)
				.IsEqualTo(d => d.CostDivisionRef_ServiceId)
				.IsUsedInChangeCompare();

			// The division's Id goes to CostDivisionRef, while the pair above puts its ServiceDbId
			// in CostDivisionRef_ServiceId.
			SourceField(
					Divisions,
					s => s.Id)
				.IsEqualTo(d => d.CostDivisionRef)
				.IsUsedInChangeCompare();
		}
	}
}
