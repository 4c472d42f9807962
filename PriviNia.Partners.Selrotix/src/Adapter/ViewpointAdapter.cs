/*
 * Serves each pull by building a new repository over the shared ViewpointContext, logger and
 * organization id, then returning that repository's Select task. Jobs and job phases get an
 * optional predicate built from the caller's filter list, and an empty list means no filter.
 * Original estimates skip the repository layer and query the context's view set directly. The
 * adapter holds no other state, so calls need no particular order.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Partners.Selrotix.Models;

namespace PriviNia.Partners.Selrotix.Adapter
{
    public class ViewpointAdapter : IViewpointAdapter
    {
        private ViewpointContext Sdb { get; }
        private ILogger Log { get; }
        private int OrganizationId { get; }


        public ViewpointAdapter(IOrganizationContext organizationContext, ViewpointContext context, ILogger logger)
        {
            Log = logger;
            // The organization id is read once here, so the instance stays bound to the
            // organization that was current when it was created.
            OrganizationId = organizationContext.GetOrganizationId();
            Sdb = context;
        }

        public Task<IEnumerable<PrEmployee>> PullPrEmployees() =>
            new ViewpointPrEmployeeRepository(Log, Sdb, OrganizationId).Select();

        public Task<IEnumerable<PrClass>> PullPrClasses() =>
            new ViewpointPrClassRepository(Log, Sdb, OrganizationId).Select();

        public Task<IEnumerable<PrCraft>> PullPrCrafts() =>
            new ViewpointPrCraftRepository(Log, Sdb, OrganizationId).Select();

        public Task<IEnumerable<Job>> PullJobs(IEnumerable<ViewpointJobStatus> statuses)
        {
            var jobRepo = new ViewpointJobRepository(Log, Sdb, OrganizationId);
            // Null or empty statuses return every job rather than none.
            if (statuses == null || !statuses.Any())
            {
                return jobRepo.Select();
            }

            // Casting to int lets the predicate compare against the integer JobStatus field. For
            // example, two statuses whose underlying values are 1 and 3 keep only jobs with
            // JobStatus 1 or 3.
            var jobStatuses = statuses.Select(x => (int)x);
            return jobRepo.Select(x => jobStatuses.Contains(x.JobStatus));
        }

        public Task<IEnumerable<JobPhase>> PullJobPhases(IEnumerable<string> jobNumbers)
        {
            var jobPhaseRepo = new ViewpointJobPhaseRepository(Log, Sdb, OrganizationId);

            // Reuses an existing array, or copies the sequence once, so Any and the Contains
            // predicate read the same fixed set.
            var enumerable = jobNumbers as string[] ?? jobNumbers.ToArray();
            // An empty list falls through and returns all job phases.
            if (enumerable.Any())
            {
                return jobPhaseRepo.Select(jp => enumerable.Contains(jp.JobCode));
            }

            return jobPhaseRepo.Select();
        }

        public Task<IEnumerable<Vendor>> PullVendors() =>
            new ViewpointVendorRepository(Log, Sdb, OrganizationId).Select();

        public Task<IEnumerable<Job>> PullJobs() =>
            new ViewpointJobRepository(Log, Sdb, OrganizationId).Select();

        /// <summary>
        /// Filtered here by organization id and awaited through ToListAsync, so the returned
        /// enumerable is an already loaded list.
        /// </summary>
        public async Task<IEnumerable<EstimateGroupedByCostTypeView>> PullVJcOriginalEstimates() =>
           await Sdb.Set<EstimateGroupedByCostTypeView>()
               .Where(x=>x.OrganizationId == OrganizationId)
               .ToListAsync();

        public Task<IEnumerable<CostType>> PullCostTypes() =>
            new ViewpointCostTypeRepository(Log, Sdb, OrganizationId).Select();

        public Task<IEnumerable<Phase>> PullPhases() =>
            new ViewpointPhaseRepository(Log, Sdb, OrganizationId).Select();
    }
}
