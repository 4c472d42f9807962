/*
 * Defines a plugin service runner that is registered under the "Selrotix DataDirect" name together
 * with its configuration types, plus an exception type for critical download failures. When run,
 * the runner only writes two info log entries and performs no other work.
 */
using System;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using Dapper;
using GnetLogger;
using GnetLogger.Models;
using PriviNia.Core.ApiClient;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.ConfigModels;
using PriviNia.Core.ConfigModels.DataDirect;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Partners.Selrotix.ConfigModels;

using Microsoft.CodeAnalysis.CSharp.Scripting;
using Microsoft.CodeAnalysis.Scripting;

// ReSharper disable PossibleMultipleEnumeration

namespace PriviNia.Partners.Selrotix
{
    /// <summary>
    /// Exception that carries only a message and adds no extra data.
    /// </summary>
    public class ViewpointDownloadCriticalException : Exception
    {
        public ViewpointDownloadCriticalException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// The display name in this attribute repeats the ServiceName constant, so a change to one
    /// should be matched in the other.
    /// </summary>
    [ServiceRunner("Selrotix DataDirect", typeof(DataDirectConfig), typeof(ConnectionAndStandardConfigs))]
    public class ViewpointDataDirectRunner : ServiceRunner<ConfigBase, ConnectionAndStandardConfigs, DataDirectConfig>
    {
        public const string ServiceName = "Selrotix DataDirect";

        /// <summary>
        /// Each parameter is supplied through a named import contract, and all of them except
        /// apiCommunicator are passed on to the base runner.
        /// </summary>
        [ImportingConstructor]
        public ViewpointDataDirectRunner([Import("apiCommunicator")] IPriviNiaApiCommunicator apiCommunicator, 
            [Import("serviceConfiguration")] ServiceConfigurationBase serviceConfiguration,
            [Import("systemConfiguration")] SystemConfiguration systemConfiguration,
            [Import("serviceRunnerJobLog")] ServiceRunnerJobLog serviceRunnerJobLog,
            [Import("jobId")] Guid jobId
            ) : base(serviceConfiguration, systemConfiguration, serviceRunnerJobLog, jobId)
        {
        }

        public override async Task RunAsync()
        {
            var context = new LogContext() { jobid = JobId.ToString() };
            // The method contains no await, so it finishes synchronously after these two log
            // calls.
            Log.Info($"Running ViewPoint DataDirect service but there is nothing to do.");
            Log.Info($"Done Running ViewPoint DataDirect service but we did nothing.");
        }
    }

}
