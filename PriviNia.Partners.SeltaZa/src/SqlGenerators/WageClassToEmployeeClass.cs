/*
 * Maps source wage classes onto conformed employee classes. The trimmed description and code fill
 * Description and Number. The wage class's union is found through a left join on organization,
 * company code and trimmed union code, then resolved to its conformed union, whose Id fills
 * Union_Id.
 */
using System;
using System.Linq;
using PriviNia.Partners.SeltaZa.Models;
using SqlGenerator;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using Union = PriviNia.Partners.SeltaZa.Models.Union;

namespace PriviNia.Partners.SeltaZa.SqlGenerators
{
    public class WageClassToEmployeeClass : SeltaZaRelationshipBase
    <WageClass, PriviNia.Core.ConformedDbModels.EmployeeClass>
    {
        public WageClassToEmployeeClass(
            int serviceId,
            int organizationId,
            SyncOptions syncOptions,
            PriviNia.Core.AccountDbContext conformedContext = null) : base(serviceId, organizationId, syncOptions, conformedContext)
        {
        }

        public override void DefineObjectRelationship()
        {
            this.SourceField(s => s.Full_Description.Trim()).IsEqualTo(d => d.Description).IsUsedInChangeCompare();
            this.SourceField(s => s.Code.Trim()).IsEqualTo(d => d.Number).IsUsedInChangeCompare();

            // Codes are trimmed on both sides, so "12 " on the wage class matches "12" on the
            // union. A wage class with no matching union is kept and gets a null Union_Id.
            var unionTable = 
                this.LeftJoin<Union>().On<WageClass>(
                    this.SourceTable, 
                    (union, wageClass) => 
                    union.OrganizationId == wageClass.OrganizationId && 
                    union.CompanyCode == wageClass.CompanyCode && 
                    union.Code.Trim() == wageClass.Union_Code.Trim());

            var conformedUnionTable =
                this.ConformedTableFor<PriviNia.Core.ConformedDbModels.Union>((ITable)unionTable);

            this.SourceField(conformedUnionTable, s => s.Id)
                .IsEqualTo(d => d.Union_Id)
                .IsUsedInChangeCompare();
        }

    }
}
