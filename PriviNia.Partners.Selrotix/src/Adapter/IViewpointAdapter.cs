/*
 * Declares the asynchronous read operations for payroll employees, classes, crafts, jobs, job
 * phases, vendors, original estimates, cost types and phases, each returning the whole result set
 * as an enumerable.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using PriviNia.Partners.Selrotix.Models;
using Job = PriviNia.Partners.Selrotix.Models.Job;

namespace PriviNia.Partners.Selrotix.Adapter
{
    public interface IViewpointAdapter
    {
        Task<IEnumerable<PrEmployee>> PullPrEmployees();
        /// <summary>
        /// In ViewpointAdapter a null or empty status list applies no filter, giving the same jobs
        /// as the parameterless PullJobs.
        /// </summary>
        Task<IEnumerable<Job>> PullJobs(IEnumerable<ViewpointJobStatus> statuses);
        Task<IEnumerable<PrClass>> PullPrClasses();
        Task<IEnumerable<PrCraft>> PullPrCrafts();
        Task<IEnumerable<JobPhase>> PullJobPhases(IEnumerable<string> jobNumbers);
        Task<IEnumerable<Vendor>> PullVendors();
        Task<IEnumerable<Job>> PullJobs();
        Task<IEnumerable<EstimateGroupedByCostTypeView>> PullVJcOriginalEstimates();
        Task<IEnumerable<CostType>> PullCostTypes();
        Task<IEnumerable<Phase>> PullPhases();
    }
}
