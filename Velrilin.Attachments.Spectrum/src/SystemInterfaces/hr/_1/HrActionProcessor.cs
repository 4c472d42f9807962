using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Spectrum.ConfigModels;
using GnetLogger;
using Velrilin.Attachments.Spectrum.SystemInterfaces.hr._1.employee_dependent.Upsert;
using Velrilin.Attachments.Spectrum.SystemInterfaces.hr._1.employee_insurance.Add;
using System.Net.Http;
using System.Threading;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.hr._1;

/// <summary>
/// Represents a class that handles API operations for the Human Resources system.
/// </summary>
[ServiceRunner(
    serviceName: "spectrum/hr/1 Action Processor",
    configSchemaType: typeof(HrActionProcessorConfig),
    systemSchemaType: typeof(SpectrumSystemConfig))]
public class CloudServiceActionProcessor : HrActionProcessor
{
    public CloudServiceActionProcessor(
        IServiceJobContext jobContext, 
        CancellationToken cancellationToken, 
        IHttpClientFactory httpClientFactory, 
        ILogger logger) : 
        base(jobContext, cancellationToken, httpClientFactory, logger)
    {
    }
}

#region InternalModels

/// <summary>
/// Handlers are registered in the constructor. Each one processes queued events only when its
/// Enable_upsert flag is true.
/// </summary>
public abstract class HrActionProcessor : QueuedActionHandlerApiServiceV2<HrActionProcessorConfig, SpectrumSystemConfig>
{
    protected HrActionProcessor(
        IServiceJobContext jobContext, 
        CancellationToken cancellationToken, 
        IHttpClientFactory httpClientFactory, 
        ILogger logger) : 
        base(jobContext, cancellationToken, httpClientFactory, logger)
    {
        // When the config or any part of it is null, the handler is still registered but its
        // events are not processed.
        RegisterHandlerForDataObjectAction<AddEmployeeInsuranceActionHandler>(
            dataObjectActionEndpoint: "spectrum/hr/1/employee_insurance/upsert",
            new QueuedActionHandlerConfig
            {
                ProcessQueuedEvent = Config?.ApiConfig?.Employee_insurance?.Enable_upsert ?? false
            });
        RegisterHandlerForDataObjectAction<UpsertEmployeeDependentActionHandler>(
            dataObjectActionEndpoint: "spectrum/hr/1/empl_dep/upsert",
            new QueuedActionHandlerConfig
            {
                ProcessQueuedEvent = Config?.ApiConfig?.Employee_dependent?.Enable_upsert ?? false
            });
    }
}

/// <summary>
/// Represents the configuration class for the HrActionProcessor class.
/// </summary>
public class HrActionProcessorConfig : QueuedActionHandlerServiceConfigV2
{
    /// <summary>
    /// Represents the API configuration of the HR system.
    /// </summary>
    [PriviNia.Core.ServiceConfigSchema.Attributes.Title("spectrum/hr/1")]
    public Api ApiConfig { get; set; }

    // Constructor
    public HrActionProcessorConfig()
    {
        // The nested config objects are created up front, so both handler flags default to false
        // instead of being null.
        ApiConfig = new Api()
        {
            Employee_insurance = new employee_insurance(),
            Employee_dependent = new empl_dep()
        };
    }
    
    // Nested configuration classes
    
    public class Api
    {
        /// <summary>
        /// Represents the employee_insurance class.
        /// </summary>
        /// <remarks>
        /// This class is used to represent a employee_insurance in the system.
        /// </remarks>
        [PriviNia.Core.ServiceConfigSchema.Attributes.Title(nameof(Employee_insurance))]
        public employee_insurance Employee_insurance { get; set; }
        
        /// <summary>
        /// Represents an employee dependent configuration.
        /// </summary>
        [PriviNia.Core.ServiceConfigSchema.Attributes.Title("Employee_dependent")]
        public empl_dep Employee_dependent { get; set; }
    }
    
    /// <summary>
    /// Represents information about an employee's insurance.
    /// </summary>
    public class employee_insurance
    {
        /// <summary>
        /// The description is the same data object pointer that the matching handler is registered
        /// under in HrActionProcessor.
        /// </summary>
        [PriviNia.Core.ServiceConfigSchema.Attributes.Description("spectrum/hr/1/employee_insurance/upsert")]
        public bool Enable_upsert { get; set; }
    }
    
    /// <summary>
    /// Represents the empl_dep class.
    /// </summary>
    public class empl_dep
    {
        [PriviNia.Core.ServiceConfigSchema.Attributes.Description("spectrum/hr/1/empl_dep/upsert")]
        public bool Enable_upsert { get; set; }
    }
}
#endregion
