/*
 * Registers a Sage300Cre DataDirect service runner that the plugin host builds through MEF
 * imports, tied to DataDirectConfig and Sage300CreSystemConfig. Running it does no data work:
 * RunAsync writes one info line through the base class Log and completes.
 */
namespace PriviNia.Partners.Sage300Cre
{
  using System;
  using System.ComponentModel.Composition;
  using System.Threading.Tasks;

  using PriviNia.Core.ApiClient;
  using PriviNia.Core.ApiSystemModels;
  using PriviNia.Core.ConfigModels;
  using PriviNia.Core.ConfigModels.DataDirect;
  using PriviNia.Core.Plugins.ServiceRunner;
  using PriviNia.Partners.Sage300Cre.ConfigModels;

 
  /// <summary>
  /// The name given here is the same text as ServiceName, so change both together.
  /// </summary>
  [ServiceRunner("Sage300Cre DataDirect", typeof(DataDirectConfig), typeof(Sage300CreSystemConfig))]
  public class Sage300CreDataDirectRunner : ServiceRunner<ConfigBase, Sage300CreSystemConfig, DataDirectConfig>
  {
    /// <summary>
    /// The name of the service
    /// </summary>
    public const string ServiceName = "Sage300Cre DataDirect";

   
    /// <summary>
    /// MEF calls this constructor and fills each parameter from the export with the matching
    /// contract name.
    /// </summary>
    [ImportingConstructor]
    public Sage300CreDataDirectRunner(      
      [Import("apiCommunicator")] IPriviNiaApiCommunicator apiCommunicator,
      [Import("serviceConfiguration")] ServiceConfigurationBase serviceConfiguration,
      [Import("systemConfiguration")] SystemConfiguration systemConfiguration,
      [Import("serviceRunnerJobLog")] ServiceRunnerJobLog serviceRunnerJobLog,
      [Import("jobId")] Guid jobId)
      : base(serviceConfiguration, systemConfiguration, serviceRunnerJobLog, jobId)
    {
     
    }

    /// <summary>
    /// With no await inside, the returned task is already complete when the call returns.
    /// </summary>
    public override async Task RunAsync()
    {
      this.Log.Info("This runner is used for configuration purposes only.");
    }
  }
}
