/*
 * Maps conformed vendor insurance coverage sets to the destination VendorInsuranceCoverageSet
 * model. Both constructors pass their arguments unchanged to the base class, which receives the
 * source and destination types through its generic parameters.
 */
using PriviNia.Core;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.SqlGenerator;
using PriviNia.Partners.Selrotix.Models;
using SqlGenerator;

namespace PriviNia.Partners.Selrotix.SqlGenerators.Service.Insurance
{
    public class ConformedVendorInsuranceCoverageSetsToSdb : ViewpointConformedToSdbRelationship<PriviNia.Core.ConformedDbModels.VendorInsuranceCoverageSets, PriviNia.Partners.Selrotix.Models.VendorInsuranceCoverageSet>
    {
        public ConformedVendorInsuranceCoverageSetsToSdb(int serviceId, int organizationId, SyncOptions syncOptions, AccountDbContext conformedContext = null)
            : base(serviceId, organizationId, syncOptions, conformedContext)
        {
        }

        public ConformedVendorInsuranceCoverageSetsToSdb(ISqlGeneratorExecutionContext executionContext, ITableProvider tableProvider, AccountDbContext conformedContext, ViewpointContext sdbContext)
            : base(executionContext, tableProvider, conformedContext, sdbContext)
        {
        }

        /// <summary>
        /// No joins or source filter are used: Description, Name and Number each copy straight to
        /// the same-named destination field and are flagged for change comparison.
        /// </summary>
        public override void DefineObjectRelationship()
        {

            SourceField(a => a.Description)
                .IsEqualTo(b => b.Description)
                .IsUsedInChangeCompare();

            SourceField(a => a.Name)
                .IsEqualTo(b => b.Name)
                .IsUsedInChangeCompare();

            SourceField(a => a.Number)
                .IsEqualTo(b => b.Number)
                .IsUsedInChangeCompare();
        }
    }
}
