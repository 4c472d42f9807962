/*
 * Maps source union rows onto conformed unions by copying the trimmed union name into Description
 * and the trimmed code into Number.
 */
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Partners.SeltaZa.Models;
using SqlGenerator;
using System.Linq.Expressions;
using Union = PriviNia.Partners.SeltaZa.Models.Union;

namespace PriviNia.Partners.SeltaZa.SqlGenerators
{
    public class UnionToConfUnion : SeltaZaRelationshipBase
    <Union, PriviNia.Core.ConformedDbModels.Union>
    {
        public UnionToConfUnion(
          int serviceId,
          int organizationId,
          SyncOptions syncOptions,
          PriviNia.Core.AccountDbContext conformedContext = null) : base(serviceId, organizationId, syncOptions, conformedContext)
        {
        }


        public override void DefineObjectRelationship()
        {
            // Neither field is declared as part of the business key in this class; both only take
            // part in change comparison.
            this.SourceField(s => s.Union_Name.Trim()).IsEqualTo(d => d.Description).IsUsedInChangeCompare();
            this.SourceField(s => s.Code.Trim()).IsEqualTo(d => d.Number).IsUsedInChangeCompare();
        }

    }
}
