#nullable enable

using System;
using System.Collections.Generic;
using System.Linq;
using GnetLogger;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Spectrum.Api;
using Velrilin.Attachments.Spectrum.Api.Models.Token;
using Velrilin.Attachments.Spectrum.Api.V1.Models;
using Velrilin.Attachments.Spectrum.ConfigModels;
using Velrilin.Attachments.Spectrum.Extensions;
using Velrilin.Attachments.Spectrum.SystemInterfaces.ic._1.inv_transactions;
using Velrilin.Core.InterfaceSystem;
using Newtonsoft.Json.Linq;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.hr._1.employee_insurance;

/// <summary>
/// Represents a base class for handling employee insurance actions.
/// </summary>
public abstract class BaseEmployeeInsuranceActionHandler : SpectrumActionHandlerBase
{
    protected readonly IHrActionHandlerClient _actionHandlerClient;
    protected readonly IEmployeeInsuranceDataReader _dataReader;

    protected BaseEmployeeInsuranceActionHandler(
        ILogger logger, 
        SpectrumSystemConfig spectrumSystemConfig,  
        IHrActionHandlerClient actionHandlerClient, 
        IEmployeeInsuranceDataReader dataReader, 
        IApiClientResolver apiClientResolver, 
        PriviNia.Core.ApiSystemModels.ServiceConfigurationBase serviceConfig) : 
        base(logger, spectrumSystemConfig, apiClientResolver, serviceConfig)
    {
        _actionHandlerClient = actionHandlerClient;
        _dataReader = dataReader;
    }

    /// <summary>
    /// Retrieves the cache changes for multiple employee insurance records.
    /// </summary>
    /// <param name="companyCode">The code of the company.</param>
    /// <param name="employeeCode">The code of the employee.</param>
    /// <param name="insuranceCode">The code of the insurance policy.</param>
    /// <returns>A dictionary containing cache changes for each record.</returns>
    protected Dictionary<string, object> GetMultipleCacheChanges(string companyCode, string employeeCode, string insuranceCode)
    {
        // The employee and insurance codes are trimmed before the lookup, but the company code is
        // passed unchanged. A null code throws.
        var records = _dataReader.GetUpsertedRecords(companyCode, employeeCode.Trim(), insuranceCode.Trim());
        
        // Each record becomes an upsert entry with no key attached, listed under the
        // hr/1/data/employee_insurance cache path.
        return new Dictionary<string, object>
        {
            // Path is defined by ourselves
            {
                "hr/1/data/employee_insurance",
                JArray.FromObject(records.Select(record => new { Action = "upsert", Data = record }).ToArray())
            }
        };
    }
}
