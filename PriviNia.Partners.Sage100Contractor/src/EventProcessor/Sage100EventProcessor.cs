using System;
using PriviNia.Core.ApiClient;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Processors.ServiceRunners.Upload;
using PriviNia.Partners.Sage100Contractor.VelrilinAppNetworkPlugin;
using System.ComponentModel.Composition;

namespace PriviNia.Partners.Sage100Contractor.EventProcessor
{
	/// <summary>
	/// Service runner that runs Sage100ContractorActionProcessor.
	/// </summary>
	[ServiceRunner("torvania > Sage100CRE Event Processor", typeof(Sage100ActionProcesserConfig))]
	public class Sage100EventProcessor : ConnectorUploadServiceRunner<Sage100ActionProcesserConfig>
	{
		/// <summary>
		/// Service runner name.
		/// </summary>
		public const string ServiceName = "torvania > Sage100CRE Event Processor";

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="serviceConfiguration">Service configuration.</param>
		/// <param name="jobId">Job ID.</param>
		[ImportingConstructor]
		public Sage100EventProcessor(
			[Import("serviceConfiguration")] ServiceConfigurationBase serviceConfiguration,
			[Import("jobId")] Guid jobId) :
			base(serviceConfiguration, jobId, null, "Sage100ContractorActionProcessor")
		{
		}

		/// <summary>
		/// Only writes a log line, as the action processor runner does.
		/// </summary>
		public override System.Threading.Tasks.Task RunAsync()
		{
			Log.Info($"{ServiceName}: RunAsync called.");
			return System.Threading.Tasks.Task.CompletedTask;
		}
	}
}
