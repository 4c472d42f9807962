/*
 * Prepares and saves a material-sales ticket batch entry. BeforeBatchEntryAction copies the
 * request's nested detail blocks onto the MSTicEntry form, fills dependent defaults, and runs a
 * fixed chain of price, cost, haul, pay, revenue, tax, discount and total calculations, some of
 * which call stored procedures on the caller's transaction. A total that does not equal its basis
 * times rate, or a revenue code that fails validation, is collected in _errors and turns the
 * result into Success = false; a tare weight above gross weight throws instead.
 * AfterBatchEntryAction then writes one surcharge row per request surcharge, linked to the saved
 * header's BatchSeq and KeyID and carrying the location group captured in the before step, so the
 * two hooks must run in that order on one instance. GetCacheChanges reads the saved entry back and
 * publishes it as a single upsert.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Dapper;
using GnetLogger;
using GnetLogger.Models;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ActionProcessor.BatchEntryOperations.v3;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormToolingV2;
#pragma warning disable 168 //never used variable warning
#pragma warning disable 219 //assigned but not used variable warning

namespace Velrilin.Attachments.Vista.ms.v2.ticket_batch_entries.add
{
    /// <summary>
    /// Ticket-entry handler on BatchEntryAddHandlerBase. It overrides the before and after hooks
    /// and the cache publishing, and keeps per-entry state in its instance fields (company,
    /// _locGroup, _errors), which those hooks read and write.
    /// </summary>
    public class MsTicketBatchEntriesAddHandler : BatchEntryAddHandlerBase
    {
        /// <summary>
        /// Sequence numbers that address form properties through GetProperty, SetProperty and
        /// ApplyDefaultValueIfNotSet. Some are read as lookup defaults, such as DefaultTaxGroupSeq
        /// or DefaultHaulRateSeq. MSTicTemplateGet writes the ones from QuoteSeq through
        /// HQPT_DiscOptSeq, plus DefaultZoneSeq, from stored procedure outputs. A few hold computed
        /// totals (TicketTotalSeq, SurchargeTicketTotalSeq, ParentTicketTotalSeq). Other numeric
        /// properties, such as 36, 211 or 571, are addressed by literal further down.
        /// </summary>
        private const int MthSeq = 0;
        private const int BatchIdSeq = 1;
        private const int FromLocGroupSeq = 51;
        private const int MaterialGroupSeq = 189;
        private const int DefaultMaterialGroupSeq = 926;
        private const int HQMT_SalesUMSeq = 191;
        private const int DefaultCustGroupSeq = 925;
        private const int MaterialTaxableSeq = 201;
        private const int HaulTaxableSeq = 452;
        private const int DefaultPhaseGroupSeq = 2;
        private const int IntercompanyInvoiceSeq = 922;
        private const int IN_CompanyTaxGroupSeq = 568;
        private const int INLM_WeightOption = 52;
        private const int JCCompanyTaxGroupSeq = 567;
        private const int HQ_TaxCodeCompanySeq = 566;
        private const int DefaultTaxGroupSeq = 923;
        private const int NetWeightSeq = 330;
        private const int SurchargesExistYN_Seq = 940;
        private const int SurchargeTicketTotalSeq = 935;
        private const int TicketTotalSeq = 376;
        private const int TaxOptionSeq = 903;
        private const int SalesLocationTaxCodeSeq = 53;
        private const int DefaultHaulRateSeq = 453;
        private const int QuoteSeq = 81;
        private const int DiscountTemplateSeq = 82;
        private const int PriceTemplateSeq = 83;
        private const int HaulTaxOptionSeq = 84;
        private const int DefaultPurchaserTaxCodeSeq = 85;
        private const int ARCM_PayTermsSeq = 91;
        private const int TicketTaxSeq = 917;
        private const int DefaultHaulMinAmtSeq = 454;
        private const int PayBasisTypeSeq = 542;
        private const int HQPT_DiscRateSeq = 182;
        private const int HaulPhaseMinAmtSeq = 462;
        private const int HQPT_DiscOptSeq = 601;
        private const int PayMinimumAmountSeq = 563;
        private const int MaterialMinimumAmountSeq = 369;
        private const int HQPT_MatlDiscSeq = 92;
        private const int HQMT_PayDiscTypeSeq = 192;
        private const int DiscountTypeSeq = 600;
        private const int DefaultHaulBasisSeq = 451;
        private const int DefaultVendorGroupSeq = 924;
        private const int DefaultRevenueBasisSeq = 511;
        private const int DiscountTaxYNSeq = 920;
        private const int DefaultRevRateSeq = 512;
        private const int ParentTicketTotalSeq = 930;
        private const int HQPT_DiscRateSeq2 = 93;
        private const int SurchargeDisTotalSeq = 945;
        private const int DefaultZoneSeq = 439;
        private const int HaulPhaseRateSeq = 461;
        private const int SurchargesFromLocGroupSeq = 100;

        private int company;
        private int _batchSeq;
        /// <summary>
        /// Holds the FromLocGroupSeq property value captured near the end of
        /// BeforeBatchEntryAction. AfterBatchEntryAction writes it onto every surcharge row; it
        /// keeps its default null if the after hook runs on an instance whose before hook has not
        /// run.
        /// </summary>
        private object _locGroup;

        /// <summary>
        /// Collects haul and revenue total mismatches and revenue code validation failures during
        /// BeforeBatchEntryAction. If it holds any entry when that method reaches its end, the
        /// method returns these errors with Success = false instead of calling the base
        /// implementation.
        /// </summary>
        private List<ActionError> _errors = new List<ActionError>();

        /// <summary>
        /// Hands the base handler the four fixed identifiers for this entry type: "MSTB", the data
        /// endpoint path, the MSTicEntry form name and the "MS Tickets" label. No state of its own
        /// is set up here.
        /// </summary>
        public MsTicketBatchEntriesAddHandler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) :
            base(systemConfig, logger, organizationContext, "MSTB", "ms/2/data/ticket_batch_entries", "MSTicEntry", "MS Tickets")
        {

        }

        /// <summary>
        /// Fills the form in layers: fixed batch values first, then the __custom_fields,
        /// __SaleTypeDetails, __HaulerTypeDetails and __Tax blocks, then derived defaults, then the
        /// calculation chain. Each later step reads properties that earlier steps wrote, so moving
        /// a block changes which values it sees.
        /// </summary>
        protected override Task<BaseEventReturn> BeforeBatchEntryAction(BatchEntryConfig batchEntryConfig, JObject inputJObject, Form form,
            IDbTransaction transaction)
        {
            // The company is read from "MSCo" here, while AfterBatchEntryAction reads "Co" for the
            // surcharge rows.
            company = inputJObject.Value<int>("MSCo");
            var mth = inputJObject.Value<string>("Mth");
            var batchId = inputJObject.Value<int>("BatchId");
            
            //Activate all properties for calculations
            form.ActivateFormProperties(new List<string>(){ "MSTrans", "WghtUM", "ECM", "HaulerType", "TaxGroup", "TaxType", "HaulPayTaxRate", "HaulPayTaxAmt", "TaxGroup", "VendorGroup", "RevRate", "RevBasis", "MatlTotal", "RevTotal", "HaulTotal"});
            //From Form Initialize
            form.SetFormPropertyAndActivate(MthSeq, mth, transaction);
            // The batch keys from the request are written through their sequence numbers.
            // MaterialGroup then takes the value held in DefaultMaterialGroupSeq, and CustGroup
            // receives DefaultCustGroupSeq as a default, before any detail block is applied.
            form.SetFormPropertyAndActivate(BatchIdSeq,  batchId, transaction);
            form.SetFormPropertyAndActivate(MaterialGroupSeq, form.GetProperty(DefaultMaterialGroupSeq).GetValue<int>() , transaction);
            form.ApplyDefaultValueIfNotSet("CustGroup", form.GetProperty(DefaultCustGroupSeq).GetValue<int>(), transaction);
            form.SetFormPropertyAndActivate("BatchTransType", "A", transaction);
            
            //Load custom fields
            var customFields = inputJObject["__custom_fields"] as JObject;
            // The as-cast yields null when __custom_fields is missing or is not a JSON object, so
            // such input is skipped rather than failing. When present, its fields are written onto
            // the form by name.
            if (customFields != null)
            {
                form.SetFormPropertiesAndActivateFromJToken(customFields, transaction);   
            }
            
            // __SaleTypeDetails is applied before the check-number rule and the tax type defaults
            // below, so the SaleType and PaymentType it carries decide those branches.
            var saleTypeDetails = inputJObject["__SaleTypeDetails"] as JObject;
            if (saleTypeDetails != null)
            {
                form.SetFormPropertiesAndActivateFromJToken(saleTypeDetails, transaction); 
            }
            
            // if this is a cash sale then payment type must also be cash, otherwise we need to clear the check# field,
            // because sometimes a check no might set up for a billing sale, but then is changed to a cash sale, and the old
            // check no gets saved inadvertently
            if (!(form.GetProperty("SaleType").Value?.ToString() == "C" && form.GetProperty("PaymentType").Value?.ToString() == "C"))
            {
                // SaleType here is whatever the input supplied. When it is absent the condition is
                // true and CheckNo is cleared, because the "C" default for SaleType is applied
                // only further down.
                form.SetProperty("CheckNo", null, transaction);
            }
            
            //Find default vendor code
            form.ApplyDefaultValueIfNotSet("VendorGroup", form.GetProperty(DefaultVendorGroupSeq).GetValue<string>(), transaction);
            
            //Load haul codes
            var haulerTypeDetails = inputJObject["__HaulerTypeDetails"] as JObject;
            // `is object` is a non-null test. The outer hauler block is applied first and its
            // nested __HaulerCodeData and __HaulPayTax objects after it, so values in the nested
            // objects are written after those of the outer block.
            if (haulerTypeDetails is object)
            {
                form.SetFormPropertiesAndActivateFromJToken(haulerTypeDetails, transaction);
                
                //Haul Code  values
                var haulCodeData = haulerTypeDetails["__HaulerCodeData"] as JObject;
                if (haulCodeData != null)
                {
                    // For any sale type other than "J", the haul phase and cost type are nulled
                    // before the block is applied. haulCodeData is a child token of inputJObject,
                    // not a copy, so these nulls are also seen by everything that later reads the
                    // request, including the base call.
                    if(form.GetProperty("SaleType").Value?.ToString() != "J"){
                        haulCodeData["HaulPhase"] = null;
                        haulCodeData["HaulJCCType"] = null;
                    }
                    form.SetFormPropertiesAndActivateFromJToken(haulCodeData, transaction);

                }

                var haulPayTax = haulerTypeDetails["__HaulPayTax"] as JObject;
                if (haulPayTax != null)
                {
                    form.SetFormPropertiesAndActivateFromJToken(haulPayTax, transaction); 
                }
            }

            // Material is taken straight from the request, or null when the key is absent, and
            // replaces any Material the detail blocks set. The phase, price and tax steps below
            // test it for emptiness.
            form.SetFormPropertyAndActivate("Material", inputJObject["Material"]?.ToString(), transaction);

            //Set HQ_TaxCodeCompanyValue
            if(form.GetProperty("INCo").IsSet){
                // The tax-code company property is offered INCo first and then JCCo, each only
                // when that company property is set.
                form.ApplyDefaultValueIfNotSet(HQ_TaxCodeCompanySeq, form.GetProperty("INCo").Value, transaction);
            }
            
            if(form.GetProperty("JCCo").IsSet){
                form.ApplyDefaultValueIfNotSet(HQ_TaxCodeCompanySeq, form.GetProperty("JCCo").Value, transaction);
            }

            //Validate Phase
            if ((form.GetProperty("SaleType").Value?.ToString() == "J") || (!String.IsNullOrEmpty(form.GetProperty("Material").Value?.ToString())))
            {
                // MatlPhase is validated for job sales and for any sale that names a material.
                form.ValidateProperty("MatlPhase");
            }
            
            form.ApplyDefaultValueIfNotSet("PhaseGroup", form.GetProperty(DefaultPhaseGroupSeq).Value, transaction);
            // UM is validated as supplied before the material's sales unit (HQMT_SalesUMSeq) is
            // offered as its default.
            form.ValidateProperty("UM");
            form.ApplyDefaultValueIfNotSet("UM", form.GetProperty(HQMT_SalesUMSeq).GetValue<string>(), transaction);
            // The weight option maps to a weight unit: "1" gives LBS, "2" gives TON and "3" gives
            // kg. Any other value gives null, so WghtUM gets no usable default.
            var weightUOM = form.GetProperty(INLM_WeightOption).GetValue<string>() switch
            {
                "1" => "LBS",
                "2" => "TON",
                "3" => "kg",
                _ => null
            };
            
            form.ApplyDefaultValueIfNotSet("WghtUM", weightUOM, transaction);

            // Intercompany invoices default TaxType to 1. Otherwise job ("J") and inventory ("I")
            // sales default to 2, and every other sale type, including a missing one, defaults to
            // 1.
            if (form.GetProperty(IntercompanyInvoiceSeq).Value?.ToString() == "Y")
            {
                form.ApplyDefaultValueIfNotSet("TaxType",  1, transaction);
            }
            else
            {
                switch (form.GetProperty("SaleType").Value?.ToString())
                {
                    case "J":
                    case "I":
                        form.ApplyDefaultValueIfNotSet("TaxType", 2, transaction);
                        break;
                    default:
                        form.ApplyDefaultValueIfNotSet("TaxType", 1, transaction);
                        break;
                }
            }

            //Default in tax group
            if (form.GetProperty("TaxType").GetValue<string>() == "2")
            {
               // With TaxType 2, inventory sales take the IN company tax group and every other
               // sale type the JC company tax group. Any other TaxType falls back to
               // DefaultTaxGroupSeq.
               form.ApplyDefaultValueIfNotSet("TaxGroup", form.GetProperty("SaleType").GetValue<string>() == "I"
                                                         ? form.GetProperty(IN_CompanyTaxGroupSeq).GetValue<string>()
                                                         : form.GetProperty(JCCompanyTaxGroupSeq).GetValue<string>(), transaction);
            }
            else
            {
                form.ApplyDefaultValueIfNotSet("TaxGroup", form.GetProperty(DefaultTaxGroupSeq).GetValue<string>(), transaction);
            }

            //Default header fields
            form.ApplyDefaultValueIfNotSet("SaleType", "C", transaction);
            // These header defaults come after the sale-type dependent steps above, so those steps
            // saw the raw input. The calculation chain below is the first code that sees SaleType
            // "C" and HaulerType "N" when the request left them out.
            form.ApplyDefaultValueIfNotSet("Hold", "N", transaction);
            form.ApplyDefaultValueIfNotSet("Void", "N", transaction);
            form.ApplyDefaultValueIfNotSet("HaulerType", "N", transaction);

            //Tax Information
            if (form.GetProperty(MaterialTaxableSeq).GetValue<string>() == "Y" || form.GetProperty(HaulTaxableSeq).GetValue<string>() == "Y")
            {
                // __Tax is applied only when material or haul is flagged taxable ("Y"). Otherwise
                // any tax fields sent in it are ignored, and the tax steps below work from
                // defaults.
                var taxDetails = inputJObject["__Tax"] as JObject;
                if (taxDetails is object)
                {
                    form.SetFormPropertiesAndActivateFromJToken(taxDetails, transaction);
                }
            }
            //Ticket Information

            MSTicTemplateGet(form, transaction);
            // Order matters here. MSTicTemplateGet, just above, writes the purchaser tax code,
            // haul tax option and pay terms that DefaultTaxCode and the discount step read.
            // Material totals feed the haul basis, pay basis type 6 reads HaulTotal, and the tax
            // basis sums MatlTotal and HaulTotal. The discount uses both totals and TaxRate, and
            // the ticket total needs all of them before the surcharge step runs.
            DefaultTaxCode(form, transaction);
            // Called with SetPrice 1 and SetTotal true, so the unit price comes from the job-phase
            // or other price properties, and MatlTotal is then derived from it. See
            // CalcMatlPriceTotal for the ECM divisor.
            CalcMatlPriceTotal(form, 1, true, inputJObject, transaction);
            // Runs after the price step, so @units sees the final MatlUnits. A stored procedure
            // failure leaves MatlCost at 0, which is turned into null further down.
            MSTicMatlCostGet(form, transaction);
            CalcHaulBasistotal(form, true, 1, true, transaction);
            CalcPayBasisTotal(form,true,1,true, transaction);
            CalcRevBasisTotal(form, true,1,true, transaction);
            CalcTaxBasisTotal( form, true,1,true, transaction);
            CalcDiscBasisTotal( form, true,true,true, true,true, transaction);
            CalcTicketTotal(form, transaction);
            SurchargeCalcTicketTotal(form, transaction);
            // Gross and tare weights default to 0 here, so the tare-over-gross check near the end
            // compares numbers even when neither weight was sent.
            form.ApplyDefaultValueIfNotSet("GrossWght", 0, transaction);
            form.ApplyDefaultValueIfNotSet("TareWght", 0, transaction);
            //final bit of calc before update
            form.ApplyDefaultValueIfNotSet(NetWeightSeq, 0, transaction);
            form.ApplyDefaultValueIfNotSet("MatlUnits", 0, transaction);
            
            if (form.GetProperty("Equipment").Value != null)
            {
                // The lookup joins EMEM to EMRH on company and equipment. Each returned row
                // overwrites PRCo and EMGroup, so with several rows the last one read wins, and
                // with none the form keeps its existing values. The reader is closed before the
                // next command because every later query runs on this same connection and
                // transaction.
                var readerEm = transaction.Connection.ExecuteReader("select PRCo,e.EMGroup,r.RevCode from EMEM e inner join EMRH r on e.EMCo=r.EMCo and e.Equipment=r.Equipment where e.Equipment=@Equipment and e.EMCo=@EMCo", new {Equipment = form.GetProperty("Equipment").GetValue<string>(), EMCo = form.GetProperty("EMCo").GetValue<string>()} , transaction);
                while (readerEm.Read())
                {
                    form.SetFormPropertyAndActivate("PRCo", readerEm["PRCo"], transaction);
                    form.SetFormPropertyAndActivate("EMGroup", readerEm["EMGroup"], transaction);
                }
                readerEm.Close();
                
                // When equipment is present, a null revenue rate or basis is set to 0, so the
                // revenue checks below multiply numbers.
                if (form.GetProperty("RevRate").Value == null)
                {
                    form.SetProperty("RevRate", 0, transaction);
                }

                if (form.GetProperty("RevBasis").Value == null)
                {
                    form.SetProperty("RevBasis", 0, transaction);
                }
            }
            
            if (form.GetProperty("TaxCode").Value != null)
            {
                // MSTicGetTaxBasis returns a rate, or 0 when the procedure fails. With a non-zero
                // rate, an unset TaxBasis takes MatlTotal, and an unset TaxTotal becomes
                // round(TaxBasis × rate, 2), so 120.00 × 0.0825 gives 9.90. SaleDate is defaulted
                // only later, so this lookup uses the date the request supplied.
                var taxRate = MSTicGetTaxBasis(form, transaction);
                if (taxRate != 0)
                {
                    if (form.GetProperty("TaxBasis").Value == null)
                    {
                        form.SetFormPropertyAndActivate("TaxBasis", form.GetProperty("MatlTotal").GetValue<decimal>()  ,transaction);
                    }

                    if (form.GetProperty("TaxTotal").Value == null)
                    {
                        form.SetFormPropertyAndActivate("TaxTotal", Math.Round(form.GetProperty("TaxBasis").GetValue<decimal>() * taxRate, 2, MidpointRounding.AwayFromZero), transaction);   
                    }
                }
            }
            else
            {
                // Without a tax code both tax amounts are forced to 0. This replaces values sent
                // in the request or computed by CalcTaxBasisTotal.
                form.SetProperty("TaxBasis", 0, transaction);
                form.SetProperty("TaxTotal", 0, transaction);
            }
            
            // Basis types 4 and 5 multiply the haul total by miles or hours as well.
            var haulFactor = form.GetProperty(DefaultHaulBasisSeq).Value?.ToString() switch
            {
                "4" => form.GetProperty("Miles").GetValue<decimal>(),
                "5" => form.GetProperty("Hours").GetValue<decimal>(),
                _ => 1m
            };
            // haul code 
            if (form.GetProperty("HaulBasis").Value != null)
            {
                // Only one side is derived. With no rate but a total, HaulRate = round(HaulTotal /
                // (HaulBasis × factor), 2): 150.00 / (20 × 1) gives 7.50, and with basis type 4
                // and 10 miles, 150.00 / 200 gives 0.75. The non-zero denominator test prevents
                // division by zero. With a rate but no total, HaulTotal = round(HaulBasis ×
                // HaulRate × factor, 2).
                if (form.GetProperty("HaulRate").GetValue<decimal>() == (decimal) 0 && form.GetProperty("HaulTotal").GetValue<decimal>() != (decimal) 0 && form.GetProperty("HaulBasis").GetValue<decimal>() * haulFactor != (decimal) 0)
                {
                    form.SetProperty("HaulRate", Math.Round(form.GetProperty("HaulTotal").GetValue<decimal>() / (form.GetProperty("HaulBasis").GetValue<decimal>() * haulFactor), 2, MidpointRounding.AwayFromZero), transaction);
                }
                else if (form.GetProperty("HaulRate").GetValue<decimal>() != (decimal) 0 && form.GetProperty("HaulTotal").GetValue<decimal>() == (decimal) 0)
                {
                    form.SetProperty("HaulTotal", Math.Round(form.GetProperty("HaulBasis").GetValue<decimal>() * form.GetProperty("HaulRate").GetValue<decimal>() * haulFactor, 2, MidpointRounding.AwayFromZero), transaction);
                }
            }
            
            //Check Haul totals
            if (Math.Round(form.GetProperty("HaulBasis").GetValue<decimal>() * form.GetProperty("HaulRate").GetValue<decimal>() * haulFactor, 2, MidpointRounding.AwayFromZero) != form.GetProperty("HaulTotal").GetValue<decimal>())
            {
                // The check uses the same factor, so 20 × 7.50 × 1 = 150.00 passes, while a
                // HaulTotal of 149.99 adds an error. The error is collected, not thrown, so the
                // remaining steps still run before the failure is returned.
                _errors.Add(new ActionError() {Source = new List<string>() {"HaulTotal"}, Text = "HaulTotal does not match HaulBasis * HaulRate"});
            }
            
            //Rev Rate section - need to do after Haul Code in case of hauler haul code using rev rates
            if (((inputJObject["__HaulerTypeDetails"]?["RevCode"] != null)) && inputJObject["__HaulerTypeDetails"]["HaulerType"]?.ToString() == "E")
            {
                // Revenue values are recalculated only when the request's __HaulerTypeDetails has
                // a RevCode and its own HaulerType is "E". The test reads the request, not the
                // form. Because this check guarantees __HaulerTypeDetails exists,
                // MSTicGetRevValues can index it without null checks.
                CalculateRevValues(form, inputJObject, transaction);
                // Same two-place rounding rule as the haul check, without a factor: a RevBasis of
                // 12 at a RevRate of 85.50 requires a RevTotal of exactly 1026.00.
                if (Math.Round(form.GetProperty("RevBasis").GetValue<decimal>() * form.GetProperty("RevRate").GetValue<decimal>(), 2, MidpointRounding.AwayFromZero) != form.GetProperty("RevTotal").GetValue<decimal>())
                {
                    _errors.Add(new ActionError() {Source = new List<string>() {"RevTotal"}, Text = "RevTotal does not match RevBasis * RevRate"});
                }
            }
            
            //VB assumes 0 in the blank decimals and text fields and attempts an update.  EF will try to write #null.  Just set them to zero.
            form.ApplyDefaultValueIfNotSet("UnitPrice", 0, transaction);
            form.ApplyDefaultValueIfNotSet("HaulBasis", 0, transaction);
            form.ApplyDefaultValueIfNotSet("HaulTotal", 0, transaction);
            form.ApplyDefaultValueIfNotSet("RevTotal", 0, transaction);
            form.ApplyDefaultValueIfNotSet("PayRate", 0, transaction);
            form.ApplyDefaultValueIfNotSet("PayBasis", 0, transaction);
            form.ApplyDefaultValueIfNotSet("PayTotal", 0, transaction);
            form.ApplyDefaultValueIfNotSet("TaxBasis", 0, transaction);
            form.ApplyDefaultValueIfNotSet("TaxTotal", 0, transaction);
            form.ApplyDefaultValueIfNotSet("DiscBasis", 0, transaction);
            form.ApplyDefaultValueIfNotSet("DiscRate", 0, transaction);
            form.ApplyDefaultValueIfNotSet("DiscOff", 0, transaction);
            form.ApplyDefaultValueIfNotSet("TaxDisc", 0, transaction);
            form.ApplyDefaultValueIfNotSet("HaulRate", 0, transaction);
            // SaleDate defaults to today's date at midnight, as text in yyyy-MM-dd 00:00:00 form.
            // DateTime.Now is the server's local clock, so the day is the server's day, not the
            // client's.
            form.ApplyDefaultValueIfNotSet("SaleDate", DateTime.Now.ToString("yyyy-MM-dd 00:00:00"), transaction);
            form.ApplyDefaultValueIfNotSet("HaulPayTaxRate", 0, transaction);
            form.ApplyDefaultValueIfNotSet("HaulPayTaxAmt", 0, transaction);
            
            // A zero material cost is stored as null rather than 0. This includes the 0 that
            // MSTicMatlCostGet writes when its procedure fails.
            if (form.GetProperty("MatlCost").GetValue<decimal>() == 0)
            {
                form.SetProperty("MatlCost", null, transaction);
            }

            if (form.GetProperty("MatlTotal").GetValue<decimal>() == 0)
            {
                // A MatlTotal that reads as zero is written back and activated as an explicit 0.
                form.SetFormPropertyAndActivate("MatlTotal", 0, transaction);
            }
            
            // This keeps the value of the form property. AfterBatchEntryAction
            // copies it onto every surcharge row.
            _locGroup = form.GetProperty(FromLocGroupSeq).Value;
            
            // Equal weights pass, while a gross of 30000 with a tare of 32000 throws. This is an
            // exception rather than an entry in _errors, so it leaves the method without a Success
            // = false result, after all the calculations above have run.
            var grossWght = form.GetProperty("GrossWght").GetValue<decimal>();
            var tareWght = form.GetProperty("TareWght").GetValue<decimal>();
            if(grossWght < tareWght){
                throw new Exception("TareWght cannot be greater than GrossWght");
            }
            
            //if we don't need to calculate the haulcode don't worry about validating the truck.
            form.GetProperty("Truck").ShouldValidate = false;

            // The header's surcharge totals are set here, but the surcharge rows themselves are
            // written only in AfterBatchEntryAction. An empty array is treated like no surcharges,
            // and SurchargesExistYN stays untouched.
            var surcharges = inputJObject["__Surcharges"] as JArray;
            if (surcharges != null && inputJObject["__Surcharges"].Count() > 0)
            {
                decimal surchargeTicketTotal = 0;
                form.SetProperty(SurchargesExistYN_Seq, "Y", transaction);
                
                // Each surcharge adds its SurchargeTotal when present, or else SurchargeBasis ×
                // SurchargeRate; one with neither adds nothing. For example, a row with total
                // 10.00 and a row with basis 5 at rate 1.25 sum to 16.25. The products are summed
                // unrounded and only the sum is rounded, then stored and added to TicketTotal
                // (197.40 + 16.25 = 213.65).
                foreach (var surcharge in surcharges)
                {
                    if (surcharge["SurchargeTotal"] != null)
                        surchargeTicketTotal += surcharge["SurchargeTotal"].Value<decimal>();

                    else if (surcharge["SurchargeBasis"] != null && surcharge["SurchargeRate"] != null)
                        surchargeTicketTotal += surcharge["SurchargeBasis"].Value<decimal>() * surcharge["SurchargeRate"].Value<decimal>();
                }
                
                form.SetProperty(SurchargeTicketTotalSeq, Math.Round(surchargeTicketTotal, 2, MidpointRounding.AwayFromZero) , transaction);
                form.SetProperty(TicketTotalSeq, Math.Round(form.GetProperty(TicketTotalSeq).GetValue<decimal>() + surchargeTicketTotal, 2, MidpointRounding.AwayFromZero)  , transaction);
            }

            // Any collected mismatch or revenue code error stops here with Success = false, and
            // the base add is not called. Otherwise control passes to the base with the fully
            // populated form.
            if (_errors.Any())
            {
                return Task.FromResult(new BaseEventReturn()
                {
                    Success = false,
                    Errors = _errors
                });
            }
            return base.BeforeBatchEntryAction(batchEntryConfig, inputJObject, form, transaction);
        }

        /// <summary>
        /// Runs with the savedRecordSet the base produced; its BatchSeq and KeyID link every
        /// surcharge row to the saved header. One MSTicEntrySurcharges form is loaded and reused:
        /// each pass calls Add, fills the form and saves it before the next pass.
        /// </summary>
        protected override Task<BaseEventReturn> AfterBatchEntryAction(BatchEntryConfig batchEntryConfig, JObject inputJObject, IDictionary<string, object> savedRecordSet, IDbTransaction transaction)
        {
            var surcharges = inputJObject["__Surcharges"] as JArray;
            if (surcharges is object)
            {
                var surchargesForm = FormFactory.LoadForm<Form>("MSTicEntrySurcharges", transaction);
                foreach (var surcharge in surcharges)
                {
                    // The keys come from the request's "Co", "Mth" and "BatchId" and from the
                    // saved header's BatchSeq and KeyID. The zero tax and discount defaults and
                    // the captured _locGroup are applied before the surcharge JSON, which is
                    // written on top of them.
                    surchargesForm.Add(transaction: transaction, company: inputJObject["Co"].Value<int>());
                    surchargesForm.SetFormPropertyAndActivate("Co", inputJObject.Value<int>("Co"), transaction);
                    surchargesForm.SetFormPropertyAndActivate("Mth", inputJObject.Value<String>("Mth"), transaction);
                    surchargesForm.SetFormPropertyAndActivate("BatchId", inputJObject.Value<int>("BatchId"), transaction);
                    surchargesForm.SetFormPropertyAndActivate("BatchSeq", savedRecordSet["BatchSeq"], transaction);
                    surchargesForm.SetFormPropertyAndActivate("MSTBKeyID", savedRecordSet["KeyID"], transaction);
                    surchargesForm.ApplyDefaultValueIfNotSet("TaxBasis", 0, transaction);
                    surchargesForm.ApplyDefaultValueIfNotSet("TaxTotal", 0, transaction);
                    surchargesForm.ApplyDefaultValueIfNotSet("TaxableYN", 0, transaction);
                    surchargesForm.ApplyDefaultValueIfNotSet("DiscountOffered", 0, transaction);
                    surchargesForm.ApplyDefaultValueIfNotSet("TaxDiscount", 0, transaction);
                    surchargesForm.SetFormPropertyAndActivate(SurchargesFromLocGroupSeq, _locGroup, transaction);

                    // SurchargeCode must come from this object, because both lookups right below
                    // read it from the form.
                    surchargesForm.SetFormPropertiesAndActivateFromJToken(surcharge, transaction);
                    // Both queries join HQMT to MSSurchargeCodes on the surcharge material for
                    // this company and code. Dapper's ExecuteScalar returns the first column of
                    // the first row, or null when nothing matches, which leaves SurchargeMaterial
                    // and UM null.
                    var materialCode = transaction.Connection.ExecuteScalar<string>("select Material from HQMT m inner join MSSurchargeCodes c on m.Material=c.SurchargeMaterial where c.MSCo=@MSCo AND c.SurchargeCode=@SurchargeCode",new {MSCo = inputJObject.Value<int>("Co") , SurchargeCode = surchargesForm.GetProperty("SurchargeCode").GetValue<string>()}, transaction);
                    var materialUOM = transaction.Connection.ExecuteScalar<string>("select StdUM from HQMT m inner join MSSurchargeCodes c on m.Material=c.SurchargeMaterial where c.MSCo=@MSCo AND c.SurchargeCode=@SurchargeCode",new {MSCo = inputJObject.Value<int>("Co") , SurchargeCode = surchargesForm.GetProperty("SurchargeCode").GetValue<string>()}, transaction);
                    
                    //HQMT's SurchargeCode is not reliable, it can have multiple entries, so just 'get' by material
                    surchargesForm.SetFormPropertyAndActivate("SurchargeMaterial",materialCode, transaction);
                    surchargesForm.SetFormPropertyAndActivate("UM",materialUOM, transaction);
                    
                    // SurchargeTotal is rewritten from the JSON: the explicit total if there is
                    // one, or else basis × rate unrounded. This matches the per-row amounts summed
                    // for the header in BeforeBatchEntryAction, apart from that sum's final
                    // rounding.
                    if (surcharge["SurchargeTotal"] != null)
                    surchargesForm.SetFormPropertyAndActivate("SurchargeTotal", surcharge.Value<decimal>("SurchargeTotal") , transaction);	

                    else if (surcharge["SurchargeBasis"] != null && surcharge["SurchargeRate"] != null)
                    surchargesForm.SetFormPropertyAndActivate("SurchargeTotal", surcharge.Value<decimal>("SurchargeBasis") * surcharge.Value<decimal>("SurchargeRate") , transaction);

                    

                    // SurchargeSeq is supplied as a lambda instead of a value. When it runs,
                    // GetNextSurchargeSeq queries MSSurcharges inside this same transaction.
                    surchargesForm.ApplyDefaultValueIfNotSet("SurchargeSeq",()=> GetNextSurchargeSeq(savedRecordSet, transaction), transaction);

                    var result = surchargesForm.Save(transaction);
                    // The first failed save ends the loop and returns its validation messages as
                    // ActionErrors keyed by property name. Surcharges after it are not attempted,
                    // and rows saved earlier in the loop are not undone here.
                    if (!result.success)
                    {
                        return Task.FromResult(new BaseEventReturn()
                        {
                            Success = false,
                            Errors = result.validationResults.Select(o => new ActionError() { Source = new List<string> { o.ValidatedPropertyName }, Text = o.ErrorMessage }).ToList()
                        });
                    }
                }
                
                
            }
            
            return base.AfterBatchEntryAction(batchEntryConfig, inputJObject, savedRecordSet, transaction);
        }


        /// <summary>
        /// Builds the cache update for a saved entry by reading the record back through
        /// TicketBatchEntriesDataReader using the success response.
        /// </summary>
        protected override Dictionary<string, List<CacheChange>> GetCacheChanges(IBatchEntrySuccessOutput response,
            IDbConnection conn)
        {
            var readerUtility = new TicketBatchEntriesDataReader(SystemConfig, Logger);

            var jObject = readerUtility.GetTicketBatchEntry(response);

            if (jObject == null)
            {
                // When the record cannot be read back, a warning with the KeyID is logged and null
                // is returned instead of an empty dictionary.
                Logger.Warn($"Could not find batch entry record for KeyId:{response.KeyID}");
                return null;
            }

            // Publishes one upsert under the config's CacheChangesEndpoint, keyed by the
            // response's KeyID; KeyID 42 gives "keyid/42".
            return new Dictionary<string, List<CacheChange>>()
            {
                {
                    _BatchEntryConfig.CacheChangesEndpoint,
                    new List<CacheChange>()
                    {
                        new CacheChange()
                        {
                            Data = jObject,
                            Key = $"keyid/{response.KeyID}",
                            Operation = "upsert"
                        }
                    }
                }
            };
        }

        /// <summary>
        /// Reads the highest SurchargeSeq among existing MSSurcharges rows for the header's Co,
        /// Mth, BatchId and BatchSeq, then returns one more. With no rows, or a highest value of 0,
        /// it returns 1; a highest value of 3 gives 4. The result is typed object for the default
        /// helper's lambda.
        /// </summary>
        private object GetNextSurchargeSeq(IDictionary<string, object> savedRecordSet, IDbTransaction transaction)
        {
            var lastSurchargeSeq = transaction.Connection.ExecuteScalar<int?>(
                       @"SELECT TOP 1 SurchargeSeq FROM MSSurcharges
                  WHERE Co = @Co AND Mth = @Mth AND BatchId = @BatchId AND BatchSeq = @BatchSeq
                  ORDER BY SurchargeSeq DESC",
                       new {Co = savedRecordSet["Co"], Mth = savedRecordSet["Mth"], BatchId = savedRecordSet["BatchId"], BatchSeq = savedRecordSet["BatchSeq"]}, transaction);

            if (lastSurchargeSeq == null || lastSurchargeSeq == 0)
            {
                return 1;
            }

            return lastSurchargeSeq + 1;
        }


        #region Helper methods

        /// <summary>
        /// Chooses the TaxCode default from the tax option. Option "1" uses the sales location code
        /// and "2" the purchaser code. Option "3" prefers the purchaser code and falls back to the
        /// location code when it is empty. Option "4" uses the purchaser code when a haul code is
        /// present and the location code otherwise. Any other option, including "0" or null, sets
        /// TaxCode to null.
        /// </summary>
        private static void DefaultTaxCode(Form form, IDbTransaction transaction)
        {
            switch (form.GetProperty(TaxOptionSeq).Value?.ToString())
            {
                case "1":
                    form.ApplyDefaultValueIfNotSet("TaxCode", form.GetProperty(SalesLocationTaxCodeSeq).Value, transaction);

                    break;
                case "2":
                    form.ApplyDefaultValueIfNotSet("TaxCode", form.GetProperty(DefaultPurchaserTaxCodeSeq).Value, transaction);

                    break;
                case "3":
                {
                    var taxCode = form.GetProperty(DefaultPurchaserTaxCodeSeq).Value?.ToString();
                    if (!string.IsNullOrEmpty(taxCode))
                    {
                        form.ApplyDefaultValueIfNotSet("TaxCode", form.GetProperty(DefaultPurchaserTaxCodeSeq).Value, transaction);
                    }
                    else
                    {
                        form.ApplyDefaultValueIfNotSet("TaxCode", form.GetProperty(SalesLocationTaxCodeSeq).Value, transaction);
                    }

                    break;
                }
                case "4":
                {
                    var haulCode = form.GetProperty("HaulCode").Value?.ToString();
                    if (!string.IsNullOrEmpty(haulCode))
                    {
                        form.ApplyDefaultValueIfNotSet("TaxCode", form.GetProperty(DefaultPurchaserTaxCodeSeq).Value, transaction);
                    }
                    else
                    {
                        form.ApplyDefaultValueIfNotSet("TaxCode", form.GetProperty(SalesLocationTaxCodeSeq).Value, transaction);
                    }

                    break;
                }
                default:
                    form.SetFormPropertyAndActivate("TaxCode", null, transaction);
                    break;
            }
        }

        /// <summary>
        /// &amp;&amp; binds tighter than ||, so the guard returns early in two cases. The first is
        /// an empty material on a cash sale whose payment type is not "A"; the second is any time
        /// form property 36 is non-empty. A non-cash sale with no material therefore still
        /// continues.
        /// </summary>
        private void CalcMatlPriceTotal(Form form, int SetPrice, bool SetTotal, JObject input, IDbTransaction transaction)
        {
            if (String.IsNullOrEmpty(form.GetProperty("Material").GetValue<string>()) &&
                (form.GetProperty("SaleType").Value?.ToString() == "C" && form.GetProperty("PaymentType").Value?.ToString() != "A") ||
                !String.IsNullOrEmpty(form.GetProperty(36).Value?.ToString()))
            {
                return;
            }

            // SetPrice 1 takes the unit price and ECM from lookup properties, while SetPrice 2
            // derives MatlTotal from the current price. This file calls the method only with 1.
            switch (SetPrice.ToString())
            {
                case "1":
                    // Job sales validate MatlPhase, then take UnitPrice, ECM and the minimum
                    // amount from properties 211, 212 and 213, using 0 when 213 is null. Other
                    // sales take UnitPrice from property 349 only when the request sent no
                    // MatlTotal, so a sent total can drive the price back-derivation below; their
                    // ECM comes from property 359.
                    if (form.GetProperty("SaleType").Value?.ToString() == "J")
                    {
                        form.ValidateProperty("MatlPhase");
                        form.ApplyDefaultValueIfNotSet("UnitPrice", form.GetProperty(211).Value, transaction);
                        form.ApplyDefaultValueIfNotSet("ECM", form.GetProperty(212).Value, transaction);
                        form.ApplyDefaultValueIfNotSet(MaterialMinimumAmountSeq, form.GetProperty(213).Value ?? 0m, transaction);
                    }
                    else
                    {
                        if (input["MatlTotal"] == null)
                        {
                            form.ApplyDefaultValueIfNotSet("UnitPrice", form.GetProperty(349).Value, transaction);
                        }

                        form.ApplyDefaultValueIfNotSet("ECM", form.GetProperty(359).Value, transaction);
                    }

                    //Blank out UnitPrice and ECM
                    if (String.IsNullOrEmpty(form.GetProperty("UnitPrice").Value?.ToString()))
                    {
                        // When no source gave a unit price it becomes 0, and an empty ECM becomes
                        // "E", so the divisor logic below always has a value.
                        form.ApplyDefaultValueIfNotSet("UnitPrice", 0, transaction);
                    }

                    if (String.IsNullOrEmpty(form.GetProperty("ECM").Value?.ToString()))
                    {
                        form.ApplyDefaultValueIfNotSet("ECM", "E", transaction);
                    }
                    break;

                case "2":
                    if (form.GetProperty("SaleType").Value?.ToString() == "J")
                    {
                        form.ApplyDefaultValueIfNotSet(MaterialMinimumAmountSeq, form.GetProperty(213).Value ?? 0m, transaction);
                    }

                    // Zero units force the unit price to 0. Otherwise MatlTotal is offered as
                    // round(UnitPrice × MatlUnits / divisor, 2).
                    if (form.GetProperty("MatlUnits").GetValue<int>() == 0)
                    {
                        form.SetFormPropertyAndActivate("UnitPrice", 0, transaction);
                    }
                    else
                    {
                        //Calculate new value
                        int ecmdiv = 1;
                        // ECM picks the divisor: "C" gives 100, "M" gives 1000, and any other
                        // value, including "E", gives 1.
                        switch (form.GetProperty("ECM").Value?.ToString())
                        {
                            case "C":
                                ecmdiv = 100;
                                break;
                            case "M":
                                ecmdiv = 1000;
                                break;
                        }

                        form.ApplyDefaultValueIfNotSet("UnitPrice", 0, transaction);
                        form.ApplyDefaultValueIfNotSet("MatlUnits", 0, transaction);
                        form.ApplyDefaultValueIfNotSet("MatlTotal",  Math.Round(form.GetProperty("UnitPrice").GetValue<decimal>() * form.GetProperty("MatlUnits").GetValue<decimal>() / ecmdiv, 2, MidpointRounding.AwayFromZero), transaction);
                    }

                    break;
            }

            //If False just get Unit Price
            if (SetTotal)
            {
                // SetTotal repeats the divisor lookup, because ECM may have been defaulted in the
                // switch above.
                int ecmdiv = 1;
                switch (form.GetProperty("ECM").Value?.ToString())
                {
                    case "C":
                        ecmdiv = 100;
                        break;
                    case "M":
                        ecmdiv = 1000;
                        break;
                }

                // With a zero price and a non-zero total, the price is derived as round(MatlTotal
                // / MatlUnits × divisor, 5); 37.50 / 300 × 100 gives 12.5 with ECM "C", and zero
                // units leave the price at 0. Otherwise MatlTotal is recomputed as round(MatlUnits
                // / divisor × UnitPrice, 2) and replaces any total that was sent: 300 / 100 ×
                // 12.50 gives 37.50, or 3750.00 with ECM "E".
                if (form.GetProperty("UnitPrice").GetValue<decimal>() == 0 && form.GetProperty("MatlTotal").GetValue<decimal>() != 0)
                {
                    if (form.GetProperty("MatlUnits").GetValue<decimal>() != 0)
                    {
                        form.SetProperty("UnitPrice", Math.Round(form.GetProperty("MatlTotal").GetValue<decimal>() / form.GetProperty("MatlUnits").GetValue<decimal>() * ecmdiv, 5, MidpointRounding.AwayFromZero), transaction);
                    }
                }
                else
                {
                    form.SetProperty("MatlTotal", Math.Round(form.GetProperty("MatlUnits").GetValue<decimal>() / ecmdiv * form.GetProperty("UnitPrice").GetValue<decimal>(), 2, MidpointRounding.AwayFromZero), transaction);
                }
                
                // Property 369 is the MaterialMinimumAmountSeq value. When it is non-zero, the
                // unit count is positive and the total is below it (for example 37.50 against
                // 50.00), the minimum is offered as MatlTotal through ApplyDefaultValueIfNotSet.
                decimal _matlMinAmt = form.GetProperty(369).GetValue<decimal>();
                if (_matlMinAmt != (decimal)0 && (form.GetProperty("MatlUnits").GetValue<decimal>() > 0) && form.GetProperty("MatlTotal").GetValue<decimal>() < _matlMinAmt)
                {
                    form.ApplyDefaultValueIfNotSet("MatlTotal",  form.GetProperty(369).GetValue<decimal>() , transaction);
                }
            }
        }

        /// <summary>
        /// Exits without change when the tax option is "0" or ticket tax is "Y", and for cash sales
        /// whose payment type is not "A". An empty tax code zeroes basis, total and tax discount.
        /// </summary>
        private void CalcTaxBasisTotal(Form form, bool setTaxCode, int setBasis, bool setTotal, IDbTransaction transaction)
        {
            
            if (form.GetProperty(TaxOptionSeq).Value?.ToString() == "0" || form.GetProperty(TicketTaxSeq).Value?.ToString() == "Y")
            {
                return;
            }
        
            if (form.GetProperty("SaleType").Value?.ToString() == "C")
            {
                if (form.GetProperty("PaymentType").Value?.ToString() != "A")
                {
                    return;
                }
            }
        
            //Check to see if we have a tax code or show 0
            if (String.IsNullOrEmpty(form.GetProperty("TaxCode").Value?.ToString()))
            {
                form.SetFormPropertyAndActivate("TaxBasis",0 , transaction);
                form.SetFormPropertyAndActivate("TaxTotal", 0 , transaction);
                form.SetFormPropertyAndActivate("TaxDisc", 0  , transaction);
                
                return;
            }
        
          
        
        
            //Check for valid tax code
            form.ValidateProperty("TaxCode");
            form.ValidateProperty("HaulCode");
        
            
        
            //Check for Material or Haulage is taxable
            if (form.GetProperty(MaterialTaxableSeq).Value?.ToString() == "N")
            {
                // When material is not taxable and haul is either not taxable or has haul tax
                // option "0", the tax code is cleared and the three tax amounts are zeroed.
                if (form.GetProperty(HaulTaxableSeq).Value?.ToString() == "N" || form.GetProperty(HaulTaxOptionSeq).Value?.ToString() == "0")
                {
                    form.GetProperty("TaxCode").Value = null;
                    form.SetFormPropertyAndActivate("TaxBasis",0 , transaction);
                    form.SetFormPropertyAndActivate("TaxTotal",0 , transaction);
                    form.SetFormPropertyAndActivate("TaxDisc",0 , transaction);
        
                    return;
                }
            }
        
            //Get the current tax rate
            decimal currentTaxRate = form.GetProperty(571).GetValue<decimal>();
        
            // The rate comes from form property 571, not from MSTicGetTaxBasis. With setBasis 1,
            // MatlTotal is added when a material is named and taxable. HaulTotal is added when a
            // haul code is named and taxable, with haul tax option "2", or option "1" and hauler
            // type "H"; for example 37.50 + 150.00 gives 187.50. setBasis 2 backs the basis out of
            // TaxTotal / rate.
            switch ( setBasis.ToString())
            {
                case "1":
                    decimal calcTaxBasis = 0;
        
                    // material code
                    if (!String.IsNullOrEmpty(form.GetProperty("Material").Value?.ToString()))
                    {
                        if (form.GetProperty(MaterialTaxableSeq).Value?.ToString() == "Y")
                        {
                            calcTaxBasis += form.GetProperty("MatlTotal").GetValue<decimal>();
                        }
                    }
        
                    // haul code
                    if (!String.IsNullOrEmpty(form.GetProperty("HaulCode").Value?.ToString()))
                    {
                        if (form.GetProperty(HaulTaxableSeq).Value?.ToString() == "Y")
                        {
                            switch (form.GetProperty(HaulTaxOptionSeq).Value?.ToString())
                            {
                                case "1":
                                     if (form.GetProperty("HaulerType").Value?.ToString() == "H")
                                     {
                                          calcTaxBasis += form.GetProperty("HaulTotal").GetValue<decimal>();
                                     }
                                     break;
                                case "2":
                                     calcTaxBasis += form.GetProperty("HaulTotal").GetValue<decimal>();
                                     break;
                            }
                        }
                    }
                    
                    form.ApplyDefaultValueIfNotSet("TaxBasis", calcTaxBasis, transaction);
                    break;
                case "2":
                    // A zero rate sets the basis to 0 rather than dividing by it.
                    if(currentTaxRate == 0)
                        form.SetFormPropertyAndActivate("TaxBasis",0, transaction);
                    else
                    {
                        form.ApplyDefaultValueIfNotSet("TaxBasis", Math.Round(form.GetProperty("TaxTotal").GetValue<decimal>() / currentTaxRate , 2, MidpointRounding.AwayFromZero), transaction);
                    }
                    
                    break;
            }
        
            if (setTotal)
            {
                // TaxTotal is offered as round(TaxBasis × rate, 2), so 187.50 × 0.0825 = 15.46875
                // gives 15.47.
                form.ApplyDefaultValueIfNotSet("TaxTotal", Math.Round(form.GetProperty("TaxBasis").GetValue<decimal>() * currentTaxRate , 2, MidpointRounding.AwayFromZero), transaction);
            }
        }
        
        private void CalcTicketTotal(Form form, IDbTransaction transaction)
        {
            // Ticket total = material + haul + tax − tax discount − discount offered; for example
            // 37.50 + 150.00 + 9.90 − 0 − 0 gives 197.40. The sum is offered only when it differs
            // from the current TicketTotalSeq value.
            decimal cktotal = form.GetProperty("MatlTotal").GetValue<decimal>() + form.GetProperty("HaulTotal").GetValue<decimal>() + form.GetProperty("TaxTotal").GetValue<decimal>() - form.GetProperty("TaxDisc").GetValue<decimal>() - form.GetProperty("DiscOff").GetValue<decimal>();

            if (cktotal != form.GetProperty(TicketTotalSeq).GetValue<decimal>())
            {
                form.ApplyDefaultValueIfNotSet(TicketTotalSeq, cktotal, transaction);
            }
        }

        private void CalculateRevValues(Form form, JObject inputObject, IDbTransaction transaction)
        {
            // ExecuteScalar returns the first column of the first EMEM row for this company and
            // equipment, which is Category. JCCo falls back to "0" when null; a non-numeric JCCo
            // makes int.Parse throw a FormatException.
            var category = transaction.Connection.ExecuteScalar<string>("select Category,* from EMEM where EMCo=@EMCo  and Equipment=@Equipment", new {@EMCo = form.GetProperty("EMCo").Value, @Equipment = form.GetProperty("Equipment").Value}, transaction);

            MSTicGetRevValues(form, inputObject, category, int.Parse(form.GetProperty("JCCo").Value?.ToString() ?? "0"),
                form.GetProperty("Job").Value?.ToString(), transaction);
        }

        /// <summary>
        /// Returns early when the hauler type is "N" or there is no haul code, and for cash sales
        /// not paid with payment type "A". After the HaulCode, RevCode and PayCode validations, it
        /// fills basis, rate and total in that order, because each one feeds the next.
        /// </summary>
        private static void CalcHaulBasistotal(Form form, bool setBasis, int setRate, bool setCharge, IDbTransaction transaction)
        {
            //Job I/O
            if ((form.GetProperty("HaulerType").Value?.ToString() == "N") || (String.IsNullOrEmpty(form.GetProperty("HaulCode").Value?.ToString())))
            {
                return;
            }
        
            // The minimum haul amount comes from DefaultHaulMinAmtSeq, replaced by the phase
            // minimum for job sales. It is read before the cash-sale exit and used only when
            // setCharge is true.
            var minHaulAmount = form.GetProperty(DefaultHaulMinAmtSeq).GetValue<decimal>();
            
            if (form.GetProperty("SaleType").Value?.ToString() == "J")
            {
                minHaulAmount = form.GetProperty(HaulPhaseMinAmtSeq).GetValue<decimal>();
            }
            
            if (form.GetProperty("SaleType").Value?.ToString() == "C")
            {
                if (form.GetProperty("PaymentType").Value?.ToString() != "A")
                {
                    return;
                }
            }

            // check haul code, rev code and pay code
            form.ValidateProperty("HaulCode");
            form.ValidateProperty("RevCode");
            form.ValidateProperty("PayCode");

            // haul code
            while (setBasis)
            {
                // The loop body runs at most once, because setBasis is cleared at its end. For
                // hauler type "E" with no RevCode, or "H" with no PayCode, when property 544 or
                // 543 respectively is "Y", HaulBasis is set to 0. The basis-type switch below
                // still runs in that same pass.
                switch (form.GetProperty("HaulerType").Value?.ToString())
                {
                    case "E":
                        if (!String.IsNullOrEmpty(form.GetProperty("HaulCode").Value?.ToString()))
                        {
                            if (String.IsNullOrEmpty(form.GetProperty("RevCode").Value?.ToString()))
                            {
                                if (form.GetProperty(544).Value?.ToString() == "Y")
                                {
                                    form.SetProperty("HaulBasis",0, transaction);
                                    setBasis = false;
                                }
                            }
                        }
                        break;
                    case "H":
                        if (!String.IsNullOrEmpty(form.GetProperty("HaulCode").Value?.ToString()))
                        {
                            if (String.IsNullOrEmpty(form.GetProperty("PayCode").Value?.ToString()))
                            {
                                if (form.GetProperty(543).Value?.ToString() == "Y")
                                {
                                    form.SetProperty("HaulBasis",0, transaction);
                                    setBasis = false;
                                }
                            }
                        }
                        break;
                }

                // Basis type "1", "4" or "5" uses MatlUnits, "2" uses Hours and "3" uses Loads.
                // Any other value offers 0.
                switch (form.GetProperty(DefaultHaulBasisSeq).Value?.ToString())
                {
                    case "1":
                    case "4":
                    case "5":
                        form.ApplyDefaultValueIfNotSet("HaulBasis", form.GetProperty("MatlUnits").GetValue<decimal>(), transaction);
                        break;
                    case "2":
                        form.ApplyDefaultValueIfNotSet("HaulBasis", form.GetProperty("Hours").GetValue<decimal>(), transaction);
                        break;
                    case "3":
                        form.ApplyDefaultValueIfNotSet("HaulBasis",  form.GetProperty("Loads").GetValue<decimal>(), transaction);
                        break;
                    default:
                        form.ApplyDefaultValueIfNotSet("HaulBasis", 0, transaction);
                        break;
                }

                setBasis = false;
            }

            // setRate 1 takes the phase haul rate for job sales and the default haul rate
            // otherwise. setRate 2 backs the rate out as round(HaulTotal / HaulBasis, 5), and only
            // when the basis is non-zero.
            switch (setRate.ToString())
            {
                case "1":
                    if (form.GetProperty("SaleType").Value?.ToString() == "J")
                    {
                        form.ApplyDefaultValueIfNotSet("HaulRate", form.GetProperty(HaulPhaseRateSeq).GetValue<decimal>(), transaction);
                    }
                    else
                    {
                        form.ApplyDefaultValueIfNotSet("HaulRate", form.GetProperty(DefaultHaulRateSeq).GetValue<decimal>(), transaction);
                    }

                    break;
                case "2":
                    if (form.GetProperty("HaulBasis").GetValue<decimal>() != (decimal) 0)
                    {
                        form.ApplyDefaultValueIfNotSet("HaulRate", Math.Round(form.GetProperty("HaulTotal").GetValue<decimal>() / form.GetProperty("HaulBasis").GetValue<decimal>(), 5, MidpointRounding.AwayFromZero), transaction);
                    }

                    break;
            }

            if (setCharge)
            {
                // Types "4" and "5" multiply by Miles or Hours as well, matching the factor in
                // BeforeBatchEntryAction. Basis 20 at rate 7.50 gives 150.00 for other types, or
                // 1500.00 with type "4" and 10 miles.
                switch (form.GetProperty(DefaultHaulBasisSeq).Value?.ToString())
                {
                    case "4":
                        form.ApplyDefaultValueIfNotSet("HaulTotal", Math.Round(form.GetProperty("HaulBasis").GetValue<decimal>() * form.GetProperty("HaulRate").GetValue<decimal>() * form.GetProperty("Miles").GetValue<decimal>(), 2, MidpointRounding.AwayFromZero), transaction);
                        break;
                    case "5":
                        form.ApplyDefaultValueIfNotSet("HaulTotal", Math.Round(form.GetProperty("HaulBasis").GetValue<decimal>() * form.GetProperty("HaulRate").GetValue<decimal>() * form.GetProperty("Hours").GetValue<decimal>(), 2, MidpointRounding.AwayFromZero), transaction);
                        break;
                    default:
                        form.ApplyDefaultValueIfNotSet("HaulTotal", Math.Round(form.GetProperty("HaulBasis").GetValue<decimal>() * form.GetProperty("HaulRate").GetValue<decimal>(), 2, MidpointRounding.AwayFromZero), transaction);
                        break;
                }

                // A total below a non-zero minimum, such as 150.00 against 200.00, offers the
                // minimum as HaulTotal; a zero minimum disables the check.
                if (form.GetProperty("HaulTotal").GetValue<decimal>() < minHaulAmount && minHaulAmount != 0)
                {
                    form.ApplyDefaultValueIfNotSet("HaulTotal", minHaulAmount, transaction);
                }
            }
        }

        /// <summary>
        /// Calculate Discount
        /// </summary>
        /// <param name="form"></param>
        /// <param name="setType"></param>
        /// <param name="setBasis"></param>
        /// <param name="setRate"></param>
        /// <param name="setOffered"></param>
        /// <param name="setTax"></param>
        /// <param name="transaction"></param>
        private void CalcDiscBasisTotal(Form form, bool setType, bool setBasis, bool setRate, bool setOffered, bool setTax, IDbTransaction transaction)
        {
            // tempDisc keeps the discount type from entry, so the type can be rewritten at the end
            // if the local dType differs. When setType is true, the type is recomputed first.
            var tempDisc = form.GetProperty(DiscountTypeSeq).Value?.ToString() ?? string.Empty;
            var dType = tempDisc;

            if (setType)
            {
                form.ValidateProperty("Customer");
                form.ValidateProperty("Material");

                // With no pay terms the type is "N". When the material discount flag is not "Y",
                // the discount option decides it, with null counting as "3": option "3" gives "N",
                // any other gives "R". When the flag is "Y", the material's pay discount type is
                // used, or "N" when that is empty.
                dType = String.IsNullOrEmpty(form.GetProperty(ARCM_PayTermsSeq).Value?.ToString()) ? "N"  : form.GetProperty(HQPT_MatlDiscSeq).Value?.ToString() != "Y" ? ((form.GetProperty(HQPT_DiscOptSeq).Value?.ToString() ?? "3") == "3" ? "N" : "R") : 
                    String.IsNullOrEmpty(form.GetProperty(HQMT_PayDiscTypeSeq).Value?.ToString()) ? "N" : form.GetProperty(HQMT_PayDiscTypeSeq).Value?.ToString();

                form.SetFormPropertyAndActivate(DiscountTypeSeq, dType, transaction);
            }

            bool continueCalc;
            // A discount is calculated only for cash sales whose type is not "N" and whose
            // property 36 is empty. Every other case zeroes basis, rate, offered discount and tax
            // discount.
            if (form.GetProperty(DiscountTypeSeq).Value?.ToString() == "N" || (form.GetProperty("SaleType").Value?.ToString() != "C" || !String.IsNullOrEmpty(form.GetProperty(36).Value?.ToString())))
            {
                continueCalc = false;
            }
            else
            {
                continueCalc = true;
            }

            if (!continueCalc)
            {
                form.SetFormPropertyAndActivate("DiscBasis", 0, transaction);
                form.SetFormPropertyAndActivate( "DiscRate", 0, transaction);
                form.SetFormPropertyAndActivate("DiscOff", 0, transaction);
                form.SetFormPropertyAndActivate("TaxDisc", 0, transaction);
            }
            else
            {
                // Cash sales not paid with payment type "A" leave without touching the amounts.
                // Together with the test above, every path past this point is a cash sale with
                // payment type "A".
                if (form.GetProperty("SaleType").Value?.ToString() == "C")
                {
                    if (form.GetProperty("PaymentType").Value?.ToString() != "A")
                    {
                        return;
                    }
                }

                // An empty discount option triggers a second template lookup. Option "3", whether
                // already present or just fetched, zeroes all four amounts and returns.
                if (String.IsNullOrEmpty(form.GetProperty(HQPT_DiscOptSeq).Value?.ToString()))
                {
                    MSTicTemplateGet(form, transaction);
                }
                if (form.GetProperty(HQPT_DiscOptSeq).Value?.ToString() == "3")
                {
                    form.SetFormPropertyAndActivate("DiscBasis", 0, transaction);
                    form.SetFormPropertyAndActivate( "DiscRate", 0, transaction);
                    form.SetFormPropertyAndActivate("DiscOff", 0, transaction);
                    form.SetFormPropertyAndActivate( "TaxDisc", 0, transaction);
                    return;
                }

                if (setBasis)
                {
                    // Type "U" uses MatlUnits as the basis. Type "R" uses MatlTotal + HaulTotal,
                    // or MatlTotal alone when the material discount flag is "Y". Other types leave
                    // DiscBasis unchanged.
                    switch (dType)
                    {
                        case "U":
                            form.ApplyDefaultValueIfNotSet("DiscBasis", form.GetProperty("MatlUnits").GetValue<decimal>(), transaction);
                            break;
                        case "R":
                            if (form.GetProperty(HQPT_MatlDiscSeq).Value?.ToString() != "Y")
                            {
                                form.ApplyDefaultValueIfNotSet("DiscBasis", form.GetProperty("MatlTotal").GetValue<decimal>() + form.GetProperty("HaulTotal").GetValue<decimal>(), transaction);
                            }
                            else
                            {
                                form.ApplyDefaultValueIfNotSet("DiscBasis", form.GetProperty("MatlTotal").GetValue<decimal>(), transaction);
                            }

                            break;
                    }
                }

                if (setRate)
                {
                    // When the material discount flag is not "Y", DiscRate is offered from
                    // HQPT_DiscRateSeq, falling back to HQPT_DiscRateSeq2 when that is empty.
                    // Property 193 is then offered as well, through the same default helper.
                    if (form.GetProperty(HQPT_MatlDiscSeq).Value?.ToString() != "Y")
                    {
                        if (String.IsNullOrEmpty(form.GetProperty(HQPT_DiscRateSeq).Value?.ToString()))
                        {
                            form.ApplyDefaultValueIfNotSet("DiscRate", form.GetProperty(HQPT_DiscRateSeq2).GetValue<decimal>(), transaction);
                        }
                        else
                        {
                            form.ApplyDefaultValueIfNotSet("DiscRate", form.GetProperty(HQPT_DiscRateSeq).GetValue<decimal>(), transaction);
                        }
                    }

                    form.ApplyDefaultValueIfNotSet("DiscRate", form.GetProperty(193).GetValue<decimal>(), transaction);
                }

                if (setOffered)
                {
                    // DiscOff is offered as round(DiscBasis × DiscRate, 2); a basis of 187.50 at
                    // 0.02 gives 3.75.
                    form.ApplyDefaultValueIfNotSet("DiscOff", Math.Round(form.GetProperty("DiscBasis").GetValue<decimal>() * form.GetProperty("DiscRate").GetValue<decimal>(), 2, MidpointRounding.AwayFromZero), transaction);
                }

                if (setTax)
                {
                    // When the discount is taxable and a tax code exists, TaxDisc is offered as
                    // round(TaxRate × DiscOff, 2), so 0.0825 × 3.75 gives 0.31. Without a tax code
                    // the rate is 0, and so is the offered tax discount.
                    if (form.GetProperty(DiscountTaxYNSeq).Value?.ToString() == "Y")
                    {
                        decimal currentTaxRate;
                        currentTaxRate = 0;
                        if (!String.IsNullOrEmpty(form.GetProperty("TaxCode").Value?.ToString()))
                        {
                            currentTaxRate = form.GetProperty("TaxRate").GetValue<decimal>();
                        }

                        form.ApplyDefaultValueIfNotSet("TaxDisc", Math.Round(currentTaxRate * form.GetProperty("DiscOff").GetValue<decimal>(), 2, MidpointRounding.AwayFromZero), transaction);
                    }
                    else
                    {
                        form.SetFormPropertyAndActivate("TaxDisc", 0, transaction);
                    }
                }
            }

            // When setType changed the type, it is written again at the end. The early returns
            // above skip this step, leaving the value written at the top.
            if (dType != tempDisc)
            {
                form.SetFormPropertyAndActivate(DiscountTypeSeq, dType, transaction);
            }
            
            
        }

        private void SurchargeCalcTicketTotal(Form form, IDbTransaction transaction)
        {
            
            // Copies the current ticket total into ParentTicketTotalSeq, then offers parent +
            // surcharge ticket total − surcharge discount total as TicketTotal. A parent of
            // 197.40, surcharges of 16.25 and no surcharge discount give 213.65.
            form.SetFormPropertyAndActivate(ParentTicketTotalSeq, form.GetProperty(TicketTotalSeq).Value, transaction);
            
            decimal pcsales = form.GetProperty(ParentTicketTotalSeq).GetValue<decimal>();
            form.ValidateProperty("BatchSeq");
            decimal pssales = form.GetProperty(SurchargeTicketTotalSeq).GetValue<decimal>();
            decimal ptotal = form.GetProperty(SurchargeDisTotalSeq).GetValue<decimal>();
        
            decimal ticketTotal = pcsales + pssales - ptotal;
            
            form.ApplyDefaultValueIfNotSet(TicketTotalSeq, ticketTotal, transaction);
        }
        
        private int MSTicTemplateGet(Form form, IDbTransaction transaction)
        {
            // Without a sale type, the template-derived properties are cleared and 0 is returned
            // without calling the database.
            if (string.IsNullOrEmpty(form.GetProperty("SaleType").Value?.ToString()))
            {
                form.SetProperty(QuoteSeq, null, transaction);
                form.SetProperty(DiscountTemplateSeq, null, transaction);
                form.SetProperty(PriceTemplateSeq, null, transaction);
                form.SetProperty(HaulTaxOptionSeq, null, transaction);
                form.SetProperty(DefaultPurchaserTaxCodeSeq, null, transaction);
                form.SetProperty(ARCM_PayTermsSeq, null, transaction);
                form.SetProperty(HQPT_DiscRateSeq, null, transaction);
                form.SetProperty(HQPT_DiscOptSeq, null, transaction);
                //DISC RATE, DISCOUNT OPTION, DISCOUNT TYPE
                return 0;
            }

            // The discount option is cleared before the lookup, so a failed lookup, or an output
            // of null, leaves it empty.
            form.SetProperty(HQPT_DiscOptSeq, null, transaction);

            string loc_group = null;
            string custgroup = null;
            string customer = null;
            string custjob = null;
            string custpo = null;
            string jcco = null;
            string job = null;
            string inco = null;
            string loc = null;

            // The from location is passed as @fromloc. Only the keys for the current sale type are
            // set: customer fields for "C", job company and job for "J", inventory company and
            // to-location for "I". The other keys stay null.
            if (!string.IsNullOrEmpty(form.GetProperty("FromLoc").Value?.ToString()))
            {
                loc_group = form.GetProperty("FromLoc").Value?.ToString();
            }

            switch (form.GetProperty("SaleType").Value?.ToString())
            {
                case "C":
                    if (!string.IsNullOrEmpty(form.GetProperty("CustGroup").Value?.ToString()))
                    {
                        custgroup = form.GetProperty("CustGroup").Value?.ToString();
                    }

                    if (!string.IsNullOrEmpty(form.GetProperty("Customer").Value?.ToString()))
                    {
                        customer = form.GetProperty("Customer").Value?.ToString();
                    }

                    if (!string.IsNullOrEmpty(form.GetProperty("CustJob").Value?.ToString()))
                    {
                        custjob = form.GetProperty("CustJob").Value?.ToString();
                    }

                    if (!string.IsNullOrEmpty(form.GetProperty("CustPO").Value?.ToString()))
                    {
                        custpo = form.GetProperty("CustPO").Value?.ToString();
                    }

                    break;
                case "J":
                    if (!string.IsNullOrEmpty(form.GetProperty("JCCo").Value?.ToString()))
                    {
                        jcco = form.GetProperty("JCCo").Value?.ToString();
                    }

                    if (!string.IsNullOrEmpty(form.GetProperty("Job").Value?.ToString()))
                    {
                        job = form.GetProperty("Job").Value?.ToString();
                    }

                    break;
                case "I":
                    if (!string.IsNullOrEmpty(form.GetProperty("INCo").Value?.ToString()))
                    {
                        inco = form.GetProperty("INCo").Value?.ToString();
                    }

                    if (!string.IsNullOrEmpty(form.GetProperty("ToLoc").Value?.ToString()))
                    {
                        loc = form.GetProperty("ToLoc").Value?.ToString();
                    }

                    break;
            }

            // Values held as strings are bound with integer DbTypes such as Int16 and Int64; the
            // provider converts them when the command runs. Output sizes and the 6,4 discount rate
            // scale set how much each output parameter can hold.
            var dynamicParameters = new DynamicParameters();
            dynamicParameters.Add("@rcode", null, DbType.Int32, ParameterDirection.ReturnValue);
            dynamicParameters.Add("@msco", company, DbType.Int16, ParameterDirection.Input);
            dynamicParameters.Add("@salestype", form.GetProperty("SaleType").Value?.ToString(), DbType.String, ParameterDirection.Input);
            dynamicParameters.Add("@custgroup", custgroup, DbType.Int16, ParameterDirection.Input);
            dynamicParameters.Add("@customer", customer, DbType.Int64, ParameterDirection.Input);
            dynamicParameters.Add("@custjob", custjob, DbType.String, ParameterDirection.Input);
            dynamicParameters.Add("@custpo", custpo, DbType.String, ParameterDirection.Input);
            dynamicParameters.Add("@jcco", jcco, DbType.Int16, ParameterDirection.Input);
            dynamicParameters.Add("@job", job, DbType.String, ParameterDirection.Input);
            dynamicParameters.Add("@inco", inco, DbType.Int16, ParameterDirection.Input);
            dynamicParameters.Add("@loc", loc, DbType.String, ParameterDirection.Input);
            dynamicParameters.Add("@fromloc", loc_group, DbType.String, ParameterDirection.Input);
            dynamicParameters.Add("@quote", null, DbType.String, ParameterDirection.Output, 10);
            dynamicParameters.Add("@disctemplate", null, DbType.Int16, ParameterDirection.Output, 2);
            dynamicParameters.Add("@pricetemplate", null, DbType.Int16, ParameterDirection.Output, 2);
            dynamicParameters.Add("@zone", null, DbType.String, ParameterDirection.Output, 10);
            dynamicParameters.Add("@haultaxopt", null, DbType.Int16, ParameterDirection.Output, 1);
            dynamicParameters.Add("@taxcode", null, DbType.String, ParameterDirection.Output, 10);
            dynamicParameters.Add("@payterms", null, DbType.String, ParameterDirection.Output, 10);
            dynamicParameters.Add("@matldisc", null, DbType.String, ParameterDirection.Output, 1);
            dynamicParameters.Add("@discrate", null, DbType.Decimal, ParameterDirection.Output, precision: 6, scale: 4);
            dynamicParameters.Add("@discopt", null, DbType.Int16, ParameterDirection.Output, 1);
            dynamicParameters.Add("@msg", null, DbType.String, ParameterDirection.Output, 255);

            transaction.Connection.Execute("bspMSTicTemplateGet",
                dynamicParameters, transaction, commandType: CommandType.StoredProcedure);

            // A non-zero return code clears the template properties and returns 1. On success, the
            // quote, templates, zone, haul tax option and purchaser tax code are always
            // overwritten with the outputs, nulls included.
            if (dynamicParameters.Get<int>("@rcode") != 0)
            {
                form.SetProperty(QuoteSeq, null, transaction);
                form.SetProperty(DiscountTemplateSeq, null, transaction);
                form.SetProperty(PriceTemplateSeq, null, transaction);
                form.SetProperty(HaulTaxOptionSeq, null, transaction);
                form.SetProperty(DefaultPurchaserTaxCodeSeq, null, transaction);
                form.SetProperty(ARCM_PayTermsSeq, null, transaction);
                form.SetProperty(HQPT_DiscRateSeq, null, transaction);
                form.SetProperty(HQPT_DiscOptSeq, null, transaction);
                return 1;
            }

            form.SetProperty(QuoteSeq, dynamicParameters.Get<string>("@quote"), transaction);
            form.SetProperty(DiscountTemplateSeq, dynamicParameters.Get<short?>("@disctemplate"),
                transaction);
            form.SetProperty(PriceTemplateSeq, dynamicParameters.Get<short?>("@pricetemplate"), transaction);
            form.SetProperty(DefaultZoneSeq, dynamicParameters.Get<string>("@zone"), transaction);
            form.SetProperty(HaulTaxOptionSeq, dynamicParameters.Get<short?>("@haultaxopt"), transaction);
            form.SetProperty(DefaultPurchaserTaxCodeSeq, dynamicParameters.Get<string>("@taxcode"), transaction);

            // A null pay-terms output compares as "". The matching discount flag, rate and option
            // are rewritten only when the pay terms change, while the discount option output is
            // written in either case.
            var newPayTerms = dynamicParameters.Get<string>("@payterms") != null ? dynamicParameters.Get<string>("@payterms") : "";
            var currentPayTerms = String.IsNullOrEmpty(form.GetProperty(ARCM_PayTermsSeq).Value?.ToString()) ? "" : form.GetProperty(ARCM_PayTermsSeq).Value?.ToString();

            form.SetProperty(HQPT_DiscOptSeq, dynamicParameters.Get<short?>("@discopt"), transaction);
            if (newPayTerms != currentPayTerms)
            {
                form.SetProperty(ARCM_PayTermsSeq, newPayTerms, transaction);
                form.SetProperty(HQPT_MatlDiscSeq, dynamicParameters.Get<string>("@matldisc"), transaction);
                form.SetProperty(HQPT_DiscRateSeq, dynamicParameters.Get<decimal?>("@discrate"), transaction);
                form.SetProperty(HQPT_DiscOptSeq, dynamicParameters.Get<short?>("@discopt"), transaction);
            }

            return 0;
        }

        /// <summary>
        /// For hauler type "H" the cash-sale exit is skipped, so hauler pay is calculated even for
        /// cash sales not paid with payment type "A". Every other hauler type exits for such sales.
        /// </summary>
        private static void CalcPayBasisTotal(Form form, bool SetBasis, int SetRate, bool SetTotal, IDbTransaction transaction)
        {
            if (form.GetProperty("HaulerType").Value?.ToString() != "H")
            {
                if (form.GetProperty("SaleType").Value?.ToString() == "C")
                {
                    if (form.GetProperty("PaymentType").Value?.ToString() != "A")
                    {
                        return;
                    }
                }
            }
            form.ValidateProperty("PayCode");

            if (SetBasis)
            {
                // Pay basis type "1", "4" or "5" uses MatlUnits, "2" uses Hours, "3" uses Loads
                // and "6" uses HaulTotal. Any other type, including null, forces PayBasis to 0.
                switch (form.GetProperty(PayBasisTypeSeq).Value?.ToString())
                {
                    case "1":
                    case "4":
                    case "5":
                        form.ApplyDefaultValueIfNotSet("PayBasis", form.GetProperty("MatlUnits").GetValue<decimal>(), transaction);
                        break;
                    case "2":
                        form.ApplyDefaultValueIfNotSet("PayBasis", form.GetProperty("Hours").GetValue<decimal>(), transaction);
                        break;
                    case "3":
                        form.ApplyDefaultValueIfNotSet("PayBasis", form.GetProperty("Loads").GetValue<decimal>(), transaction);
                        break;
                    case "6":
                        form.ApplyDefaultValueIfNotSet("PayBasis",  form.GetProperty("HaulTotal").GetValue<decimal>(), transaction);
                        break;
                    default:
                        form.SetFormPropertyAndActivate("PayBasis",  0, transaction);
                        break;
                }
            }

            // SetRate 1 offers property 541 when a pay code is present. SetRate 2 zeroes rate and
            // total for a zero basis, or else backs the rate out as round(PayTotal / PayBasis, 5)
            // when a pay code exists.
            switch (SetRate.ToString())
            {
                case "1":
                    if (!string.IsNullOrWhiteSpace(form.GetProperty("PayCode").Value?.ToString()))
                    {
                        form.ApplyDefaultValueIfNotSet("PayRate",form.GetProperty(541).Value, transaction);
                    }
                    break;
                case "2":
                    if (form.GetProperty("PayBasis").GetValue<decimal>() == (decimal)0)
                    {
                        form.SetFormPropertyAndActivate("PayRate",0, transaction);
                        form.SetFormPropertyAndActivate( "PayTotal",0, transaction);
                    }
                    else if (!String.IsNullOrEmpty(form.GetProperty("PayCode").Value?.ToString()))
                    {
                        decimal payTotal = form.GetProperty("PayTotal").GetValue<decimal>();
                        decimal payBasis = form.GetProperty("PayBasis").GetValue<decimal>();
                        
                        form.ApplyDefaultValueIfNotSet("PayRate", Math.Round( payTotal / payBasis, 5, MidpointRounding.AwayFromZero), transaction);
                    }
                    break;
            }

            if (SetTotal)
            {
                // Types "4" and "5" multiply by Miles or Hours, as the haul calculation does. A
                // total below a non-zero PayMinimumAmountSeq offers the minimum; for example 80.00
                // against 100.00 offers 100.00.
                switch (form.GetProperty(PayBasisTypeSeq).Value?.ToString())
                {
                    case "4":
                        form.ApplyDefaultValueIfNotSet("PayTotal",Math.Round(form.GetProperty("PayBasis").GetValue<decimal>() * form.GetProperty("PayRate").GetValue<decimal>() * form.GetProperty("Miles").GetValue<decimal>(), 2, MidpointRounding.AwayFromZero), transaction);
                        break;
                    case "5":
                        form.ApplyDefaultValueIfNotSet("PayTotal",Math.Round(form.GetProperty("PayBasis").GetValue<decimal>() * form.GetProperty("PayRate").GetValue<decimal>() * form.GetProperty("Hours").GetValue<decimal>(), 2, MidpointRounding.AwayFromZero), transaction);
                        break;
                    default:
                        form.ApplyDefaultValueIfNotSet("PayTotal",Math.Round(form.GetProperty("PayBasis").GetValue<decimal>() * form.GetProperty("PayRate").GetValue<decimal>(), 2, MidpointRounding.AwayFromZero), transaction);
                        break;
                }

                decimal payMinimumAmount = form.GetProperty(PayMinimumAmountSeq).GetValue<decimal>();
                if (form.GetProperty("PayTotal").GetValue<decimal>() < payMinimumAmount && payMinimumAmount != (decimal) 0)
                {
                    form.ApplyDefaultValueIfNotSet("PayTotal",payMinimumAmount, transaction);
                }
            }
        }

        private static void CalcRevBasisTotal(Form form, bool SetBasis, int SetRate, bool SetTotal, IDbTransaction transaction)
        {
            
            // Runs only for hauler type "E", and not for cash sales paid with a payment type other
            // than "A". The three validations come before the defaults, so the defaults read
            // values set during validation.
            if (form.GetProperty("HaulerType").Value?.ToString() != "E" || (form.GetProperty("SaleType").Value?.ToString() == "C" && form.GetProperty("PaymentType").Value?.ToString() != "A"))
            {
                return;
            }
            
            //checking may trigger the validation event
            form.ValidateProperty("EMCo");
            form.ValidateProperty("Equipment");
            form.ValidateProperty("RevCode");

            if (SetBasis)
            {
                form.ApplyDefaultValueIfNotSet("RevBasis", form.GetProperty(DefaultRevenueBasisSeq).Value, transaction);
            }

            // SetRate 1 offers the default revenue rate. SetRate 2 zeroes rate and total for a
            // zero basis, or else backs the rate out as round(RevTotal / RevBasis, 5).
            switch (SetRate.ToString())
            {
                case "1":
                    form.ApplyDefaultValueIfNotSet("RevRate", form.GetProperty(DefaultRevRateSeq).Value, transaction);
                    break;

                case "2":
                    if (form.GetProperty("RevBasis").GetValue<decimal>() == 0)
                    {
                        form.SetFormPropertyAndActivate("RevRate", 0, transaction);
                        form.SetFormPropertyAndActivate( "RevTotal",0, transaction);
                    }
                    else
                    {
                        decimal RevTotal = form.GetProperty("RevTotal").GetValue<decimal>();
                        decimal RevBasis = form.GetProperty("RevBasis").GetValue<decimal>();

                        form.ApplyDefaultValueIfNotSet("RevRate", Math.Round(RevTotal / RevBasis, 5, MidpointRounding.AwayFromZero), transaction);
                    }

                    break;
            }
            if (SetTotal)
            {
                // RevTotal is offered as round(RevBasis × RevRate, 2); 12 × 85.50 gives 1026.00.
                form.ApplyDefaultValueIfNotSet("RevTotal",Math.Round(form.GetProperty("RevBasis").GetValue<decimal>() * form.GetProperty("RevRate").GetValue<decimal>(), 2, MidpointRounding.AwayFromZero), transaction);
            }
        }

        private void MSTicMatlCostGet( Form form, IDbTransaction transaction)
        {
            var dynamicParameters = new DynamicParameters();
            dynamicParameters.Add("@rcode",null, DbType.Int32, ParameterDirection.ReturnValue);
            // Co, MatlGroup and MatlUnits are parsed from their text forms, and null becomes 0. A
            // value that is not numeric, or that falls outside Int16 range for Co, makes
            // short.Parse or decimal.Parse throw.
            dynamicParameters.Add("@msco", short.Parse(form.GetProperty("Co").Value?.ToString() ?? "0"), DbType.Int16, ParameterDirection.Input);
            dynamicParameters.Add("@fromloc", form.GetProperty("FromLoc").Value?.ToString(), DbType.String, ParameterDirection.Input);
            dynamicParameters.Add("@matlgroup", form.GetProperty(MaterialGroupSeq).Value?.ToString(), DbType.Int16, ParameterDirection.Input);
            dynamicParameters.Add("@material", form.GetProperty("Material").Value?.ToString(), DbType.String, ParameterDirection.Input);
            dynamicParameters.Add("@um", form.GetProperty("UM").Value?.ToString(), DbType.String, ParameterDirection.Input);
            dynamicParameters.Add("@units", decimal.Parse(form.GetProperty("MatlUnits").Value?.ToString() ?? "0"), DbType.Decimal, ParameterDirection.Input);
            dynamicParameters.Add("@matlcosttotal", null, DbType.Decimal, ParameterDirection.Output, precision: 16, scale: 5);
            dynamicParameters.Add("@msg", null, DbType.String, ParameterDirection.Output, 255);

            transaction.Connection.Execute("bspMSTicMatlCostGet",
                dynamicParameters, transaction, commandType: CommandType.StoredProcedure);

            // A non-zero return code sets MatlCost to 0 instead of surfacing the procedure's
            // message. Otherwise the @matlcosttotal output, scale 5, becomes the cost.
            if (dynamicParameters.Get<int>("@rcode") != 0)
            {
                form.SetFormPropertyAndActivate("MatlCost",  0, transaction);
                return;
            }
            form.SetFormPropertyAndActivate("MatlCost",dynamicParameters.Get<decimal>("@matlcosttotal"), transaction);
        }
        /// <summary>
        /// Returns the rate from vspMSHQTaxRateGet for the form's tax group, tax type, tax code and
        /// SaleDate, or 0 when the procedure reports failure. The caller treats 0 as meaning no tax
        /// amounts are derived.
        /// </summary>
        private decimal MSTicGetTaxBasis(Form form, IDbTransaction transaction)
        {
            var dynamicParameters = new DynamicParameters();
            dynamicParameters.Add("@rcode",null, DbType.Int32, ParameterDirection.ReturnValue);
            dynamicParameters.Add("@taxgroup",short.Parse(form.GetProperty("TaxGroup").Value?.ToString() ?? "0"), DbType.Int16, ParameterDirection.Input);
            dynamicParameters.Add("@taxtype", short.Parse(form.GetProperty("TaxType").Value?.ToString() ?? "0"), DbType.Int16, ParameterDirection.Input);
            dynamicParameters.Add("@taxcode", form.GetProperty("TaxCode").Value?.ToString(), DbType.String, ParameterDirection.Input);
            dynamicParameters.Add("@compdate", form.GetProperty("SaleDate").Value?.ToString(), DbType.String, ParameterDirection.Input);
            dynamicParameters.Add("@taxrate", null, DbType.Decimal, ParameterDirection.Output, precision: 16, scale: 6);
            dynamicParameters.Add("@msg", null, DbType.String, ParameterDirection.Output, 255);

            transaction.Connection.Execute("vspMSHQTaxRateGet",
                dynamicParameters, transaction, commandType: CommandType.StoredProcedure);

            if (dynamicParameters.Get<int>("@rcode") != 0)
            {
                return 0;
            }
            return dynamicParameters.Get<decimal>("@taxrate");
        }

        private void MSTicGetRevValues(Form form, JObject inputObject, string category, int jcco, string job, IDbTransaction transaction)
        {
            var dynamicParameters = new DynamicParameters();
            dynamicParameters.Add("@rcode",null, DbType.Int32, ParameterDirection.ReturnValue);
            dynamicParameters.Add("@msco", short.Parse(form.GetProperty("Co").Value?.ToString() ?? "0"), DbType.Int16, ParameterDirection.Input);
            dynamicParameters.Add("@emco", short.Parse(form.GetProperty("EMCo").Value?.ToString() ?? "0"), DbType.Int16, ParameterDirection.Input);
            // EMGroup is parsed as short but bound as Int32, and MatlGroup is read by its name
            // here rather than through MaterialGroupSeq.
            dynamicParameters.Add("@emgroup", short.Parse(form.GetProperty("EMGroup").Value?.ToString() ?? "0"), DbType.Int32, ParameterDirection.Input);
            dynamicParameters.Add("@revcode", form.GetProperty("RevCode").Value?.ToString(), DbType.String, ParameterDirection.Input);
            dynamicParameters.Add("@equipment", form.GetProperty("Equipment").Value?.ToString(), DbType.String, ParameterDirection.Input);
            dynamicParameters.Add("@category", category, DbType.String, ParameterDirection.Input);
            dynamicParameters.Add("@matlgroup", int.Parse(form.GetProperty("MatlGroup").Value?.ToString() ?? "0"), DbType.Int32, ParameterDirection.Input);
            dynamicParameters.Add("@material", form.GetProperty("Material").Value?.ToString(), DbType.String, ParameterDirection.Input);
            dynamicParameters.Add("@fromloc", form.GetProperty("FromLoc").Value?.ToString(), DbType.String, ParameterDirection.Input);
            dynamicParameters.Add("@units", decimal.Parse(form.GetProperty("MatlUnits").Value?.ToString() ?? "0"), DbType.Decimal, ParameterDirection.Input);
            dynamicParameters.Add("@fromloc", form.GetProperty("FromLoc").Value?.ToString(), DbType.String, ParameterDirection.Input);
            dynamicParameters.Add("@hours", decimal.Parse(form.GetProperty("Hours").Value?.ToString() ?? "0"), DbType.Decimal, ParameterDirection.Input);
            // JCCo and Job are passed only when the request's __SaleTypeDetails names a job sale,
            // so the parameters the caller computed are dropped for other sale types.
            if (inputObject["__SaleTypeDetails"]?["SaleType"]?.ToString() == "J")
            {
                dynamicParameters.Add("@jcco", jcco, DbType.Int32, ParameterDirection.Input);
                dynamicParameters.Add("@job", job, DbType.String, ParameterDirection.Input);
            }

            dynamicParameters.Add("@revbasisamt", null, DbType.Decimal, ParameterDirection.Output, precision: 16, scale: 6);
            dynamicParameters.Add("@rate", null, DbType.Decimal, ParameterDirection.Output, precision: 16, scale: 6);
            dynamicParameters.Add("@basis", null, DbType.String, ParameterDirection.Output, 1);
            dynamicParameters.Add("@allowrateoride", null, DbType.String, ParameterDirection.Output, 1);
            dynamicParameters.Add("@msg", null, DbType.String, ParameterDirection.Output, 255);

            transaction.Connection.Execute("bspMSTicRevCodeVal",
                dynamicParameters, transaction, commandType: CommandType.StoredProcedure);

            if (dynamicParameters.Get<int>("@rcode") != 0)
            {
                // A failed revenue code validation adds the procedure's message to _errors and
                // leaves the revenue fields as they were. BeforeBatchEntryAction then returns
                // Success = false.
                _errors.Add(new ActionError() {Source = new List<string>() {"RevCode Validation"}, Text = dynamicParameters.Get<string>("@msg")});
                return;
            }

            if (dynamicParameters.Get<string>("@basis") == "U")
            {
                // For unit-based revenue codes, the query returns 1 when the material's standard
                // unit, or one of its alternate units, equals the revenue code's work unit. With
                // no matching material row, ExecuteScalar yields false and the error is added.
                if (!transaction.Connection.ExecuteScalar<bool>("Declare @WorkUM bUM\r\n                        select @WorkUM=WorkUM from EMRC where EMGroup=@EMGroup and RevCode=@RevCode\r\n                        select CASE when (StdUM=@WorkUM OR UM=@WorkUM)  THEN 1 ELSE 0 end ValidMaterial from HQMT left join HQMU on HQMT.Material=HQMU.Material AND HQMT.MatlGroup=HQMU.MatlGroup where HQMT.Material=@Material and HQMT.MatlGroup=@MatlGroup", new {EMGroup = form.GetProperty("EMGroup").Value, RevCode = form.GetProperty("RevCode").Value, Material = form.GetProperty("Material").Value, MatlGroup = form.GetProperty("MatlGroup").Value}, transaction))
                {
                    _errors.Add(new ActionError() {Source = new List<string>() {"Material, RevCode"}, Text = "Material's UM is not valid for this Rev Code"});
                    return;
                }
                
                // A valid unit-based code copies the haul basis and rate into the revenue fields:
                // basis 20 at rate 7.50 gives a RevTotal of 150.00.
                form.SetProperty("RevBasis", form.GetProperty("HaulBasis").GetValue<decimal>(), transaction);
                form.SetProperty("RevRate",  form.GetProperty("HaulRate").GetValue<decimal>(), transaction);
                form.SetProperty("RevTotal", Math.Round(form.GetProperty("HaulBasis").GetValue<decimal>() *  form.GetProperty("HaulRate").GetValue<decimal>(), 2, MidpointRounding.AwayFromZero), transaction);
                return;
            }

            // The procedure's revenue basis is used only when the request's hauler block did not
            // send RevBasis.
            if (inputObject["__HaulerTypeDetails"]["RevBasis"] == null)
            {
                form.SetProperty("RevBasis",dynamicParameters.Get<decimal>("@revbasisamt"), transaction);
            }

            // When rate override is "N", the procedure's rate replaces any sent rate, and the
            // total is recomputed from it.
            if (dynamicParameters.Get<string>("@allowrateoride") == "N")
            {
                form.SetProperty("RevRate", dynamicParameters.Get<decimal>("@rate"), transaction);
                form.SetProperty("RevTotal", Math.Round(form.GetProperty("RevBasis").GetValue<decimal>() *  dynamicParameters.Get<decimal>("@rate"), 2, MidpointRounding.AwayFromZero), transaction);
                return;
            }

            // When overrides are allowed, a RevRate sent in the hauler block is kept, with its
            // total left as sent. Otherwise the procedure's rate is used and the total is
            // recomputed.
            if (inputObject["__HaulerTypeDetails"]["RevRate"] == null)
            {
                form.SetProperty("RevRate", dynamicParameters.Get<decimal>("@rate"), transaction);
                form.SetProperty("RevTotal", Math.Round(form.GetProperty("RevBasis").GetValue<decimal>() * form.GetProperty("RevRate").GetValue<decimal>(), 2, MidpointRounding.AwayFromZero), transaction);
            }
        }
        
        #endregion
    }
}
