/*
 * Maps conformed VendorComplianceSets rows to Sdb VendorComplianceSet rows through the
 * ViewpointConformedToSdbRelationship base, which takes its field mapping from
 * DefineObjectRelationship.
 */
using PriviNia.Core;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.SqlGenerator;
using PriviNia.Partners.Selrotix.SqlGenerators.Service;
using SqlGenerator;
using ConformedModel = PriviNia.Core.ConformedDbModels.VendorComplianceSets;
using PriviNia.Partners.Selrotix.Models;

namespace PriviNia.Partners.Selrotix.SqlGenerators.Service.Insurance
{
    public class ConformedVendorComplianceSetsToSdb : ViewpointConformedToSdbRelationship<ConformedModel, VendorComplianceSet>
    {
        /// <summary>
        /// Both constructors pass their arguments straight to the base. This one builds from a
        /// service id, an organization id and sync options, with an optional conformed context.
        /// </summary>
        public ConformedVendorComplianceSetsToSdb(int serviceId, int organizationId, SyncOptions syncOptions, AccountDbContext conformedContext = null)
            : base(serviceId, organizationId, syncOptions, conformedContext)
        {
        }

        public ConformedVendorComplianceSetsToSdb(
         ISqlGeneratorExecutionContext executionContext, ITableProvider tableProvider, AccountDbContext conformedContext, ViewpointContext sdbContext)
            : base(executionContext, tableProvider, conformedContext, sdbContext)
        {
        }

        public override void DefineObjectRelationship()
        {           
            // Description, Name and Note are copied one-to-one, and each is marked
            // IsUsedInChangeCompare, so it takes part in the base class's change comparison.
            SourceField(a => a.Description).IsEqualTo(b => b.Description).IsUsedInChangeCompare();
            SourceField(a => a.Name).IsEqualTo(b => b.Name).IsUsedInChangeCompare();
            SourceField(a => a.Note).IsEqualTo(b => b.Note).IsUsedInChangeCompare();
        }
    }
}
