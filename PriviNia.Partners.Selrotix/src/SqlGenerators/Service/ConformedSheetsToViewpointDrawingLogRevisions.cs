/*
 * Maps conformed Sheet rows onto Viewpoint PmDrawingLogRevision rows, with the drawing log sync
 * options and the company group configuration supplied at construction. DefineObjectRelationship
 * sets the fields used on every sync: a drawing type chosen from the sheet's Version, the copied
 * sheet fields, and the job found through the sheet's project.
 * DefineObjectRelationshipForInsertsOnly adds the status and company values that are set only when
 * a revision is created.
 */
using PriviNia.Core;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.SqlGenerator;
using PriviNia.Partners.Selrotix.ConfigModels.ServiceSync;
using PriviNia.Partners.Selrotix.Models;
using SqlGenerator;

namespace PriviNia.Partners.Selrotix.SqlGenerators.Service
{
    /// <summary>
    /// Transform PriviNia.Core.ConformedDbModels.Sheet objects to Models.PmDrawingLogRevision in ProjectSync Service
    /// </summary>
    public class ConformedSheetsToViewpointDrawingLogRevisions : ViewpointConformedToSdbRelationship<Sheet, PmDrawingLogRevision>
    {

        /// <summary>
        /// Holds the default revision status and the drawing-type list. The first constructor
        /// receives it directly, and the second constructor casts it from the execution context.
        /// </summary>
        private DrawingLogSyncOptions _options;

        /// <summary>
        /// Supplies the company that the insert-only mapping below writes.
        /// </summary>
        private CompanyGroupConfiguration CompanyConfig { get; }

        public ConformedSheetsToViewpointDrawingLogRevisions(int serviceId,
                                                             int organizationId,
                                                             CompanyGroupConfiguration companyConfig,
                                                             DrawingLogSyncOptions syncOptions,
                                                             AccountDbContext conformedContext = null)
            : base(serviceId, organizationId, syncOptions, conformedContext)

        {
            _options = syncOptions;
            CompanyConfig = companyConfig;
        }

        public ConformedSheetsToViewpointDrawingLogRevisions(CompanyGroupConfiguration companyConfig,
                                                             ISqlGeneratorExecutionContext executionContext,
                                                             ITableProvider tableProvider,
                                                             AccountDbContext conformedContext,
                                                             ViewpointContext sdbContext)
            : base(executionContext, tableProvider, conformedContext, sdbContext)
        {
            // The cast throws InvalidCastException when the context's SyncOptions is some other
            // options type, so this constructor needs drawing log options.
            _options = (DrawingLogSyncOptions)executionContext.SyncOptions;
            CompanyConfig = companyConfig;
        }

        /// <summary>
        /// Defines how PmDrawingLogRevisions are created in Viewpoint, for items that exist in the Conformed Database, but do not exist in Viewpoint
        /// </summary>
        public override void DefineObjectRelationshipForInsertsOnly()
        {
            // The base mapping is applied first, and the two fixed insert-time values are added on
            // top of it.
            base.DefineObjectRelationshipForInsertsOnly();

            DestinationField(d => d.Status).TransformsDirectlyTo(_options.DefaultDrawingRevisionStatus);

            DestinationField(p => p.Company).TransformsDirectlyTo(CompanyConfig.CompanyId);
        }

        /// <summary>
        /// Defines how PmDrawingLogRevisions are mapped in Viewpoint, for items that exist in the Conformed Database
        /// </summary>
        public override void DefineObjectRelationship()
        {
            // The null check is added before the configured entries. For example, with one entry
            // whose ConformedStatus is "B" and ViewpointDrawingType is "SHOP", Version "B" gives
            // "SHOP", while a null Version or Version "C" gives "DRAWING".
            var dataFields = DestinationField(d => d.DrawingType)
                             .Case()
                             .When(SourceTable, s => s.Version == null).Then("DRAWING");

            // When the options or their DrawingTypes list are null, only the null-Version branch
            // and the Else default remain.
            if (_options?.DrawingTypes != null)
            {
                foreach (var opt in _options.DrawingTypes)
                {
                    dataFields.When(SourceTable, s => s.Version == opt.ConformedStatus).Then(opt.ViewpointDrawingType);
                }
            }
            
            dataFields.Else("DRAWING");

            DestinationField(d => d.Drawing).From(SourceTable, s => s.Number);
            // DrawingLogDescription gets the first 60 characters of the sheet description. It is
            // flagged for change comparison together with Description and RevisionDate, while
            // Drawing and Notes are not flagged.
            DestinationField(d => d.DrawingLogDescription).From(SourceTable, s => s.Description.Substring(0, 60)).IsUsedInChangeCompare();
            DestinationField(d => d.Description).From(SourceTable, s => s.Description).IsUsedInChangeCompare();
            DestinationField(d => d.RevisionDate).From(SourceTable, s => s.PublishDate).IsUsedInChangeCompare();
            DestinationField(d => d.Notes).From(SourceTable, s => s.Notes);

            // The sheet's Project_Id links it to its Project. SdbTableFor<Job> then reaches the
            // Viewpoint job for that project, whose ServiceDbId and JobCode fill Job_ServiceDbId
            // and Project.
            var project = InnerJoin<Project>().On(SourceTable, (job, rfi) => job.Id == rfi.Project_Id);
            var pmJobTable = SdbTableFor<Job>(project);

            SourceField(pmJobTable, p => p.ServiceDbId).IsEqualTo(b => b.Job_ServiceDbId).IsUsedInChangeCompare();
            SourceField(pmJobTable, p => p.JobCode).IsEqualTo(b => b.Project).IsUsedInChangeCompare();


        }

    }

}
