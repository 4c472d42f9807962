/*
 * Maps conformed VendorCompliances rows to Sdb VendorCompliance rows through the
 * ViewpointConformedToSdbRelationship base, which takes its field mapping from
 * DefineObjectRelationship.
 */
using PriviNia.Core;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.SqlGenerator;
using PriviNia.Partners.Selrotix.SqlGenerators.Service;
using SqlGenerator;
using ConformedModel = PriviNia.Core.ConformedDbModels.VendorCompliances;
using PriviNia.Partners.Selrotix.Models;

namespace PriviNia.Partners.Selrotix.SqlGenerators.Service.Insurance
{
    public class ConformedVendorCompliancesToSdb : ViewpointConformedToSdbRelationship<ConformedModel, VendorCompliance>
    {

        public ConformedVendorCompliancesToSdb(int serviceId, int organizationId, SyncOptions syncOptions, AccountDbContext conformedContext = null)
            : base(serviceId, organizationId, syncOptions, conformedContext)
        {
        }

        /// <summary>
        /// This constructor reuses an existing execution context, table provider and both database
        /// contexts, and adds nothing beyond the base.
        /// </summary>
        public ConformedVendorCompliancesToSdb(
         ISqlGeneratorExecutionContext executionContext, ITableProvider tableProvider, AccountDbContext conformedContext, ViewpointContext sdbContext)
            : base(executionContext, tableProvider, conformedContext, sdbContext)
        {
        }

        public override void DefineObjectRelationship()
        {
            // Each of the three text fields is copied unchanged, and each also counts in the base
            // class's change comparison.
            SourceField(a => a.Description).IsEqualTo(b => b.Description).IsUsedInChangeCompare();
            SourceField(a => a.Name).IsEqualTo(b => b.Name).IsUsedInChangeCompare();
            SourceField(a => a.Note).IsEqualTo(b => b.Note).IsUsedInChangeCompare();
        }
    }
}
