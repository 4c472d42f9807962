/*
 * Sets up cache writing for three HR data objects and supplies the change detectors the base class
 * asks for. Both runner classes only forward their dependencies to HrCacheWriter. Its constructor
 * first builds the key-resolver options, then creates one SQLite change detector provider from
 * them, then registers each data reader under its path. Each reader's upload flag comes from
 * HrCacheWriterConfig. GetChangeDetector passes each path to that shared provider, so a path's
 * detector identifies records by the key resolver BuildOptions set for that path, or by the
 * default one.
 */
using PriviNia.Core;
using PriviNia.Core.ConfigModels;
using PriviNia.Core.Extensions;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Spectrum.ConfigModels;
using GnetLogger;
using GnetLogger.Models;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.SystemInterfaces.hr._1.employee_dependent;
using Velrilin.Attachments.Spectrum.SystemInterfaces.hr._1.employee_dependent_crypto;
using Velrilin.Attachments.Spectrum.SystemInterfaces.hr._1.employee_insurance;
using ChangeAndDeletionTooling;
using System.Net.Http;
using System.Threading;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.hr._1;

/// <summary>
/// Represents a cache writer for the HR system.
/// </summary>
[ServiceRunner(
    serviceName: "spectrum/hr/1 Cache Writer",
    configSchemaType: typeof(HrCacheWriterConfig),
    systemSchemaType: typeof(SpectrumSystemConfig))]
public class CloudServiceCacheWriter : HrCacheWriter
{
    #region CONSTRUCTORS

    /// <summary>
    /// Differs from ConnectorAppCacheWriter only in the service name on its attribute; all the work
    /// happens in HrCacheWriter.
    /// </summary>
    public CloudServiceCacheWriter(
        IServiceJobContext jobContext, 
        IHttpClientFactory httpClientFactory, 
        ILogger logger, 
        CancellationToken cancellationToken) : 
        base(jobContext, httpClientFactory, logger, cancellationToken)
    {
    }
    #endregion
}

/// <summary>
/// Represents a cache writer for the HR system for the Connector App.
/// </summary>
[ServiceRunner(
    serviceName: "spectrum/hr/1 Cache Writer - Connector App",
    configSchemaType: typeof(HrCacheWriterConfig),
    systemSchemaType: typeof(SpectrumSystemConfig))]
public class ConnectorAppCacheWriter : HrCacheWriter
{
    #region CONSTRUCTORS

    /// <summary>
    /// Behaves the same as CloudServiceCacheWriter, under a separate service name.
    /// </summary>
    public ConnectorAppCacheWriter(
        IServiceJobContext jobContext, 
        IHttpClientFactory httpClientFactory, 
        ILogger logger, 
        CancellationToken cancellationToken) : 
        base(jobContext, httpClientFactory, logger, cancellationToken)
    {
    }
    #endregion
}

#region INTERNAL

/// <summary>
/// Represents a cache writer for the HR system with support for differential updates in versions.
/// </summary>
public abstract class HrCacheWriter : CacheWriterServiceWithDiffySupportV2<HrCacheWriterConfig, SpectrumSystemConfig>
{
    /// <summary>
    /// One provider serves every registered path; GetChangeDetector asks it for the detector of
    /// each path.
    /// </summary>
    private readonly DefaultDataObjectSqliteChangeDetectorProviderV2 _changeDetectorProvider;
    
    #region CONSTRUCTORS

    protected HrCacheWriter(
        IServiceJobContext jobContext, 
        IHttpClientFactory httpClientFactory, 
        ILogger logger, 
        CancellationToken cancellationToken) : 
        base(jobContext, httpClientFactory, logger, cancellationToken)
    {
        // The options are built first because the provider is constructed from them.
        var options = BuildOptions(OrganizationContext);

        _changeDetectorProvider = 
            new DefaultDataObjectSqliteChangeDetectorProviderV2(options);
        // Registration reads Config, which comes from the base class, and runs last so the
        // provider already exists when readers are registered.
        Register();
    }
    #endregion

    private void Register()
    {
        // Each UploadObject flag falls back to false when Config, ApiConfig or the entry is null.
        // A fresh HrCacheWriterConfig has all three Enable flags false, so nothing uploads until a
        // path is enabled.
        RegisterDataReader<EmployeeInsuranceDataReader>(
            "spectrum/hr/1/employee_insurance",
            new CacheWriterObjectConfig
            {
                UploadObject = Config?.ApiConfig?.EmployeeInsuranceConfig?.Enable ?? false
            });
        
        RegisterDataReader<EmployeeDependentDataReader>(
            "spectrum/hr/1/empl_dep",
            new CacheWriterObjectConfig
            {
                UploadObject = Config?.ApiConfig?.EmployeeDependentConfig?.Enable ?? false
            });

        // Registered under its own path, so it can be enabled apart from the plain dependent
        // reader.
        RegisterDataReader<EmployeeDependentCryptoDataReader>(
            "spectrum/hr/1/empl_dep_crypto",
            new CacheWriterObjectConfig
            {
                UploadObject = Config?.ApiConfig?.EmployeeDependentCryptoConfig?.Enable ?? false
            });
    }
    private DataObjectSqliteChangeDetectorProviderOptionsV2 BuildOptions(IOrganizationContext context)
    {
        // The default resolver keys any path without its own resolver by Company_Code alone. Like
        // the others, it casts the record to JObject and calls ToString on each field, so every
        // record must carry the listed fields; a missing one makes the indexer return null and
        // ToString throw.
        var opts = new DataObjectSqliteChangeDetectorProviderOptionsV2(context)
        {
            DefaultKeyResolver = obj => ("natural", new[]
            {
                ((JObject)obj)["Company_Code"].ToString(),
            })
        };

        // Example: a record with Company_Code 01, Employee_Code E7, Dependent_Sequence 0,
        // Insurance_Type M and Insurance_Code A1 resolves to natural with the values 01, E7, 0, M,
        // A1.
        opts.ForDataObjectAt("spectrum/hr/1/employee_insurance")
            .UseKeyResolver(EmployeeInsuranceResolver);
        
        opts.ForDataObjectAt("spectrum/hr/1/empl_dep")
            .UseKeyResolver(EmployeeDependentResolver);

        // Reuses EmployeeDependentResolver, so crypto rows are keyed by Company_Code,
        // Employee_Code and Employee_Dependent_Seq, the same columns
        // EmployeeDependentCryptoDataReader.GetSingleRecord filters on.
        opts.ForDataObjectAt("spectrum/hr/1/empl_dep_crypto")
            .UseKeyResolver(EmployeeDependentResolver);
        
        return opts;
    }
    
    /// <summary>
    /// The five values are emitted in this fixed order, so two records share a key only when all
    /// five fields agree position by position.
    /// </summary>
    private static (string DataObjectKeyType, string[] Values) EmployeeInsuranceResolver(
        object obj) =>
        ("natural", new[]
        {
            ((JObject)obj)["Company_Code"].ToString(),
            ((JObject)obj)["Employee_Code"].ToString(),
            ((JObject)obj)["Dependent_Sequence"].ToString(),
            ((JObject)obj)["Insurance_Type"].ToString(),
            ((JObject)obj)["Insurance_Code"].ToString()
        });
    /// <summary>
    /// Three-part key; for example, Company_Code 01, Employee_Code E7 and Employee_Dependent_Seq 2
    /// give natural with the values 01, E7, 2.
    /// </summary>
    private static (string DataObjectKeyType, string[] Values) EmployeeDependentResolver(
        object obj) =>
        ("natural", new[]
        {
            ((JObject)obj)["Company_Code"].ToString(),
            ((JObject)obj)["Employee_Code"].ToString(),
            ((JObject)obj)["Employee_Dependent_Seq"].ToString(),
        });
    /// <summary>
    /// Every call goes to the single provider built in the constructor, with the data-object path
    /// as given.
    /// </summary>
    protected override IObjectChangeDetector GetChangeDetector(string dataObjectPointer)
    {
        return _changeDetectorProvider.ProvideChangeDetector(dataObjectPointer);
    }
}

/// <summary>
/// Represents the configuration for the HR Cache Writer.
/// </summary>
public class HrCacheWriterConfig : ConfigBase
{
    /// <summary>
    /// Represents the spectrum/hr/1 system configuration component.
    /// </summary>
    [PriviNia.Core.ServiceConfigSchema.Attributes.Title("spectrum/hr/1")]
    public Api ApiConfig { get; set; } = new();

    // Constructor
    public HrCacheWriterConfig()
    {
        // Creates all three entries, so the null fallbacks in Register matter only when an entry
        // is later set to null.
        ApiConfig = new Api()
        {
            EmployeeInsuranceConfig = new EmployeeInsuranceConfig(),
            EmployeeDependentConfig = new EmployeeDependentConfig(),
            EmployeeDependentCryptoConfig = new EmployeeDependentCryptoConfig(),
        };
    }
}

#region INNER CLASSES

/// <summary>
/// Represents the configuration structure for the API.
/// </summary>
public class Api
{
    /// <summary>
    /// Represents the configuration settings for the employee insurance in the API.
    /// </summary>
    [PriviNia.Core.ServiceConfigSchema.Attributes.Title("Employee Insurance")]
    public EmployeeInsuranceConfig EmployeeInsuranceConfig { get; set; } = new();
    
    /// <summary>
    /// Gets or sets the configuration for the employee dependent.
    /// </summary>
    [PriviNia.Core.ServiceConfigSchema.Attributes.Title("Employee Dependent")]
    public EmployeeDependentConfig EmployeeDependentConfig { get; set; } = new();
    
    /// <summary>
    /// Holds the Enable flag that Register reads for spectrum/hr/1/empl_dep_crypto.
    /// </summary>
    [PriviNia.Core.ServiceConfigSchema.Attributes.Title("Employee Dependent Crypto")]
    public EmployeeDependentCryptoConfig EmployeeDependentCryptoConfig { get; set; } = new();
}

/// <summary>
/// Represents the configuration for an employee insurance.
/// </summary>
public class EmployeeInsuranceConfig
{
    /// <summary>
    /// The description names the source table and the data-object path, in the form table -&gt;
    /// path.
    /// </summary>
    [PriviNia.Core.ServiceConfigSchema.Attributes.Description("HR_EMPLOYEE_INSURANCE_MC -> spectrum/hr/1/employee_insurance")]
    public bool Enable { get; set; }
}

/// <summary>
/// Represents the configuration settings for employee dependents in the HR system.
/// </summary>
public class EmployeeDependentConfig
{
    [PriviNia.Core.ServiceConfigSchema.Attributes.Description("HR_EMP_DEPENDENTS_MC -> spectrum/hr/1/empl_dep")]
    public bool Enable { get; set; }
}

public class EmployeeDependentCryptoConfig
{
    /// <summary>
    /// HR_EMP_DEPENDENTS_CRYPTO_MC is the table EmployeeDependentCryptoDataReader selects from.
    /// </summary>
    [PriviNia.Core.ServiceConfigSchema.Attributes.Description("HR_EMP_DEPENDENTS_CRYPTO_MC -> spectrum/hr/1/empl_dep_crypto")]
    public bool Enable { get; set; }
}
#endregion
#endregion
