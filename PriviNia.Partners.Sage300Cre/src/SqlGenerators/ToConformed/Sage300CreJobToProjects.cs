/*
 * Maps a Timberline job record (JcmMasterJobTm) onto a conformed Project, matching on job Id
 * against Number. The job's address lines, city, state and ZIP fill the project's nested
 * BillingAddress. Descriptive fields, contract type, planned and actual dates, and the original
 * contract amount are compared for changes. Active and Deleted receive constants.
 */
using SqlGenerator;

using PriviNia.Core;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Partners.Sage300Cre.Models.Timberline;

namespace PriviNia.Partners.Sage300Cre.SqlGenerators.ToConformed
{
    public class Sage300CreJobToProjects : Sage300SdbToConformedBase<JcmMasterJobTm, Project>
    {
        public Sage300CreJobToProjects(int serviceId, int organizationId, SyncOptions syncOptions, AccountDbContext conformedContext = null)
            : base(serviceId, organizationId, syncOptions, conformedContext)
        {
        }

        public override void DefineObjectRelationship()
        {

            // Id is the sole business key, so a job and a project correspond exactly when Id
            // equals Number.
            SourceField(job => job.Id)
                .IsEqualTo(project => project.Number)
                .IsPartOfBusinessKey(EqualitySetting.Normal, CaseSensitivitySetting.Normal);
                // Only Address_1 and Address_2 are mapped into the nested BillingAddress, together
                // with city, state and ZIP; no third address line is carried over.
                SourceField(job => job.Address_1)
                    .IsEqualTo(project => project.BillingAddress.Address1)
                    .IsUsedInChangeCompare();
                SourceField(job => job.Address_2)
                    .IsEqualTo(project => project.BillingAddress.Address2)
                    .IsUsedInChangeCompare();
                SourceField(job => job.City)
                    .IsEqualTo(project => project.BillingAddress.City)
                    .IsUsedInChangeCompare();
                SourceField(job => job.State)
                    .IsEqualTo(project => project.BillingAddress.State)
                    .IsUsedInChangeCompare();
                SourceField(job => job.ZIP_Code)
                    .IsEqualTo(project => project.BillingAddress.Zip)
                    .IsUsedInChangeCompare();
            SourceField(job => job.Description)
                .IsEqualTo(project => project.Description)
                .IsUsedInChangeCompare();
            // Misc_Title_1 supplies the project Name, while Description is kept in its own column.
            SourceField(job => job.Misc_Title_1)
                .IsEqualTo(project => project.Name)
                .IsUsedInChangeCompare();
            SourceField(job => job.Contract_Type)
                .IsEqualTo(project => project.ProjectType)
                .IsUsedInChangeCompare();

            // Estimated dates go to ProjectedStartDate and ProjectedEndDate, and actual dates go
            // to StartDate and EndDate, so both plan and actual are tracked for change.
            SourceField(job => job.Estimated_Start_Date)
                .IsEqualTo(project => project.ProjectedStartDate)
                .IsUsedInChangeCompare();
            SourceField(job => job.Actual_Start_Date)
                .IsEqualTo(project => project.StartDate)
                .IsUsedInChangeCompare();

            SourceField(job => job.Estimated_Comp_Date)
                .IsEqualTo(project => project.ProjectedEndDate)
                .IsUsedInChangeCompare();
            SourceField(job => job.Actual_Complete_Date)
                .IsEqualTo(project => project.EndDate)
                .IsUsedInChangeCompare();

            SourceField(job => job.Original_Contract_Amount)
                .IsEqualTo(project => project.ContractAmount)
                .IsUsedInChangeCompare();


            // Active and Deleted have no source field; every mapped project is written as active
            // and not deleted.
            DestinationField(center => center.Active, false).TransformsDirectlyTo(true);
            DestinationField(center => center.Deleted, false).TransformsDirectlyTo(false);
        }
    }
}
