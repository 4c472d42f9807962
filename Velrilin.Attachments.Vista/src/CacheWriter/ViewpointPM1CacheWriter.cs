/*
 * Cache writer service for the pm/1 objects, together with its configuration schema. The
 * constructor registers six data readers, each under its own object pointer. Each reader gets an
 * upload flag taken from the matching Enable switch in ApiConfig. Change detection for each
 * pointer is delegated to the injected provider. The config classes provide one Enable flag per
 * object, with titles and descriptions that name the source tables behind each pointer.
 */
using System.Net.Http;
using System.Threading;
using Autofac;
using ChangeAndDeletionTooling;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.ServiceConfigSchema.Attributes;
using PriviNia.Core.SystemInterface;
using GnetLogger;
using Velrilin.Attachments.Vista.CacheWriter.DataReaders.PM;
using Velrilin.Attachments.Vista.ConfigModels;

namespace Velrilin.Attachments.Vista.CacheWriter
{
    [ServiceRunner("Viewpoint/pm/1 Cache Writer", typeof(ViewpointPM1CacheWriterConfig), typeof(ViewpointSystemConfig))]
    public class ViewpointPM1CacheWriter : CacheWriterServiceWithDiffySupportV2<ViewpointPM1CacheWriterConfig, ViewpointSystemConfig>
    {
        private readonly IDataObjectChangeDetectorProvider _dataObjectChangeDetectorProvider;

        /// <summary>
        /// Holds the same text as the ServiceRunner attribute name, but as a separate literal, so
        /// renaming the service means changing both.
        /// </summary>
        internal const string ServiceRunnerName = "Viewpoint/pm/1 Cache Writer";
        
        public ViewpointPM1CacheWriter(IServiceJobContext jobContext, IDataObjectChangeDetectorProvider dataObjectChangeDetectorProvider,
            IHttpClientFactory httpClientFactory, GnetLogger.ILogger logger, CancellationToken cancellationToken) : 
            base(jobContext, httpClientFactory, logger, cancellationToken)
        {
            _dataObjectChangeDetectorProvider = dataObjectChangeDetectorProvider;
            // Config sections are read during construction, so ApiConfig and all six of its
            // sections must be non-null by then. A reader whose flag is off is still registered,
            // just with UploadObject false.
            RegisterDataReader<CompanyParametersDataReader>("Viewpoint/pm/1/company_parameters",
                new CacheWriterObjectConfig { UploadObject = Config.ApiConfig.CompanyParameters.Enable });
            RegisterDataReader<FirmsDataReader>("Viewpoint/pm/1/firms",
                new CacheWriterObjectConfig { UploadObject = Config.ApiConfig.Firms.Enable });
            RegisterDataReader<FirmContactsDataReader>("Viewpoint/pm/1/firm_contacts",
                new CacheWriterObjectConfig { UploadObject = Config.ApiConfig.FirmContacts.Enable });
            RegisterDataReader<FirmTypesDataReader>("Viewpoint/pm/1/firm_types",
                new CacheWriterObjectConfig { UploadObject = Config.ApiConfig.FirmTypes.Enable });
            RegisterDataReader<ProjectBudgetsDataReader>("Viewpoint/pm/1/project_budgets",
                new CacheWriterObjectConfig { UploadObject = Config.ApiConfig.ProjectBudgets.Enable });
            RegisterDataReader<ProjectFirmsDataReader>("Viewpoint/pm/1/project_firms",
                new CacheWriterObjectConfig { UploadObject = Config.ApiConfig.ProjectFirms.Enable });
        }

        /// <summary>
        /// The base passes a pointer such as Viewpoint/pm/1/firms, and the provider chooses the
        /// detector for it.
        /// </summary>
        protected override IObjectChangeDetector GetChangeDetector(string dataObjectPointer)
        {
            return _dataObjectChangeDetectorProvider.ProvideChangeDetector(dataObjectPointer);
        }
    }

    /// <summary>
    /// Each nested class wraps a single Enable flag that the constructor above reads. Its
    /// Description names the table or tables that feed that pointer.
    /// </summary>
    public class ViewpointPM1CacheWriterConfig : CacheWriterConfig
    {
        [Title("Viewpoint/pm/1")]
        public Api ApiConfig { get; set; }

        public class CompanyParameters
        {
            [Description("bPMCO -> Viewpoint/pm/1/company_parameters")]
            public bool Enable { get; set; }
        }
        
        public class Firms
        {
            [Description("bPMFM -> Viewpoint/pm/1/firms")]
            public bool Enable { get; set; }
        }
        
        public class FirmContacts
        {
            [Description("bPMPM -> Viewpoint/pm/1/firm_contacts")]
            public bool Enable { get; set; }
        }
        
        public class FirmTypes
        {
            [Description("bPMFT -> Viewpoint/pm/1/firm_types")]
            public bool Enable { get; set; }
        }
        
        /// <summary>
        /// The only object here whose description lists two source tables.
        /// </summary>
        public class ProjectBudgets
        {
            [Description("bPMEH, and bPMED -> Viewpoint/pm/1/project_budgets")]
            public bool Enable { get; set; }
        }
        
        public class ProjectFirms
        {
            [Description("bPMPF -> Viewpoint/pm/1/project_firms")]
            public bool Enable { get; set; }
        }

        /// <summary>
        /// These property names are the ones the constructor reads, so renaming one also means
        /// changing its registration.
        /// </summary>
        public class Api
        {
            [Title("Company Parameters")]
            public CompanyParameters CompanyParameters { get; set; }
            
            [Title("Firms")]
            public Firms Firms { get; set; }
            
            [Title("Firm Contacts")]
            public FirmContacts FirmContacts { get; set; }
            
            [Title("Firm Types")]
            public FirmTypes FirmTypes { get; set; }
            
            [Title("Project Budgets")]
            public ProjectBudgets ProjectBudgets { get; set; }
            
            [Title("Project Firms")]
            public ProjectFirms ProjectFirms { get; set; }
        }
    }
}
