/*
 * Prepares a JC material-use batch entry before it is added, filling in defaults and collecting
 * validation errors without throwing. Fixed and company-group defaults come first. JCTransType
 * then decides how INCo and Loc are handled. Next come the GL transaction account and UM from
 * stored procedures, the nested Amount and Tax input objects, material defaults, record validation
 * and the GL offset account. The last steps are the tax code, tax basis, tax amount and cost. The
 * order matters because later steps read values set by earlier ones: TaxAmt reads TaxBasis, and
 * Cost reads TaxAmt. Any collected error makes the action fail with every message attached.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor.BatchEntryOperations.v1;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormTooling;

namespace Velrilin.Attachments.Vista.jc.v2.mat_use_bat_entries.add
{
    public class Handler : BatchEntryAddHandlerBase
    {
        /// <summary>
        /// These are form property sequence numbers for properties read or written by number
        /// instead of by name. _overrideSeq is passed to both job/phase/cost-type procedures.
        /// _useTaxSequence must hold "Y" for any tax default to be applied.
        /// </summary>
        private const int _glTransAcctSeq = 50;
        private const int _glOffsetAcctSeq = 55;
        private const int _taxRateSeq = 139;
        private const int _jobSalesAcctSeq = 192;
        private const int _overrideSeq = 200;
        private const int _useTaxSequence = 220;

        public Handler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext)
            : base(systemConfig, logger, organizationContext, "JCCB", "jc/2/data/mat_use_bat_entries", "JCMatUse")
        { }

        /// <summary>
        /// Returns Success = false with the full error list if any step recorded an error;
        /// otherwise returns Success = true. All stored-procedure calls share the given
        /// transaction.
        /// </summary>
        protected override async Task<BaseEventReturn> BeforeBatchEntryAction(BatchEntryConfig batchEntryConfig, JObject inputJObject,
            Form form, IDbTransaction transaction)
        {
            List<ActionError> errors = new List<ActionError>();

            // The raw Amount and Tax tokens are captured now and applied further down, after the
            // GL account and UM defaults.
            var jcCharge = inputJObject["Amount"];
            var jcTax = inputJObject["Tax"];

            form.ActivateFormProperties("PhaseGroup", "TaxGroup", "MatlGroup", "Source", "TransType", "GLCo", "OffsetGLCo");

            // The company lookup runs inside the same transaction. Each group value is applied
            // only where the input left that property unset.
            var (
                defaultPhaseGroup,
                defaultTaxGroup,
                arSalesPriceLevel,
                arTermsDiscountOffset,
                defaultMatlGroup
            ) = GetCompanyGroups(batchEntryConfig.Co, transaction);

            form.ApplyDefaultValueIfNotSet("PhaseGroup",  defaultPhaseGroup, transaction);
            form.ApplyDefaultValueIfNotSet("TaxGroup", defaultTaxGroup, transaction);
            form.ApplyDefaultValueIfNotSet("MatlGroup", defaultMatlGroup, transaction);
            
            form.ApplyDefaultValueIfNotSet("Source", "JC MatUse", transaction);
            form.ApplyDefaultValueIfNotSet("TransType", "A", transaction);
            // Both GL companies default to the batch company, passed as a string.
            form.ApplyDefaultValueIfNotSet("GLCo", batchEntryConfig.Co.ToString(), transaction);
            form.ApplyDefaultValueIfNotSet("OffsetGLCo", batchEntryConfig.Co.ToString(), transaction);
            form.ApplyDefaultValueIfNotSet("ReversalStatus", 0, transaction);
            form.ApplyDefaultValueIfNotSet("Units", 0, transaction);
            form.ApplyDefaultValueIfNotSet("TaxType", 2, transaction);
            form.ApplyDefaultValueIfNotSet("PstUnits", 0, transaction);

            // "MI" clears INCo and Loc. "IN" records a separate error for each of them that is
            // missing. Any other value leaves both untouched.
            string jcTransType = form.GetProperty("JCTransType").Value.ToString();

            if (jcTransType == "MI")
            {
                form.SetProperty("INCo", null, transaction);
                form.SetProperty("Loc", null, transaction);
            }
            else if (jcTransType == "IN")
            {
                if (form.GetProperty("INCo").Value == null)
                {
                    errors.Add(new ActionError() {Text = $"INCo is required if JCTransType = IN",
                        Source = new List<string>() {"INCo", "JCTransType"}});
                }

                if (form.GetProperty("Loc").Value == null)
                {
                    errors.Add(new ActionError() { Text = $"Loc is required if JCTransType = IN",
                        Source = new List<string>() { "Loc", "JCTransType" } });
                }
            }

            // Both lookups read PhaseGroup, so they must run after its default is applied above.
            SetDefaultGlTransAccount(form, errors, transaction);
            SetDefaultUM(form, errors, transaction);

            // Only JSON objects are applied; a missing token or a scalar is ignored.
            if (jcCharge is JObject)
            {
                form.SetFormPropertiesAndActivateFromJToken(jcCharge, transaction);
            }
            if (jcTax is JObject)
            {
                form.SetFormPropertiesAndActivateFromJToken(jcTax, transaction);
            }
            // This runs after the nested objects, so Material, INCo or Loc supplied inside them
            // are already set for the lookup.
            SetDefaultsFromBspJCINMaterialVal(form, errors, transaction);

            form.ValidateActiveRecord();

            // For IN entries the offset account is always overwritten with the job sales account.
            // For other types that account is used only when no offset account was supplied.
            if (jcTransType == "IN")
            {
                form.SetFormPropertyAndActivate(_glOffsetAcctSeq, form.GetProperty(_jobSalesAcctSeq).GetValue<string>(), transaction);
            }
            else
            {
                form.ApplyDefaultValueIfNotSet(_glOffsetAcctSeq, form.GetProperty(_jobSalesAcctSeq).GetValue<string>(), transaction);
            }

            // These four calls depend on each other in turn: the basis needs TaxCode, the amount
            // needs TaxBasis and the cost needs TaxAmt.
            SetDefaultTaxCode(form, errors, transaction);
            SetDefaultTaxBasis(form, transaction);
            SetDefaultTaxAmt(form, errors, transaction);
            // GetCost is evaluated as an argument, so it runs even when Cost is already set.
            form.ApplyDefaultValueIfNotSet("Cost", GetCost(form, transaction), transaction);

            if (errors.Count > 0)
            {
                // All messages are logged as one string, with a newline after each one.
                Logger.Error(string.Concat(errors.Select(e => e.Text + Environment.NewLine)));
                return new BaseEventReturn { Success = false, Errors = errors };
            }

            return new BaseEventReturn { Success = true };
        }

        /// <summary>
        /// Uses company, job, phase group, phase, cost type and the override flag to ask
        /// bspJCCAGlacctDflt for a GL account. A nonzero rcode records its message against
        /// GLTransAcct. The returned account is still written, replacing any value already on the
        /// form.
        /// </summary>
        private void SetDefaultGlTransAccount(Form form, List<ActionError> errors, IDbTransaction transaction)
        {
            var result = StoredProcedures.bspJCCAGlacctDflt(
                form.GetProperty("Co").GetIntValue(),
                form.GetProperty("Job").GetValue<string>(),
                form.GetProperty("PhaseGroup").GetIntValue(),
                form.GetProperty("Phase").GetValue<string>(),
                form.GetProperty("CostType").GetIntValue(),
                form.GetProperty(_overrideSeq).GetValue<string>(),
                transaction);
            var returnValue = result.rcode;
            var msg = result.msg;
            var glAcct = result.glAccount;
            if (returnValue != 0)
            {
                errors.Add(new ActionError() { Text = msg, Source = new List<string>() { "GLTransAcct" } });
            }
            form.SetFormPropertyAndActivate(_glTransAcctSeq, glAcct, transaction);
        }

        /// <summary>
        /// A nonzero rcode records a single error that covers all six fields. Each returned value
        /// is still applied, but only where that field is unset.
        /// </summary>
        private void SetDefaultsFromBspJCINMaterialVal(Form form, List<ActionError> errors, IDbTransaction transaction)
        {
            var result = StoredProcedures.bspJCINMaterialVal(
                form.GetProperty("Material").GetValue<string>(),
                form.GetProperty("MatlGroup").GetIntValue(),
                form.GetProperty("INCo").GetIntValue(),
                form.GetProperty("Co").GetIntValue(),
                form.GetProperty("Loc").GetValue<string>(),
                transaction);
            var returnValue = result.rcode;
            var msg = result.msg;
            var inStdUm = result.stdUom;
            var inStdUnitCost = result.stdUnitCost;
            var inStdEcm = result.stdEcm;
            var pstUm = result.salesUom;
            var pstUnitCost = result.salesUnitCost;
            var pstECM = result.salesEcm;
            if (returnValue != 0)
            {
                errors.Add(new ActionError() { Text = msg, Source = new List<string>() { "INStdUM", "INStdUnitCost", "INStdECM", "PstUM", "PstUnitCost", "PstECM" } });
            }
            form.ApplyDefaultValueIfNotSet("INStdUM", inStdUm, transaction);
            form.ApplyDefaultValueIfNotSet("INStdUnitCost", inStdUnitCost, transaction);
            form.ApplyDefaultValueIfNotSet("INStdECM", inStdEcm, transaction);
            form.ApplyDefaultValueIfNotSet("PstUM", pstUm, transaction);
            form.ApplyDefaultValueIfNotSet("PstUnitCost", pstUnitCost, transaction);
            form.ApplyDefaultValueIfNotSet("PstECM", pstECM, transaction);
        }

        /// <summary>
        /// UM comes from the cost-type lookup using the same keys as the GL account default. It is
        /// applied only if UM is unset, and an error is tagged to UM.
        /// </summary>
        private void SetDefaultUM(Form form, List<ActionError> errors, IDbTransaction transaction)
        {
            var result = StoredProcedures.bspJCVCOSTTYPEWithHrs(
                form.GetProperty("Co").GetIntValue(),
                form.GetProperty("Job").GetValue<string>(),
                form.GetProperty("PhaseGroup").GetIntValue(),
                form.GetProperty("Phase").GetValue<string>(),
                form.GetProperty("CostType").GetIntValue(),
                form.GetProperty(_overrideSeq).GetValue<string>(),
                transaction);
            var returnValue = result.rcode;
            var msg = result.msg;
            var um = result.um;
            if (returnValue != 0)
            {
                errors.Add(new ActionError() { Text = msg, Source = new List<string>() { "UM" } });
            }
            form.ApplyDefaultValueIfNotSet("UM", um, transaction);
        }

        /// <summary>
        /// Returns the job's tax code from bspJCJMPostVal even when rcode is nonzero. In that case
        /// the message is also recorded against TaxCode.
        /// </summary>
        private string GetTaxCode(Form form, List<ActionError> errors, IDbTransaction transaction)
        {
            var jcPostValResult = StoredProcedures.bspJCJMPostVal(form.GetProperty("Co").GetIntValue(),
                form.GetProperty("Job").GetValue<string>(), transaction);
            var returnValue = jcPostValResult.rcode;
            var msg = jcPostValResult.msg;
            var jobTaxCode = jcPostValResult.taxCode;
            if (returnValue != 0)
            {
                errors.Add(new ActionError() { Text = msg, Source = new List<string>() { "TaxCode" } });
            }
            return jobTaxCode;
        }

        /// <summary>
        /// Looks up the rate for TaxGroup, TaxCode and ActualDate. A failure is reported against
        /// TaxAmt, because that is the field the rate feeds, and the returned rate is still used.
        /// </summary>
        private decimal GetTaxRate(Form form, List<ActionError> errors, IDbTransaction transaction)
        {
            var taxRateResult = StoredProcedures.bspHQTaxRateGet(form.GetProperty("TaxGroup").GetIntValue(),
                form.GetProperty("TaxCode").GetValue<string>(), form.GetProperty("ActualDate").GetValue<string>(), transaction);
            var returnValue = taxRateResult.rcode;
            var msg = taxRateResult.msg;
            var taxRate = taxRateResult.taxRate;
            if (returnValue != 0)
            {
                errors.Add(new ActionError() { Text = msg, Source = new List<string>() { "TaxAmt" } });
            }
            return taxRate;
        }

        /// <summary>
        /// When the use-tax flag is "Y", a job tax code fills TaxCode only if TaxCode is empty.
        /// </summary>
        private void SetDefaultTaxCode(Form form, List<ActionError> errors, IDbTransaction transaction)
        {
            if (form.GetProperty(_useTaxSequence).GetValue<string>() != "Y")
                return;

            var taxCode = GetTaxCode(form, errors, transaction);
            form.ApplyDefaultValueIfNotSet("TaxCode", taxCode, transaction);
        }

        /// <summary>
        /// With no tax code the basis defaults to 0. Otherwise it is PstUnits × PstUnitCost ÷ ECM
        /// factor; for example, 10 units at 4.50 with a factor of 1 give 45.
        /// </summary>
        private void SetDefaultTaxBasis(Form form, IDbTransaction transaction)
        {
            if (form.GetProperty(_useTaxSequence).GetValue<string>() != "Y")
                return;

            if (form.GetProperty("TaxCode") == null || string.IsNullOrEmpty(form.GetProperty("TaxCode").GetValue<string>()))
            {
                form.ApplyDefaultValueIfNotSet("TaxBasis", 0, transaction);
                return;
            }

            form.ApplyDefaultValueIfNotSet("TaxBasis", GetUnitTimesUnitCostDividedByECMFactor(form, transaction), transaction);
        }

        /// <summary>
        /// TaxAmt is TaxBasis × rate and is left unrounded; a basis of 200 at a rate of 0.0725
        /// gives 14.5. A missing TaxBasis counts as 0.
        /// </summary>
        private void SetDefaultTaxAmt(Form form, List<ActionError> errors, IDbTransaction transaction)
        {
            if (form.GetProperty(_useTaxSequence).GetValue<string>() != "Y")
                return;

            if (form.GetProperty("TaxCode") == null || string.IsNullOrEmpty(form.GetProperty("TaxCode").GetValue<string>()))
            {
                form.ApplyDefaultValueIfNotSet("TaxAmt", 0, transaction);
                return;
            }

            decimal taxBasis = decimal.Parse(form.GetProperty("TaxBasis")?.GetValue<string>() ?? "0");

            var taxRate = GetTaxRate(form, errors, transaction);

            var taxAmt = taxBasis * taxRate;

            form.ApplyDefaultValueIfNotSet("TaxAmt", taxAmt, transaction);
        }

        /// <summary>
        /// Cost is the extended unit cost plus TaxAmt, rounded to two places with midpoints going
        /// away from zero. For example, 12 + 0.845 = 12.845, which becomes 12.85.
        /// </summary>
        private decimal GetCost(Form form, IDbTransaction transaction)
        {
            decimal taxAmt = decimal.Parse(form.GetProperty("TaxAmt").GetValue<string>() ?? "0");
            var cost = GetUnitTimesUnitCostDividedByECMFactor(form, transaction) + taxAmt;
            return Math.Round(cost, 2, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Null units or unit cost parse as 0, which makes the result 0. The division is in
        /// decimal, so a factor of 0 throws DivideByZeroException.
        /// </summary>
        private decimal GetUnitTimesUnitCostDividedByECMFactor(Form form, IDbTransaction transaction)
        {
            decimal pstUnits = decimal.Parse(form.GetProperty("PstUnits").GetValue<string>() ?? "0");
            decimal pstUnitCost = decimal.Parse(form.GetProperty("PstUnitCost").GetValue<string>() ?? "0");
            int ecmFactor = GetECMFactor(form, transaction);
            return pstUnits * pstUnitCost / ecmFactor;
        }

        /// <summary>
        /// A null PstECM is sent as "E" to vpfECMFactor.
        /// </summary>
        private int GetECMFactor(Form form, IDbTransaction transaction)
        {
            return StoredProcedures.vpfECMFactor(form.GetProperty("PstECM").GetValue<string>() ?? "E", transaction);
        }
    }
}
