/*
 * Creates a new HR resource master record from a queued action. The nested input groups are first
 * lifted to top-level keys. Inside one transaction the HRResourceMaster form is loaded and put in
 * add mode for the input HRCo. Its properties are activated, then HRRef, PREmp, the input values,
 * the defaults and any custom fields are set, and the form is validated and saved. On a successful
 * save the transaction is committed and the new row is read back by KeyID. The handler returns the
 * keys plus a cache upsert; validation and unexpected failures come back as Failed outcomes with a
 * uniform error shape.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dapper;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.Exceptions;
using Velrilin.Attachments.Vista.ExtensionMethods;
using Velrilin.Attachments.Vista.FormToolingV2;
using Velrilin.Core.InterfaceSystem;

namespace Velrilin.Attachments.Vista.hr.v2.resource_master.add
{
    public class AddResourceMasterHandler : ActionHandlerBase
    {
        private const int PREmp = 10;
        public AddResourceMasterHandler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext)
            : base(systemConfig, logger, organizationContext) { }

        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            // Input: The request, which has been prevalidated according to the schema sent from Vista.
            var input = JObject.Parse(actionInstance.InputJson);
            // FlatInput changes the parsed object in place, so the later bulk setter sees grouped
            // fields as ordinary top-level properties. It runs before the try block, so an
            // exception thrown here is not turned into a Failed outcome.
            FlatInput(input);

            try
            {
                // Any return before trans.Commit below leaves the transaction uncommitted when
                // these using blocks dispose it.
                using (var conn = GetOpenConnection())
                using (var trans = conn.BeginTransaction())
                {
                    // The form is loaded through the open transaction, so every later set, default
                    // and save call on it takes the same trans.
                    var form = FormFactory.LoadForm<Form>("HRResourceMaster", trans);
                    // Add mode is what makes Save perform an insert; the company comes straight
                    // from the input HRCo.
                    form.Add(trans, input.Value<int>("HRCo"));

                    //
                    // Activate Properties
                    //
                    var (loaded, message) = form.ActivateFormProperties(new[]
                    {
                        // On frmHRMaster
                        "AFServiceMedalVetYN",
                        "ActiveDutyWartimeVetYN",
                        "ActiveYN",
                        "Address",
                        "Address2",
                        "AltContactPhone",
                        "ApplicationDate",
                        "AvailableDate",
                        "BirthDate",
                        "CafeteriaPlanBudget",
                        "CatStatus",
                        "CellPhone",
                        "City",
                        "College1",
                        "College1BegDate",
                        "College1Degree",
                        "College1EndDate",
                        "College2",
                        "College2BegDate",
                        "College2Degree",
                        "College2EndDate",
                        "ContactPhone",
                        "Country",
                        "CurrentEmployer",
                        "CurrentTime",
                        "DisabledVetYN",
                        "DriveCoVehiclesYN",
                        "EarnCode",
                        "Email",
                        "ExpectedSalary",
                        "F1Amt",
                        "FederalTaxExeptYN",
                        "FirstName",
                        "GenderIdentity",
                        "GenderIdentityOther",
                        "HDAmt",
                        "HRCo",
                        "HRRef",
                        "HSGradDate",
                        "HandicapDesc",
                        "HandicapYN",
                        "HighSchool",
                        "HireDate",
                        "HiringLocationID",
                        "I9Citizen",
                        "I9ReviewDate",
                        "I9Status",
                        "InitialAdministrativeEndDate",
                        "InitialAdministrativeStartDate",
                        "InitialMeasurementEndDate",
                        "InitialMeasurementStartDate",
                        "InitialStabilityEndDate",
                        "InitialStabilityStartDate",
                        "LCFStock",
                        "LCPStock",
                        "LastContactDate",
                        "LastName",
                        "LicClass",
                        "LicCountry",
                        "LicExpDate",
                        "LicNumber",
                        "LicState",
                        "LicType",
                        "LookBackGroup",
                        "MaidenName",
                        "MaritalStatus",
                        "MiddleName",
                        "NoContactEmplYN",
                        "NoRehireYN",
                        "NonResAlienYN",
                        "Notes",
                        "OTOpt",
                        "OTSched",
                        "OccupCat",
                        "PRCo",
                        "PRDept",
                        "PRGroup",
                        "PTOAppvrGrp",
                        "Pager",
                        "PassPort",
                        "Phone",
                        "PhysDate",
                        "PhysExpireDate",
                        "PhysResults",
                        "PhysicalYN",
                        "PositionCode",
                        "PrevEmployer",
                        "PrevTime",
                        "Race",
                        "RelativesYN",
                        "SSN",
                        "Sex",
                        "Shift",
                        "SortName",
                        "Source",
                        "SourceCost",
                        "SpouseName",
                        "State",
                        "Status",
                        "StatusCode",
                        "StdClass",
                        "StdCraft",
                        "StdInsCode",
                        "StdInsState",
                        "StdLocal",
                        "StdTaxState",
                        "StdUnempState",
                        "Suffix",
                        "TempWorker",
                        "TermDate",
                        "TermReason",
                        "TrainingBudget",
                        "VetDischargeDate",
                        "VetJobCategory",
                        "W4CompleteYN",
                        "WOLocalCode",
                        "WOTaxState",
                        "WorkPhone",
                        "Zip",

                        // Custom
                        "ExistsInPR",
                    });
                    // A failed activation is only logged, and processing continues with whatever
                    // properties did activate.
                    if (!loaded)
                    {
                        Logger.Debug($"Failed to actived fields: {message}");
                    }

                    //
                    // Handle HRRef
                    //
                    var (setHrRef, hrRefMessage) = form.SetFormPropertyAndActivate("HRRef", input.Value<int>("HRRef"), trans);
                    // HRRef is set before the bulk input so a rejected reference stops processing
                    // early, reported against the HRRef field.
                    if (!setHrRef)
                    {
                        return QueuedActionHandlerOutcome.Failed(new
                        {
                            type = "Business Error",
                            errors = new[] { new { name = new[] { "HRRef" }, message = hrRefMessage, type = new { } } }
                        });
                    }

                    //
                    // Handle PREmp
                    //
                    var prEmp = input.Value<int?>("PREmp");
                    // PREmp is optional; when it is absent the form's PREmp is left untouched.
                    if (prEmp.HasValue)
                    {
                        // PR is installed, so populate the Employee Number with a valid value
                        form.SetFormPropertyAndActivate("PREmp", prEmp, trans);
                    }
                    // ExistsInPR gets the default N when no PREmp was sent, or when setting PREmp
                    // left it empty. For example, PREmp 42 with ExistsInPR still empty gives N,
                    // while PREmp 42 with ExistsInPR already Y is kept.
                    if (!prEmp.HasValue || string.IsNullOrEmpty(form.GetProperty("ExistsInPR").GetValue<string>()))
                    {
                        // Set the default value for ExistsInPR to 'N'
                        form.ApplyDefaultValueIfNotSet("ExistsInPR", "N", trans);
                    }

                    //
                    // Set the properties passed in the add form.
                    //
                    form.SetFormPropertiesAndActivateFromJToken(input, trans);

                    //
                    // Set default values for passed fields
                    //
                    form.ApplyDefaultValueIfNotSet("Sex", "M", trans);

                    //
                    // Set defaults if not handled above
                    //
                    form.ApplyDefaultValueIfNotSet("ActiveYN", "Y", trans);
                    // These defaults run after the request values were applied, so each flag is
                    // checked only after the input has had its chance to set it.
                    form.ApplyDefaultValueIfNotSet("TempWorker", "N", trans);
                    form.ApplyDefaultValueIfNotSet("NonResAlienYN", "N", trans);
                    form.ApplyDefaultValueIfNotSet("W4CompleteYN", "N", trans);
                    form.ApplyDefaultValueIfNotSet("FederalTaxExeptYN", "N", trans);
                    form.ApplyDefaultValueIfNotSet("NoRehireYN", "N", trans);
                    form.ApplyDefaultValueIfNotSet("PassPort", "N", trans);
                    form.ApplyDefaultValueIfNotSet("RelativesYN", "N", trans);
                    form.ApplyDefaultValueIfNotSet("HandicapYN", "N", trans);
                    form.ApplyDefaultValueIfNotSet("DisabledVetYN", "N", trans);
                    form.ApplyDefaultValueIfNotSet("AFServiceMedalVetYN", "N", trans);
                    form.ApplyDefaultValueIfNotSet("ActiveDutyWartimeVetYN", "N", trans);
                    form.ApplyDefaultValueIfNotSet("DriveCoVehiclesYN", "N", trans);
                    form.ApplyDefaultValueIfNotSet("PhysicalYN", "N", trans);
                    form.ApplyDefaultValueIfNotSet("NoContactEmplYN", "N", trans);

                    // Validate Active Record
                    form.ValidateActiveRecord();

                    //
                    // Handle custom fields
                    //
                    if (input.ContainsKey("__custom_fields"))
                    {
                        // Custom fields are applied after ValidateActiveRecord, from the nested
                        // object rather than from the top-level input.
                        var customFields = input.SelectToken("__custom_fields");
                        form.SetFormPropertiesAndActivateFromJToken(customFields, trans);
                        // After this, input is read only for HRRef and SortName in the success
                        // result.
                        input.Remove("__custom_fields");        // Remove extended properties
                    }

                    // READ Form properties (for saving with a stored procedure)
                    var formParamsValue = new Dictionary<string, object>();
                    // Snapshot of every column-backed property value, taken before Save and used
                    // only for the debug dump when the save fails.
                    foreach (var prop in form.Properties)
                    {
                        if (prop.ColumnName != null)
                        {
                            // If GetProperty returns null for a column, the null-conditional
                            // stores null instead of throwing.
                            formParamsValue[prop.ColumnName] = form.GetProperty(prop.ColumnName)?.Value;
                        }
                    }

                    //
                    // Save - Save will insert mode since the form is currently in 'Add' mode
                    //
                    var (saved, savedKeys, valResults) = form.Save(trans);
                    // On failure the snapshot is logged field by field, and the transaction is
                    // never committed.
                    if (!saved)
                    {
                        // DUMP all form fields
                        foreach (var p in formParamsValue)
                        {
                            Logger.Debug($"{p.Key}='{p.Value}'");
                        }

                        // Each validation result becomes one error entry naming its validated
                        // property. The shape is the same one used for the HRRef failure.
                        return QueuedActionHandlerOutcome.Failed(new
                        {
                            type = "Business Error",
                            errors = valResults.Select(r => new
                            {
                                name = new[] { r.ValidatedPropertyName },
                                message = r.ErrorMessage,
                                type = new { }
                            })
                        });
                    }
                    // DataReader below is given no connection or transaction, so the commit comes
                    // before the read-back of the new row.
                    trans.Commit();

                    // Only the first key set is used. If Save returned none, First throws and the
                    // catch reports an Unexpected Error after the commit has already happened.
                    var formKeys = savedKeys.First();

                    //
                    // Read Back saved Viewpoint object & Invalidate Cache
                    //
                    var keyId = (long)formKeys["KeyID"];
                    var reader = new DataReader(SystemConfig, Logger);
                    var savedRecord = reader.GetViewpointObject(keyId);

                    // HRCo and KeyID come from the saved keys, but HRRef and SortName are echoed
                    // from the input.
                    var outcomeValue = new { HRCo = formKeys["HRCo"], HRRef = input.Value<int>("HRRef"), SortName = input.Value<string>("SortName"), keyId = formKeys["KeyID"] };
                    return QueuedActionHandlerOutcome.Successful(outcomeValue, GetCacheChanges(actionInstance, keyId, savedRecord));

                }
            }
            catch (Exception exception)
            {
                // Any exception inside the transaction block, including failures in the read-back,
                // becomes an Unexpected Error with no field name.
                Logger.Error($"Unexpected error: {exception.Message}", exception);
                return QueuedActionHandlerOutcome.Failed(new
                {
                    type = "Unexpected Error",
                    errors = new[] { new { name = new string[] { }, message = exception.Message, type = new { } } }
                });
            }
        }

        /// <summary>
        /// Copies each property of the known group objects onto the top level of input, then
        /// removes the group. A later copy overwrites an earlier one with the same name. For
        /// example, __payroll {PRGroup:1, __payrollDefaults:{PRGroup:2}} ends with PRGroup 2.
        /// </summary>
        private static void FlatInput(JObject input)
        {
            //
            // Replace Value Nest with fields
            //
            if (input.ContainsKey("__payroll"))
            {
                foreach (var field in input.Value<JObject>("__payroll")!)
                {
                    input[field.Key] = field.Value;
                }

                // The payroll defaults are copied after the plain payroll fields, so on a name
                // clash they win.
                if (input.Value<JObject>("__payroll")!.ContainsKey("__payrollDefaults"))
                {
                    foreach (var field in input.Value<JObject>("__payroll")!.Value<JObject>("__payrollDefaults")!)
                    {
                        input[field.Key] = field.Value;
                    }
                }

                input.Remove("__payroll");
            }
            // The __other group carries four optional subgroups, copied in this order: veteran,
            // education, driving, then i9Status.
            if (input.ContainsKey("__other"))
            {
                foreach (var field in input.Value<JObject>("__other")!)
                {
                    input[field.Key] = field.Value;
                }

                if (input.Value<JObject>("__other")!.ContainsKey("__veteran"))
                {
                    foreach (var field in input.Value<JObject>("__other")!.Value<JObject>("__veteran")!)
                    {
                        input[field.Key] = field.Value;
                    }
                }

                if (input.Value<JObject>("__other")!.ContainsKey("__education"))
                {
                    foreach (var field in input.Value<JObject>("__other")!.Value<JObject>("__education")!)
                    {
                        input[field.Key] = field.Value;
                    }
                }

                if (input.Value<JObject>("__other")!.ContainsKey("__driving"))
                {
                    foreach (var field in input.Value<JObject>("__other")!.Value<JObject>("__driving")!)
                    {
                        input[field.Key] = field.Value;
                    }
                }

                if (input.Value<JObject>("__other")!.ContainsKey("__i9Status"))
                {
                    foreach (var field in input.Value<JObject>("__other")!.Value<JObject>("__i9Status")!)
                    {
                        input[field.Key] = field.Value;
                    }
                }

                input.Remove("__other");
            }
            // The remaining groups are single-level, each copied and then removed.
            if (input.ContainsKey("__physicalResults"))
            {
                foreach (var field in input.Value<JObject>("__physicalResults")!)
                {
                    input[field.Key] = field.Value;
                }

                input.Remove("__physicalResults");
            }
            if (input.ContainsKey("__application"))
            {
                foreach (var field in input.Value<JObject>("__application")!)
                {
                    input[field.Key] = field.Value;
                }

                input.Remove("__application");
            }
            if (input.ContainsKey("__canada"))
            {
                foreach (var field in input.Value<JObject>("__canada")!)
                {
                    input[field.Key] = field.Value;
                }

                input.Remove("__canada");
            }
        }

        /// <summary>
        /// Builds a single upsert keyed by keyid/{keyId} whose value is the read-back record. The
        /// upsert sits under a base key made from the interface code, version and URL part. For
        /// example, code vista, version v2 and URL part hr/resource give vista/v2/data/hr/resource.
        /// </summary>
        private static IDictionary<string, object> GetCacheChanges(ActionInstance actionInstance, long keyId, JObject savedRecord)
        {
            var changes = new[]
            {
                // Add the new object to the Cache, ready for immediate availability in Cognito.
                new { op = "upsert", itemKey = $"keyid/{keyId}", value = savedRecord }
            };
            var baseKey = $"{actionInstance.DataObjectAction.DataObject.SystemInterface.Code}/{actionInstance.DataObjectAction.DataObject.SystemInterface.Version}" +
                          $"/data/{actionInstance.DataObjectAction.DataObject.UrlPart}";
            return new Dictionary<string, object>
            {
                [baseKey] = JArray.FromObject(changes),
            };
        }

    }
}
