/*
 * Adds an AR cash receipt batch entry and its detail lines. GetBatchEntryForm and
 * BeforeBatchEntryAction prepare the ARCashReceipts header form. AfterBatchEntryAction gets the
 * saved header record set, whose BatchSeq keys every detail row. Line items are first checked for
 * repeated apply keys and then handled one at a time by LineType. "A" lines are saved through a
 * separate ARPmtOnAcct form, with tax and amount defaults derived there. "C" lines are matched to
 * an existing invoice line, validated against its open amounts and posted through stored
 * procedures. Every query and save uses the caller's transaction.
 */
using Dapper;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ActionProcessor.BatchEntryOperations.v1;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormTooling;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using PriviNia.Core.SystemInterface;

namespace Velrilin.Attachments.Vista.ar.v2.batch_entries.add_receipt
{
    public class AddReceiptHandler : BatchEntryAddHandlerBase
    {
        /// <summary>
        /// Form property sequence numbers, used in place of property names. The batch month and id
        /// numbers are set on the receipt header form; the others are read or set on the
        /// ARPmtOnAcct form.
        /// </summary>
        public const int BATCH_MTH_SEQ = 5;

        public const int BATCH_ID_SEQ = 10;
        public const int TAXCODE_SEQ = 50;

        /// <summary>
        /// Holds the pre-tax amount. AddAccountItem copies "Amount" into it before "Amount" is
        /// recomputed as this value plus TaxAmount.
        /// </summary>
        public const int BASEAMOUNT_SEQ = 60;
        public const int TAXBASIS_SEQ = 70;
        public const int TAXRATE_SEQ = 510;
        public const int TAX_YN_SEQ = 520;

        public AddReceiptHandler(
           ViewpointSystemConfig systemConfig,
           GnetLogger.ILogger logger,
           PriviNia.Core.IOrganizationContext organizationContext)
           : base(systemConfig, logger, organizationContext,
               "ARBH",
               "ar/2/data/batch_entries",
               "ARCashReceipts", null, false)
        {
        }

        protected override Form GetBatchEntryForm(IDbTransaction transaction)
        {
            // Loaded inside the caller's transaction, so the form's lookups run in the same
            // transaction as the batch writes.
            return FormFactory.LoadForm<Form>("ARCashReceipts", transaction);
        }

        protected override Task<BaseEventReturn> BeforeBatchEntryAction(BatchEntryConfig batchEntryConfig, JObject inputJObject, Form form, IDbTransaction transaction)
        {
            // These three are activated without values, unlike the properties below, which are
            // both set and activated.
            form.ActivateFormProperties(new string[] { "CMCo", "CMAcct", "CustGroup" });

            // Mth and BatchId are read with no null check, so the input must contain both keys.
            form.SetFormPropertyAndActivate(BATCH_MTH_SEQ, inputJObject["Mth"].Value<string>(), transaction);

            form.SetFormPropertyAndActivate(BATCH_ID_SEQ, inputJObject["BatchId"].Value<int>(), transaction);

            // TransType, Source and ARTransType are fixed values and overwrite anything the input
            // supplied.
            form.SetFormPropertyAndActivate("TransType", "A", transaction);
            form.SetFormPropertyAndActivate("Source", "AR Receipt", transaction);
            form.SetFormPropertyAndActivate("ARTransType", "P", transaction);
            // TransDate falls back to today's date, with the time part dropped, only when the
            // input did not set it.
            form.ApplyDefaultValueIfNotSet("TransDate", DateTime.Now.Date, transaction);

            return base.BeforeBatchEntryAction(batchEntryConfig, inputJObject, form, transaction);
        }
        protected override Task<BaseEventReturn> AfterBatchEntryAction(BatchEntryConfig batchEntryConfig,
            JObject inputJObject, IDictionary<string, object> savedRecordSet, IDbTransaction transaction)
        {
            // The null-conditional makes both a missing "LineItems" key and an empty array skip
            // all line processing.
            if (inputJObject["LineItems"]?.Any() == true)
            {
                //Ensure there are not duplicate ApplyMth, ApplyTrans, ApplyLine
                var duplicateVlidateRet = ValidateDuplicatedApplyItems(inputJObject);
                // The duplicate check runs over all lines before any line is written, so a
                // repeated apply key rejects the whole set.
                if (!duplicateVlidateRet.valid)
                {
                    return Task.FromResult(duplicateVlidateRet.evntRet);
                }

                // Lines are handled in input order, and the first failure returns at once. Later
                // lines are then not written, while rows from earlier lines stay in the
                // transaction.
                foreach (JToken item in inputJObject["LineItems"])
                {
                    // Looked up for every line before its LineType is checked. The result is null
                    // when no ARTH row matches, so "C" lines then fail the invoice check and "A"
                    // lines pass.
                    var transType = GetTransType(batchEntryConfig, transaction, item);
                    // LineType is read without a null check. Values other than "A" and "C" fall
                    // through both branches, and the line is not written.
                    if (item["LineType"].Value<string>() == "A")
                    {
                        if (transType == "I")
                        {
                            return Task.FromResult(GetErrorReturn(new List<string> { "ApplyMth", "ApplyTrans", "ApplyLine" }, $"Invalid LineType [{item["LineType"].Value<string>()}]. ApplyMth: [{item["ApplyMth"].Value<string>()}] ApplyTrans: [{item["ApplyTrans"].Value<int>()}] refers to an Invoice"));
                        }

                        var retAdd = AddAccountItem(batchEntryConfig, item, savedRecordSet, transaction);
                        if (retAdd.Success) continue;
                        return Task.FromResult(retAdd);
                    }
                    else if (item["LineType"].Value<string>() == "C")
                    {
                        // An apply target that is missing or not an invoice (null or any type
                        // other than "I") is rejected for "C" lines.
                        if (transType != "I")
                        {
                            return Task.FromResult(GetErrorReturn(new List<string> { "ApplyMth", "ApplyTrans", "ApplyLine" }, $"Invalid LineType [{item["LineType"].Value<string>()}]. ApplyMth: [{item["ApplyMth"].Value<string>()}] ApplyTrans: [{item["ApplyTrans"].Value<int>()}] does not refer to an Invoice"));
                        }

                        var ret = AddInvoiceItem(batchEntryConfig, item, savedRecordSet, transaction);
                        if (!ret.Success) return Task.FromResult(ret);
                    }
                }
            }

            // Misc distributions are added only after every line item has succeeded, and only when
            // the array is present and non-empty.
            if (inputJObject["MiscDistributions"]?.Any() == true)
            {
                var retMisc = MiscDistributionsMethods.AddMiscDistributions(batchEntryConfig, inputJObject, savedRecordSet, transaction);
                if (!retMisc.Success) return Task.FromResult(retMisc);
            }

            // The base step is reached only when all line items and distributions succeeded.
            return base.AfterBatchEntryAction(batchEntryConfig, inputJObject, savedRecordSet, transaction);
        }

        /// <summary>
        /// Reads the ARTransType of the ARTH transaction given by company, ApplyMth and ApplyTrans
        /// without taking locks. When ApplyMth or ApplyTrans is missing, the parameter is null, no
        /// row matches the equality test, and ExecuteScalar returns null.
        /// </summary>
        private static string GetTransType(BatchEntryConfig batchEntryConfig, IDbTransaction transaction, JToken item)
        {
            return transaction.Connection.ExecuteScalar<string>(@"SELECT ARTransType
                    FROM ARTH with (nolock)
                    WHERE
                        ARCo = @ARCo and
                        Mth = @Mth and
                        ARTrans = @ARTrans", new
            {
                ARCo = batchEntryConfig.Co,
                Mth = item["ApplyMth"]?.Value<string>(),
                ARTrans = item["ApplyTrans"]?.Value<int>()
            },
                transaction);
        }

        /// <summary>
        /// Compares every line with every other line by the string values of ApplyMth, ApplyTrans
        /// and ApplyLine. For example, two lines with ("M", 12, 1) give the error "Same ApplyMth,
        /// ApplyTrans, ApplyLine (M, 12, 1) on multiple lines".
        /// </summary>
        private (bool valid, BaseEventReturn evntRet) ValidateDuplicatedApplyItems(JObject inputJObject)
        {
            foreach (JToken item in inputJObject["LineItems"])
            {
                // A line with all three keys empty is skipped as the outer line. A line with only
                // some keys set is still compared, and missing keys match each other as null.
                if (string.IsNullOrEmpty(item["ApplyMth"]?.Value<string>()) &&
                    string.IsNullOrEmpty(item["ApplyTrans"]?.Value<string>()) &&
                    string.IsNullOrEmpty(item["ApplyLine"]?.Value<string>()))
                { continue; }

                foreach (JToken otherItem in inputJObject["LineItems"])
                {
                    // The first test is reference inequality between tokens, so a line is not
                    // compared with itself but two identical lines are.
                    if (item != otherItem &&
                         item["ApplyMth"]?.Value<string>() == otherItem["ApplyMth"]?.Value<string>() &&
                         item["ApplyTrans"]?.Value<string>() == otherItem["ApplyTrans"]?.Value<string>() &&
                         item["ApplyLine"]?.Value<string>() == otherItem["ApplyLine"]?.Value<string>())
                    {
                        return (false, GetErrorReturn(new List<string> { "ApplyMth", "ApplyTrans", "ApplyLine" }, "Same ApplyMth, ApplyTrans, ApplyLine (" + item["ApplyMth"]?.Value<string>() + ", "
                            + item["ApplyTrans"]?.Value<string>() + ", "
                            + item["ApplyLine"]?.Value<string>() + ") on multiple lines"));
                    }
                }
            }

            return (true, null);
        }

        /// <summary>
        /// Asks bspARReceiptDetail for the open amounts of the target invoice's lines. It keeps the
        /// row whose ARLine equals ApplyLine, validates the input against it, then posts the
        /// application with bspARPmtDetailUpdate.
        /// </summary>
        private BaseEventReturn AddInvoiceItem(BatchEntryConfig batchEntryConfig, JToken item, IDictionary<string, object> savedRecordSet, IDbTransaction transaction)
        {
            var ret = transaction.Connection.Query("bspARReceiptDetail", new
            {
                ARCo = batchEntryConfig.Co,
                Mth = batchEntryConfig.Mth.ToString(),
                BatchId = batchEntryConfig.BatchId,
                BatchSeq = (int)savedRecordSet["BatchSeq"],
                ApplyMth = item["ApplyMth"].Value<string>(),
                ApplyTrans = item["ApplyTrans"].Value<int>()
            }, transaction, commandType: System.Data.CommandType.StoredProcedure);

            // ARLine is parsed from its string form, so it must hold an integer. ApplyLine must
            // also be present, or reading it throws.
            var record = ret
                .Select(x => (IDictionary<string, object>)x)
                .ToList()
                .Where(x => int.Parse(x["ARLine"].ToString()) == item["ApplyLine"].Value<int>()).ToList();

            // No row for ApplyLine means the invoice has no such line, and this is reported
            // against the three apply fields.
            if (record.Count() == 0)
            {
                return GetErrorReturn(new List<string> { "ApplyMth", "ApplyTrans", "ApplyLine" }, $"Apply Line not found. ApplyMth: {item["ApplyMth"].Value<string>()} - ApplyTrans: {item["ApplyTrans"].Value<int>()} - ApplyLine: {item["ApplyLine"].Value<int>()}");
            }
            // Single throws if the procedure returned more than one row with the same ARLine.
            var _record = record.Single();

            // Each optional amount defaults to "0" when absent. The value is parsed from its
            // string form by decimal.Parse under the current culture.
            var amount = decimal.Parse(item["Amount"]?.Value<string>() ?? "0");
            var taxAmt = decimal.Parse(item["Tax"]?["TaxAmount"]?.Value<string>() ?? "0");
            // The Retainage input is held in fc here and in ValidateRecord.
            var fc = decimal.Parse(item["Retainage"]?.Value<string>() ?? "0");
            var discTaken = decimal.Parse(item["DiscTaken"]?.Value<string>() ?? "0");

            #region Validation

            // ValidateRecord parses the same four input values again from the item.
            var validRet = ValidateRecord(item, _record);
            if (!validRet.Success) return validRet;
            #endregion

            // The first amount passed is Amount plus Retainage. For example, Amount 100 and
            // Retainage 20 give 120, and the 20 is also passed on its own as fc.
            StoredProcedures.bspARPmtDetailUpdate(batchEntryConfig.Co, (string)batchEntryConfig.Mth, batchEntryConfig.BatchId,
                (int)savedRecordSet["BatchSeq"], 0,
                amount + fc,
                taxAmt, fc, 0, discTaken, 0, item["ApplyMth"].Value<string>(), item["ApplyTrans"].Value<int>(),
                item["ApplyLine"].Value<int>(), 0, transaction);

            return new BaseEventReturn { Success = true };
        }

        /// <summary>
        /// Applies sign and size rules in a fixed order and returns the first one that fails.
        /// Setting "__remove_restrictions" to "Y" on the item skips every rule. ApplyTaxDisc,
        /// ApplyFC and ApplyRetgTax come from the procedure row, not from the input.
        /// </summary>
        private BaseEventReturn ValidateRecord(JToken item, IDictionary<string, object> record)
        {
            var amount = decimal.Parse(item["Amount"]?.Value<string>() ?? "0");
            var taxAmt = decimal.Parse(item["Tax"]?["TaxAmount"]?.Value<string>() ?? "0");
            var fc = decimal.Parse(item["Retainage"]?.Value<string>() ?? "0");
            var discTaken = decimal.Parse(item["DiscTaken"]?.Value<string>() ?? "0");

            #region Validation

            if (item["__remove_restrictions"]?.ToString() != "Y")
            {
                // All ten columns are parsed before any of the guarded checks below, so each must
                // be present and hold a decimal.
                var DiscAvail = decimal.Parse(record["DiscAvail"].ToString());
                var ApplyTaxDisc = decimal.Parse(record["ApplyTaxDisc"].ToString());
                var AvailTaxDisc = decimal.Parse(record["AvailTaxDisc"].ToString());
                var ApplyFC = decimal.Parse(record["ApplyFC"].ToString());
                var FCAmtDue = decimal.Parse(record["FCAmtDue"].ToString());
                var OpenRetg = decimal.Parse(record["OpenRetg"].ToString());
                var TaxDue = decimal.Parse(record["TaxDue"].ToString());
                var AmountDue = decimal.Parse(record["AmountDue"].ToString());
                var ApplyRetgTax = decimal.Parse(record["ApplyRetgTax"].ToString());
                var OpenRetgTax = decimal.Parse(record["OpenRetgTax"].ToString());

                // An empty Invoice marks an on-account transaction, as the messages state. The
                // on-account rules below apply only to such transactions.
                if (string.IsNullOrEmpty(record["Invoice"]?.ToString()))
                {
                    // Opposite signs are rejected; for example, amount -50 against AmountDue 200
                    // fails here. A zero on either side passes.
                    if ((amount < 0 & AmountDue > 0) || (amount > 0 && AmountDue < 0))
                        return new BaseEventReturn(false, "You must enter a NEW Payment On Account transaction.  This On Account transaction may not be further increased!");

                    // With matching signs, the amount may not exceed the open amount in size. For
                    // example, AmountDue -200 and amount -250 fails.
                    if ((amount < 0 & AmountDue < 0) || (amount > 0 && AmountDue > 0))
                    {
                        if (Math.Abs(amount) > Math.Abs(AmountDue))
                            return new BaseEventReturn(false, "When Re-applying Payment to an invoice, the amount may not exceed the amount for this On Account transaction!");
                    }
                }

                if (!string.IsNullOrEmpty(record["TaxDue"]?.ToString()))
                {
                    // The tax input must share the sign of TaxDue and be no larger in size.
                    if ((TaxDue > 0 && taxAmt < 0) || (TaxDue < 0 && taxAmt > 0))
                        return new BaseEventReturn(false, "Tax input polarity (Pos, Neg) must be the same as that of the UnPaid Tax!");

                    if (Math.Abs(taxAmt) > Math.Abs(TaxDue))
                        return new BaseEventReturn(false, "Tax applied may not be greater than the Unpaid Tax amount!");

                    // Values are rounded to cents before comparing. For example, amount 100, tax
                    // 30 and ApplyFC 80 gives 100 < 110, which is rejected.
                    if (Math.Round(Math.Abs(amount), 2, MidpointRounding.AwayFromZero) < Math.Round(Math.Abs(taxAmt + ApplyFC), 2, MidpointRounding.AwayFromZero))
                        return new BaseEventReturn(false, "Apply Amount may not be less than the combined values of Apply Tax and Apply FC."); ;
                }

                if (!string.IsNullOrEmpty(record["DiscAvail"]?.ToString()))
                {
                    if ((DiscAvail > 0 && discTaken < 0) || (DiscAvail < 0 && discTaken > 0))
                        return new BaseEventReturn(false, "Discount input polarity (Pos, Neg) must be the same as that of the Disc Offered!");

                    // The discount taken may not exceed the discount available in absolute size.
                    if (Math.Abs(discTaken) > Math.Abs(DiscAvail) && discTaken != 0)
                        return new BaseEventReturn(false, "Discount applied may not be greater than available Discount amount!");
                }

                // Both values come from the procedure row, so these two tax-discount rules check
                // stored figures only.
                if ((AvailTaxDisc > 0 && ApplyTaxDisc < 0) || (AvailTaxDisc < 0 && ApplyTaxDisc > 0))
                    return new BaseEventReturn(false, "Tax Discount input polarity (Pos, Neg) must be the same as that of the Tax Discount available!");

                if (Math.Abs(ApplyTaxDisc) > Math.Abs(AvailTaxDisc))
                    return new BaseEventReturn(false, "Tax Discount applied may not be greater than Tax Discount available!");

                if (!string.IsNullOrEmpty(record["OpenRetg"]?.ToString()))
                {
                    // The retainage input (fc) must share the sign of OpenRetg and may not exceed
                    // it in size.
                    if ((OpenRetg > 0 && fc < 0) || (OpenRetg < 0 && fc > 0))
                        return new BaseEventReturn(false, "Retainage input polarity (Pos, Neg) must be the same as that of the UnPaid Retainage!");

                    if (Math.Abs(fc) > Math.Abs(OpenRetg))
                        return new BaseEventReturn(false, "Retainage applied may not be greater than the Unpaid Retainage amount!");
                }

                if (!string.IsNullOrEmpty(record["OpenRetgTax"]?.ToString()))
                {
                    if ((OpenRetgTax > 0 && ApplyRetgTax < 0) || (OpenRetgTax < 0 && ApplyRetgTax > 0))
                        return new BaseEventReturn(false, "Retainage Tax input polarity (Pos, Neg) must be the same as that of the UnPaid Retainage Tax!");

                    // Retainage tax applied is bounded both by the open retainage tax and by the
                    // retainage being applied in this line.
                    if (Math.Abs(ApplyRetgTax) > Math.Abs(OpenRetgTax))
                        return new BaseEventReturn(false, "Retainage Tax applied may not be greater than the Unpaid Retainage Tax amount!");

                    if (Math.Abs(ApplyRetgTax) > Math.Abs(fc))
                        return new BaseEventReturn(false, "Retainage Tax applied may not be greater than the Retainage apply amount!");

                    // Compares the remaining balances. For example, OpenRetg 100 and fc 60 leave
                    // 40. OpenRetgTax 50 and ApplyRetgTax 0 leave 50, and since 50 > 40 the line
                    // is rejected.
                    if (Math.Round(Math.Abs(OpenRetgTax - ApplyRetgTax), 2, MidpointRounding.AwayFromZero) > Math.Round(Math.Abs(OpenRetg - fc), 2, MidpointRounding.AwayFromZero))
                        return new BaseEventReturn(false, "After posting, the resulting Unpaid Retainage for this line may not be less than the resulting Unpaid Retainage Tax.You may not have applied enough to the Retainage Tax on this line.");
                }

                // Both finance-charge values come from the procedure row.
                if ((FCAmtDue > 0 && ApplyFC < 0) || (FCAmtDue < 0 && ApplyFC > 0))
                    return new BaseEventReturn(false, "Finance Charge input polarity (Pos, Neg) must be the same as that of the Unpaid Finance Charge!");

                if (Math.Abs(ApplyFC) > Math.Abs(FCAmtDue))
                    return new BaseEventReturn(false, "Finance Charge applied may not be greater than the Unpaid Finance Charge!");

                // Repeats the tax-plus-FC rule outside the TaxDue block, so it also applies when
                // TaxDue is empty.
                if (Math.Round(Math.Abs(amount), 2, MidpointRounding.AwayFromZero) < Math.Round(Math.Abs(taxAmt + ApplyFC), 2, MidpointRounding.AwayFromZero))
                    return new BaseEventReturn(false, "Apply Amount may not be less than the combined values of Apply Tax and Apply FC.");

            }


            #endregion

            return new BaseEventReturn(true, "");
        }

        /// <summary>
        /// Builds one on-account detail row on its own ARPmtOnAcct form. Item fields are copied in
        /// first, then the batch keys are forced and ARLine is defaulted. The Tax sub-object is
        /// overlaid, the record is validated, and the tax and amount fields are derived before the
        /// save.
        /// </summary>
        private BaseEventReturn AddAccountItem(BatchEntryConfig batchEntryConfig, JToken item, 
            IDictionary<string, object> savedRecordSet, IDbTransaction transaction)
        {
            Form arpmOnAcctForm = FormFactory.LoadForm<Form>("ARPmtOnAcct", transaction);
            arpmOnAcctForm.Add(transaction, batchEntryConfig.Co);
            arpmOnAcctForm.ActivateFormProperties(new string[] { "RecType", "GLCo", "TaxGroup", "JCCo" });
            // Copies the item's fields onto the form by name. Batch keys sent by the caller are
            // overwritten by the settings that follow.
            arpmOnAcctForm.SetFormPropertiesAndActivateFromJToken(item, transaction);

            // set these "defaults" before the no-gap seqs get set. These will overwrite anything sent on msg
            arpmOnAcctForm.SetFormPropertyAndActivate("Co", batchEntryConfig.Co, transaction);
            // The batch month is parsed with DateTime.Parse and rewritten as yyyy-MM-dd, so it
            // must be a parseable date string.
            arpmOnAcctForm.SetFormPropertyAndActivate("Mth",
                DateTime.Parse((string)batchEntryConfig.Mth).ToString("yyyy-MM-dd"),
                transaction);
            arpmOnAcctForm.SetFormPropertyAndActivate("BatchId", batchEntryConfig.BatchId, transaction);
            arpmOnAcctForm.SetFormPropertyAndActivate("BatchSeq", (int)savedRecordSet["BatchSeq"], transaction);
            arpmOnAcctForm.SetFormPropertyAndActivate("TransType", "A", transaction);

            // Passed as a lambda, so the next-line query runs only when the item did not supply
            // ARLine.
            arpmOnAcctForm.ApplyDefaultValueIfNotSet("ARLine",
                () => GetNextArLine(batchEntryConfig, savedRecordSet, transaction), transaction);

            // Properties of a nested "Tax" object are copied over any item fields of the same
            // name.
            if (item["Tax"] != null && item["Tax"] is JObject Tax)
                arpmOnAcctForm.SetFormPropertiesAndActivateFromJToken(Tax, transaction);

            arpmOnAcctForm.ValidateActiveRecord();

            // The base amount is the Amount on the form at this point, or 0 when Amount has no
            // value.
            arpmOnAcctForm.SetFormPropertyAndActivate(BASEAMOUNT_SEQ,
                arpmOnAcctForm.GetProperty("Amount")?.Value ?? 0,
                transaction);

            // The order matters, because TaxAmount reads TaxBasis and Amount reads TaxAmount. For
            // example, Amount 100 with TaxCode set, rate 0.05 and no TaxBasis gives basis 100, tax
            // 5 and Amount 105.
            arpmOnAcctForm.ApplyDefaultValueIfNotSet("TaxBasis", GetDetaultTaxBasis(arpmOnAcctForm), transaction);
            arpmOnAcctForm.ApplyDefaultValueIfNotSet("TaxAmount", GetDefaultTaxAmount(arpmOnAcctForm), transaction);
            // Amount is always overwritten with base plus TaxAmount, including when TaxAmount came
            // from the input.
            arpmOnAcctForm.SetFormPropertyAndActivate("Amount", CalculateAmount(arpmOnAcctForm), transaction);
            arpmOnAcctForm.ApplyDefaultValueIfNotSet("DiscTaken", 0, transaction);
            arpmOnAcctForm.ApplyDefaultValueIfNotSet("RecType", 1, transaction);

            //   Save
            var (success, _, errors) = arpmOnAcctForm.Save(transaction);
            // Save errors are returned as a failed result, and AfterBatchEntryAction stops at this
            // line.
            if (!success)
            {
                return errors.ConvertToFailedBaseEventReturn();
            }
            return new BaseEventReturn() { Success = true };
        }

        /// <summary>
        /// Reads the base amount and TaxAmount from the form as decimals and returns their sum.
        /// </summary>
        private static decimal CalculateAmount(Form form)
        {
            return form.PropValue<decimal>(BASEAMOUNT_SEQ) + form.PropValue<decimal>("TaxAmount");
        }

        /// <summary>
        /// The first condition groups as (TaxYN non-empty and "N") or TaxCode not set, because
        /// &amp;&amp; binds tighter than ||. Either case yields 0.
        /// </summary>
        private static object GetDefaultTaxAmount(Form form)
        {
            //            -- set this to zero if TaxCode is null, or if TaxRate is zero
            //-- TaxAmount is only non-zero if TaxCode is set, TaxRate is non-zero,
            //--      and TaxBasis is both non-zero and set

            if (!string.IsNullOrEmpty(form.GetProperty(TAX_YN_SEQ).Value?.ToString()) &&
                    form.GetProperty(TAX_YN_SEQ).Value?.ToString() == "N" || //-- No Tax
                    !(form.GetProperty(TAXCODE_SEQ).IsSet))
                return 0;

            // A missing or zero tax rate also yields 0.
            if ((string.IsNullOrEmpty(form.GetProperty(TAXRATE_SEQ).Value?.ToString()) ||
                    form.PropValue<decimal>(TAXRATE_SEQ) == 0))
                return 0;

            if (!string.IsNullOrEmpty(form.GetProperty(TAXRATE_SEQ).Value?.ToString()))
            {
                if (!string.IsNullOrEmpty(form.GetProperty(TAXBASIS_SEQ).Value?.ToString()) &&
                    form.PropValue<decimal>(TAXRATE_SEQ) != 0 &&
                    form.PropValue<decimal>(TAXBASIS_SEQ) != 0)
                {
                    // Tax is rate times basis with no rounding. For example, 0.0825 × 200 gives
                    // 16.5.
                    return form.PropValue<decimal>(TAXRATE_SEQ) * form.PropValue<decimal>(TAXBASIS_SEQ);
                }
            }

            return 0;
        }

        /// <summary>
        /// Uses the same no-tax test as GetDefaultTaxAmount; otherwise the basis is the raw base
        /// amount value, which may be null.
        /// </summary>
        private static object GetDetaultTaxBasis(Form form)
        {
            if (!string.IsNullOrEmpty(form.GetProperty(TAX_YN_SEQ).Value?.ToString()) &&
                    form.GetProperty(TAX_YN_SEQ).Value?.ToString() == "N" || //-- No Tax
                    !(form.GetProperty(TAXCODE_SEQ).IsSet))
                return 0;

            return form.GetProperty(BASEAMOUNT_SEQ).Value;
        }

        private static int GetNextArLine(BatchEntryConfig batchEntryConfig, IDictionary<string, object> savedRecordSet, IDbTransaction transaction)
        {
            return transaction.Connection.ExecuteScalar<int>("Select NextNum = isnull((max(ARLine)+1),1) from ARBL with (nolock) where ARBL.Mth = @Mth and ARBL.BatchId = @BatchId and Co=@Co and [BatchSeq] = @BatchSeq",
                new
                {
                    Mth = DateTime.Parse((string)batchEntryConfig.Mth).ToString("yyyy-MM-dd"),
                    BatchId = batchEntryConfig.BatchId,
                    Co = batchEntryConfig.Co,
                    BatchSeq = (int)savedRecordSet["BatchSeq"],
                }, transaction);
        }

        protected override Dictionary<string, List<CacheChange>> GetCacheChanges(int keyID, IDbConnection conn)
        {
            // Cache changes come from the invoice entry helper, keyed by the same keyID.
            return FrmArInvoiceEntryMethods.GetCacheChanges(keyID, SystemConfig, Logger);
        }

        /// <summary>
        /// Wraps one message in a failed result, with Source listing the input fields the error
        /// points to.
        /// </summary>
        private BaseEventReturn GetErrorReturn(List<string> source, string text)
        {
            return new BaseEventReturn
            {
                Success = false,
                Errors = new List<ActionError>
                            {
                                new ActionError
                                {
                                    Source = source,
                                    Text = text
                                }
                            }
            };
        }
    }
}
