/*
 * Maps a Timberline job record (JcmMasterJobTm) onto a conformed Location. The job Id is the
 * business key and is matched against Number. Description, fax, type, notes and two phone fields
 * are compared for changes. IsActive, IsStockpoint and Deleted have no source and receive constant
 * values. The job type is also the source for Projects, so one job feeds both a Location and a
 * Project carrying the same Number.
 */
using SqlGenerator;

using PriviNia.Core;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Partners.Sage300Cre.Models.Timberline;

namespace PriviNia.Partners.Sage300Cre.SqlGenerators.ToConformed
{
    public class Sage300CreJobToLocations : Sage300SdbToConformedBase<JcmMasterJobTm, Location>
    {
        public Sage300CreJobToLocations(int serviceId, int organizationId, SyncOptions syncOptions, AccountDbContext conformedContext = null)
            : base(serviceId, organizationId, syncOptions, conformedContext)
        {
        }

        public override void DefineObjectRelationship()
        {

            // Id is the only business key, so a job and a location correspond exactly when Id
            // equals Number.
            SourceField(sdbJobCode => sdbJobCode.Id)
                .IsEqualTo(location => location.Number)
                .IsPartOfBusinessKey(EqualitySetting.Normal, CaseSensitivitySetting.Normal);




            // These destinations are set from constants rather than from job fields: every mapped
            // location comes out active, not a stockpoint and not deleted.
            DestinationField(location => location.IsActive, false).TransformsDirectlyTo(true);
            DestinationField(location => location.IsStockpoint, false).TransformsDirectlyTo(false);
            DestinationField(location => location.Deleted, false).TransformsDirectlyTo(false);

            SourceField(job => job.Description)
                .IsEqualTo(project => project.Description)
                .IsUsedInChangeCompare();
            SourceField(job => job.Fax_Phone)
                .IsEqualTo(project => project.Fax)
                .IsUsedInChangeCompare();
            SourceField(job => job.Type)
                .IsEqualTo(project => project.LocationType)
                .IsUsedInChangeCompare();
            SourceField(job => job.Job_Notes)
                .IsEqualTo(project => project.Notes)
                .IsUsedInChangeCompare();
            // Site_Phone becomes the primary Phone and Misc_Phone becomes Phone2.
            SourceField(job => job.Site_Phone)
                .IsEqualTo(project => project.Phone)
                .IsUsedInChangeCompare();
            SourceField(job => job.Misc_Phone)
                .IsEqualTo(project => project.Phone2)
                .IsUsedInChangeCompare();
        }
    }
}
