/*
 * Maps conformed vendor insurance coverage sets to Sage coverage set rows by copying description,
 * name and number, with every field marked for change comparison and no joins or filters.
 */
using PriviNia.Core;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.SqlGenerator;
using PriviNia.Partners.Sage300Cre.Models.Insurance;
using SqlGenerator;

namespace PriviNia.Partners.Sage300Cre.SqlGenerators.ToSdb.Insurance
{
    public class ConformedVendorInsuranceCoverageSetsToSdb : ConformedToSdbBase<VendorInsuranceCoverageSets, VendorInsuranceCoverageSet>
    {
        public ConformedVendorInsuranceCoverageSetsToSdb(int serviceId, int organizationId, SyncOptions syncOptions, AccountDbContext conformedContext = null) : base(serviceId, organizationId, syncOptions, conformedContext)
        {

        }

        /// <summary>
        /// Overload for callers that supply the execution context, table provider and both database
        /// contexts themselves.
        /// </summary>
        public ConformedVendorInsuranceCoverageSetsToSdb(ISqlGeneratorExecutionContext executionContext, ITableProvider tableProvider, AccountDbContext conformedContext, Sage300CreContext sdbContext) : base(executionContext, tableProvider, conformedContext, sdbContext)
        { }

        public override void DefineObjectRelationship()
        {
            SourceField(a => a.Description).IsEqualTo(b => b.Description).IsUsedInChangeCompare();
            SourceField(a => a.Name).IsEqualTo(b => b.Name).IsUsedInChangeCompare();
            SourceField(a => a.Number).IsEqualTo(b => b.Number).IsUsedInChangeCompare();
            // Number is mapped a second time so that the Sage Id holds the same value; a set
            // numbered "CS1" lands in both Number and Id.
            SourceField(a => a.Number).IsEqualTo(b => b.Id).IsUsedInChangeCompare();
        }
    }
}
