/*
 * Declares a field-for-field mapping from conformed vendor compliances to Sage vendor compliance
 * rows, with no joins or filters. Description, name and note copy across by name, Number becomes
 * the Sage Id, and all four are marked for change comparison.
 */
using PriviNia.Core;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.SqlGenerator;
using PriviNia.Partners.Sage300Cre.Models.Insurance;
using SqlGenerator;

namespace PriviNia.Partners.Sage300Cre.SqlGenerators.ToSdb.Insurance
{
    public class ConformedVendorCompliancesToSdb : ConformedToSdbBase<VendorCompliances, VendorCompliance>
    {
        /// <summary>
        /// Without a conformedContext the base opens its own.
        /// </summary>
        public ConformedVendorCompliancesToSdb(int serviceId, int organizationId, SyncOptions syncOptions, AccountDbContext conformedContext = null) : base(serviceId, organizationId, syncOptions, conformedContext)
        {}

        /// <summary>
        /// This overload receives the execution context, table provider and both database contexts
        /// ready-made, where the other overload takes service and organization ids.
        /// </summary>
        public ConformedVendorCompliancesToSdb(ISqlGeneratorExecutionContext executionContext, ITableProvider tableProvider, AccountDbContext conformedContext, Sage300CreContext sdbContext) : base(executionContext, tableProvider, conformedContext, sdbContext)
        { }

        public override void DefineObjectRelationship()
        {
            SourceField(a => a.Description).IsEqualTo(b => b.Description).IsUsedInChangeCompare();
            SourceField(a => a.Name).IsEqualTo(b => b.Name).IsUsedInChangeCompare();
            SourceField(a => a.Note).IsEqualTo(b => b.Note).IsUsedInChangeCompare();
            SourceField(a => a.Number).IsEqualTo(b => b.Id).IsUsedInChangeCompare();
        }
    }
}
