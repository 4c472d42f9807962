/*
 * Maps conformed vendor insurance coverages to the destination VendorInsuranceCoverage model,
 * copying Description, Name and Number and adding the coverage set each coverage belongs to. The
 * set is reached through the conformed link table between coverages and sets, then through the
 * destination copy of that set, whose ServiceDbId and Number fill the set columns.
 */
using PriviNia.Core;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.SqlGenerator;
using PriviNia.Partners.Selrotix.Models;
using SqlGenerator;

namespace PriviNia.Partners.Selrotix.SqlGenerators.Service.Insurance
{
    public class ConformedVendorInsuranceCoveragesToSdb : ViewpointConformedToSdbRelationship<PriviNia.Core.ConformedDbModels.VendorInsuranceCoverages,PriviNia.Partners.Selrotix.Models.VendorInsuranceCoverage>
    {
        public ConformedVendorInsuranceCoveragesToSdb(int serviceId, int organizationId, SyncOptions syncOptions, AccountDbContext conformedContext = null)
            : base(serviceId, organizationId, syncOptions, conformedContext)
        {
        }

        public ConformedVendorInsuranceCoveragesToSdb(ISqlGeneratorExecutionContext executionContext, ITableProvider tableProvider, AccountDbContext conformedContext, ViewpointContext sdbContext)
            : base(executionContext, tableProvider, conformedContext, sdbContext)
        {
        }

        public override void DefineObjectRelationship()
        {
            // Each join also matches Organization_Id, so a link or set is only picked up within
            // the coverage's own organization.
            var conformedCvgSets =  LeftJoin<VendorInsuranceCoverageSetsVendorInsuranceCoverages>()
                .On<VendorInsuranceCoverages>(SourceTable,
                    (conf, vic) => conf.Organization_Id == vic.Organization_Id && conf.VendorInsuranceCoverage == vic);
            
            // Both conformed joins are left joins, so a coverage with no link row is still kept; a
            // coverage linked to two sets matches two link rows.
            var conformedCvgs = LeftJoin<VendorInsuranceCoverageSets>()
                .On<VendorInsuranceCoverageSetsVendorInsuranceCoverages>(conformedCvgSets,
                    (cvgs, conf) => cvgs.Organization_Id == conf.Organization_Id && cvgs == conf.VendorInsuranceCoverageSet);

            var sdbCvgSet = SdbTableFor<PriviNia.Partners.Selrotix.Models.VendorInsuranceCoverageSet>(conformedCvgs);

            // The set is referenced by its destination ServiceDbId rather than by its conformed
            // id.
            SourceField(sdbCvgSet, a => a.ServiceDbId)
                .IsEqualTo(b => b.VendorInsuranceCoverageSetSdbId)
                .IsUsedInChangeCompare();

            SourceField(sdbCvgSet, a => a.Number)
                .IsEqualTo(b => b.VendorInsuranceCoverageSetNumber)
                .IsUsedInChangeCompare();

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
