/*
 * Prepares an equipment usage batch entry before the base handler adds it. BeforeBatchEntryAction
 * checks the batch, activates and defaults form properties, and validates the active record twice,
 * then derives work units, meter readings, revenue dollars and the GL offset account, in that
 * order. The EMTransType field is read from the input at the start and shared with the work order
 * and offset account steps. Form properties are reached by name and by numeric index, and the
 * named constants hold the indexes sent to the stored procedure bspEMUsageGlacctDflt. A failed
 * batch check returns an unsuccessful result, while the later checks stop the action by throwing.
 */
using System;
using System.Data;
using System.Linq;
using System.Collections.Generic;
using Velrilin.Attachments.Vista.FormTooling;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using Velrilin.Attachments.Vista.ActionProcessor.BatchEntryOperations.v1;
using Dapper;
using Velrilin.Core;
using PriviNia.Core.SystemInterface;
using GnetLogger;
using PriviNia.Core;
using Newtonsoft.Json.Linq;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Vista.em.v2.usage_batch_entries.add
{
    public class Handler : BatchEntryAddHandlerBase
    {
        /// <summary>
        /// Holds the input's EMTransType for the current call. BeforeBatchEntryAction assigns it
        /// before ValidadeWorkOrderInput and SetDefaultGLOffsetAcct read it, so those helpers must
        /// not run before that assignment.
        /// </summary>
        private string EMTransType {get; set; }

        // form property indexes
        private const int JCCo = 90;
        private const int Job = 100;
        private const int JCPhase = 110;
        private const int JCCostType = 120;
        private const int RevUsedOnEquipCo = 130;
        private const int RevUsedOnEquip = 140;
        private const int CostCode = 170;
        private const int EMCostType = 180;

        public Handler(
            ViewpointSystemConfig systemConfig,
            ILogger logger,
            IOrganizationContext organizationContext)
            : base(systemConfig, logger, organizationContext, "EMBF", "em/2/data/usage_batch_entries", "EMUsePosting", null, false) {}

        protected async override Task<BaseEventReturn> BeforeBatchEntryAction(
            BatchEntryConfig batchEntryConfig,
            JObject inputJObject,
            Form form,
            IDbTransaction transaction)
        {
            // A non-empty message from IsValidBatch ends the action before any form property is
            // touched. The message is logged and returned as the only error, with Success false.
            var validationMessage = IsValidBatch(transaction);

            if (!string.IsNullOrEmpty(validationMessage))
            {
                Logger.Error(validationMessage);
                return new BaseEventReturn
                {
                    Success = false,
                    Errors = new List<ActionError> { new ActionError() { Text = validationMessage } }
                };
            }

            // This is null when the input has no EMTransType token. In that case none of the 'J',
            // 'W' or 'E' checks below apply, but the offset account lookup still runs because null
            // is not 'X'.
            EMTransType = inputJObject.SelectToken("EMTransType")?.ToString();

            form.ActivateFormProperties(new[] {"PRCo", "EMGroup", "CostCode", "RevWorkUnits", "PreviousOdometer",
                                               "PreviousHourMeter", "OffsetGLCo", "RevCode", "PREmployee",
                                               "TimeUM", "RevRate"});

            if (EMTransType == "J")
            {
                // Job-cost fields are activated only for type 'J', and SetDefaultGLOffsetAcct
                // later requires all of them to have values in that case.
                form.ActivateFormProperties(new[] {"Job", "PhaseGrp", "JCCo"});
            }

            // setting form Source
            form.SetFormPropertyAndActivate("Source", "EMRev", transaction);
            // setting form BatchTransType
            form.SetFormPropertyAndActivate("BatchTransType", "A", transaction);

            // The company's group configuration supplies EMGroup, which is set for every
            // transaction type.
            var hqCoRecord = GetCompanyGroupConfiguration(batchEntryConfig.Co);

            // set default values that applies to every EMTransType
            form.SetFormPropertyAndActivate("EMGroup", hqCoRecord.EMGroup, transaction);
            // GLCo is copied from index 815. The input must carry an Equipment token, because its
            // value is converted with ToString without a null check.
            form.SetFormPropertyAndActivate("GLCo", form.GetProperty(815).Value, transaction);
            form.SetFormPropertyAndActivate("Equipment", inputJObject.SelectToken("Equipment").ToString(), transaction);
            // This default of 0 applies only if RevTimeUnits is unset, and SetDefaultMeterValues
            // may replace it later.
            form.ApplyDefaultValueIfNotSet("RevTimeUnits", 0.00m, transaction);

            // setting batch form properties(Mth and BatchId)
            form.ApplyDefaultValueIfNotSet("ActualDate", DateTime.Now.ToString("o"), transaction);
            // Indexes 2 and 3 take the Mth and BatchId values, so the entry stays tied to the
            // batch the form already holds.
            form.ApplyDefaultValueIfNotSet(2, form.GetProperty("Mth").Value, transaction); // Mth
            form.ApplyDefaultValueIfNotSet(3, form.GetProperty("BatchId").Value, transaction); // BatchId

            // have to validate because of the customs fields in the json object
            if (inputJObject.SelectToken("Component") != null && inputJObject.SelectToken("ComponentTypeCode") != null)
            {
                form.ValidateActiveRecord();
            }

            // This must run before the RevRate default further down, because only a RevRate marked
            // unset here is then replaced by 0.
            CheckIfRevRateHasToBeDefaulted(inputJObject, form);

            // When index 800 has a value, the used-on company defaults to the batch company and
            // the used-on group defaults to that value, each only if not already set.
            if (form.GetProperty(800).Value != null) // RevUsedOnEquipGroup
            {
                form.ApplyDefaultValueIfNotSet("RevUsedOnEquipCo", batchEntryConfig.Co, transaction);
                form.ApplyDefaultValueIfNotSet("RevUsedOnEquipGroup", form.GetProperty(800).Value, transaction);
            }

            // have to validate again to fill form properties with verification
            // (from other tables, e.g:CostCode, WorkOrderItem, Component, EMComp, EMComponentType)
            form.ValidateActiveRecord();

            // override verification value for RevRate
            form.ApplyDefaultValueIfNotSet("RevRate", 0m, transaction);

            // The steps below depend on their order. SetWorkUnit settles RevWorkUnits, meter
            // defaults produce the RevTimeUnits that the hourly amount uses, and the offset
            // account lookup reads the fields filled before it.
            SetWorkUnit(inputJObject, form, transaction);

            VerifyComponentProperties(form, transaction);

            ValidadeWorkOrderInput(inputJObject);

            // This must precede SetDefaultAmount, which reads RevTimeUnits from the form for the
            // 'H' method.
            SetDefaultMeterValues(inputJObject, form, transaction);

            SetDefaultAmount(inputJObject, form, transaction);

            // This runs last because the stored procedure reads job, equipment and cost fields
            // that the earlier steps may have filled.
            SetDefaultGLOffsetAcct(batchEntryConfig.Co, form, transaction);

            return new BaseEventReturn { Success = true };
        }

        private (int Return, string OffsetAccount) GetDefaultGLOffsetAcct(int company, Form form, IDbTransaction transaction)
        {
            int? jcco = form.GetProperty(JCCo).Value != null ? form.PropValue<int>(JCCo) : (int?)null;
            int? jcct = form.GetProperty(JCCostType).Value != null ? form.PropValue<int>(JCCostType) : (int?)null;
            int? cost_emco = form.GetProperty(RevUsedOnEquipCo).Value != null ? form.PropValue<int>(RevUsedOnEquipCo) : (int?)null;
            int? emct = form.GetProperty(EMCostType).Value != null ? form.PropValue<int>(EMCostType) : (int?)null;

            var p = new DynamicParameters();
            p.Add("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);
            p.Add("@emco", company, dbType: DbType.Int32, direction: ParameterDirection.Input);
            p.Add("@emgroup", form.PropValue<int>(800), dbType: DbType.Int32, direction: ParameterDirection.Input); //EMGroup
            p.Add("@transtype", form.PropValue<string>(40), dbType: DbType.String, direction: ParameterDirection.Input); //EMTransType
            p.Add("@jcco", jcco, dbType: DbType.Int32, direction: ParameterDirection.Input); //JCCo
            p.Add("@job", form.PropValue<string>(Job), dbType: DbType.String, direction: ParameterDirection.Input); //Job
            p.Add("@phase", form.PropValue<string>(JCPhase), dbType: DbType.String, direction: ParameterDirection.Input); //Phase
            p.Add("@jcct", jcct, dbType: DbType.Int32, direction: ParameterDirection.Input); //CostType
            p.Add("@cost_emco", cost_emco, dbType: DbType.Int32, direction: ParameterDirection.Input); //RevUsedOnEquipCo
            p.Add("@cost_equip", form.PropValue<string>(RevUsedOnEquip), dbType: DbType.String, direction: ParameterDirection.Input); //RevUsedOnEquip
            p.Add("@costcode", form.PropValue<string>(CostCode), dbType: DbType.String, direction: ParameterDirection.Input); //CostCode
            p.Add("@emct", emct, dbType: DbType.Int32, direction: ParameterDirection.Input); //EMCostType
            p.Add("@glacct", dbType: DbType.String, direction: ParameterDirection.Output, size: 20); //glacct
            p.Add("@msg", dbType: DbType.String, direction: ParameterDirection.Output, size: 100); //msg

            // The command runs on the transaction's own connection and passes the transaction,
            // because a command on a connection with an open local transaction must enlist in it.
            transaction.Connection.Execute("bspEMUsageGlacctDflt", p, transaction, commandType: CommandType.StoredProcedure);

            // The output and return-value parameters can be read only after Execute has completed.
            return (p.Get<int>("@rcode"), p.Get<string>("@glacct"));
        }

        /// <summary>
        /// RevRate is marked unset when FldRevRate at index 504 is 'N' (a missing value counts as
        /// 'N') or when the input has no RevRate. For example, FldRevRate 'Y' with RevRate 12.5 in
        /// the input keeps 12.5, while FldRevRate 'N' lets the later default write 0.
        /// </summary>
        private void CheckIfRevRateHasToBeDefaulted(JObject inputJObject, Form form) {
            string fldRevRate = form.GetProperty(504).Value?.ToString() ?? "N"; // FldRevRate

            if (fldRevRate == "N" || inputJObject.SelectToken("RevRate") == null) {
                form.GetProperty("RevRate").IsSet = false;
            }
        }

        // Clears component values when FldRevCheck is "N"
        private void VerifyComponentProperties(Form form, IDbTransaction transaction)
        {
            // Components are cleared only when RevUsedOnEquip has a value and FldRevCheck at index
            // 501 is exactly 'N'. A null FldRevCheck leaves them as they are.
            if (form.GetProperty("RevUsedOnEquip").Value != null) // RevUsedOnEquip
            {
                string fldRevCheck = form.GetProperty(501).Value?.ToString(); // FldRevCheck
                if (fldRevCheck == "N")
                {
                    form.SetFormPropertyAndActivate("ComponentTypeCode", null, transaction); //ComponentTypeCode
                    form.SetFormPropertyAndActivate("Component", null, transaction); //Component
                }
            }
        }

        // Defaults odometer and hour meter based on previous activity
        private void SetDefaultMeterValues(JObject inputJObject, Form form, IDbTransaction transaction)
        {
            // The previous readings at indexes 238 and 248 are the base from which the current
            // meters and time units are derived.
            decimal previousOdometer = form.GetProperty(238).GetValue<decimal>(); // PreviousOdometer
            decimal previousHourMeter = form.GetProperty(248).GetValue<decimal>(); // PreviousHourMeter

            // odometer
            form.ApplyDefaultValueIfNotSet("CurrentOdometer", previousOdometer, transaction);

            // hour meter
            string inputCurrentHourMeter = inputJObject.SelectToken("CurrentHourMeter")?.ToString(); // CurrentHourMeter
            string inputRevTimeUnits = inputJObject.SelectToken("RevTimeUnits")?.ToString(); // RevTimeUnits

            // When index 680 is null, hours per time unit falls back to 1, so time units and
            // hour-meter deltas are then equal.
            decimal hoursPerTime = (form.GetProperty(680).Value != null) ? form.PropValue<decimal>(680/*Hrs_Per_Time_UM*/) : 1m;

            // validates if hour meter was correctly sent on input
            if (!string.IsNullOrEmpty(inputCurrentHourMeter) && !string.IsNullOrEmpty(inputRevTimeUnits))
            {
                // When both values are given, nothing is written; the two input values are only
                // checked against each other.
                ValidateMeterValues(inputCurrentHourMeter, inputRevTimeUnits, hoursPerTime, previousHourMeter);
            }
            else if (!string.IsNullOrEmpty(inputRevTimeUnits))
            {
                // For example, a previous reading of 1000 with 8 units at 1.5 hours per unit gives
                // a CurrentHourMeter of 1012.
                var revTimeUnits = form.PropValue<decimal>("RevTimeUnits");
                form.SetFormPropertyAndActivate("CurrentHourMeter", previousHourMeter + (revTimeUnits * hoursPerTime), transaction);
            }
            else if (!string.IsNullOrEmpty(inputCurrentHourMeter))
            {
                // For example, a reading of 1012 with a previous reading of 1000 and 1.5 hours per
                // unit gives 8 RevTimeUnits. A value of 0 at index 680 would raise
                // DivideByZeroException here.
                var currentHourMeter = form.PropValue<decimal>("CurrentHourMeter");
                form.SetFormPropertyAndActivate("RevTimeUnits", (currentHourMeter - previousHourMeter) / hoursPerTime, transaction);
            }
            else
            {
                // When neither value is given, the entry defaults to zero units at the previous
                // reading, each only if not already set.
                form.ApplyDefaultValueIfNotSet("RevTimeUnits", 0m, transaction);
                form.ApplyDefaultValueIfNotSet("CurrentHourMeter", previousHourMeter, transaction);
            }
        }

        /// <summary>
        /// Both strings go through decimal.Parse, so non-numeric text throws FormatException. The
        /// reading must match exactly: a previous reading of 1000 with 8 units at 1.5 hours per
        /// unit requires 1012, and anything else throws ArgumentException.
        /// </summary>
        private void ValidateMeterValues(string inputCurrentHourMeter, string inputRevTimeUnits, decimal hoursPerTime, decimal defaultMeterHours)
        {
            decimal currentHourValue = decimal.Parse(inputCurrentHourMeter);
            decimal revTimeUnitsValue = decimal.Parse(inputRevTimeUnits);

            if (currentHourValue != defaultMeterHours + (revTimeUnitsValue * hoursPerTime))
            {
                throw new ArgumentException("CurrentHourMeter must be equal to MeterHrs + (RevTimeUnits * Hrs Per Time UM)");
            }
        }

        // Sets the revenue amount according to the revenue type method
        private void SetDefaultAmount(JObject inputJObject, Form form, IDbTransaction transaction)
        {
            // 'H' prices the form's RevTimeUnits and 'U' prices the input's work units. Any other
            // value, including null, gives 0.
            var method = form.GetProperty(505).Value?.ToString(); // FldRevType

            if (method == "H") {
                // For example, a rate of 50 at index 290 with 8 time units gives RevDollars of
                // 400.
                var rate = form.PropValue<decimal>(290);
                var hours = form.PropValue<decimal>("RevTimeUnits");

                form.SetFormPropertyAndActivate("RevDollars", rate * hours, transaction);
            }
            else if (method == "U")
            {
                var rate = form.PropValue<decimal>(290);
                // Units come from the input rather than the form and default to 0 when absent.
                // They are written back to RevWorkUnits, replacing any value SetWorkUnit set.
                var units = inputJObject.SelectToken("RevWorkUnits")?.Value<decimal>() ?? 0.00m;

                form.SetFormPropertyAndActivate("RevWorkUnits", units, transaction);
                form.SetFormPropertyAndActivate("RevDollars", rate * units, transaction);
            }
            else
            {
                // otherwise the revenue amount is set to 0
                form.SetFormPropertyAndActivate("RevDollars", 0.00M, transaction);
            }
        }

        private void ValidadeWorkOrderInput(JObject inputJObject)
        {
            var workOrder = inputJObject?.SelectToken("WorkOrder")?.ToString();
            var woItem = inputJObject?.SelectToken("WOItem")?.ToString();

            // Only type 'W' needs both WorkOrder and WOItem to be non-empty in the input; other
            // types skip this check.
            if (EMTransType == "W")
            {
                if (string.IsNullOrEmpty(workOrder) || string.IsNullOrEmpty(woItem))
                    throw new ArgumentNullException("WorkOrder and WOItem can not be null.");
            }
        }

        // Default Offset Acct For Optional Cases
        private void SetDefaultGLOffsetAcct(int company, Form form, IDbTransaction transaction)
        {
            // if transaction type is different than X
            // the default gl offset account will be used
            if (EMTransType != "X")
            {
                // validation for case EMTransType is 'J' on EMRevPost trigger
                if (EMTransType == "J")
                {
                    // validation for case EMTransType is 'J' (empty values)
                    var properties = new int[] { JCCo, Job, JCPhase, JCCostType };
                    // Any null among JCCo, Job, JCPhase and JCCostType stops the entry with a
                    // BusinessException before the procedure runs.
                    if (properties.Any(c => form.GetProperty(c).Value == null))
                        throw new BusinessException("If EMTransType is 'J' fields JCCo, Job, Phase, JCPhase and JCCostType must be provided.");
                }
                if (EMTransType == "E" || EMTransType == "W")
                {
                    // validation for case EMTransType is 'E' or 'W' on EMRevPost trigger
                    var properties = new int[] { RevUsedOnEquipCo, RevUsedOnEquip, CostCode, EMCostType };
                    // For 'E' or 'W', a missing used-on company, equipment, cost code or EM cost
                    // type stops the entry before the lookup.
                    if (properties.Any(c => form.GetProperty(c).Value == null))
                        throw new BusinessException("If EMTransType is 'E' or 'W' RevUsedOnEquipCo, RevUsedOnEquip, CostCode, EMCostType must be provided.");
                }

                // For every type other than 'X', including null, the looked-up account is written
                // to GLOffsetAcct. For 'X', the value must already be on the form to pass the
                // check below.
                var defaultGLOffsetAcct = GetDefaultGLOffsetAcct(company, form, transaction);
                form.SetFormPropertyAndActivate("GLOffsetAcct", defaultGLOffsetAcct.OffsetAccount, transaction);
            }

            // if the GLOffsetAcct is null or empty, its verified on
            // batch entry form then reject will be triggered
            if (string.IsNullOrEmpty(form.GetProperty("GLOffsetAcct").Value?.ToString()))
                throw new ArgumentNullException("Offset Acct value required");
        }

        // sets worked units and validates if corresponds to the equipments revenue method
        private void SetWorkUnit(JObject inputJObject, Form form, IDbTransaction transaction)
        {
            // When FldRevHoursOrUnits at index 502 is 'N' and the input has RevWorkUnits, the
            // value is forced to 0. An unset RevWorkUnits defaults to 0 in every case.
            string inputRevWorkUnits = inputJObject.SelectToken("RevWorkUnits")?.ToString(); // RevWorkUnits
            string method = form.GetProperty(502).Value?.ToString(); // FldRevHoursOrUnits

            if (method == "N" && inputRevWorkUnits != null)
            {
                form.SetProperty("RevWorkUnits", 0.00m, transaction);
            }

            form.ApplyDefaultValueIfNotSet("RevWorkUnits", 0.00m, transaction);
        }
    }
}
