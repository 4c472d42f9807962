/*
 * Adds one payroll time-card entry to an existing batch, filling the entry's form from batch data,
 * employee defaults, a nested TypeDetails block and database lookups before the base handler saves
 * it. BeforeFormLoad records whether the batch was already locked, locks it, and pulls TypeDetails
 * out of the input into a field. BeforeBatchEntryAction then reads that field to populate and
 * validate the form, branching on the entry type (J, M or S) and returning the first blocking
 * validation error as a failed result. AfterBatchEntryAction releases the lock only if this
 * handler took it, so the three hooks share state through instance fields and must run in that
 * order on one instance.
 */
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ActionProcessor.BatchEntryOperations.v2;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormToolingV2;
using Velrilin.Attachments.Vista.IntTests.ActionProcessorTests.pr.v2.time_batch_entries;
using Velrilin.Attachments.Vista.pr.v2.time_batch_entries._Extensions;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Dapper;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;

namespace Velrilin.Attachments.Vista.pr.v2.time_batch_entries.add
{
    /// <summary>
    /// Handler for adding a time batch entry; it keeps per-entry state (lock input, prior lock
    /// status, TypeDetails, standard hours) in fields between its hooks.
    /// </summary>
    public class AddTimeBatchEntry : BatchEntryAddHandlerBase
    {
        public AddTimeBatchEntry(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext)
            : base(systemConfig, logger, organizationContext, "PRTB", "pr/2/data/time_batch_entries", "PRTimeCards")
        {
            // The lock is taken per company, month and batch ID, built in BeforeFormLoad and
            // released in AfterBatchEntryAction.
            _locker = new Locker(systemConfig, logger, "PR Entry", "PRTB");
        }

        private int StandardHours { get; set; }
        /// <summary>
        /// True when the batch was locked before this handler ran, in which case
        /// AfterBatchEntryAction leaves the lock in place.
        /// </summary>
        private bool _wasInitallyLocked;

        /// <summary>
        /// Columns skipped when copying PREH-view values into the form (matched
        /// case-insensitively); they are filled later in BeforeBatchEntryAction by the
        /// GetDefault*State helpers instead.
        /// </summary>
        private readonly IEnumerable<string> _doNotDefaultBasedOnPREH = new[]
        {
            "InsState",
            "TaxState",
            "UnempState",
        };

        /// <summary>
        /// The TypeDetails block cut out of the input in BeforeFormLoad; BeforeBatchEntryAction
        /// indexes it without a null check, so it needs BeforeFormLoad to have run first.
        /// </summary>
        JToken _typeDetails;
        readonly Locker _locker;
        private LockInput _lockInput;
        
        protected override async Task<BaseEventReturn> BeforeFormLoad(
            BatchEntryConfig batchEntryConfig,
            JObject inputJObject,
            IDbTransaction transaction)
        {
            // Co, Mth and BatchId are read straight from the input; a missing Co or BatchId makes
            // Value<int> fail here before any lock is taken.
            _lockInput =
                new LockInput(inputJObject.Value<int>("Co"), inputJObject.Value<string>("Mth"), inputJObject.Value<int>("BatchId"));
            // The prior lock state must be read before locking, otherwise it would always report
            // locked and the batch would never be unlocked afterwards.
            _wasInitallyLocked = await _locker.IsLocked(_lockInput, transaction);

            await _locker.Lock(_lockInput, transaction);


            // TypeDetails is kept aside and removed from the input, so the remaining input no
            // longer carries the nested block; its parts are applied selectively in
            // BeforeBatchEntryAction.
            _typeDetails = inputJObject["TypeDetails"];
            inputJObject.Remove("TypeDetails");
            return new BaseEventReturn()
            {
                Success = true
            };
        }
        
        protected override async Task<BaseEventReturn> AfterBatchEntryAction(
            BatchEntryConfig batchEntryConfig,
            JObject inputJObject, IDictionary<string, object> savedRecordSet,
            IDbTransaction transaction)
        {
            // Unlock only a lock this handler created, so a batch someone else already held stays
            // locked for them.
            if (!_wasInitallyLocked)
            {
                await _locker.Unlock(_lockInput, transaction);
            }

            return new BaseEventReturn()
            {
                Success = true
            };
        }

        protected override Task<BaseEventReturn> BeforeBatchEntryAction(BatchEntryConfig batchEntryConfig,
            JObject inputJObject, Form form, IDbTransaction transaction)
        {
            // The employee number must be present and integer-convertible; it is set on form
            // property 10 once batch info is loaded.
            var employeeNum = inputJObject["Employee"].ToObject<int>();
            
            string typeDetailsType = _typeDetails["Type"]!.ToString();
            TimeBatchEntryType timeTypeEnum;
            // The parse result is not checked, so timeTypeEnum keeps its default value when Type
            // does not match an enum name.
            Enum.TryParse(typeDetailsType, out timeTypeEnum);
            
            // Loads pay group and period dates into the form first; later steps such as DayNum and
            // PaySeq read the properties this call sets.
            if (!PrCommonBatchInfoGet(form, transaction))
            {
                return Task.FromResult(new BaseEventReturn()
                {
                    Success = false,
                    Errors = new List<ActionError>() {new ActionError() {Text = "A batch with the specified company/month/batch ID was not found."}}
                });
            }

            form.SetFormPropertyAndActivate(10, employeeNum, transaction);

            var employeeValidation = form.ValidateProperty(10);
            if (!employeeValidation.Item1)
            {
                return Task.FromResult(BuildBaseEventReturnError(employeeValidation.Item2));
            }

            // Copies every PREH-view property that already has a value into its column as a
            // default, leaving explicit input values untouched and skipping the three state
            // columns.
            var employeeRelatedProperties = form.Properties.Where(
                p => p.ViewName == "PREH"
            );
            foreach (var fp in employeeRelatedProperties)
            {
                var property = form.GetProperty(fp.Seq).Value;
                if (property != null && !_doNotDefaultBasedOnPREH.Contains(fp.ColumnName, StringComparer.OrdinalIgnoreCase))
                {
                    if (property != null)
                    {
                        form.ApplyDefaultValueIfNotSet(fp.ColumnName, property, transaction);
                    }
                }
            }

            // Crew from TypeDetails overrides the form; if only the form already has a Crew, it is
            // still activated and validated, and property 120, when set, is copied into Shift.
            if (_typeDetails["Crew"] != null || form.GetProperty("Crew").IsSet)
            {
                if (_typeDetails["Crew"] != null)
                {
                    form.SetFormPropertyAndActivate("Crew", _typeDetails["Crew"], transaction);
                }
                form.ActivateFormProperties(new [] { "Crew" });
                form.ValidateProperty("Crew");
                if (form.GetProperty(120).IsSet)
                {
                    form.SetFormPropertyAndActivate("Shift", form.GetProperty(120).Value, transaction);
                }
            }

            var certValue = form.GetProperty(109).Value;
            // Cert falls back to "N" when property 109 has no value.
            form.SetFormPropertyAndActivate("Cert", certValue ?? "N", transaction);
            
            form.SetFormPropertyAndActivate("BatchTransType", "A", transaction);
            form.SetFormPropertyAndActivate("Type", typeDetailsType, transaction);

            form.ApplyDefaultValueIfNotSet("Shift", 1, transaction);

            // Day number within the pay period, counting the begin date as day 1: a begin date on
            // the 1st and property 13 on the 3rd gives (3 - 1) + 1 = 3.
            form.SetFormPropertyAndActivate("DayNum", (form.PropValue<DateTime>(13) - form.PropValue<DateTime>(6)).Days + 1, transaction);

            // True when every flag bit of the parsed type lies within J or M, so the job and GL
            // company handling covers both job and mechanic entries.
            if ((TimeBatchEntryType.J | TimeBatchEntryType.M).HasFlag(timeTypeEnum))
            {

                // The Job sub-object must itself contain a non-empty Job key:
                // {"Job":{"JCCo":1,"Job":"100-"}} enters here, while {"Job":{"JCCo":1}} skips both
                // branches because JCCo has a value.
                if (DoesInputHasValue(_typeDetails["Job"], "Job"))
                {
                    form.SetFormPropertiesAndActivateFromJToken(_typeDetails["Job"], transaction);
                    form.ValidateProperty("JCCo");
                    var jobValidation = form.ValidateProperty(20);

                    // A failed job validation is ignored only when the input lists "Job" under
                    // __disable_validation; a failed phase-group validation always stops the
                    // entry.
                    if (ShouldValidateJob(inputJObject) && !jobValidation.Item1)
                    {
                        return Task.FromResult(BuildBaseEventReturnError(jobValidation.Item2));
                    }

                    var phaseGroupValidation = form.ValidateProperty(19);
                    if (!phaseGroupValidation.Item1)
                    {
                        return Task.FromResult(BuildBaseEventReturnError(phaseGroupValidation.Item2));
                    }
                    form.ActivateFormProperties(new[] { "PhaseGroup" });
                }
                else if (ShouldClearJobAndPhase())
                {
                    // Reached only when TypeDetails.Job has none of JCCo, Job or Phase, so any
                    // values already on the form for those three are cleared.
                    form.SetProperty("JCCo", null, transaction);
                    form.SetProperty("Job", null, transaction);
                    form.SetProperty("Phase", null, transaction);
                }

                // An explicit GLCo in TypeDetails wins; otherwise JCCo is validated and property
                // 121, when non-null, is used as the GL company.
                if (_typeDetails["GLCo"] != null)
                {
                    form.SetFormPropertyAndActivate("GLCo", _typeDetails["GLCo"], transaction);
                }
                else
                {
                    form.ValidateProperty("JCCo");
                    if (form.GetProperty(121).Value != null)
                    {
                        form.SetFormPropertyAndActivate("GLCo", form.GetProperty(121).Value, transaction);
                    }
                }

            }

            // Equipment fields are applied for any entry type when the Equipment sub-object
            // carries a non-empty Equipment key.
            if (DoesInputHasValue(_typeDetails["Equipment"], "Equipment"))
            {
                form.SetFormPropertiesAndActivateFromJToken(_typeDetails["Equipment"], transaction);
            }

            if (timeTypeEnum == TimeBatchEntryType.S)
            {
                // Casting assumes TypeDetails is a JSON object. Equipment is removed from the
                // stored block itself, so the whole-block copy below does not reapply it and later
                // checks on TypeDetails.Equipment see nothing.
                var serviceModel = (JObject)_typeDetails;
                serviceModel.Remove("Equipment");
                form.SetFormPropertiesAndActivateFromJToken(_typeDetails, transaction);
            }

            if (timeTypeEnum == TimeBatchEntryType.M)
            {
                // For mechanic entries, GL company, EM group, equipment, component, component type
                // and cost code are defaulted from properties filled by the EMCo and WOItem
                // validations; cost code takes property 147 and falls back to 148.
                form.ValidateProperty("EMCo");
                form.ApplyDefaultValueIfNotSet("GLCo", form.GetProperty(135).Value, transaction);
                form.ApplyDefaultValueIfNotSet("EMGroup", form.GetProperty(136).Value, transaction);
                form.ValidateProperty("WOItem");
                form.ApplyDefaultValueIfNotSet("Equipment", form.GetProperty(144).Value, transaction);
                // equipment component
                var equipComponent = form.GetProperty(145).Value;
                if (equipComponent != null)
                {
                    form.ApplyDefaultValueIfNotSet("Component", equipComponent, transaction);
                }
                // equipment component ctype
                var equipComponentComponentType = form.GetProperty(146).Value;
                if (equipComponent != null)
                {
                    form.ApplyDefaultValueIfNotSet("CompType", equipComponentComponentType, transaction);
                }
                form.ValidateProperty("CompType");
                form.ApplyDefaultValueIfNotSet("CostCode", (form.GetProperty(147).Value ?? form.GetProperty(148).Value), transaction);
                if (inputJObject["Craft"] == null) // Clear values that don't need to be populated, but don't want to come over from PREH defaults.
                {
                    form.SetProperty("Craft", null, transaction);
                }
                if (inputJObject["Class"] == null)
                {
                    form.SetProperty("Class", null, transaction);
                }

                var craftValidation = form.ValidateProperty("Craft");
                var craftValidationSuccessful = craftValidation.Item1; 
                var craftValidationMessage = craftValidation.Item2;

                var classValidation = form.ValidateProperty("Class");
                var classValidationSuccessful = classValidation.Item1;
                var classValidationMessage = classValidation.Item2;

                // Craft or class validation failures block the entry only when at least one of the
                // two has a value; with both null the failures are ignored and the entry
                // continues.
                var craftAndClassNull = form.GetProperty("Craft").Value == null && form.GetProperty("Class").Value == null;


                if (!craftValidationSuccessful || !classValidationSuccessful)
                {
                    if (!craftAndClassNull)
                    {
                        // Both messages are joined with a newline, so a single failure still
                        // leaves an empty line for the successful one.
                        return Task.FromResult(
                        BuildBaseEventReturnError(
                            string.Join(
                                "\n",
                                new[]
                                {
                                craftValidationMessage, 
                                classValidationMessage,
                                })
                            )
                        );
                    }
                }
            }

            if (timeTypeEnum == TimeBatchEntryType.J)
            {
                // For job entries with property 22 set, the EM company and group come from the
                // 505/510 pair first, then from 201/213; if neither company is present only the
                // group is set, from 136, and EMCo is left as is.
                if (form.GetProperty(22)?.Value != null)
                {
                    var prcrEmco = form.GetProperty(505)?.Value;
                    var prcrEmGroup = form.GetProperty(510)?.Value;
                    var prEmgpEmco = form.GetProperty(201)?.Value;
                    var prEmgpEmGroup = form.GetProperty(213)?.Value;
                    var glco = form.GetProperty(135)?.Value;
                    var prTooEmGroup = form.GetProperty(136)?.Value;

                    if (prcrEmco != null)
                    {
                        form.SetFormPropertyAndActivate("EMCo", prcrEmco, transaction);
                        form.SetProperty(33, prcrEmGroup, transaction);
                    }
                    else if (prEmgpEmco != null)
                    {
                        form.SetFormPropertyAndActivate("EMCo", prEmgpEmco, transaction);
                        form.SetProperty(33, prEmgpEmGroup, transaction);
                    }
                    else
                    {
                        form.SetProperty(33, prTooEmGroup, transaction);
                    }
                }
            }

            if (DoesInputHasValue(_typeDetails["Equipment"], "Equipment"))
            {
                var equipmentValidation = form.ValidateProperty("Equipment");
                var isValid = equipmentValidation.Item1;
                var validationMessage = equipmentValidation.Item2;
                if (!isValid)
                {
                    return Task.FromResult(BuildBaseEventReturnError(validationMessage));
                }
            }

            // Runs for entries whose type bits lie within J or S and fills revenue code, class, EM
            // group and equipment phase details from the chosen equipment.
            if ((TimeBatchEntryType.J | TimeBatchEntryType.S).HasFlag(timeTypeEnum))
            {
                if (form.GetProperty("Equipment").IsSet)
                {
                    if (form.GetProperty(140).IsSet && form.GetProperty(140).Value != null)
                    {
                        form.ApplyDefaultValueIfNotSet("RevCode", form.GetProperty(140).Value, transaction);
                    }
                    if (form.GetProperty(141).IsSet)
                    {
                        form.SetFormPropertyAndActivate("Class", form.GetProperty(141).Value, transaction);
                    }
                }
                if (form.GetProperty("EMCo").IsSet)
                {
                    form.ValidateProperty("EMCo");
                    // EMGroup follows whichever source company matches the current EMCo: 510 when
                    // 505 equals it, else 213 when 201 equals it, otherwise 136.
                    if (form.GetProperty(510).IsSet && form.GetProperty(505).IsSet &&
                        form.PropValue<int>(505) == form.PropValue<int>("EMCo"))
                    {
                        form.SetFormPropertyAndActivate("EMGroup", form.GetProperty(510).Value, transaction);
                    }
                    else if (form.PropValue<int>(201) == form.PropValue<int>("EMCo"))
                    {
                        form.SetFormPropertyAndActivate("EMGroup", form.GetProperty(213).Value, transaction);
                    }
                    else
                    {
                        form.SetFormPropertyAndActivate("EMGroup", form.GetProperty(136).Value, transaction);
                    }
                }
                if (timeTypeEnum == TimeBatchEntryType.S)
                {
                    form.ValidateProperty("SMScope");
                    form.ApplyDefaultValueIfNotSet("GLCo", form.GetProperty(540).Value, transaction);
                    if (form.GetProperty("Phase").IsSet && form.GetProperty("SMJCCostType").IsSet)
                    {
                        form.ActivateFormProperties(new[] {"SMJCCostType"});
                    }
                }

                // EquipPhase and EquipCType are defaulted only from non-blank values, so
                // whitespace-only values are never copied.
                if (form.GetProperty("Equipment").IsSet && form.GetProperty(22).IsSet)
                {
                    if (!string.IsNullOrWhiteSpace(form.GetProperty(22).Value?.ToString()))
                    {
                        form.ApplyDefaultValueIfNotSet("EquipPhase", form.GetProperty(22).Value, transaction);
                        if (form.GetProperty(139).IsSet)
                        {
                            if (!string.IsNullOrWhiteSpace(form.GetProperty(139).Value?.ToString()))
                            {
                                form.ApplyDefaultValueIfNotSet("EquipCType", form.GetProperty(139).Value, transaction);
                            }
                        }
                    }
                }

                form.ValidateProperty("RevCode");
                // When property 149 is "H", UsageUnits defaults to the Hours already on the form,
                // or 0; Hours from start and stop times is only worked out below, so it is not
                // used here.
                if (form.GetProperty(149).Value?.ToString() == "H")
                {
                    form.ApplyDefaultValueIfNotSet("UsageUnits", form.GetProperty("Hours").Value ?? 0, transaction);
                }
            }

        
            // Hours are derived from StartTime and StopTime only when Hours is absent and both
            // times are present; any other case defaults Hours to 0 if not set.
            if (inputJObject.SelectToken("Hours") == null && inputJObject.SelectToken("StartTime") != null && inputJObject.SelectToken("StopTime") != null)
            {
                try {
                    // Both times must match H:mm exactly, for example "7:05" or "22:30"; "7:5"
                    // throws FormatException and is returned as a validation error instead.
                    var startTime = DateTime.ParseExact(inputJObject.Value<string>("StartTime"), "H:mm", CultureInfo.CurrentCulture);
                    var stopTime = DateTime.ParseExact(inputJObject.Value<string>("StopTime"), "H:mm", CultureInfo.CurrentCulture);
                    var elapsedTime = stopTime - startTime;
                    // A stop time earlier than the start is treated as crossing midnight: 22:30 to
                    // 01:15 gives -21:15, plus one day is 2:45.
                    if (elapsedTime < TimeSpan.Zero)
                    {
                        elapsedTime += TimeSpan.FromDays(1);
                    }
                    
                    var hours = (decimal)elapsedTime.Hours;
                    if (elapsedTime.Minutes != 0)
                    {
                        // Minutes become a fraction of an hour rounded to two places, so 2:45
                        // gives 2 + 45/60 = 2.75 and 1:20 gives 1.33; whole hours skip rounding.
                        hours = Math.Round((decimal)elapsedTime.Hours + (decimal)elapsedTime.Minutes / 60, 2);
                    }
                    
                    form.ApplyDefaultValueIfNotSet("Hours", hours, transaction);
                } catch (FormatException)
                {
                    return Task.FromResult(BuildBaseEventReturnError("StartTime and StopTime must be in the format of H:mm (24-hour). Times provided: " + inputJObject.Value<string>("StartTime") + " and " + inputJObject.Value<string>("StopTime")));
                    
                }
            }
            else
            {
                form.ApplyDefaultValueIfNotSet("Hours", 0.0m, transaction);
            }

            if (inputJObject.SelectToken("UsageUnits") == null)
            {
                form.ApplyDefaultValueIfNotSet("UsageUnits", 0.0, transaction);
            }

            if (inputJObject.SelectToken("Rate") == null)
            {
                // Rate and PaySeq are looked up only when absent from the input, and then applied
                // only if the form has no value yet.
                var rate = GetDefaultRate(form, transaction.Connection, transaction);
                form.ApplyDefaultValueIfNotSet("Rate", rate, transaction);

            }

            if (inputJObject.SelectToken("PaySeq") == null)
            {
                var paySeq = GetDefaultPaySeq(form, transaction.Connection, transaction);
                form.ApplyDefaultValueIfNotSet("PaySeq", paySeq, transaction);
            }

            if (inputJObject.SelectToken("InsCode") == null)
            {
                // Unlike Rate and PaySeq, InsCode and LocalCode overwrite any value already on the
                // form whenever the input omits them.
                var insCode = GetDefaultInsCode(form, transaction, transaction.Connection);
                form.SetProperty("InsCode", insCode, transaction);

            }

            if (inputJObject.SelectToken("LocalCode") == null)
            {
                var localCode = GetDefaultLocalCode(form, transaction, transaction.Connection);
                form.SetProperty("LocalCode", localCode, transaction);
            }

            // Amount defaults to property 41 times property 42, rounded to cents away from zero:
            // 7.5 × 20.333 = 152.4975 becomes 152.50.
            form.ApplyDefaultValueIfNotSet("Amt", Math.Round(form.PropValue<decimal>(41) * form.PropValue<decimal>(42), 2, MidpointRounding.AwayFromZero), transaction);

            // The three state columns kept out of the PREH copy above are filled here from their
            // own default rules, only when still unset.
            form.ApplyDefaultValueIfNotSet(
                "TaxState",
                (form.GetDefaultTaxState()),
                transaction
            );
            form.ApplyDefaultValueIfNotSet(
                "InsState",
                (form.GetDefaultInsState()),
                transaction
            );
            form.ApplyDefaultValueIfNotSet(
                "UnempState",
                (form.GetDefaultUnempState()),
                transaction
            );

            // Names in __disable_validation that start with "__" are dropped, and the rest are
            // excluded from validation with an empty second list.
            if (inputJObject["__disable_validation"] is JArray toNotValidateArray && toNotValidateArray != null)
            {
                form.DoNotValidateProperties(toNotValidateArray.Where(x => !x.ToString().StartsWith("__"))
                    .Select(propName => propName.ToString()), new List<string>());
            }

            return Task.FromResult(new BaseEventReturn()
            {
                Success = true
            });
        }

        /// <summary>
        /// Returns false only when __disable_validation is an array containing exactly "Job"; a
        /// missing key or any other shape keeps job validation on.
        /// </summary>
        private static bool ShouldValidateJob(JObject inputJObject)
        {
            JToken? skipValidation = inputJObject["__disable_validation"];
            return !(skipValidation is JArray jsonArray && jsonArray.Any(x => x.ToString() == "Job"));
        }

        /// <summary>
        /// True only when the Job sub-object is absent or none of JCCo, Job or Phase has a
        /// non-empty value.
        /// </summary>
        private bool ShouldClearJobAndPhase()
        {
            JToken typeDetailsJob = _typeDetails["Job"];
            return !DoesInputHasValue(typeDetailsJob, "JCCo") &&
                   !DoesInputHasValue(typeDetailsJob, "Job") &&
                   !DoesInputHasValue(typeDetailsJob, "Phase");
        }

        /// <summary>
        /// A token counts as having a value when it contains the named key and its text is not
        /// empty; a null input or missing key returns false.
        /// </summary>
        private bool DoesInputHasValue(JToken? input, string fieldName)
        {
            return input != null &&
                   input.SelectToken(fieldName) != null &&
                   input[fieldName].ToString() != string.Empty;
        }


        /// <summary>
        /// Runs the batch-info procedure for the form's Co, Mth and BatchId. A non-zero return code
        /// yields false and leaves the form and StandardHours unchanged; otherwise the period's pay
        /// group, end and begin dates go to properties 4, 5 and 6.
        /// </summary>
        public bool PrCommonBatchInfoGet(Form prTimeCardForm, IDbTransaction trans)
        {
            var p = new DynamicParameters();
            p.Add("@prco", prTimeCardForm.PropValue<int>("Co"), DbType.Int32, ParameterDirection.Input);
            p.Add("@mth", prTimeCardForm.PropValue<DateTime>("Mth").ToShortDateString(), DbType.DateTime, ParameterDirection.Input);
            p.Add("@batchid", prTimeCardForm.PropValue<int>("BatchId"), DbType.Int32, ParameterDirection.Input);
            p.Add("@prgroup", null, DbType.Int32, ParameterDirection.Output);
            p.Add("@prenddate", null, DbType.DateTime, ParameterDirection.Output);
            p.Add("@stdhrs", null, DbType.Int32, ParameterDirection.Output);
            p.Add("@prbegindate", null, DbType.DateTime, ParameterDirection.Output);
            // The message output is declared with size 60; its text is not read, only the return
            // code decides success.
            p.Add("@msg", null, DbType.String, ParameterDirection.Output, 60);
            p.Add("@rcode", null, DbType.Int32, ParameterDirection.ReturnValue);

            trans.Connection.Execute("vspPRTCBatchInfoGet", p, trans, commandType: CommandType.StoredProcedure);

            var rcode = p.Get<int>("@rcode");
            if (rcode != 0)
            {
                return false;
            }

            prTimeCardForm.SetFormPropertyAndActivate(4, p.Get<int>("@prgroup"), trans);
            prTimeCardForm.SetFormPropertyAndActivate(5, p.Get<DateTime>("@prenddate"), trans);
            prTimeCardForm.SetFormPropertyAndActivate(6, p.Get<DateTime>("@prbegindate"), trans);

            StandardHours = p.Get<int>("@stdhrs");

            return true;
        }

        /// <summary>
        /// Finds the pay sequence for the form's pay group, company and period end date;
        /// FirstOrDefault returns 0 when no row matches.
        /// </summary>
        private int GetDefaultPaySeq(Form form, IDbConnection conn, IDbTransaction trans)
        {
            var prGroup = Convert.ToInt32(form.GetProperty(4).Value);
            // The end date is read as text and parsed again with DateTime.Parse, then sent in
            // sortable "s" form, so it must be in a format the current culture can parse.
            var endDate = form.GetProperty(5).GetValue<string>();
            var prCo = Convert.ToInt32(form.GetProperty("Co").Value);

            var result = conn.Query<int>(
                    @"
SELECT PaySeq FROM PRPS WITH (NOLOCK)
WHERE PRGroup = @PRGroup
    AND PRCo = @PRCo
    AND PREndDate = @PREndDate
",
                    new
                    {
                        PRGroup = prGroup,
                        PRCo = prCo,
                        PREndDate = DateTime.Parse(endDate).ToString("s")
                    },
                    trans)
                .FirstOrDefault();

            return result;
        }
        /// <summary>
        /// Property 127 supplies the crew template when property 20 has a value, otherwise 545 when
        /// 52 has a value, otherwise an empty template; the rate procedure then works out the
        /// hourly rate.
        /// </summary>
        private decimal GetDefaultRate(Form form, IDbConnection conn, IDbTransaction trans)
        {
            string crewTemplate = string.Empty;
            var job = form.PropValue<string?>(20);
            var equip = form.PropValue<string?>(52);
            
            if (job != null)
            {
                crewTemplate = form.PropValue<string?>(127) ?? string.Empty;
            }
            else if (equip != null)
            {
                crewTemplate = form.PropValue<string?>(545) ?? string.Empty;
            }

            var (result, message, hourlyRate) = StoredProcedures.bspPRRateDefault(
                (int?)form.PropValue<int>(-1),
                (int?)form.PropValue<int>(10),
                form.PropValue<DateTime>(13),
                form.PropValue<string?>(28),
                form.PropValue<string?>(38),
                crewTemplate,
                form.PropValue<int>(40),
                (int?)form.PropValue<int>(39),
                conn,
                trans
            );

            // A non-zero result throws instead of returning a failed BaseEventReturn, so it ends
            // the whole request rather than showing as a validation error.
            if (result != 0)
            {
                throw new System.Exception($"Failed calculating default Rate PRCo: {form.PropValue<int?>(-1)} Employee: {form.PropValue<int?>(10)} PostDate: {form.PropValue<DateTime?>(13)} Craft: {form.PropValue<string?>(28)} Class: {form.PropValue<string?>(38)} CraftTemplate: {form.PropValue<int?>(127)} Shift: {form.PropValue<int?>(40)}  EarCode: {form.PropValue<int?>(115)}.  Vista Message: {message}");
            }

            // A null hourly rate from the procedure defaults to 0.
            return ((decimal?)hourlyRate) ?? 0.0m;
        }

        /// <summary>
        /// Picks the insurance code by pay type: job entries use the craft JC code when the flags
        /// are Y/N and both job and code are non-empty; mechanic entries use property 110; any
        /// other type uses the craft code under the same flags, else property 110.
        /// </summary>
        private string GetDefaultInsCode(Form form, IDbTransaction transaction, IDbConnection conn)
        {
            var payType = form.GetProperty(12).GetValue<string>();
            var job = form.GetProperty(22).GetValue<string>();
            var craftInsCode = form.GetProperty(63).GetValue<string>();
            var craftLocalCode = form.GetProperty(110).GetValue<string>();
            var classOTSched = form.GetProperty(119).GetValue<string>();
            var othEarnYN = form.GetProperty(208).GetValue<string>();
            var craftJCInsCode = form.GetProperty(131).GetValue<string>();

            switch (payType)
            {
                case "J": // Job
                    if (othEarnYN == "Y" && classOTSched == "N" && !string.IsNullOrEmpty(job) && !string.IsNullOrEmpty(craftJCInsCode))
                    {
                        return craftJCInsCode;
                    }
                    // Job entries that fail the condition break out of the switch and fall back to
                    // property 110, the same as the mechanic case.
                    break;
                case "M": // Mechanics
                    return craftLocalCode;
                default:
                    if (othEarnYN == "Y" && classOTSched == "N" && !string.IsNullOrEmpty(craftInsCode))
                    {
                        return craftInsCode;
                    }
                    return craftLocalCode;
            }

            return craftLocalCode;
        }

        /// <summary>
        /// The override codes apply only when property 206 is "Y" and 105 is "N". Then the job
        /// local code wins, then the crew code, then property 211; for example a crew with code
        /// "L2" and no job gives "L2". In every other case property 106 is returned.
        /// </summary>
        private string GetDefaultLocalCode(Form form, IDbTransaction transaction, IDbConnection connection)
        {
            var localCodeOT = form.GetProperty(206).GetValue<string>();
            var useCraftLocalCode = form.GetProperty(105).GetValue<string>();
            var job = form.GetProperty(20).GetValue<string>();
            var jobLocalCode = form.GetProperty(125).GetValue<string>();
            var craftLocalCode = form.GetProperty(106).GetValue<string>();
            var crew = form.GetProperty(52).GetValue<string>();
            var crewLocalCode = form.GetProperty(57).GetValue<string>();
            var plugEarn = form.GetProperty(211).GetValue<string>();

            if (localCodeOT == "Y" && useCraftLocalCode == "N")
            {
                if (!string.IsNullOrEmpty(job) && !string.IsNullOrEmpty(jobLocalCode))
                {
                    return jobLocalCode;
                }
                if (!string.IsNullOrEmpty(crew) && !string.IsNullOrEmpty(crewLocalCode))
                {
                    return crewLocalCode;
                }
                if (!string.IsNullOrEmpty(plugEarn))
                {
                    return plugEarn;
                }
            }

            return craftLocalCode;
        }

        /// <summary>
        /// Wraps one message as a single-error failed result, used for every early return in
        /// BeforeBatchEntryAction.
        /// </summary>
        private static BaseEventReturn BuildBaseEventReturnError(string message)
        {
            return new BaseEventReturn()
            {
                Success = false,
                Errors = new List<ActionError>() {new ActionError() {Text = message}}
            };
        }
    }
}
