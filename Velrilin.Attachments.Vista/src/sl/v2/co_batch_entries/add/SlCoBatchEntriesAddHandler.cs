/*
 * Adds one entry to a subcontract change-order batch, and when asked also creates a new
 * subcontract line item for it in the same transaction. BeforeFormLoad saves the request's SLItem
 * and SL tokens in fields and removes SLItem from the input. BeforeBatchEntryAction then checks
 * the item against SLIT and fills form defaults. It inserts a new item when NewLineItem is given
 * and applies the unit-of-measure rules to the change amounts. AfterBatchEntryAction later reads
 * the same fields, so both action methods rely on BeforeFormLoad having run first in the same
 * handler instance.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor.BatchEntryOperations.v3;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormToolingV2;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using GnetLogger;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using static Newtonsoft.Json.JsonConvert;
using Dapper;

namespace Velrilin.Attachments.Vista.sl.v2.co_batch_entries.add
{
    /// <summary>
    /// Batch entry handler that passes its fixed batch table, route, form and label values to the
    /// base class and keeps the subcontract and item tokens between event calls.
    /// </summary>
    public class SlCoBatchEntriesAddHandler : BatchEntryAddHandlerBase
    {
        /// <summary>
        /// Either a plain item number or a JObject holding range_low/range_high. Once a new item is
        /// numbered, it is replaced with a JValue of that number, so later Value&lt;int&gt;() calls
        /// see an int.
        /// </summary>
        private JToken _slItemInfo;
        /// <summary>
        /// SL token taken from the request in BeforeFormLoad; read as a string in both action
        /// methods.
        /// </summary>
        private JToken _slInfo;

        public SlCoBatchEntriesAddHandler(
            ViewpointSystemConfig systemConfig,
            ILogger logger,
            IOrganizationContext organizationContext)
            : base(systemConfig, logger, organizationContext, "SLCB", "sl/2/data/co_batch_entries", "SLChangeOrders", "SL Change", null)
        {
        }

        /// <summary>
        /// Only captures the tokens. SL stays in the input, while SLItem is removed so the form
        /// does not load the raw value, which may be a range object; the item is set on the form
        /// later in BeforeBatchEntryAction.
        /// </summary>
        protected override Task<BaseEventReturn> BeforeFormLoad(BatchEntryConfig batchEntryConfig, JObject inputJObject, IDbTransaction transaction)
        {
            _slItemInfo = inputJObject["SLItem"];
            _slInfo = inputJObject["SL"];

            inputJObject.Remove("SLItem");

            return Task.FromResult(new BaseEventReturn
            {
                Success = true
            });
        }

        /// <summary>
        /// Checks the item against the request, picks or creates the line item, and defaults every
        /// form value the batch row needs. Request-shape errors come back as a failed
        /// BaseEventReturn, while unit-of-measure and database errors are thrown.
        /// </summary>
        protected override Task<BaseEventReturn> BeforeBatchEntryAction(BatchEntryConfig batchEntryConfig, JObject inputJObject, Form form, IDbTransaction transaction)
        {
            var newSlLineItem = inputJObject["NewLineItem"];
            var providedPo = inputJObject["SLChangeOrder"]?.Value<string>();

            string sl = _slInfo.Value<string>();

            string description = inputJObject["Description"]?.ToString();

            // When ActDate is absent the current local date is used, formatted yyyy-MM-dd.
            string actDate = inputJObject["ActDate"]?.ToString() ?? DateTime.Now.ToString("yyyy-MM-dd");

            string appChangeOrder = inputJObject["AppChangeOrder"]?.Value<string>() ?? null;

            string notes = inputJObject["Notes"]?.Value<string>() ?? null;

            string newItemDescription = null;

            string um = null;

            form.SetFormPropertyAndActivate("BatchTransType", "A", transaction);
            form.ApplyDefaultValueIfNotSet("ActDate", actDate, transaction);
            form.ApplyDefaultValueIfNotSet("AppChangeOrder", appChangeOrder, transaction);
            form.ApplyDefaultValueIfNotSet("Notes", notes, transaction);

            // True only when SLItem is a plain number that already has a SLIT row on this SL. A
            // range object is never checked and always counts as not existing.
            bool newItemIsProvided = !(_slItemInfo is JObject) && SlItemExistsOnSl(sl, _BatchEntryConfig.Co, _slItemInfo.Value<int>(), transaction);

            // An existing item cannot also be given a NewLineItem, since the new item would reuse
            // its number.
            if (newItemIsProvided && newSlLineItem is JObject)
            {
                return Task.FromResult(new BaseEventReturn
                {
                    Success = false,
                    Errors = new List<ActionError>{
                        new ActionError
                        {
                            Text = $"Provided SLItem already exists on SL: {sl} and a NewLineItem was provided."
                        }
                    }
                });
            }
            else if (!newItemIsProvided && newSlLineItem is null)
            {
                return Task.FromResult(new BaseEventReturn
                {
                    Success = false,
                    Errors = new List<ActionError>{
                        new ActionError
                        {
                            Text = $"Provided SLItem does not exist on SL: {sl} and no new line item details were provided."
                        }
                    }
                });
            }

            // For an existing item the description defaults to the one stored in SLIT, unless the
            // request already set it on the form.
            if (newItemIsProvided)
            {
                if (!form.GetProperty("Description").IsSet)
                {
                    string generatedDescription = GetSLItemDescription(_BatchEntryConfig.Co, sl, _slItemInfo.Value<int>(), transaction);

                    form.ApplyDefaultValueIfNotSet("Description", generatedDescription, transaction);
                }
            }

            // Without SLChangeOrder the entry joins the change order of the batch's latest
            // sequence, or 1 in an empty batch.
            if (providedPo is null)
            {
                int defaultSlco = GetDefaultSlco(_BatchEntryConfig.Co, _BatchEntryConfig.Mth.ToString(), _BatchEntryConfig.BatchId, transaction);

                form.SetFormPropertyAndActivate("SLChangeOrder", defaultSlco, transaction);
            }

            // Creates a new SLIT row through vspSLAddSLIT before the batch entry itself is saved,
            // using the same transaction.
            if (newSlLineItem is JObject)
            {
                Logger.InfoFormat("Adding new SLItem.");

                string job = newSlLineItem["Job"].Value<string>();

                string phase = newSlLineItem["Phase"].Value<string>();

                int jcCType = newSlLineItem["JCCType"].Value<int>();

                int sLItem;

                int slIndex;

                // A range object asks for the next free number in that range; a plain number is
                // used as given.
                if (_slItemInfo is JObject sLItemObj)
                {
                    slIndex = GetNextSlItemNumber(sl, _BatchEntryConfig.Co,sLItemObj, transaction);
                }
                else
                {
                    slIndex = _slItemInfo.Value<int>();
                }

                sLItem = slIndex;

                // Store the chosen number so GetDefaultUM below and AfterBatchEntryAction see an
                // int even when a range was sent.
                _slItemInfo = new JValue(sLItem);

                // Throws if the job has no such phase, so the phase must exist in JCJP before an
                // item can be added for it.
                var (phaseGroup, jcphaseDescription) = GetPhaseGroupAndDescriptionFromPhase(_BatchEntryConfig.Co, job, phase, transaction);

                string overrideValue = GetOverrideValue(_BatchEntryConfig.Co, transaction);

                string notesAddSlItem = newSlLineItem["Notes"]?.Value<string>();

                int? supplier = newSlLineItem["Supplier"]?.Value<int>();

                var (vendorGroup, taxGroup) = GetVendorAndTaxGroupFromCo(
                    _BatchEntryConfig.Co,
                    transaction);

                // A helper form is loaded and filled from NewLineItem and its Tax object, so the
                // form's own defaults can supply tax settings the request leaves out.
                var addSlItemForm = FormFactory.LoadForm<Form>(
                    "SLAddItem",
                    transaction,
                    "SLCo",
                    new Dictionary<int, string> { { 7, "SL" } }
                    );

                addSlItemForm.Add(transaction, _BatchEntryConfig.Co);

                addSlItemForm.SetFormPropertiesAndActivateFromJToken(newSlLineItem, transaction);

                if ((newSlLineItem["Tax"] != null))
                {
                    addSlItemForm.SetFormPropertiesAndActivateFromJToken(newSlLineItem["Tax"], transaction);
                }

                addSlItemForm.SetProperty(15, _BatchEntryConfig.Co, transaction);

                addSlItemForm.SetProperty(20, job, transaction);

                string taxCode = newSlLineItem["Tax"]?["TaxCode"]?.ToString() ?? null;

                // When no TaxCode is sent, the code in property 120 is used only if property 110
                // reads "Y" and 120 has a value; otherwise taxCode stays null and no rate lookup
                // happens.
                if (taxCode is null
                    && addSlItemForm.GetProperty(110).Value.ToString() == "Y"
                    && addSlItemForm.GetProperty(120).Value != null)
                {
                    taxCode = addSlItemForm.GetProperty(120).Value.ToString();
                }

                int? taxType = newSlLineItem["Tax"]?["TaxType"]?.Value<int?>();

                if (taxType is null)
                {
                    // When TaxType is missing it becomes 1 if property 115 is "US" and 3 for any
                    // other value, so taxType is never null after this line.
                    taxType = addSlItemForm.GetProperty(115).Value.ToString() == "US" ? 1 : 3;
                }

                decimal taxRate = 0.00M;

                decimal gstRate = 0.00M;

                um = newSlLineItem["UM"]?.Value<string>();

                string clGLAcct = newSlLineItem["GLAcct"]?.Value<string>();

                // Missing retainage percentages read as 0, and 0 counts as "not given" in the
                // defaulting step below.
                decimal clWcRetPct = newSlLineItem["WCRetPct"]?.Value<decimal>() ?? 0.00M;

                decimal clSmRetPct = newSlLineItem["SMRetPct"]?.Value<decimal>() ?? 0.00M;

                // A NewLineItem Description replaces the JCJP phase description for both the new
                // item and the batch entry's fallback description.
                if (newSlLineItem["Description"] != null)
                {
                    jcphaseDescription = newSlLineItem["Description"].Value<string>();
                }

                newItemDescription = jcphaseDescription;

                // Rates stay 0.00 when there is no tax code.
                if (taxType != null && !string.IsNullOrEmpty(taxCode))
                {
                    (taxRate, gstRate) = GetDefaultTaxRateFromVspHQTaxRateGet(taxCode, taxGroup, taxType, transaction);
                }

                // The item number is set on the batch form before the SLIT row is inserted; if the
                // insert throws, this method does not return.
                form.SetFormPropertyAndActivate("SLItem", sLItem, transaction);

                // The defaulting procedure runs if any one of the four values is missing. Only the
                // missing values are replaced, but it throws if the procedure returns no UM or GL
                // account, even when only a percentage was missing.
                if (um is null
                    || clWcRetPct == 0.00m
                    || clSmRetPct == 0.00m
                    || clGLAcct is null)
                {
                    var (um_i, clWcRetPct_i, clGLAcct_i) = GetDefaultValuesFromVspJCVCOSTTYPE_GlacctDflt(_BatchEntryConfig.Co, job, phaseGroup, phase, jcCType, overrideValue, transaction);

                    string umDefaulted = um_i;

                    decimal clWcRetPctDefaulted = clWcRetPct_i;

                    string clGLAcctDefaulted = clGLAcct_i;

                    if (um is null)
                    {
                        um = umDefaulted;
                    }

                    if (clGLAcct is null)
                    {
                        clGLAcct = clGLAcctDefaulted;
                    }

                    clWcRetPct = (clWcRetPct != 0.00m) ? clWcRetPct : clWcRetPctDefaulted;
                    // Both retainage percentages fall back to the one retainage value the
                    // procedure returns. For example, WCRetPct 10 and SMRetPct absent with
                    // procedure value 5 gives wcret 10 and smret 5.
                    clSmRetPct = (clSmRetPct != 0.00m) ? clSmRetPct : clWcRetPctDefaulted;
                }

                var addSlItemRequest = new AddSlItemRequest()
                {
                    co = _BatchEntryConfig.Co,
                    sl = sl,
                    slitem = sLItem,
                    jcco = _BatchEntryConfig.Co,
                    job = job,
                    phasegrp = phaseGroup,
                    phase = phase,
                    jcctype = jcCType,
                    desc = jcphaseDescription,
                    um = um,
                    glco = _BatchEntryConfig.Co,
                    glacct = clGLAcct,
                    wcret = clWcRetPct,
                    smret = clSmRetPct,
                    vendorgrp = vendorGroup,
                    supplier = supplier,
                    notes = notesAddSlItem,
                    taxgroup = taxGroup,
                    taxcode = taxCode,
                    taxtype = taxType,
                    taxrate = taxRate,
                    gstrate = gstRate
                };

                // Throws on a non-zero return code or if the new row cannot be found afterwards.
                AddSlItem(addSlItemRequest, transaction);
            }
            else
            {
                // An existing item's number goes to the form unchanged.
                form.SetFormPropertyAndActivate("SLItem", _slItemInfo.Value<int>(), transaction);
            }

            string changeCurUnits = inputJObject["ChangeCurUnits"]?.Value<string>();

            string curUnitCost = inputJObject["CurUnitCost"]?.Value<string>();

            string changeCurCost = inputJObject["ChangeCurCost"]?.Value<string>();

            // For an existing item the UM is read from its SLIT row; a new item already has it
            // from the request or the defaulting procedure.
            if (um is null)
            {
                um = GetDefaultUM(_BatchEntryConfig.Co, sl, _slItemInfo.Value<int>(), transaction);
            }

            // Lump-sum ("LS") items take only ChangeCurCost; other UMs take ChangeCurUnits, plus
            // CurUnitCost but only for a new item. For example, UM "EA" with ChangeCurCost "150"
            // throws at the third check.
            if (changeCurUnits != null && um == "LS")
            {
                throw new Exception("ChangeCurUnits can only be provided if the UM for this SL Item is NOT LS.");
            }
            if (curUnitCost != null)
            {
                if (um == "LS" || newSlLineItem is null)
                {
                    throw new Exception("CurUnitCost can only be provided when adding a new line items and the UM is NOT LS.");
                }
            }
            if (changeCurCost != null && um != "LS")
            {
                throw new Exception("ChangeCurCost can only be provided if the UM for this SL Item is LS.");
            }

            // Absent amounts become "0.00" so the parses below always have a string to read.
            if (changeCurUnits is null)
            {
                changeCurUnits = "0.00";
            }
            if (curUnitCost is null)
            {
                curUnitCost = "0.00";
            }
            if (changeCurCost is null)
            {
                changeCurCost = "0.00";
            }

            // Each value is parsed as a decimal, so a non-numeric amount in the request throws
            // here.
            form.ApplyDefaultValueIfNotSet("ChangeCurUnits", decimal.Parse(changeCurUnits), transaction);
            form.ApplyDefaultValueIfNotSet("CurUnitCost", decimal.Parse(curUnitCost), transaction);
            form.ApplyDefaultValueIfNotSet("ChangeCurCost", decimal.Parse(changeCurCost), transaction);
            form.SetFormPropertyAndActivate("UM", um, transaction);

            // An explicit Description wins; otherwise the new item's description is used, which
            // stays null for an existing item.
            if (description is null)
            {
                description = newItemDescription;
            }

            form.ApplyDefaultValueIfNotSet("Description", description, transaction);

            // Tax change fields default to zero.
            form.ApplyDefaultValueIfNotSet("ChgToTax", 0.00M, transaction);
            form.ApplyDefaultValueIfNotSet("ChgToJCCmtdTax", 0.00M, transaction);

            return Task.FromResult(new BaseEventReturn { Success = true });
        }

        /// <summary>
        /// After the row is saved, runs vspSLContractInfoGet for the stored SL and item number and
        /// the batch month, id and sequence, then continues with the base handling. A non-zero
        /// status throws with the procedure's message.
        /// </summary>
        protected override Task<BaseEventReturn> AfterBatchEntryAction(BatchEntryConfig batchEntryConfig, JObject inputJObject, IDictionary<string, object> savedRecordSet, IDbTransaction transaction)
        {
            var (status, returnMessage) = StoredProcedures.vspSLContractInfoGet(
                _BatchEntryConfig.Co,
                _slInfo.ToString(),
                _BatchEntryConfig.BatchId,
                (DateTime)_BatchEntryConfig.Mth, _BatchEntryConfig.BatchSeq,
                _slItemInfo.Value<int>(),
                transaction);

            if (status != 0)
            {
                throw new Exception($"Error while runnin procedure vspSLContractInfoGet with message: {returnMessage}");
            }

            return base.AfterBatchEntryAction(batchEntryConfig, inputJObject, savedRecordSet, transaction);
        }

        /// <summary>
        /// Returns null when no SLIT row matches.
        /// </summary>
        private string GetSLItemDescription(int co, string sl, int slitem, IDbTransaction transaction)
        {
            return transaction.Connection.ExecuteScalar<string>("SELECT [Description] FROM SLIT WITH (NOLOCK) WHERE SLCo = @Slco AND SL = @Sl AND SLItem = @Slitem", new
            {
                Slco = co,
                Sl = sl,
                Slitem = slitem
            }, transaction: transaction);
        }

        /// <summary>
        /// Returns null when no SLIT row matches, and then neither the "LS" nor the non-"LS" rules
        /// apply as for a known UM.
        /// </summary>
        private string GetDefaultUM(int co, string sl, int slItem, IDbTransaction tran)
        {
            return tran.Connection.ExecuteScalar<string>(@"SELECT UM FROM SLIT WITH (NOLOCK) WHERE SLCo = @Co AND SL = @Sl AND SLItem = @SlItem",
                new
                {
                    Co = co,
                    Sl = sl,
                    SlItem = slItem
                }, transaction: tran);
        }

        /// <summary>
        /// Reads the SLChangeOrder of the highest BatchSeq in the same company, month and batch.
        /// </summary>
        private int GetDefaultSlco(int co, string mth, int batchId, IDbTransaction tran)
        {
            var slco = tran.Connection.ExecuteScalar<int?>(
                @"
                SELECT SLChangeOrder
                FROM SLCB WITH (NOLOCK)
                WHERE Co = @Co AND Mth = @Mth AND BatchId = @BatchId AND BatchSeq = (
                    SELECT MAX(BatchSeq) BatchSeq
                    FROM SLCB WITH (NOLOCK)
                    WHERE Co = @Co AND Mth = @Mth AND BatchId = @BatchId)",
                new
                {
                    Co = co,
                    Mth = mth,
                    BatchId = batchId,
                }, transaction: tran);

            // No batch rows, or a null change order on the latest one, gives 1.
            if (slco.HasValue) { return slco.Value; }

            return 1;
        }

        /// <summary>
        /// Inserts the SLIT row with vspSLAddSLIT and confirms the insert by reading back its
        /// KeyID.
        /// </summary>
        private void AddSlItem(AddSlItemRequest request, IDbTransaction tran)
        {
            // The request is serialized to JSON and read back as a dictionary, so its serialized
            // property names become the procedure's parameter names.
            var parameters = new DynamicParameters(DeserializeObject<Dictionary<string, object>>(SerializeObject(request)));
            parameters.Add("@msg", dbType: DbType.String, direction: ParameterDirection.Output, size: 255);
            parameters.Add("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);

            tran.Connection.Execute("vspSLAddSLIT", parameters, tran, commandType: CommandType.StoredProcedure);

            // A return code of 0 counts as success; anything else throws with the procedure's
            // @msg.
            if (parameters.Get<int>("@rcode") == 0)
            {
                long? keyId = tran.Connection.ExecuteScalar<long?>("SELECT KeyID FROM SLIT WITH (NOLOCK) WHERE SLCo = @Co AND SL = @Sl AND SLItem = @SlItem", new
                {
                    Co = request.co,
                    Sl = request.sl,
                    SlItem = request.slitem
                }, tran);

                // A zero code without a matching row is still treated as a failure.
                if (keyId is null) { throw new Exception($"Error getting KeyId for SL Item. SL: {request.sl} Item: {request.slitem}"); }

                Logger.InfoFormat("SLItem added to SLIT.");
            }
            else
            {
                string msg = parameters.Get<string>("@msg");
                throw new Exception($"Error inserting new SL Item with message: {msg}");
            }
        }

        /// <summary>
        /// Retrieves Tax Rate and GST Rate information for provided Tax Code. If Tax Type is provided, it is used.
        /// </summary>
        /// <param name="taxCode"></param>
        /// <param name="taxGroup"></param>
        /// <param name="taxType"></param>
        /// <param name="tran"></param>
        /// <returns></returns>
        private (decimal, decimal) GetDefaultTaxRateFromVspHQTaxRateGet(string taxCode, int taxGroup, int? taxType, IDbTransaction tran)
        {
            // @compdate is sent with no value. Among the outputs, only @taxrate, @gstrate and @msg
            // are read.
            var parameters = new DynamicParameters();

            parameters.Add("@taxgroup", taxGroup, dbType: DbType.Int32);
            parameters.Add("@taxcode", taxCode, dbType: DbType.String);
            parameters.Add("@compdate", dbType: DbType.String);
            parameters.Add("@taxtype", taxType.GetValueOrDefault(), dbType: DbType.Int32);
            parameters.Add("@taxrate", dbType: DbType.Decimal, direction: ParameterDirection.Output, precision: 8, scale: 6);
            parameters.Add("@gstrate", dbType: DbType.Decimal, direction: ParameterDirection.Output, precision: 8, scale: 6);
            parameters.Add("@taxphase", dbType: DbType.String, direction: ParameterDirection.Output, size: 255);
            parameters.Add("@taxjcctype", dbType: DbType.Int16, direction: ParameterDirection.Output, size: 255);
            parameters.Add("@pstrate", dbType: DbType.Decimal, direction: ParameterDirection.Output, precision: 8, scale: 6);
            parameters.Add("@msg", dbType: DbType.String, direction: ParameterDirection.Output, size: 255);
            parameters.Add("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);

            // DynamicParameters keeps one entry per name, so this Add replaces the @taxtype added
            // above. When no type is given, the earlier value 0 from GetValueOrDefault is sent.
            if (taxType != null)
            {
                parameters.Add("@taxtype", taxType.Value, dbType: DbType.Int32);
            }

            tran.Connection.Execute("vspHQTaxCodeVal", parameters, tran, commandType: CommandType.StoredProcedure);

            // Any non-zero return code throws with the procedure's message.
            if (!(parameters.Get<int>("@rcode") == 0))
            {
                string msg = parameters.Get<string>("@msg");
                throw new Exception($"Error retrieving tax information from vspHQTaxCodeVal: {msg}");
            }

            // A null output rate becomes 0.00.
            decimal taxRate = parameters.Get<decimal?>("@taxrate") ?? 0.00M;

            decimal gstRate = parameters.Get<decimal?>("@gstrate") ?? 0.00M;

            return (taxRate, gstRate);
        }

        /// <summary>
        /// Retrieves UM and RetainagePct from JCPP or provided CostType override
        /// </summary>
        /// <param name="co"></param>
        /// <param name="job"></param>
        /// <param name="phaseGroup"></param>
        /// <param name="phase"></param>
        /// <param name="jcctype"></param>
        /// <param name="coOverride"></param>
        /// <param name="tran"></param>
        /// <returns></returns>
        private (string, decimal, string) GetDefaultValuesFromVspJCVCOSTTYPE_GlacctDflt(int co, string job, int phaseGroup, string phase, int jcctype, string coOverride, IDbTransaction tran)
        {
            // The return code is not checked; a blank UM or GL account in the outputs is the only
            // failure test. @ctdesc, @costtypeout and @glcostoverride are not read.
            var parameters = new DynamicParameters();

            parameters.Add("@jcco", co, dbType: DbType.Int32);
            parameters.Add("@job", job, dbType: DbType.String);
            parameters.Add("@phasegroup", phaseGroup, dbType: DbType.Int32);
            parameters.Add("@phase", phase, dbType: DbType.String);
            // The cost type number is sent as a string parameter.
            parameters.Add("@costtype", jcctype, dbType: DbType.String);
            parameters.Add("@override", coOverride, dbType: DbType.String);
            parameters.Add("@ctdesc", dbType: DbType.String, direction: ParameterDirection.Output, size: 60);
            parameters.Add("@um", dbType: DbType.String, direction: ParameterDirection.Output, size: 3);
            parameters.Add("@costtypeout", dbType: DbType.Int32, direction: ParameterDirection.Output);
            parameters.Add("@retainpct", dbType: DbType.Decimal, direction: ParameterDirection.Output, precision: 6, scale: 4);
            parameters.Add("@glacct", dbType: DbType.String, direction: ParameterDirection.Output, size: 20);
            parameters.Add("@glcostoverride", dbType: DbType.String, direction: ParameterDirection.Output, size: 1);
            parameters.Add("@msg", dbType: DbType.String, direction: ParameterDirection.Output, size: 255);
            parameters.Add("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);

            tran.Connection.Execute("vspJCVCOSTTYPE_GlacctDflt", parameters, tran, commandType: CommandType.StoredProcedure);

            var glAcout = parameters.Get<string>("@glacct");

            var um = parameters.Get<string>("@um");

            var retainpct = parameters.Get<decimal>("@retainpct");

            // Both values must be non-blank; an empty string or whitespace counts as missing.
            if (string.IsNullOrWhiteSpace(glAcout) || string.IsNullOrWhiteSpace(um))
            {
                throw new Exception("Error when retreiving values from store procedure vspJCVCOSTTYPE_GlacctDflt");
            }

            return (um, retainpct, glAcout);
        }

        /// <summary>
        /// Reads the company's HQCO row and throws when none exists.
        /// </summary>
        private (int, int) GetVendorAndTaxGroupFromCo(int co, IDbTransaction tran)
        {
            var response = tran.Connection.QuerySingleOrDefault(@"SELECT VendorGroup, TaxGroup FROM HQCO WITH (NOLOCK) WHERE HQCo = @Co",
                new
                {
                    Co = co
                }, tran);

            if (response == null) { throw new Exception($"Error retrieving VendorGroup and TaxGroup with provided Co value: {_BatchEntryConfig.Co}"); }

            return (response.VendorGroup, response.TaxGroup);
        }

        /// <summary>
        /// Reads the job phase's group and description from JCJP; a missing phase throws.
        /// </summary>
        private (int, string) GetPhaseGroupAndDescriptionFromPhase(int co, string job, string phase, IDbTransaction tran)
        {
            var response = tran.Connection.QuerySingleOrDefault(
                @"SELECT PhaseGroup, Description FROM JCJP WITH (NOLOCK) WHERE JCCo = @Co AND Job = @Job AND Phase = @Phase",
                new
                {
                    Co = co,
                    Job = job,
                    Phase = phase,
                }, tran);

            if (response == null) { throw new Exception($"Error retrieving SLItem information with provided JCCo: {co}, Job: {job} and Phase: {phase}"); }

            return (response.PhaseGroup, response.Description);
        }

        /// <summary>
        /// Returns null when JCCO has no row for the company; the value is passed unchanged to the
        /// cost-type defaulting procedure.
        /// </summary>
        private string GetOverrideValue(int co, IDbTransaction tran)
        {
            return tran.Connection.ExecuteScalar<string>("SELECT GLCostOveride FROM JCCO WITH (NOLOCK) WHERE JCCo = @Co", new
            {
                Co = co,
            }, transaction: tran);
        }

        /// <summary>
        /// Picks the next item number after the highest existing one, so gaps below the maximum are
        /// never reused. Range checks apply only when both range_low and range_high are present.
        /// </summary>
        private int GetNextSlItemNumber(string sl, int co, JObject slItemObj, IDbTransaction tran)
        {
            if (slItemObj["range_low"] != null && slItemObj["range_high"] != null)
            {
                int rangeLow = slItemObj["range_low"].Value<int>();
                int rangeHigh = slItemObj["range_high"].Value<int>();

                // Zero counts as positive, so a range of 0 to 50 passes, while -1 to 50 throws.
                if ((rangeLow >= 0 && rangeHigh < 0) || (rangeHigh >= 0 && rangeLow < 0))
                {
                    throw new Exception("range_low and range_high must be both positive or both negative.");
                }

                // A negative range counts away from zero: -1, -2, -3 and so on, so its checks work
                // on absolute values.
                bool invertSign = rangeLow < 0 && rangeHigh < 0;

                // The high bound must be at least as far from zero as the low one. For example,
                // low -1 with high -100 passes, but low 100 with high 50 throws.
                if (Math.Abs(rangeHigh) < Math.Abs(rangeLow))
                {
                    var invertMessage = invertSign ? "For those fields (-) does not means a negative value, the order from low to high is -1, -2, -3, -4, ..., -n" : string.Empty;
                    throw new Exception($"'range_high' should be higher than 'range_low'. {invertMessage}");
                }

                // For a negative range the bounds are swapped so the SQL comparisons still run
                // from the smaller to the larger value. For example, low -1 and high -100 query
                // SLItem from -100 to -1.
                object args = invertSign ? new
                {
                    Co = co,
                    Sl = sl,
                    RangeLow = rangeHigh,
                    RangeHigh = rangeLow
                } : new
                {
                    Co = co,
                    Sl = sl,
                    RangeLow = rangeLow,
                    RangeHigh = rangeHigh
                };

                // Existing numbers come back as absolute values, and SL is compared with leading
                // spaces trimmed on both sides.
                IEnumerable<int> existSlItems = tran.Connection.Query<int>(
                    $@"SELECT ABS(SLItem) 
                            FROM SLIT WITH (NOLOCK) 
                            WHERE SLCo = @Co 
                            AND LTRIM(SL) = LTRIM(@Sl)
                            AND SLItem >= @RangeLow
                            AND SLItem <= @RangeHigh", args, tran, buffered: true);

                // An empty range starts at range_low itself, keeping its sign.
                if (existSlItems is null || !existSlItems.Any())
                {
                    return rangeLow;
                }

                // For example, the range 100..199 with items 100 and 101 gives 102; the range
                // -1..-100 with items -1, -2 and -5 gives 6, returned as -6.
                var slItem = existSlItems.Max() + 1;

                // The range is full when the next number would pass range_high's absolute value;
                // for example, an existing 199 in 100..199 throws.
                if (slItem > Math.Abs(rangeHigh))
                {
                    throw new Exception($"Next Available SLItem exceeds rangeHigh: [{slItem}]");
                }

                return invertSign ? slItem * -1 : slItem;
            }

            // Without both bounds, numbering continues after the highest existing item. When
            // there is no item, MAX gives NULL, which is treated as 0 so the first item is 1.
            return tran.Connection.ExecuteScalar<int>(
                $@"SELECT ISNULL(MAX(SLItem), 0) + 1 FROM SLIT WITH (NOLOCK) WHERE SLCo = @Co AND SL = @Sl", new
                {
                    Co = co,
                    Sl = sl
                }, tran);
        }

        /// <summary>
        /// The item counts as present when a SLIT row with a non-null KeyID matches the company, SL
        /// and item number.
        /// </summary>
        private bool SlItemExistsOnSl(string sl, int co, int itemNumber, IDbTransaction transaction)
        {
            var result = transaction.Connection.ExecuteScalar<int?>("SELECT KeyID FROM SLIT WITH (NOLOCK) WHERE SLCo = @Slco AND SL = @Sl AND SLItem = @Slitem", new
            {
                Slco = co,
                Sl = sl,
                Slitem = itemNumber
            }, transaction: transaction);

            return result.HasValue;
        }
    }
}
