/*
 * Maps conformed vendor insurance coverages to Sage coverage rows, copying description, name and
 * number. It also adds the Sage id and number of the coverage set each coverage belongs to. The
 * set is reached through two left joins, first to the coverage-to-set link rows and then to the
 * sets, before SdbTableFor resolves the Sage set record.
 */
using PriviNia.Core;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.SqlGenerator;
using SqlGenerator;
using SqlGenerator.FieldRelationships.Joins;
using PriviNia.Partners.Sage300Cre.Models.Insurance;

namespace PriviNia.Partners.Sage300Cre.SqlGenerators.ToSdb.Insurance
{
    public class ConformedVendorInsuranceCoveragesToSdb : ConformedToSdbBase<VendorInsuranceCoverages, VendorInsuranceCoverage>
    {
        /// <summary>
        /// Without a conformedContext the base opens its own.
        /// </summary>
        public ConformedVendorInsuranceCoveragesToSdb(int serviceId, int organizationId, SyncOptions syncOptions, AccountDbContext conformedContext = null) : base(serviceId, organizationId, syncOptions, conformedContext)
        {

        }

        public ConformedVendorInsuranceCoveragesToSdb(ISqlGeneratorExecutionContext executionContext, ITableProvider tableProvider, AccountDbContext conformedContext, Sage300CreContext sdbContext) : base(executionContext, tableProvider, conformedContext, sdbContext)
        { }

        public override void DefineObjectRelationship()
        {
            // Link rows match on the same Organization_Id and on the coverage entity itself. A
            // coverage linked to two sets yields two joined rows, and one with no link leaves the
            // set columns null.
            var coverageSetsJoin = LeftJoin<Core.ConformedDbModels.VendorInsuranceCoverageSetsVendorInsuranceCoverages>().On<VendorInsuranceCoverages>(SourceTable, (vendInsCvgSetsVendInsCvgs, vendorInsuranceCoverages) => vendInsCvgSetsVendInsCvgs.Organization_Id == vendorInsuranceCoverages.Organization_Id &&
                vendInsCvgSetsVendInsCvgs.VendorInsuranceCoverage == vendorInsuranceCoverages);
            // The second join starts from the link join, not from SourceTable, so it reaches sets
            // only through a coverage's link rows.
            var coverageSetsJoin2 = LeftJoin<Core.ConformedDbModels.VendorInsuranceCoverageSets>().On<Core.ConformedDbModels.VendorInsuranceCoverageSetsVendorInsuranceCoverages>(coverageSetsJoin, (vendorInsuranceCoverageSets, vendInsCvgSetsVendInsCvgs) =>
                vendorInsuranceCoverageSets.Organization_Id == vendInsCvgSetsVendInsCvgs.Organization_Id && vendorInsuranceCoverageSets == vendInsCvgSetsVendInsCvgs.VendorInsuranceCoverageSet);


            var coverageSetsSdb = SdbTableFor<VendorInsuranceCoverageSet>(coverageSetsJoin2);
            SourceField(coverageSetsSdb, a => a.ServiceDbId).IsEqualTo(b => b.VendorInsuranceCoverageSetSdbId).IsUsedInChangeCompare();
            SourceField(coverageSetsSdb, a => a.Number).IsEqualTo(b => b.VendorInsuranceCoverageSetNumber).IsUsedInChangeCompare();


            SourceField(a => a.Description).IsEqualTo(b => b.Description).IsUsedInChangeCompare();
            SourceField(a => a.Name).IsEqualTo(b => b.Name).IsUsedInChangeCompare();
            SourceField(a => a.Number).IsEqualTo(b => b.Number).IsUsedInChangeCompare();
            // As in the set mapper, Number fills both Number and Id.
            SourceField(a => a.Number).IsEqualTo(b => b.Id).IsUsedInChangeCompare();
            
        }
    }
}
