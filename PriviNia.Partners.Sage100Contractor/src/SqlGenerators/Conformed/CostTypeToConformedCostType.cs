/*
 * Maps source cost types onto conformed CostType rows, keyed by ObjectRef. The text fields are
 * compared for change, and the category is supplied as a constant on the conformed side.
 */
using PriviNia.Core;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Partners.Sage100Contractor.Models;
using SqlGenerator;
using System.Linq.Expressions;

namespace PriviNia.Partners.Sage100Contractor.SqlGenerators.Conformed
{
    public class CostTypeToConformedCostType : Sage100ContractorConformedRelationship<Models.CostType, PriviNia.Core.ConformedDbModels.CostType>
    {
        public CostTypeToConformedCostType(int serviceId, int organizationId, SyncOptions syncOptions, AccountDbContext conformedContext) : base(serviceId, organizationId, syncOptions, conformedContext)
        {
        }

        public override void DefineObjectRelationship()
        {
            base.DefineObjectRelationship();

            this.SourceField(a => a.ObjectRef)
                .IsEqualTo(b => b.Number)
                .IsUsedInChangeCompare()
                .IsPartOfBusinessKey();

            this.SourceField(a => a.Description)
                .IsEqualTo(b => b.Description)
                .IsUsedInChangeCompare()
                ;

            // The single source Description feeds both Description and Name, so editing it in the
            // source changes both conformed columns at once.
            this.SourceField(a => a.Description)
                .IsEqualTo(b => b.Name)
                .IsUsedInChangeCompare()
                ;


            // No source field is mapped to BaseCostTypeCategory, so every cost type from this
            // source gets the Other category.
            DestinationField(d => d.BaseCostTypeCategory, false)
                .TransformsDirectlyTo(PriviNia.Core.ConformedDbModels.CostTypeCategory.Other);
            ;
        }
    }
}
