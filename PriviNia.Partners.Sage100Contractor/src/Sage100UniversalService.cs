/*
 * Defines a service runner, built through MEF composition, whose queued run only writes one log
 * line and finishes at once.
 */
using System;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Partners.Sage100Contractor.ConfigModels;
using PriviNia.Core.ApiSystemModels;
using System.ComponentModel.Composition;

namespace PriviNia.Partners.Sage100Contractor
{
    [ServiceRunner("Sage 100 Universal Service", typeof(Sage100UniversalApiConfig))]
    public class Sage100UniversalService : ServiceRunner<Sage100UniversalApiConfig>
    {
        /// <summary>
        /// MEF calls this constructor, filling each parameter from the export with the matching
        /// contract name, and both values pass unchanged to the base class.
        /// </summary>
        [ImportingConstructor]
        public Sage100UniversalService([Import("serviceConfiguration")] ServiceConfigurationBase serviceConfiguration,
            [Import("jobId")] Guid jobId) : base(serviceConfiguration, jobId)
        {
           
        }

        /// <summary>
        /// The service's work is done by its universal request handlers; a queued run only logs.
        /// </summary>
        public override System.Threading.Tasks.Task RunAsync()
        {
            Log.Info("Sage 100 Universal Service: RunAsync called.");
            // A completed task lets callers await the run with no pending work.
            return System.Threading.Tasks.Task.CompletedTask;
        }
    }
}
