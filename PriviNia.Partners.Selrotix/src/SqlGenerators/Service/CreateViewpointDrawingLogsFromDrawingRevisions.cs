/*
 * Creates any missing Viewpoint drawing logs from one organization's drawing revisions. It loads
 * the organization's existing logs, groups its revisions by drawing and job, and renumbers each
 * group's revisions from 1. It then adds a log, built from the group's first revision, for each
 * pair that has no log yet. The renumbering and the new logs are written by one SaveChangesAsync
 * call at the end.
 */
using PriviNia.Partners.Selrotix.ConfigModels.ServiceSync;
using PriviNia.Partners.Selrotix.Models;
using PriviNia.Partners.Selrotix.Models.RecordBases;
using System;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace PriviNia.Partners.Selrotix.SqlGenerators.Service
{
    public class CreateViewpointDrawingLogsFromDrawingRevisions
    {
        private ViewpointContext Context { get; }
        private int OrganizationId { get; }
        private DrawingLogSyncOptions SyncOptions { get; }

        public CreateViewpointDrawingLogsFromDrawingRevisions(
                int organizationId,
                DrawingLogSyncOptions syncOptions,
                ViewpointContext sdbContext)
        {
            Context = sdbContext;
            OrganizationId = organizationId;
            SyncOptions = syncOptions;
        }

        /// <summary>
        /// Creates the pm drawing logs from pm drawing revisions.
        /// </summary>
        public async Task CreatePmDrawingLogsFromRevisionsAsync()
        {
            var allLogs = await Context.PmDrawingLogs
                .Where(dl => dl.OrganizationId == OrganizationId)
                .ToListAsync();
            
            // Each existing log is keyed by the pair of job service id and drawing, so a revision
            // group can be matched against it below.
            var sdlLogsTuple = allLogs.Select(sdll => new Tuple<int, string, PmDrawingLog>(sdll.Job_ServiceDbId, sdll.Drawing, sdll)).ToList();

            Expression<Func<PmDrawingLogRevision, DateTime?>> sortDate = dlr => dlr.RevisionDate;

            // The query is not run until it is enumerated, and its RevisionDate ordering sets the
            // order in which revision numbers are assigned.
            var allLogRevisions = Context.PmDrawingLogRevisions
                .Where(dlr => dlr.OrganizationId == OrganizationId)
                .OrderBy(sortDate);

            var od = allLogRevisions.GroupBy(dlr => new { dlr.Drawing, dlr.Job_ServiceDbId });

            foreach (var drawlogbase in od)
            {
                // Numbering restarts for each drawing and job group. For example, three revisions
                // in one group become "1", "2" and "3", overwriting any earlier Revision values.
                var rev = 1;
                foreach (var drawlog in drawlogbase)
                {
                    drawlog.Revision = rev.ToString();
                    rev++;
                }
               
                // Only logs loaded at the start are checked. Each group key is distinct, so a call
                // adds at most one log per drawing and job pair.
                var anyDrawingLogs = sdlLogsTuple.Any(sdl => sdl.Item1 == drawlogbase.Key.Job_ServiceDbId && sdl.Item2 == drawlogbase.Key.Drawing);

                if (!anyDrawingLogs)
                {
                    // The new log takes its project, type, description, drawing, job and company
                    // from the first revision in the group, which is the one numbered "1".
                    var firstRevision = drawlogbase.First();

                    Context.PmDrawingLogs.Add(new Models.PmDrawingLog
                    {
                        ProjectNumber = firstRevision.Project,
                        DrawingType = firstRevision.DrawingType,
                        Description = firstRevision.DrawingLogDescription,
                        Drawing = firstRevision.Drawing,
                        DateIssued = DateTime.UtcNow,
                        Job_ServiceDbId = firstRevision.Job_ServiceDbId,
                        OrganizationId = OrganizationId,
                        ModifiedUtc = DateTime.UtcNow,
                        Download = true,
                        Status = SyncOptions.DefaultDrawingStatus,
                        Company = firstRevision.Company
                    });
                }
                
            }

            await Context.SaveChangesAsync();
        }
    }
}
