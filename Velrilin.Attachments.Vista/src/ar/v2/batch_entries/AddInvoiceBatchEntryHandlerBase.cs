/*
 * Adds an AR invoice batch entry. The header form binds month and batch from the batch config.
 * BeforeBatchEntryAction forces add/invoice values, fills RecType from form fields when the input
 * gave none, and then runs a subclass hook. After the header is saved, AfterBatchEntryAction adds
 * line items and then misc distributions, stopping at the first failure. Lines share one line
 * form: each record is keyed to the saved header, passed to the BeforeAddNewLine hook, given zero
 * defaults, and then all records are saved together. All database work runs on the caller's
 * IDbTransaction.
 */
using Dapper;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ActionProcessor.BatchEntryOperations.v1;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using Velrilin.Attachments.Vista.ar.v2._Models;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormTooling;
using GnetLogger;
using PriviNia.Core;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Vista.ar.v2.batch_entries
{
    /// <summary>
    /// Provides the base logic for creating AR Invoice transactions.
    /// </summary>
    public abstract class AddInvoiceBatchEntryHandlerBase
        : BatchEntryAddHandlerBase
    {
        /// <summary>
        /// Responsible for providing child classes with access to their settings for use
        /// in overriding methods.
        /// </summary>
        /// <param name="addLineParams">The parameters used by overriding methods.</param>
        protected abstract void BeforeAddNewLine(AddLineParams addLineParams);

        /// <summary>
        /// Passes the ARBH name, the cache path and the form name to the base class. The cache path
        /// is the same key that FrmArInvoiceEntryMethods.GetCacheChanges uses for the entry's
        /// upsert, and the form name matches the one GetBatchEntryForm loads.
        /// </summary>
        protected AddInvoiceBatchEntryHandlerBase(
            ViewpointSystemConfig systemConfig,
            GnetLogger.ILogger logger,
            IOrganizationContext organizationContext)
            : base(systemConfig, logger, organizationContext, "ARBH", "ar/2/data/batch_entries"
                  , "ARInvoiceEntry")
        {
        }

        /// <summary>
        /// Loads the header form keyed by Co and binds form properties 1 and 2 to the
        /// BatchEntryConfig members Mth and BatchId.
        /// </summary>
        protected override Form GetBatchEntryForm(IDbTransaction transaction)
        {
            return FormFactory.LoadForm<Form>("ARInvoiceEntry", transaction, "Co", formPropertyOverrides: new Dictionary<int, string> {
                [1] = nameof(BatchEntryConfig.Mth), [2] = nameof(BatchEntryConfig.BatchId)
            });
        }

        /// <summary>
        /// Uses the same loading pattern for the line form, with Mth, BatchId and BatchSeq bound at
        /// properties 1000, 1010 and 1020. AddLines loads it once per header and reuses it for
        /// every line.
        /// </summary>
        protected Form GetContractInvoiceLineForm(IDbTransaction transaction)
        {
            return FormFactory.LoadForm<Form>("ARInvoiceEntryLines", transaction, "Co", formPropertyOverrides: new Dictionary<int, string> {
                [1000] = nameof(BatchEntryConfig.Mth), [1010] = nameof(BatchEntryConfig.BatchId), [1020] = "BatchSeq"
            });
        }

        /// <summary>
        /// Subclass hook that runs last in BeforeBatchEntryAction, after the fixed values and
        /// RecType are set. Its result becomes that method's result, and the default reports
        /// success without changing anything.
        /// </summary>
        protected virtual Task<BaseEventReturn> BeforeAddInvoiceBatchEntry(BatchEntryConfig batchEntryConfig,
            JObject inputJObject, Form form, IDbTransaction transaction)
        {
            return Task.FromResult(new BaseEventReturn
            {
                Success = true
            });
        }

        protected override Task<BaseEventReturn> BeforeBatchEntryAction(BatchEntryConfig batchEntryConfig, JObject inputJObject, Form form, IDbTransaction transaction)
        {
            form.SetAllFormPropertiesToActive();
            form.SetFormPropertyAndActivate(nameof(FormARBH.TransType), "A", transaction);
            form.SetFormPropertyAndActivate(nameof(FormARBH.Source), "AR Invoice", transaction);
            form.SetFormPropertyAndActivate(nameof(FormARBH.ARTransType), "I", transaction);
            // Validation runs after those three values are set, and PayTerms is then copied from
            // property 7 as the form holds it at that point.
            form.ValidateActiveRecord();
            form.SetProperty(nameof(FormARBH.PayTerms), form.GetProperty(7).Value, transaction);
            // RecType is defaulted only when the input has no RecType or a null one. If property
            // 84 is empty, property 26 is used (the error text calls it the customer's); otherwise
            // property 85 is used (the contract's). The chosen value must parse as an integer or
            // the call throws. An empty source leaves property 81 unset.
            if (inputJObject["RecType"]?.Value<object>() == null)
            {
                if (string.IsNullOrEmpty(form.PropValue<string>(84)))
                {
                    if (!string.IsNullOrEmpty(form.PropValue<string>(26)))
                    {
                        if (int.TryParse(form.PropValue<string>(26), out var customerRecType))
                        {
                            form.SetProperty(81, customerRecType, transaction);
                        }
                        else
                        {
                            throw new Exception("Invalid RecType from Customer: " + form.PropValue<string>(26));
                        }
                    }
                }
                else if (!string.IsNullOrEmpty(form.PropValue<string>(85)))
                {
                    if (int.TryParse(form.PropValue<string>(85), out var contractRecType))
                    {
                        form.SetProperty(81, contractRecType, transaction);
                    }
                    else
                    {
                        throw new Exception("Invalid RecType from Contract: " + form.PropValue<string>(85));
                    }
                }
            }
            return BeforeAddInvoiceBatchEntry(batchEntryConfig, inputJObject, form, transaction);
        }

        /// <summary>
        /// Runs after the header record is saved; savedRecordSet supplies the BatchSeq and RecType
        /// that the child records copy. Lines are added before misc distributions, and a failure in
        /// either is returned at once, so distributions are not attempted after failed lines. A
        /// missing or empty array skips its step.
        /// </summary>
        protected override async Task<BaseEventReturn> AfterBatchEntryAction(BatchEntryConfig batchEntryConfig, JObject inputJObject, IDictionary<string, object> savedRecordSet, IDbTransaction transaction)
        {
            if (inputJObject["LineItems"]?.Any() == true)
            {
                BaseEventReturn linesResult = await AddLines(batchEntryConfig, inputJObject, savedRecordSet, transaction);
                if (!linesResult.Success)
                {
                    return linesResult;
                }
            }
            if (inputJObject["MiscDistributions"]?.Any() == true)
            {
                BaseEventReturn miscDistributionsResult = MiscDistributionsMethods.AddMiscDistributions(batchEntryConfig, inputJObject, savedRecordSet, transaction);
                if (!miscDistributionsResult.Success)
                {
                    return miscDistributionsResult;
                }
            }
            return new BaseEventReturn
            {
                Success = true
            };
        }

        /// <summary>
        /// Adds one record to the shared line form and fills it in an order where later writes win:
        /// Tax values, then the line's own values, then ARLine, Mth, BaseAmount, batch keys, GLCo,
        /// the header BatchSeq and RecType, and TransType. The subclass hook runs next, and the
        /// zero defaults come last.
        /// </summary>
        private void AddNewLine(AddLineParams addLineParams, string transType)
        {
            JObject line = addLineParams.Line;
            IDbTransaction transaction = addLineParams.Transaction;
            BatchEntryConfig batchEntryConfig = addLineParams.BatchEntryConfig;
            Form form = addLineParams.Form;
            IDictionary<string, object> savedRecordSet = addLineParams.SavedRecordSet;
            int? glCo = addLineParams.GLCo;
            JToken tax = line["Tax"];
            form.Add(transaction, batchEntryConfig.Co);
            form.SetAllFormPropertiesToActive();
            form.SetFormPropertiesAndActivateFromJToken(tax, transaction);
            // Because the line values are applied after Tax, a field present in both takes the
            // line's value, and the fixed keys below overwrite anything the input gave for them.
            form.SetFormPropertiesAndActivateFromJToken(line, transaction);
            form.SetProperty(nameof(FormARIB.ARLine), addLineParams.LineNumber, transaction);
            form.SetFormPropertyAndActivate(nameof(FormARIB.Mth), batchEntryConfig.Mth, transaction);
            // BaseAmount goes to property 245 only when it is present and non-empty; otherwise
            // whatever the line values put in that property stays.
            JToken baseAmountToken = line["BaseAmount"];
            string baseAmount = ((baseAmountToken != null) ? baseAmountToken.Value<string>() : ((string)null));
            if (!string.IsNullOrEmpty(baseAmount))
            {
                form.SetFormPropertyAndActivate(245, baseAmount, transaction);
            }
            form.SetFormPropertyAndActivate(nameof(FormARIB.BatchId), batchEntryConfig.BatchId, transaction);
            form.SetFormPropertyAndActivate(nameof(FormARIB.Co), batchEntryConfig.Co, transaction);
            form.SetFormPropertyAndActivate(nameof(FormARIB.GLCo), glCo, transaction);
            form.SetFormPropertyAndActivate(nameof(FormARIB.BatchSeq), savedRecordSet[nameof(FormARIB.BatchSeq)], transaction);
            // RecType is copied from the saved header when it has a value. A header RecType of "3"
            // becomes 3, while a non-numeric one throws and aborts the whole AddLines call before
            // anything is saved.
            if (savedRecordSet["RecType"] != null && !string.IsNullOrEmpty(savedRecordSet["RecType"].ToString()))
            {
                if (int.TryParse(savedRecordSet["RecType"].ToString(), out var recType))
                {
                    form.SetFormPropertyAndActivate(nameof(FormARIB.RecType), recType, transaction);
                }
                else
                {
                    throw new Exception($"Invalid RecType from Header: {savedRecordSet["RecType"]}");
                }
            }
            form.SetFormPropertyAndActivate(nameof(FormARIB.TransType), transType, transaction);
            // The hook sees the fully keyed record, so an override can read or change any of these
            // fields before the defaults apply.
            BeforeAddNewLine(addLineParams);
            // Each amount field that neither the input nor the hook set gets 0, so the hook's
            // values are never replaced.
            form.ApplyDefaultValueIfNotSet(nameof(FormARIB.RetgTax), 0m, transaction);
            form.ApplyDefaultValueIfNotSet(nameof(FormARIB.DiscOffered), 0m, transaction);
            form.ApplyDefaultValueIfNotSet(nameof(FormARIB.TaxDisc), 0m, transaction);
            form.ApplyDefaultValueIfNotSet(nameof(FormARIB.TaxBasis), 0m, transaction);
            form.ApplyDefaultValueIfNotSet(nameof(FormARIB.TaxAmount), 0m, transaction);
            form.ApplyDefaultValueIfNotSet(nameof(FormARIB.Amount), 0m, transaction);
        }

        /// <summary>
        /// Builds every line on one line form and saves them together; transType is A unless a
        /// caller passes another value. GLCo and the company group configuration are looked up once
        /// for the AR company and shared by every line through one AddLineParams that is updated in
        /// place.
        /// </summary>
        protected virtual Task<BaseEventReturn> AddLines(BatchEntryConfig batchEntryConfig,
            JObject inputJObject, IDictionary<string, object> savedRecordSet,
            IDbTransaction transaction, string transType = "A")
        {
            Form contractInvoiceLineForm = GetContractInvoiceLineForm(transaction);
            // Line numbers start at 1. After each add, the next number is the ARLine the form then
            // holds plus one: three unchanged items get 1, 2 and 3, but if the hook set ARLine to
            // 10, the next line gets 11.
            int lineNumber = 1;
            int co = batchEntryConfig.Co;
            int? gLCoGivenARCo = GetGLCoGivenARCo(co, transaction);
            var companyGroupConfiguration = GetCompanyGroupConfiguration(co);
            AddLineParams invoicesData = new AddLineParams
            {
                BatchEntryConfig = batchEntryConfig,
                CompanyInfo = companyGroupConfiguration,
                Form = contractInvoiceLineForm,
                GLCo = gLCoGivenARCo,
                SavedRecordSet = savedRecordSet,
                Transaction = transaction
            };
            foreach (JToken lineItem in inputJObject["LineItems"])
            {
                invoicesData.Line = lineItem as JObject;
                invoicesData.LineNumber = lineNumber;
                AddNewLine(invoicesData, transType);
                lineNumber = int.Parse(contractInvoiceLineForm.GetProperty(nameof(FormARIB.ARLine)).Value.ToString());
                lineNumber++;
            }
            (bool success, IEnumerable<IDictionary<string, object>> _, IEnumerable<ValidationResult> validationResults) = contractInvoiceLineForm.Save(transaction);
            // Lines are saved in one call after the loop, so a validation failure returns the
            // results for the whole set of lines rather than stopping at a single item.
            if (!success)
            {
                return Task.FromResult(validationResults.ConvertToFailedBaseEventReturn());
            }
            return Task.FromResult(new BaseEventReturn
            {
                Success = true
            });
        }

        /// <summary>
        /// Delegates to FrmArInvoiceEntryMethods.GetCacheChanges, which reads the entry and its
        /// lines by KeyID through its own readers built from SystemConfig.
        /// </summary>
        protected override Dictionary<string, List<CacheChange>> GetCacheChanges(int keyID, IDbConnection conn)
        {
            return FrmArInvoiceEntryMethods.GetCacheChanges(keyID, SystemConfig, Logger);
        }

        /// <summary>
        /// Looks up the GL company for an AR company in ARCO. Dapper's QuerySingle throws when no
        /// row matches, TOP 1 stops it from throwing on duplicate rows, and a null GLCo column
        /// comes back as null.
        /// </summary>
        protected int? GetGLCoGivenARCo(int arco, IDbTransaction transaction)
        {
            return transaction.Connection.QuerySingle<int?>("SELECT TOP 1 GLCo FROM ARCO WITH (NOLOCK) WHERE ARCo = @ARCo", new Dictionary<string, object>
            {
                ["ARCo"] = arco
            }, transaction);
        }
    }
}
