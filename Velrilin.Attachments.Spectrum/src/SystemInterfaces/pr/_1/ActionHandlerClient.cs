/*
 * Sends payroll employee changes to the Spectrum API through generated service clients. Every
 * method follows the same order: build a client for the configured API root, attach the caller's
 * authentication token, resolve the company's settings from Company_Code, then supply that
 * company's authorization ID with the call. The JObject methods add the ID to the JSON and hand
 * the client and an operation name to the shared InvokeFromJObject helper. The typed methods pass
 * each field positionally and build a SpectrumDataExchangeResult from the response themselves. No
 * state is kept between calls beyond what the constructor receives.
 */
namespace Velrilin.Attachments.Spectrum.SystemInterfaces.pr._1;

using Velrilin.Attachments.Spectrum.ConfigModels;
using Velrilin.Attachments.Spectrum.DataExchange;
using Velrilin.Attachments.Spectrum.DataExchange.PR.Employees;
using Newtonsoft.Json.Linq;
using GnetLogger;
using System;

//Request/Response Contracts
using Velrilin.Attachments.Spectrum.SystemInterfaces.pr._1.employees.change;
using Velrilin.Attachments.Spectrum.SystemInterfaces.pr._1.employees.add;


/// <summary>
/// Each public method creates its own service client per call, so no client or token is shared
/// between requests.
/// </summary>
public class ActionHandlerClient : DataExchangeActionHandlerClientBase, IPrActionHandlerClient
{
    /// <summary>
    /// The config and logger go unchanged to the base class, which supplies the SystemConfig and
    /// company lookup used below.
    /// </summary>
    public ActionHandlerClient(SpectrumSystemConfig spectrumSystemConfig, ILogger logger) : base(spectrumSystemConfig, logger)
    {
    }

    #region UPDATE EMPLOYEE PR TAX
    /// <summary>
    /// Forwards a free-form JSON request to the UpdateEmp_PR_Tax operation. The request must
    /// contain Company_Code, because a missing key makes the indexer return null and ToString
    /// throw. It must not already contain Authorization_ID, because JObject.Add throws on a
    /// duplicate name. The caller's object is modified, so passing the same object to a second call
    /// also throws.
    /// </summary>
    public SpectrumDataExchangeResult UpdatePrTaxEmployee(JObject request, string authenticationToken)
    {
        UpdateEmp_PR_TaxService client = new UpdateEmp_PR_TaxService(SystemConfig.ApiRootUrl);
        client.AuthenticationToken = authenticationToken;

        var spectrumCompanyConfig = GetSpectrumCompanyConfig(request["Company_Code"].ToString());
        // Since Add refuses an existing property, the ID sent is the one configured for the
        // company, never a caller-supplied one.
        request.Add("Authorization_ID", spectrumCompanyConfig.AuthorizationId);

        // The JObject methods differ only in the client type and this operation name, so a new
        // endpoint of this kind needs just those two values.
        return InvokeFromJObject(client, "UpdateEmp_PR_Tax", request);
    }
    #endregion


    #region UPDATE REQUIRED
    /// <summary>
    /// Creates an employee through AddEmp_Req from a typed request. The arguments are positional,
    /// so their order must match the service method's parameters exactly; for example,
    /// Pay_Frequency_Flag fills the Pay_Frequency slot.
    /// </summary>
    public SpectrumDataExchangeResult AddRequiredEmployee(AddRequiredEmployeeRequest request, string authenticationToken)
    {
        AddEmp_ReqService client = new AddEmp_ReqService(SystemConfig.ApiRootUrl);
        client.AuthenticationToken = authenticationToken;

        // Company_Code is a typed property here, so a null code reaches the lookup instead of
        // failing on an indexer.
        var spectrumCompanyConfig = GetSpectrumCompanyConfig(request.Company_Code);

        // A missing Guid is replaced by a fresh one on each call, so two retries without a Guid go
        // out under different IDs. Optional fields such as Middle_Name or Hourly_Rate are sent as
        // empty strings when null, while required ones such as First_Name or Fed_Tax_Code are
        // passed as they are, null included.
        var response = client.AddEmp_Req(
            spectrumCompanyConfig.AuthorizationId,
            request.Guid ?? System.Guid.NewGuid().ToString(),
            request.Company_Code,              // Company_Code
            request.Employee_Code,              // Employee_Code
            request.Alpha_Sort,              // Alpha_Sort
            request.First_Name,              // First_Name
            request.Middle_Name ?? "",              // Middle_Name
            request.Last_Name,              // Last_Name
            request.Employee_Suffix ?? "",              // Employee_Suffix
            request.Worker_Comp_Code,              // Worker_Comp_Code
            request.Department_Code,              // Department_Code
            request.Employment_Status,              // Employment_Status
            request.Termination_Date_List3 ?? "",              // Termination_Date_List3
            request.Pay_Type,              // Pay_Type
            request.Pay_Frequency_Flag,              // Pay_Frequency
            request.Hourly_Rate ?? "",              // Hourly_Rate 
            request.Salary_Amount ?? "",              // Salary_Amount
            request.Standard_Work_Hours ?? "",              // Standard_Work_Hours 
            request.Emp_Foreign ?? "",              // Emp_Foreign
            request.Fed_Tax_Code,              // Fed_Tax_Code
            request.Subject_to_Fed_Tax,              // Subject_to_Fed_Tax
            request.Subject_to_FICA_Fed,              // Subject_to_FICA_Fed
            request.Subject_to_FUTA_Fed,              // Subject_to_FUTA_Fed
            request.Fed_Filing_Status ?? "",              // Fed_Filing_Status 
            request.Fed_Exemptions ?? "",              // Fed_Exemptions 
            request.Fed_Tax_Override ?? "",              // Fed_Tax_Override 
            request.Fed_Tax_Override_Cont ?? "",              // Fed_Tax_Override_Cont 
            request.State_Tax_Code,              // State_Tax_Code
            request.Subject_to_State_Tax,              // Subject_to_State_Tax
            request.Subject_to_SDI_State,              // Subject_to_SDI_State
            request.Subject_to_SUTA_State,              // Subject_to_SUTA_State
            request.State_Filing_Status ?? "",              // State_Filing_Status 
            request.State_Exemptions ?? "",              // State_Exemptions 
            request.State_Tax_Override ?? "",              // State_Tax_Override 
            request.State_Tax_Override_Cont ?? "",              // State_Tax_Override_Cont 
            request.Cost_Center ?? "",              // Cost_Center 
            request.Employee_Termination_Reason ?? "",               // Employee_Termination_Reason 
            request.Employee_Rehire_Rating ?? ""               // Employee_Rehire_Rating 
            );

        // Parse the response and create a result
        return new SpectrumDataExchangeResult()
        {
            Succeeded = response.Succeeded(),
            Error = response.GetErrors()
        };
    }
    #endregion


    #region UPDATE EMPLOYEE UDF
    /// <summary>
    /// Writes twenty user-defined fields for one employee in a single UpdateEmp_UDF call.
    /// </summary>
    public SpectrumDataExchangeResult UpdateEmployeeUdf(UpdateEmployeeUdfRequest request, string authenticationToken)
    {
        UpdateEmp_UDFService client = new UpdateEmp_UDFService(SystemConfig.ApiRootUrl);
        client.AuthenticationToken = authenticationToken;

        var spectrumCompanyConfig = GetSpectrumCompanyConfig(request.Company_Code);
        // The array is positional: UDF1 is element 0 and UDF20 is element 19. A null field becomes
        // an empty string, so every call sends all twenty slots and an unset field goes out blank
        // rather than being left out.
        var response = client.UpdateEmp_UDF(
                spectrumCompanyConfig.AuthorizationId,
                request.Guid ?? System.Guid.NewGuid().ToString(),
                request.Company_Code,               //   Who the defintions & variable are for
                request.Employee_Code,              //  Unique ID of the employee
                 new string[] 
                {
                     //  The UDF fields for Industry Description - 1,2 & 3
                   request.UDF1 ?? "", //  Tax Code Industry Description 1 Default1
                   request.UDF2 ?? "", //  Tax Code Industry Description 2 Default1
                   request.UDF3 ?? "", //  Tax Code Industry Description 3 Default1
                   request.UDF4 ?? "", //  Tax Code Industry Description 1 Default2
                   request.UDF5 ?? "", //  Tax Code Industry Description 2 Default2
                   request.UDF6 ?? "", //  Tax Code Industry Description 3 Default2
                   request.UDF7 ?? "", //  Tax Code Industry Description 1 Default3
                   request.UDF8 ?? "", //  Tax Code Industry Description 2 Default3
                   request.UDF9 ?? "",//  Tax Code Industry Description 3 Default3
                   request.UDF10 ?? "",//  Tax Code Industry Description 1 Default4
                   request.UDF11 ?? "",//  Tax Code Industry Description 2 Default4
                   request.UDF12 ?? "",//  Tax Code Industry Description 3 Default4
                   request.UDF13 ?? "",//  Tax Code Industry Description 1 Default5
                   request.UDF14 ?? "",//  Tax Code Industry Description 2 Default5
                   request.UDF15 ?? "", //  Tax Code Industry Description 3 Default5
                   request.UDF16 ?? "",//  Tax Code Industry Description 1 Default6
                   request.UDF17 ?? "",//  Tax Code Industry Description 2 Default6
                   request.UDF18 ?? "",//  Tax Code Industry Description 3 Default6
                   request.UDF19 ?? "",//  Tax Code Industry Description 1 Default7
                   request.UDF20 ?? "",//  Tax Code Industry Description 2 Default7
                }
            );

        // Parse the response and create a result
        return new SpectrumDataExchangeResult()
        {
            Succeeded = response.Succeeded(),
            Error = response.GetErrors()
        };
    }
    #endregion

    
    #region UPDATE EMPLOYEE REQ
    /// <summary>
    /// Same steps as UpdatePrTaxEmployee with the UpdateEmp_Req client and operation, and the same
    /// Company_Code and Authorization_ID rules.
    /// </summary>
    public SpectrumDataExchangeResult UpdateEmployeeReq(JObject request, string authenticationToken)
    {
        UpdateEmp_ReqService client = new UpdateEmp_ReqService(SystemConfig.ApiRootUrl);
        client.AuthenticationToken = authenticationToken;

        var spectrumCompanyConfig = GetSpectrumCompanyConfig(request["Company_Code"].ToString());
        request.Add("Authorization_ID", spectrumCompanyConfig.AuthorizationId);

        return InvokeFromJObject(client, "UpdateEmp_Req", request);
    }
    #endregion

    #region UPDATE EMPLOYEE PERSONAL
    /// <summary>
    /// Same JSON flow against UpdateEmp_Personal.
    /// </summary>
    public SpectrumDataExchangeResult UpdateEmployeePersonal(JObject request, string authenticationToken)
    {
        UpdateEmp_PersonalService client = new UpdateEmp_PersonalService(SystemConfig.ApiRootUrl);
        client.AuthenticationToken = authenticationToken;

        var spectrumCompanyConfig = GetSpectrumCompanyConfig(request["Company_Code"].ToString());
        request.Add("Authorization_ID", spectrumCompanyConfig.AuthorizationId);

        return InvokeFromJObject(client, "UpdateEmp_Personal", request);
    }
    #endregion

    #region UPDATE EMPLOYEE DEDUCTION
    /// <summary>
    /// The client and operation names here follow the Update_Empl_ pattern rather than UpdateEmp_,
    /// so they must be copied exactly.
    /// </summary>
    public SpectrumDataExchangeResult UpdateEmployeeDeduction(JObject request, string authenticationToken)
    {
        Update_Empl_Vol_DedService client = new Update_Empl_Vol_DedService(SystemConfig.ApiRootUrl);
        client.AuthenticationToken = authenticationToken;

        var spectrumCompanyConfig = GetSpectrumCompanyConfig(request["Company_Code"].ToString());
        request.Add("Authorization_ID", spectrumCompanyConfig.AuthorizationId);

        return InvokeFromJObject(client, "Update_Empl_Vol_Ded", request);
    }
    #endregion

    #region UPSERT EMPLOYEE ENTITY
    /// <summary>
    /// Although the method is named as an upsert, it sends the UpdateEmpEntity operation, following
    /// the same steps as the other JSON methods.
    /// </summary>
    public SpectrumDataExchangeResult UpsertEmployeeEntity(JObject request, string authenticationToken)
    {
        UpdateEmpEntityService client = new UpdateEmpEntityService(SystemConfig.ApiRootUrl);
        client.AuthenticationToken = authenticationToken;

        var spectrumCompanyConfig = GetSpectrumCompanyConfig(request["Company_Code"].ToString());
        request.Add("Authorization_ID", spectrumCompanyConfig.AuthorizationId);

        return InvokeFromJObject(client, "UpdateEmpEntity", request);
    }
    #endregion
}
