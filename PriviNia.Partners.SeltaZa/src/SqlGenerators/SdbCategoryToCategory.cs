/*
 * Maps source category rows onto conformed categories. The trimmed source Name, matched against
 * Description, and a fixed CategoryType of "Tool" form the business key, and InActive is written
 * as false.
 */
using System;
using SqlGenerator;
using PriviNia.Partners.SeltaZa.Models;

namespace PriviNia.Partners.SeltaZa.SqlGenerators
{
    public class SdbCategoryToCategory :
       SeltaZaRelationshipBase<Category, PriviNia.Core.ConformedDbModels.Category>
    {
        public SdbCategoryToCategory(
            int serviceId,
            int organizationId,
            PriviNia.Core.ConfigModels.Synchronizer.SyncOptions syncOptions,
            PriviNia.Core.AccountDbContext conformedContext = null) : base(serviceId, organizationId, syncOptions, conformedContext)
        {
        }

        public override void DefineObjectRelationship()
        {
            this.SourceField(s => s.Name.Trim()).IsEqualTo(d => d.Description).IsPartOfBusinessKey();
            // Because the constant is in the business key, a conformed category with the same
            // Description but another CategoryType does not match.
            this.DestinationField(d => d.CategoryType).TransformsDirectlyTo("Tool").IsPartOfBusinessKey();
            this.DestinationField(d => d.InActive).TransformsDirectlyTo(false);
        }
    }
}
