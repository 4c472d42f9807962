/*
 * Registers a partner processor under the key "SELTAZA" with three action names. Each instance
 * sets up its own logger in the constructor. IsStarted answers from DataContext on every read.
 * Initialize resolves two database contexts, but only when a matching configuration row exists and
 * Connector reports an initialized connection. Until Initialize succeeds, both context fields stay
 * null, so it has to run before anything reads them.
 */
using AutoMapper;
using GnetLogger;
using PriviNia.Core.ApiClient;
using PriviNia.Partners.SeltaZa.RemoteDatabase;
using PriviNia.Partners.Processors.PartnerProcessors.Processors;
using PriviNia.Tools.Notifier;
using Newtonsoft.Json;
using System;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Data.Entity.SqlServer;
using System.Linq;
using System.Net.Http;
using System.Web;
using System.Web.Services;

namespace PriviNia.Partners.SeltaZa
{
    /// <summary>
    /// All three actions are registered under the same partner key.
    /// </summary>
    [Partner("SELTAZA")]
    [PartnerAction("SELTAZA", "classifystatus")]
    [PartnerAction("SELTAZA", "classifycheck")]
    [PartnerAction("SELTAZA", "classificationretry")]
    public class SeltaZaPartner : PartnerProcessor
    {
        /// <summary>
        /// Both contexts are set only inside Initialize's guarded branch and remain null otherwise.
        /// </summary>
        private dbEntities _remoteDatabase;
        private dbEntities _effectiveDatabase;
        private Logger _globalLogger;

        public SeltaZaPartner()
        {
            _globalLogger = new Logger(null, "PelrodorGlobalLogger");
            // Log files go to a Logs folder under Tdo.AssemblyDirectory.
            _globalLogger.TurnOnFileLogger(Tdo.AssemblyDirectory + "\\Logs");
            _globalLogger.TurnOnUdpLogger(LogLevel.All, null, "appender.logging.example");
            // Each new instance hooks exception catching onto the current AppDomain again.
            _globalLogger.TurnOnExceptionCatchingForAppDomain(AppDomain.CurrentDomain);

            _globalLogger.SendImportantMessage("An instance is being created.", LogLevel.All, "SeltaZaPartner.SeltaZaPartner()");

        }

        /// <summary>
        /// True when this partner has either a valid, locked configuration with ApiKey
        /// "ClassificationCheck" or a locked queue entry with that CallReference. The second query
        /// runs only if the first finds nothing, and the setter discards its value.
        /// </summary>
        public override bool IsStarted { get { return DataContext.PartnerApiConfigurations.Any(x => x.PartnerId == PartnerId && x.IsConfigurationValid && x.ApiKey == "ClassificationCheck" && x.IsLocked == true) || DataContext.ApiCallQueues.Any(x => x.PartnerId == PartnerId && x.CallReference == "ClassificationCheck" && x.IsLocked == true); } set { } }

        public override void CompleteAction(string assignedGroup)
        {
        }

        public override void Initialize()
        {
            _globalLogger.SendImportantMessage("Initialize starting.", LogLevel.All, "SeltaZaPartner.Initialize()");

            // Check whether the connection was initialized successfully.
            if (DataContext.Configurations.Any(x => x.Name == Constants.PelrodorConfigName && x.Value == Constants.PelrodorConfigNameConstValue) && Connector.Instance.IsConnectionInitialized)
            {
                // The two contexts come from two separate service lookups by name, so each depends
                // on its own service being registered.
                _remoteDatabase = Tdo.Services.Find<Tools.Notifier.Service>(x => x.Name == Constants.PelrodorConfigIntegrationDataSource).ServiceDbContext<dbEntities>();
                _effectiveDatabase = Tdo.Services.Find<Tools.Notifier.Service>(x => x.Name == Constants.PelrodorConfigEffective).ServiceDbContext<dbEntities>();
            }
        }

    }
}
