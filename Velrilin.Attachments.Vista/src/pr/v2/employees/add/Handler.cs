/*
 * Creates a new employee from queued JSON input by filling a PR employee form inside one SQL
 * transaction. Root-level values and each named section are copied onto the form. Then the
 * employee number is chosen from a range, from a given value or as the next free code, a sort name
 * is built if none was given, a vendor is created when the AP vendor validates as new, and fixed
 * defaults fill the fields still unset. The form is saved, and the transaction is committed only
 * after a successful save, before the new record's key fields are returned with cache changes.
 */
using Velrilin.Attachments.Vista.FormTooling;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Velrilin.Attachments.Vista.ConfigModels;
using GnetLogger;
using PriviNia.Core;
using Newtonsoft.Json.Linq;
using Velrilin.Core.InterfaceSystem;
using PriviNia.Core.SystemInterface;
using PriviNia.Core.Extensions;
using System.Net.Http;
using Velrilin.Attachments.Vista.ActionProcessor;
using System.Data.SqlClient;

namespace Velrilin.Attachments.Vista.pr.v2.employees.add
{
    /// <summary>
    /// Add-employee action handler; it uses GetPrEmployeeForm, GetCacheChanges, SystemConfig and
    /// Logger from PrEmployeeActionHandlerBase.
    /// </summary>
    public class Handler : PrEmployeeActionHandlerBase
    {
        public Handler(ActionProcessorConfig actionProcessorServiceConfig, ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) : base(actionProcessorServiceConfig, systemConfig, logger, organizationContext)
        {

        }

        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            // Parsing runs before the try block, so malformed InputJson throws to the caller
            // instead of becoming a Failed outcome.
            JObject inputModelRoot = JObject.Parse(actionInstance.InputJson);

            #region Parse Model Components
            var employeeModel = inputModelRoot?.SelectToken("Employee");
            // Employee is taken out of the root so the root-level property pass below does not
            // copy it onto the form; the employee number is resolved in its own region instead.
            inputModelRoot.Remove("Employee");

            // Each section is looked up by name and is null when the input does not contain it.
            var payrollDefaultsModel = inputModelRoot?.SelectToken("PayrollDefaults");
            var currentJobModel = inputModelRoot?.SelectToken("CurrentJob");
            var standardPayModel = inputModelRoot?.SelectToken("StandardPay");
            var primaryDirectDepositModel = inputModelRoot?.SelectToken("PrimaryDirectDeposit");
            var garnishmentAllocationModel = inputModelRoot?.SelectToken("GarnishmentAllocation");
            var canadaDataModel = inputModelRoot?.SelectToken("CanadaData");
            var australiaDataModel = inputModelRoot?.SelectToken("AustraliaData");
            var customFieldsModel = inputModelRoot?.SelectToken("__custom_fields");
            #endregion

            try
            {
                using (var connection = new SqlConnection(SystemConfig.ConnectionString))
                {
                    connection.Open();

                    // Every read and write below shares this transaction; any return before Commit
                    // disposes it uncommitted, which rolls the work back.
                    using (var transaction = connection.BeginTransaction())
                    {
                        var form = GetPrEmployeeForm(transaction);

                        // A missing PRCo makes this line throw, and the catch turns that into a
                        // Failed outcome.
                        var prco = inputModelRoot["PRCo"].ToObject<int>();

                        // Called before any property is set, so the values copied below go onto
                        // the new record for this company.
                        form.Add(transaction, prco);

                        #region Set Form Properties

                        // Root values are applied first, then each section in turn, with custom
                        // fields last.
                        form.SetFormPropertiesAndActivateFromJToken(inputModelRoot, transaction);
                        form.SetFormPropertiesAndActivateFromJToken(payrollDefaultsModel, transaction);
                        form.SetFormPropertiesAndActivateFromJToken(currentJobModel, transaction);
                        form.SetFormPropertiesAndActivateFromJToken(standardPayModel, transaction);
                        form.SetFormPropertiesAndActivateFromJToken(primaryDirectDepositModel, transaction);
                        form.SetFormPropertiesAndActivateFromJToken(garnishmentAllocationModel, transaction);
                        form.SetFormPropertiesAndActivateFromJToken(canadaDataModel, transaction);
                        form.SetFormPropertiesAndActivateFromJToken(australiaDataModel, transaction);
                        form.SetFormPropertiesAndActivateFromJToken(customFieldsModel, transaction);

                        #endregion

                        #region Employee Code Setting and Defaulting
                        // Placeholder only; every path that sets Employee assigns a real value
                        // first.
                        var employeeNumber = -1;

                        // An object Employee is read as a range of allowed codes; a plain value is
                        // taken as the number itself.
                        if (employeeModel is JObject employeeCode)
                        {
                            var parsedCode = employeeCode.ToObject<EmployeeCode>();

                            // Both bounds are required; with either missing nothing is set here
                            // and the next-code fallback below applies.
                            if (parsedCode.range_high != null && parsedCode.range_low != null)
                            {
                                var codesInRange = StoredProcedures.GetEmployeeCodesInRange(prco, parsedCode.range_low.Value, parsedCode.range_high.Value, connection, transaction);

                                // Picks the lowest unused code in the range. Example: low 100,
                                // high 104, codes in use {100, 101, 103} gives 100..104 minus
                                // those, so 102. If every code is taken, or high is below low
                                // (count clamped to 0), FirstOrDefault yields 0 and 0 is set.
                                employeeNumber = Enumerable.Range(parsedCode.range_low.Value, Math.Max(0, parsedCode.range_high.Value - parsedCode.range_low.Value + 1))
                                    .Except(codesInRange)
                                    .FirstOrDefault();

                                form.SetFormPropertyAndActivate("Employee", employeeNumber, transaction);
                            }
                        }
                        else if (employeeModel is JValue employeeIntJToken)
                        {
                            // A value that does not parse leaves employeeNumber at 0, so Employee
                            // is set to 0.
                            int.TryParse(employeeIntJToken.Value.ToString(), out employeeNumber);
                            form.SetFormPropertyAndActivate("Employee", employeeNumber, transaction);
                        }

                        // Falls back to the next employee code when nothing above set Employee,
                        // such as when the input has no Employee or a range lacks a bound.
                        if (form.GetProperty("Employee").IsSet == false)
                        {
                            employeeNumber = StoredProcedures.GetNextEmployeeCode(prco, connection, transaction);

                            form.SetFormPropertyAndActivate("Employee", employeeNumber, transaction);
                        }

                        #endregion

                        #region Sort Name Generation And Validation

                        // Only generated when SortName is absent from the input; an explicit JSON
                        // null yields a null-typed JValue, not C# null, so it does not trigger
                        // generation.
                        if (inputModelRoot["SortName"] == null)
                        {
                            // Starts from the upper-cased last name; this is null when LastName
                            // has no value.
                            var generatedName = form.GetProperty("LastName").Value?.ToString().ToUpper();

                            generatedName?.Truncate(15);

                            form.SetFormPropertyAndActivate("SortName", generatedName, transaction);

                            // Item1 of the validation tuple is the pass flag; on failure the first
                            // name is appended and the result truncated to 15. Example: LastName
                            // Smith and FirstName Anna gives SMITH, then SMITHANNA.
                            if (!form.ValidateProperty("SortName").Item1)
                            {
                                generatedName += form.GetProperty("FirstName").Value?.ToString().ToUpper();
                                generatedName = generatedName?.Truncate(15);

                                form.SetFormPropertyAndActivate("SortName", generatedName, transaction);

                                if (!form.ValidateProperty("SortName").Item1)
                                {
                                    // Returning here leaves the transaction uncommitted, so
                                    // nothing from this action is saved.
                                    return QueuedActionHandlerOutcome.Failed(new
                                    {
                                        errors = new[] {
                                                                new { message = "SortName could not be made Unique." }
                                                        }
                                    });
                                }
                            }

                        }

                        #endregion

                        #region Create Vendor if Necessary

                        // Runs after the form is filled, because the decision and the vendor
                        // insert both read the form's current values.
                        var shouldCreateVendor = ShouldCreateVendor(form);

                        if (shouldCreateVendor)
                        {
                            // The vendor is added in the same transaction, so a later failure
                            // before Commit also undoes the vendor.
                            var (isSuccessful, errorMessage) = StoredProcedures.vspPRAPVendorAdd(form, transaction);

                            // The error message from the stored procedure is passed through in the
                            // failure output.
                            if (!isSuccessful)
                            {
                                return QueuedActionHandlerOutcome.Failed(new
                                {
                                    errors = new[] {
                                        new { message = $"Vendor Creation Failed. Error: {errorMessage}" }
                                    }
                                });
                            }
                        }

                        #endregion

                        #region Set Form Property Defaults

                        // These run after input and vendor steps and only fill fields left unset,
                        // so any value from the input wins.
                        form.ApplyDefaultValueIfNotSet("UseIns", "N", transaction);
                        form.ApplyDefaultValueIfNotSet("UseLocal", "N", transaction);
                        form.ApplyDefaultValueIfNotSet("UseState", "N", transaction);
                        form.ApplyDefaultValueIfNotSet("UseUnempState", "N", transaction);
                        form.ApplyDefaultValueIfNotSet("UseInsState", "N", transaction);
                        form.ApplyDefaultValueIfNotSet("ActiveYN", "Y", transaction);
                        form.ApplyDefaultValueIfNotSet("AuditYN", "Y", transaction);
                        form.ApplyDefaultValueIfNotSet("PensionYN", "N", transaction);
                        form.ApplyDefaultValueIfNotSet("PostToAll", "N", transaction);
                        form.ApplyDefaultValueIfNotSet("CertYN", "Y", transaction);
                        form.ApplyDefaultValueIfNotSet("ArrearsActiveYN", "N", transaction);
                        form.ApplyDefaultValueIfNotSet("PayMethodDelivery", "N", transaction);
                        form.ApplyDefaultValueIfNotSet("DefaultPaySeq", "N", transaction);
                        form.ApplyDefaultValueIfNotSet("NonResAlienYN", "N", transaction);
                        form.ApplyDefaultValueIfNotSet("DirDeposit", "N", transaction);
                        form.ApplyDefaultValueIfNotSet("CSAllocMethod", "P", transaction);
                        form.ApplyDefaultValueIfNotSet("OTOpt", "W", transaction);

                        #endregion

                        (var successful, var saveResults, var validationFailures) = form.Save(transaction);

                        // Validation failures are converted to the output shape; the transaction
                        // is not committed.
                        if (!successful)
                        {
                            return QueuedActionHandlerOutcome.Failed(validationFailures.ConvertValidationResultsToOutput());
                        }

                        // The first save result row holds the saved record's columns; First throws
                        // if the save returned no rows, which the catch reports.
                        var response = saveResults.First();

                        // Commit only after a successful save.
                        transaction.Commit();

                        // Values are read from the saved row, so they reflect the generated
                        // employee number and sort name.
                        var output = new EmployeeActionSuccess
                        {
                            Employee = int.Parse(response["Employee"].ToString()),
                            KeyID = int.Parse(response["KeyID"].ToString()),
                            PRCo = int.Parse(response["PRCo"].ToString()),
                            SortName = response["SortName"].ToString()
                        };

                        // The employee KeyID drives which cache entries are reported as changed.
                        return QueuedActionHandlerOutcome.Successful(output, GetCacheChanges((long)output.KeyID));
                    }
                }

            }
            catch (Exception e)
            {
                // Any failure is logged as a warning and its message returned as the single error.
                Logger.Warn(e.Message, e);

                return QueuedActionHandlerOutcome.Failed(new
                {
                    errors = new[] {
                        new { message = e.Message }
                    }
                });
            }
        }

        /// <summary>
        /// True only when both APVendorGroup and APVendor are set and validating APVendor passes
        /// with its second tuple value equal to the New Vendor text; otherwise false.
        /// </summary>
        public bool ShouldCreateVendor(Form form)
        {

            var currentVendor = form.GetProperty("APVendor");

            // Text compared with the second value of the APVendor validation result.
            var willCreateVendor = "New Vendor";

            if (form.GetProperty("APVendorGroup")?.IsSet == true && currentVendor?.IsSet == true)
            {

                (var isVendorValid, var withId) = form.ValidateProperty("APVendor");

                if (isVendorValid && withId == willCreateVendor)
                    return true;
            }

            return false;
        }

    }
}
