/*
 * Builds accounts-receivable invoice batch entries: a header record on the ARInvoiceEntry form,
 * followed by its line items on the ARInvoiceEntryLines form and any misc distributions. Before
 * the header is saved, BeforeBatchEntryAction fills in fixed header values and then calls the
 * overridable BeforeAddInvoiceBatchEntry hook. After the header is saved, AfterBatchEntryAction
 * adds lines through AddLines and then misc distributions, stopping at the first failure. Each
 * line passes through AddNewLine, BeforeAddNewLine, DefaultBeforeAddNewLine and
 * CalculateAmountAndTax in that order on one shared line form. That form is saved once, after the
 * last line.
 */
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ActionProcessor.BatchEntryOperations.v1;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using Velrilin.Attachments.Vista.ar.v2.batch_entries._Services;
using Velrilin.Attachments.Vista.ar.v2;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin;
using Velrilin.Attachments.Vista.FormTooling;
using Velrilin.Attachments.Vista.ar.v2._Models;
using Dapper;
using GnetLogger;
using PriviNia.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Vista.ar.v2.batch_entries
{
    /// <summary>
    /// Abstract handler whose base class receives the fixed header table, route, form name and
    /// flags through the constructor; derived handlers add behaviour through the virtual hooks.
    /// </summary>
    public abstract class AddInvoiceBatchEntryHandlerBaseV2 : BatchEntryAddHandlerBase
    {
        /// <summary>
        /// Contract header data read by DefaultBeforeAddNewLine. When it holds a non-empty
        /// Contract, only contract-type lines are accepted. When it is null or has an empty
        /// Contract, contract-type lines are rejected.
        /// </summary>
        protected ARTHParameters _contractInvoice;

        protected AddInvoiceBatchEntryHandlerBaseV2(
            ViewpointSystemConfig systemConfig,
            ILogger logger,
            IOrganizationContext organizationContext) 
            : base(systemConfig, logger, organizationContext, "ARBH", "ar/2/data/batch_entries", "ARInvoiceEntry", null, false)
        {

        }

        protected override Form GetBatchEntryForm(IDbTransaction transaction)
        {
            // Loads the header form keyed on Co, with Mth and BatchId as the remaining key parts
            // at positions 1 and 2.
            return FormFactory.LoadForm<Form>("ARInvoiceEntry", transaction, "Co", new Dictionary<int, string>
            {
                { 1, "Mth" },
                { 2, "BatchId" },
            });
        }

        protected Form GetContractInvoiceLineForm(IDbTransaction transaction)
        {
            // Loads the line form keyed on Co, Mth, BatchId and BatchSeq, so each line is tied to
            // one header by its batch sequence.
            return FormFactory.LoadForm<Form>("ARInvoiceEntryLines", transaction, "Co", new Dictionary<int, string>
            {
                { 1000, "Mth" },
                { 1010, "BatchId" },
                { 1020, "BatchSeq" },
            });
        }

        /// <summary>
        /// Extension point that runs last in BeforeBatchEntryAction, after the header has been
        /// validated; the default lets the save proceed.
        /// </summary>
        protected virtual Task<BaseEventReturn> BeforeAddInvoiceBatchEntry(
            BatchEntryConfig batchEntryConfig,
            JObject inputJObject,
            Form form,
            IDbTransaction transaction)
        {
            return Task.FromResult(new BaseEventReturn { Success = true });
        }

        protected override Task<BaseEventReturn> BeforeBatchEntryAction(
            BatchEntryConfig batchEntryConfig,
            JObject inputJObject,
            Form form,
            IDbTransaction transaction)
        {
            // Everything is activated first so that the defaults and fixed values below are
            // written and validated.
            form.SetAllFormPropertiesToActive();
            // The lambda defers the next-transaction lookup, so bspARNextTrans runs only when the
            // caller gave no Invoice.
            form.ApplyDefaultValueIfNotSet("Invoice", () => StoredProcedures.bspARNextTrans(form.GetProperty("Co").GetValue<int>(), transaction).Item1, transaction);
            form.SetFormPropertyAndActivate("TransType", "A", transaction);
            form.SetFormPropertyAndActivate("Source", "AR Invoice", transaction);
            form.SetFormPropertyAndActivate("ARTransType", "I", transaction);
            // Validation runs before PayTerms is copied from property 7, so that copy is never
            // re-validated here.
            form.ValidateActiveRecord();
            form.SetProperty("PayTerms", form.GetProperty(7).Value, transaction);

            // Property 81 is derived only when the caller gave no RecType. If property 84 is
            // empty, 81 takes property 26 when it is present. Otherwise 81 takes property 85 when
            // it is present.
            if (inputJObject["RecType"]?.Value<object>() == null)
            {
                if (string.IsNullOrEmpty(form.PropValue<string>(84)))
                {
                    if (!string.IsNullOrEmpty(form.PropValue<string>(26)))
                    {
                        form.SetProperty(81, form.GetProperty(26).Value, transaction);
                    }

                }
                else if (!string.IsNullOrEmpty(form.PropValue<string>(85)))
                {
                    form.SetProperty(81, form.GetProperty(85).Value, transaction);
                }
            }

            return BeforeAddInvoiceBatchEntry(batchEntryConfig, inputJObject, form, transaction);
        }

        protected override async Task<BaseEventReturn> AfterBatchEntryAction(
            BatchEntryConfig batchEntryConfig,
            JObject inputJObject,
            IDictionary<string, object> savedRecordSet,
            IDbTransaction transaction)
        {
            // A missing key or an empty array makes Any() false, so headers without lines or
            // distributions succeed without touching those forms.
            if (inputJObject["LineItems"]?.Any() == true)
            {
                var addLinesResult = await AddLines(batchEntryConfig, inputJObject, savedRecordSet, transaction);
                if (!addLinesResult.Success)
                {
                    // An early return here also skips the misc distributions.
                    return addLinesResult;
                }
            }
            if (inputJObject["MiscDistributions"]?.Any() == true)
            {
                var addMiscResult = MiscDistributionsMethods.AddMiscDistributions(batchEntryConfig, inputJObject, savedRecordSet, transaction);
                if (!addMiscResult.Success)
                {
                    return addMiscResult;
                }
            }
            return new BaseEventReturn { Success = true };
        }

        /// <summary>
        /// Default line preparation: it loads default line info, which may apply a credit-memo
        /// link, then deactivates fields by line type, then runs the shared defaulting. Overrides
        /// can reorder or replace these steps.
        /// </summary>
        protected virtual void BeforeAddNewLine(AddLineParams addLineParams)
        {
            IDbTransaction transaction = addLineParams.Transaction;
            Form contractInvoiceLineForm = addLineParams.Form;
            LineTypeValidators.LoadDefaultLineInfo(contractInvoiceLineForm, addLineParams.SavedRecordSet, transaction, addLineParams.CreditMemoApplyProperties, Logger);
            DeactivateFieldsAccordingToBusinessRules(contractInvoiceLineForm);
            DefaultBeforeAddNewLine(addLineParams);
        }

        protected void DefaultBeforeAddNewLine(AddLineParams addLineParams)
        {
            IDbTransaction transaction = addLineParams.Transaction;
            Form contractInvoiceLineForm = addLineParams.Form;
            JObject lineItem = addLineParams.Line;
            HQCoRecord companyInfo = addLineParams.CompanyInfo;
            var lineType = lineItem.Value<string>("LineType");
            // ARLine has been set by AddNewLine before this runs; int.Parse throws if it is
            // missing or not an integer.
            var line = int.Parse(contractInvoiceLineForm.GetProperty("ARLine").Value.ToString());
            contractInvoiceLineForm.SetProperty(146, addLineParams.SavedRecordSet["TransDate"], transaction);
            // Once a header is tied to a contract, every line must use the contract line type.
            if (
                _contractInvoice != null &&
                !string.IsNullOrEmpty(_contractInvoice.Contract) &&
                lineType != ARLineTypes.Contract.GetEnumDescription()
                )
            {
                throw new Exception($"ARLine {line} Error: The original LineType on this Contract was 'C'.  You must specify 'C' to enter a credit against this line.");
            }
            if (lineType == ARLineTypes.Contract.GetEnumDescription())
            {
                // Contract lines have their UnitPrice cleared.
                contractInvoiceLineForm.SetFormPropertyAndActivate("UnitPrice", null, transaction);
                if (_contractInvoice == null || string.IsNullOrEmpty(_contractInvoice.Contract))
                {
                    throw new Exception("Contract line types can only be used if the invoice was to a contract.");
                }
            }
            else if (lineType == ARLineTypes.Material.GetEnumDescription())
            {
                // Material lines take ECM from the input when present and otherwise default it to
                // "E". They always take MatlGroup from the company record.
                if (!string.IsNullOrEmpty(lineItem.Value<string>("ECM")))
                {
                    contractInvoiceLineForm.SetFormPropertyAndActivate("ECM", lineItem.Value<string>("ECM"), transaction);
                }
                else
                {
                    contractInvoiceLineForm.ApplyDefaultValueIfNotSet("ECM", "E", transaction);
                }
                contractInvoiceLineForm.SetFormPropertyAndActivate("MatlGroup", companyInfo.MatlGroup, transaction);
                contractInvoiceLineForm.ApplyDefaultValueIfNotSet("MatlUnits", "0", transaction);
            }
            // Retainage can be given as a percentage (property 138) or as an amount (property
            // 300). Supplying one zeroes the other, so CalculateAmountAndTax can derive it. If
            // both are given, the amount wins because it is processed second. For example, RetgPct
            // "10" with Retainage "50" leaves 138 at "0.0000" and 300 at "50".
            if (!string.IsNullOrEmpty(lineItem.Value<string>("RetgPct")))
            {
                contractInvoiceLineForm.SetProperty(138, lineItem.Value<string>("RetgPct"), transaction);
                contractInvoiceLineForm.SetProperty(300, "0.00", transaction);
            }
            else if (contractInvoiceLineForm.GetProperty(138)?.Value == null)
            {
                contractInvoiceLineForm.SetProperty(138, "0.0000", transaction);
            }
            if (!string.IsNullOrEmpty(lineItem.Value<string>("Retainage")))
            {
                contractInvoiceLineForm.SetProperty(300, lineItem.Value<string>("Retainage"), transaction);
                contractInvoiceLineForm.SetProperty(138, "0.0000", transaction);
            }
            else if (contractInvoiceLineForm.GetProperty(300)?.Value == null)
            {
                contractInvoiceLineForm.SetProperty(300, "0.00", transaction);
            }
            // When property 220 equals "LS", properties 205, 215 and 225 are zeroed before amounts
            // are calculated.
            if (contractInvoiceLineForm.GetProperty(220).Value?.ToString() == "LS")
                {
                contractInvoiceLineForm.SetProperty(205, "0.00", transaction);
                contractInvoiceLineForm.SetProperty(215, "0.00", transaction);
                contractInvoiceLineForm.SetProperty(225, "0.00", transaction);
            }
            
            // Amounts and tax are derived after validation, so they are based on the validated
            // field values.
            contractInvoiceLineForm.ValidateActiveRecord();            
            CalculateAmountAndTax(transaction, contractInvoiceLineForm);
        }


        /// <summary>
        /// Fills one line record on the shared line form from one JSON line item. The order of
        /// these steps decides which source wins when values conflict.
        /// </summary>
        private void AddNewLine(AddLineParams addLineParams)
        {
            JObject lineItem = addLineParams.Line;
            IDbTransaction transaction = addLineParams.Transaction;
            BatchEntryConfig batchEntryConfig = addLineParams.BatchEntryConfig;
            Form batchEntryForm = addLineParams.Form;
            IDictionary<string, object> savedRecordSet = addLineParams.SavedRecordSet;
            int? glCo = addLineParams.GLCo;

            var taxRow = lineItem["Tax"];

            // Starts a new record on the form for the batch company; the values that follow apply
            // to that record.
            batchEntryForm.Add(transaction, batchEntryConfig.Co);
            batchEntryForm.SetAllFormPropertiesToActive();
            // The Tax sub-object is applied first and the line item second, so a field present in
            // both takes the line item's value. Custom fields, applied after that, override both.
            batchEntryForm.SetFormPropertiesAndActivateFromJToken(taxRow, transaction);
            batchEntryForm.SetFormPropertiesAndActivateFromJToken(lineItem, transaction);

            var customFields = lineItem["__custom_fields"];
            if (customFields is JObject)
            {
                batchEntryForm.SetFormPropertiesAndActivateFromJToken(customFields, transaction);
            }

            // The running line number is used only when the input gave no ARLine, and property 132
            // copies whatever ARLine ends up being.
            batchEntryForm.ApplyDefaultValueIfNotSet("ARLine", addLineParams.LineNumber, transaction);
            batchEntryForm.ApplyDefaultValueIfNotSet(132, batchEntryForm.GetProperty("ARLine").Value, transaction);
            batchEntryForm.SetFormPropertyAndActivate("Mth", batchEntryConfig.Mth, transaction);

            SetBaseAmount(lineItem, transaction, batchEntryForm);

            // The key and batch fields are written after the JSON input, so input values for these
            // names are always replaced.
            batchEntryForm.SetFormPropertyAndActivate("BatchId", batchEntryConfig.BatchId, transaction);
            batchEntryForm.SetFormPropertyAndActivate("Co", batchEntryConfig.Co, transaction);
            batchEntryForm.SetFormPropertyAndActivate("GLCo", glCo, transaction);
            batchEntryForm.SetFormPropertyAndActivate("BatchSeq", savedRecordSet["BatchSeq"], transaction);
            batchEntryForm.SetFormPropertyAndActivate("RecType", savedRecordSet["RecType"], transaction);
            batchEntryForm.SetFormPropertyAndActivate("TransType", "A", transaction);

            BeforeAddNewLine(addLineParams);
            // The zero defaults run after BeforeAddNewLine, so they fill only fields that the tax
            // and amount defaulting left unset.
            batchEntryForm.ApplyDefaultValueIfNotSet("RetgTax", decimal.Zero, transaction);
            batchEntryForm.ApplyDefaultValueIfNotSet("DiscOffered", decimal.Zero, transaction);
            batchEntryForm.ApplyDefaultValueIfNotSet("TaxDisc", decimal.Zero, transaction);
            batchEntryForm.ApplyDefaultValueIfNotSet("TaxBasis", decimal.Zero, transaction);
            batchEntryForm.ApplyDefaultValueIfNotSet("TaxAmount", decimal.Zero, transaction);
            batchEntryForm.ApplyDefaultValueIfNotSet("Amount", decimal.Zero, transaction);
            // A tax code (property 195) is required when property 275 or property 280 is non-zero.
            // A missing value counts as "0". Both values are parsed on every call, so each must be
            // a valid decimal.
            if (string.IsNullOrEmpty(batchEntryForm.GetProperty(195).Value?.ToString()) & (decimal.Parse(batchEntryForm.GetProperty(275).Value?.ToString() ?? "0") != decimal.Zero | decimal.Parse(batchEntryForm.GetProperty(280).Value?.ToString() ?? "0") != decimal.Zero))
            {
                throw new Exception("TaxCode is required when Tax or Retainage Tax have value.");
            }
        }

        private void DeactivateFieldsAccordingToBusinessRules(Form contractInvoiceLineForm)
        {
            // Only lines that LineTypeIsOther reports as "other" have properties 162 and 220
            // deactivated.
            if (ARInvoiceEntryLines.LineTypeIsOther(contractInvoiceLineForm))
            {
                contractInvoiceLineForm.DeactivateFormProperties(
                    new int[]
                    {
                        162,
                        220,
                    }
                );
            }
        }   

        /// <summary>
        /// Adds every entry of LineItems as a record on one line form and saves them all together.
        /// A failed save is turned into a failed result, while exceptions thrown by any line
        /// propagate.
        /// </summary>
        protected virtual Task<BaseEventReturn> AddLines(
            BatchEntryConfig batchEntryConfig,
            JObject inputJObject,
            IDictionary<string, object> savedRecordSet,
            IDbTransaction transaction)
        {
            Form contractInvoiceLineForm = GetContractInvoiceLineForm(transaction);
            var lineNumber = 1;
            var co = batchEntryConfig.Co;
            // The GL company and company configuration are looked up once and shared by all lines.
            int? glCo = GetGLCoGivenARCo(co, transaction);
            var companyInfo = GetCompanyGroupConfiguration(co);

            var addLineParams = new AddLineParams
            {
                BatchEntryConfig = batchEntryConfig,
                CompanyInfo = companyInfo,
                Form = contractInvoiceLineForm,
                GLCo = glCo,
                SavedRecordSet = savedRecordSet,
                Transaction = transaction
            };
            // Credit-memo application data is attached only when the header carries both
            // AppliedMth and AppliedTrans.
            if (inputJObject["AppliedMth"]?.Value<string>() != null && inputJObject["AppliedTrans"]?.Value<int>() != null)
            {
                addLineParams.CreditMemoApplyProperties = new CreditMemoApplyProperties
                {
                    AppliedMth = inputJObject["AppliedMth"].Value<string>(),
                    AppliedTrans = inputJObject["AppliedTrans"].Value<int>()
                };
            }

            // The cast expects LineItems to be an array. An entry that is not an object becomes a
            // null Line.
            foreach (var line in (JArray)inputJObject["LineItems"])
            {
                // One AddLineParams instance is updated on each pass, so only Line and LineNumber
                // change between lines.
                addLineParams.Line = line as JObject;
                addLineParams.LineNumber = lineNumber;

                AddNewLine(addLineParams);

                // The next default number follows the ARLine actually used. For example, if the
                // first line supplies ARLine 10, the next line without one gets 11.
                lineNumber = int.Parse(contractInvoiceLineForm.GetProperty("ARLine").Value.ToString());
                lineNumber++;
            }

            var (saveSuccessful, data, validationResults) = contractInvoiceLineForm.Save(transaction);
            if (saveSuccessful)
            {
                return Task.FromResult(new BaseEventReturn { Success = true });
            }

            return Task.FromResult(validationResults.ConvertToFailedBaseEventReturn());
        }

        protected override Dictionary<string, List<CacheChange>> GetCacheChanges(int keyID, IDbConnection conn)
        {
            // Cache changes come from the shared invoice-entry helper, using this handler's system
            // configuration and logger.
            return FrmArInvoiceEntryMethods.GetCacheChanges(keyID, SystemConfig, Logger);
        }


        protected int? GetGLCoGivenARCo(int arco, IDbTransaction transaction)
        {
            // TOP 1 allows at most one row. Dapper's QuerySingle throws when no ARCO row matches,
            // and the result is null when the row's GLCo is null.
            return transaction.Connection.QuerySingle<int?>(
                "SELECT TOP 1 GLCo FROM ARCO WITH (NOLOCK) WHERE ARCo = @ARCo"
                , new Dictionary<string, object>
                {
                    { "ARCo", arco },
                },
                transaction
            );
        }

        /// <summary>
        /// Fills the derived money fields of the current line: base amount, tax basis, tax amount,
        /// total, retainage pair and GL account.
        /// </summary>
        protected void CalculateAmountAndTax(IDbTransaction transaction, Form contractInvoiceLineForm)
        {
            string uniqty = contractInvoiceLineForm.GetProperty(145).Value?.ToString();
            string cost = contractInvoiceLineForm.GetProperty(235).Value?.ToString();
            string prevuniqty = contractInvoiceLineForm.GetProperty(320).Value?.ToString();
            string prevcost = contractInvoiceLineForm.GetProperty(225).Value?.ToString();
            string matlValue = contractInvoiceLineForm.GetProperty(215).Value?.ToString();
            string sublumpvalue = contractInvoiceLineForm.GetProperty(205).Value?.ToString();            
            // Property 205 defaults to zero on the form, while the null string read above is still
            // what goes into the base-amount defaulting.
            if(sublumpvalue == null)
            {
                contractInvoiceLineForm.ApplyDefaultValueIfNotSet(205, 0d, transaction);
            }
            string baseAmount = contractInvoiceLineForm.GetProperty(245).Value?.ToString();
            // The defaulted base amount is used only in the calculations below; property 245
            // itself is not updated here.
            string defaultedBaseAmount = FrmArInvoiceEntryMethods.DefaultingForAmount(baseAmount, uniqty, cost, prevuniqty, sublumpvalue, prevcost, matlValue);

            string fTaxCode = contractInvoiceLineForm.GetProperty(195).Value?.ToString();
            string arcoTaxRetg = contractInvoiceLineForm.GetProperty(1030).Value?.ToString();
            string arcoSeparateRetgTax = contractInvoiceLineForm.GetProperty(1035).Value?.ToString();
            string retainage = contractInvoiceLineForm.GetProperty(300).Value?.ToString();

            // TaxBasis and TaxAmount are computed lazily and only when they are unset, so
            // caller-supplied values are kept.
            contractInvoiceLineForm.ApplyDefaultValueIfNotSet("TaxBasis", () => FrmArInvoiceEntryMethods.DefaultingForTaxBasis(
                contractInvoiceLineForm.GetProperty(265).Value?.ToString(), 
                null,
                null, 
                fTaxCode, arcoTaxRetg, arcoSeparateRetgTax, defaultedBaseAmount, retainage
            ), transaction);

            string taxRate = contractInvoiceLineForm.GetProperty(137).Value?.ToString();
            contractInvoiceLineForm.ApplyDefaultValueIfNotSet("TaxAmount", () => FrmArInvoiceEntryMethods.DefaultingForTaxAmount(
                contractInvoiceLineForm.GetProperty(275).Value?.ToString(),
                null,
                fTaxCode,
                taxRate,
                contractInvoiceLineForm.GetProperty(265).Value?.ToString()
            ), transaction);


            // Retainage tax is read after the tax defaults so the total includes the current
            // values.
            string retgTax = contractInvoiceLineForm.GetProperty(280).Value?.ToString();

            SetAmount(transaction, contractInvoiceLineForm, defaultedBaseAmount, retgTax);
            const string DecimalZero = "0.0000";
            // Comparisons here are exact string matches. A percentage other than "0.0000" drives
            // the amount; otherwise a retainage other than "0.00" drives the percentage; otherwise
            // both are zeroed.
            string retgpct = contractInvoiceLineForm.GetProperty(138).Value?.ToString() ?? DecimalZero;
            if (retgpct != DecimalZero)
            {
                // Example: with RetgPct "10.0000", Retainage is recomputed from the base amount
                // and units using that percentage, and any earlier amount is overwritten.
                string calcedRetainage = FrmArInvoiceEntryMethods.CalcRetg(defaultedBaseAmount, uniqty, retgpct);
                contractInvoiceLineForm.SetFormPropertyAndActivate("RetgPct", retgpct, transaction);
                contractInvoiceLineForm.SetFormPropertyAndActivate("Retainage", calcedRetainage, transaction);
            }
            else
            {
                if (retainage != "0.00")
                {
                    string calcedRetgpct = FrmArInvoiceEntryMethods.CalcRetgPct(defaultedBaseAmount, uniqty, retainage);
                    contractInvoiceLineForm.SetFormPropertyAndActivate("Retainage", retainage, transaction);
                    contractInvoiceLineForm.SetFormPropertyAndActivate("RetgPct", calcedRetgpct, transaction);
                }
                else
                {
                    contractInvoiceLineForm.SetFormPropertyAndActivate("RetgPct", DecimalZero, transaction);
                    contractInvoiceLineForm.SetFormPropertyAndActivate("Retainage", "0.00", transaction);
                }        
            }          
            
            // Reads the saved header's transaction type, revenue GL account and contract by
            // joining the header to its receivable type. The header for this BatchSeq must exist
            // with a RecType found in ARRT, because results is dereferenced below without a null
            // check.
            var results = transaction.Connection.QueryFirstOrDefault<HeaderInfo>(@"SELECT 
	            h.ARTransType, 
	            t.GLRevAcct, 
	            h.Contract 
            FROM 
	            ARBH h (NOLOCK) 
	            JOIN ARRT t (NOLOCK) ON
		            h.Co = t.ARCo AND 
		            h.RecType = t.RecType
            where 
	            Co = @Co AND 
	            Mth = @Mth AND 
	            BatchId = @BatchId AND 
	            BatchSeq = @BatchSeq"
                , new
                {
                    Co = contractInvoiceLineForm.GetProperty("Co").Value,
                    Mth = contractInvoiceLineForm.GetProperty("Mth").Value,                    
                    BatchId = contractInvoiceLineForm.GetProperty("BatchId").Value,
                    BatchSeq = contractInvoiceLineForm.GetProperty("BatchSeq").Value,
                }
                , transaction
            );

            // For a contract invoice, GLAcct defaults from property 143 only when property 161 has
            // a value.
            if (string.IsNullOrEmpty(results.Contract)) // Open invoice - not related to contract.
            {
                contractInvoiceLineForm.ApplyDefaultValueIfNotSet("GLAcct", results.GLRevAcct, transaction);
            }
            else
            {
                if (!string.IsNullOrEmpty(contractInvoiceLineForm.GetProperty(161)?.Value?.ToString()))
                {
                    contractInvoiceLineForm.ApplyDefaultValueIfNotSet("GLAcct", contractInvoiceLineForm.GetProperty(143).Value, transaction);
                }
            }
        }

        /// <summary>
        /// The total combines the base amount, the TaxAmount field and the retainage tax. A null
        /// base or tax amount is passed as "0", while retgTax is passed as read.
        /// </summary>
        protected virtual void SetAmount(IDbTransaction transaction, Form contractInvoiceLineForm, string defaultedBaseAmount, string retgTax)
        {
            string amount = FrmArInvoiceEntryMethods.CalcTotalAmount(
                defaultedBaseAmount ?? "0", 
                contractInvoiceLineForm.GetProperty("TaxAmount").Value?.ToString() ?? "0", 
                retgTax);
            contractInvoiceLineForm.SetFormPropertyAndActivate("Amount", amount, transaction);

        }

        /// <summary>
        /// A non-empty __BaseAmount from the line item is written to property 245 before
        /// defaulting, so CalculateAmountAndTax starts from it. A null line item or an empty value
        /// leaves 245 unchanged.
        /// </summary>
        protected virtual void SetBaseAmount(JObject lineItem, IDbTransaction transaction, Form contractInvoiceLineForm)
        {
            var baseAmount = lineItem?["__BaseAmount"]?.Value<string>();
            if (!string.IsNullOrEmpty(baseAmount))
            {
                contractInvoiceLineForm.SetFormPropertyAndActivate(245, baseAmount, transaction);
            }
        }
    }
}
