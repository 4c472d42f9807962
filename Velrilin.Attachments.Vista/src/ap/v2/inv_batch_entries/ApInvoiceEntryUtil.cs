using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Dapper;
using GnetLogger;
using GnetLogger.Models;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormTooling;
using Velrilin.Attachments.Vista.ActionProcessor;

namespace Velrilin.Attachments.Vista.ap.v2.inv_batch_entries
{
    /// <summary>
    /// Enters one AP invoice into a batch: the header first, then its lines. Header results are
    /// kept on this instance and read later by the line step, so one instance is used per invoice.
    /// </summary>
    public class ApInvoiceEntryUtil
    {
        public string HeaderVendorTaxCode { get; set; }

        public decimal DiscountFromPayTerms { get; set; }

        public bool ShouldCalculateInvoiceTotal { get; private set; }

        /// <summary>
        /// The order matters: each later token overwrites fields set by an earlier one. The
        /// override sections and custom fields therefore win over the flat header values. Header
        /// validation runs before the pay terms, tax code and discount are read.
        /// </summary>
        public void MapAndSaveInvoiceHeader(ApHeaderForm headerForm, JObject inputJson, IDbTransaction transaction)
        {
            // we set the whole form from input json 
            headerForm.SetFormPropertiesAndActivateFromJToken(inputJson, transaction);

            // then we set override section
            var paymentOverrideToken = inputJson.SelectToken("PaymentOverride");
            // A missing section gives a null token here. The same null handling is relied on for
            // the 1099, EFT and custom field tokens.
            headerForm.SetFormPropertiesAndActivateFromJToken(paymentOverrideToken,transaction);

            var info1099Token = paymentOverrideToken?.SelectToken("1099Info");
            headerForm.SetFormPropertiesAndActivateFromJToken(info1099Token, transaction);

            var eftAdendaToken = paymentOverrideToken?.SelectToken("EFTAddenda");
            headerForm.SetFormPropertiesAndActivateFromJToken(eftAdendaToken, transaction);

            // 7. check if pre-paid withing payment section 
            var pre = paymentOverrideToken?.SelectToken("Prepaid");
            // An empty Prepaid object is treated as absent, so PrePaidYN falls back to N.
            if (pre != null && pre.HasValues)
            {
                // set properties to header
                headerForm.SetFormPropertiesAndActivateFromJToken(pre, transaction);
            }
            else
            {
                // set default value of PrePaidYN to N
                headerForm.SetFormPropertyAndActivate("PrePaidYN", "N", transaction);
            }
            
            // 8. check for address override
            var addressOverrideToken = inputJson.SelectToken("AddressOverride");
            // As with Prepaid, an empty AddressOverride counts as no override and leaves
            // PayOverrideYN as N.
            if (addressOverrideToken != null && addressOverrideToken.HasValues)
            {
                // when pay addrress override is provided
                // assign values to Pay Addrress fields in the headerForm
                headerForm.SetFormPropertiesAndActivateFromJToken(addressOverrideToken, transaction);
                headerForm.SetFormPropertyAndActivate("PayOverrideYN", "Y", transaction);

                // if Address sequence was provided from the address override then fetch the order address form
                if (headerForm.GetProperty("AddressSeq").IsSet == true)
                {
                    // AddressSeq is validated before the copy below, because the fields it copies
                    // from are filled by that validation.
                    headerForm.ValidateProperty("AddressSeq");
                    // assign correct values to the order address override fields on the header form
                    headerForm.SetFormPropertyAndActivate(87, headerForm.GetProperty(91).Value, transaction);
                    headerForm.SetFormPropertyAndActivate(95, headerForm.GetProperty(96).Value, transaction);
                    headerForm.SetFormPropertyAndActivate(88, headerForm.GetProperty(92).Value, transaction);
                    headerForm.SetFormPropertyAndActivate(89, headerForm.GetProperty(93).Value, transaction);
                    headerForm.SetFormPropertyAndActivate(90, headerForm.GetProperty(94).Value, transaction);
                    headerForm.SetFormPropertyAndActivate(320, headerForm.GetProperty(330).Value, transaction);
                }
            }
            else
            {
                // set default value of PayOverrideYN to N
                headerForm.SetFormPropertyAndActivate("PayOverrideYN", "N", transaction);
            }

            // if the Pay Overrider flag is set to NO, then deactivate all the eligible form fields 
            if (headerForm.GetProperty("PayOverrideYN").Value.ToString() == "N")
            {
                // This check follows both branches, so these fields are switched off whenever
                // PayOverrideYN ends as N. That includes an N passed explicitly in the input.
                headerForm.DeactivateFormProperties(new int[] { 86, 87, 88, 89, 90, 95, 320 });
            }
            
            // 9. Calculate the invoice total here, so that stored proc can automatically apply taxes to the AP Detail Lines if true
            if (headerForm.GetProperty("InvTotal").IsSet == false)
            { 
                // Zero is a placeholder so the header can save. The real total is written by
                // UpdateInvoiceTotal once the lines exist.
                headerForm.SetFormPropertyAndActivate("InvTotal", decimal.Zero, transaction);
                // at the end of header entry, if this flag is TRUE, we recalculate the invoice total
                ShouldCalculateInvoiceTotal = true;
            }
            
            // 10. custom fields
            var customFields = inputJson.SelectToken("__custom_fields");
            headerForm.SetFormPropertiesAndActivateFromJToken(customFields, transaction);

            // Validate header 
            headerForm.ValidateActiveRecord();

            // 10. If the 1099 flag N then deactivate the other two fields aswell
            if (headerForm.GetProperty("V1099YN").Value?.ToString() != "Y")
                headerForm.DeactivateFormProperties(new string[] { "V1099Type", "V1099Box" });

            // 11. If field 55 is not set, set it from field 27
            if (headerForm.GetProperty(55).IsSet == false)
            {
                // Field 27 is used only when field 55 was not supplied.
                headerForm.SetFormPropertyAndActivate(55, headerForm.GetProperty(27).Value, transaction);
            }

            // 12. Payterms date calculations
            // 16,30,-35,-40,-18,-999 represent:
            // 16: APTHPayTerms.DiscDate 
            // 30: APTHPayTerms.Due
            // -35: APTLPayTerms.BeyondDiscPct
            // -40: APTLPayTerms.DiscPct
            // -18: APTHPayTerms.PayTerms
            // -999: end of data
            headerForm.PayTermsDateCalc("16,30,-35,-40,-18,-999", transaction);

            // Kept for SetTaxCodeByType on every line of this invoice.
            HeaderVendorTaxCode = headerForm.GetProperty(399).GetValue<string>();

            // set DiscountFromPayTerms
            decimal discountAmount;
            // A null or unparsable value leaves the discount at zero.
            decimal.TryParse(headerForm.GetProperty(18)?.Value?.ToString(), out discountAmount);
            DiscountFromPayTerms = discountAmount;
    
            // 13 Default the cm account if not already set
            APFormExtension.SetDefaultCMAcctIfNotSet(headerForm, 61, 62, 15, 55, 23, 24, transaction);
        }

        /// <summary>
        /// Turns each entry of LineItems into a detail line with APLine numbered from 1. It
        /// activates the fields the line type needs, then sets pay type, tax and GL account.
        /// </summary>
        public (bool Success, IEnumerable<IDictionary<string, object>> Results, IEnumerable<ValidationResult> ValidationResults)
            AddLineItemsToInvoice(JObject inputJson, IDictionary<string,object> headerSaveResultDictionary, IDbTransaction transaction, bool overrideValidation = false)
        {

            // Every key read here must be present in the header save result. The indexer throws on
            // a missing key, and int.Parse and DateTime.Parse throw on bad text.
            var co = int.Parse(headerSaveResultDictionary["Co"].ToString());
            var aPRef = headerSaveResultDictionary["APRef"];
            var aPTrans = headerSaveResultDictionary["APTrans"];
            var batchSeq = int.Parse(headerSaveResultDictionary["BatchSeq"].ToString());
            var batchId = int.Parse(headerSaveResultDictionary["BatchId"].ToString());
            var mth = DateTime.Parse(headerSaveResultDictionary["Mth"].ToString());
            var invDate = headerSaveResultDictionary["InvDate"];
            var vendor = headerSaveResultDictionary["Vendor"];
            // A null or whitespace DiscDate counts as no discount.
            var hasDiscount = !string.IsNullOrWhiteSpace(headerSaveResultDictionary["DiscDate"]?.ToString());

            // Input data validated and top level data for AP Header are set
            // Now set line/detail items
            var detailForm = FormFactory.LoadForm<ApLineForm>("APEntryDetail", transaction, "Co",
                new Dictionary<int, string>() {
                    { 106, "Mth" },
                    { 107, "BatchId" },
                    { 108, "BatchSeq" },
                });

            var lineNumber = 1;

            // Loop through all line items 
            foreach (var lineToken in inputJson.SelectToken("LineItems"))
            {
                // NOTE:  Load form with record does not seem to be working , create a new one and add it to the transaction to save
                detailForm.Add(transaction, int.Parse(co.ToString()));

                // these fields are manditatory, so activate them. 
                detailForm.ActivateFormProperties(new[] {
                    "Co", "Mth", "BatchId", "BatchSeq", "BatchTransType", "APLine", "LineType", "Description",
                    "GLCo", "GLAcct", "Material", "PayType", "PaidYN", "PayCategory", "Notes", "Receiver#",
                    "Supplier", "VendorGroup", "PhaseGroup", "EMGroup", "MatlGroup", "Discount", "Retainage",
                    "TaxGroup", "TaxBasis", "TaxAmt", "UM", "Units", "UnitCost", "BurUnitCost", "ECM",
                    "GrossAmt", "MiscAmt", "MiscYN" });

                // Assign header level values 
                detailForm.SetProperty("BatchId", batchId, transaction);
                detailForm.SetProperty("BatchSeq", batchSeq, transaction);
                detailForm.SetProperty("Mth", mth, transaction);
                detailForm.SetProperty("APLine", lineNumber, transaction);
                detailForm.SetProperty("BatchTransType", "A", transaction);
                detailForm.SetProperty(101, aPTrans, transaction);
                detailForm.SetProperty(102, vendor, transaction);
                detailForm.SetProperty(103, invDate, transaction);
                detailForm.SetProperty(109, aPRef, transaction);
                // The pay-terms discount goes on a line only when the header came back with a
                // non-blank DiscDate. Otherwise the line gets zero. DiscountFromPayTerms must
                // already be set by MapAndSaveInvoiceHeader.
                detailForm.SetProperty(285, hasDiscount ? DiscountFromPayTerms : decimal.Zero, transaction);

                // 2. Set the following properties from the input json for the provided detail line item
                // some fields that are not in "Amount" or "Tax" JObjects are here
                detailForm.SetFormPropertiesFromJToken(lineToken, transaction);

                // 3. blindly set flat input json from Amount  and  Tax token jsons here. 
                //    No need to check for inputJson here if it has any inputs for those tokens as method will not be executed if token is null
                var amountToken = lineToken.SelectToken("Amount"); // nests amounts
                detailForm.SetFormPropertiesFromJToken(amountToken, transaction);

                var taxToken = lineToken.SelectToken("Tax");
                detailForm.SetFormPropertiesFromJToken(taxToken, transaction);

                // 4. Get custom fields section if any
                var customFieldToken = lineToken.SelectToken("__custom_fields");
                detailForm.SetFormPropertiesAndActivateFromJToken(customFieldToken, transaction);

                // If the value does not parse, lineType keeps the enum's default value and is
                // switched on as that.
                var lineTypeEnum = Enum.TryParse(detailForm.GetProperty(110).Value.ToString(), out LineType lineType);


                // Cost center activations section 3
                switch (lineType)
                {
                    case LineType.Job:
                        // Job aka Cost center (CC) lines
                        detailForm.ActivateFormProperties(new[] { "JCCo", "Job", "Phase", "JCCType" });
                        break;
                    case LineType.Inventory:
                        // Inventory lines
                        detailForm.ActivateFormProperties(new[] { "INCo", "Loc" });
                        break;
                    case LineType.Equipment:
                        // Equipment lines
                        detailForm.ActivateFormProperties(new[] { "EMCo", "Equip", "CostCode", "EMCType", "CompType", "Component" });
                        // unset only EMGroup and let it be set by validation property
                        detailForm.GetProperty("EMGroup").IsSet = false;
                        detailForm.ValidateProperty("EMCo");
                        break;
                    case LineType.WorkOrder:
                        // EMWO Type Lines
                        detailForm.ActivateFormProperties(new[] { "EMCo", "Equip", "CostCode", "EMCType", "CompType", "Component", "WO", "WOItem" });
                        break;
                    case LineType.PO:
                        detailForm.ActivateFormProperties(new[] { "PO", "POItem", "POItemLine", "ItemType" });
                        // The PO item pull must run before field 126 is read, because the PO line
                        // type used below comes from the PO item.
                        detailForm.PullPoItemInfo("-1,120,125,127,-126,-180,-185,-189,-190,-195,-140,-145,-150,-155,-154,-160,-164,-170,-172,-197,-198,-210,-215,-220,-230,-225,-245,-253,-255,-260,-205,-206,-600,-610,-800,-430,-435,-187,-240,-239,-235,-234,-700,-705,-710,-740,-755,-735,-999,-999", 125, transaction);

                        // As with lineType, an unparsed or null value leaves po at the enum's
                        // default.
                        var poLineTypeEnum = Enum.TryParse(detailForm.GetProperty(126).Value?.ToString(), out POLineType po);
                        switch (po)
                        {
                            case POLineType.Job:
                                detailForm.ActivateFormProperties(new[] { "JCCo", "Job", "Phase", "JCCType" });
                                break;
                            case POLineType.Inventory:
                                detailForm.ActivateFormProperties(new[] { "INCo", "Loc" });
                                break;
                            case POLineType.Equipment:
                                detailForm.ActivateFormProperties(new[] { "EMCo", "Equip", "CostCode", "EMCType", "CompType", "Component" });
                                break;
                            case POLineType.EMWorkOrder:
                                detailForm.ActivateFormProperties(new[] { "EMCo", "Equip", "CostCode", "EMCType", "CompType", "Component", "WO", "WOItem" });
                                break;
                            case POLineType.SL:
                                detailForm.ActivateFormProperties(new[] { "JCCo", "Job", "Phase", "JCCType", "SL", "SLItem" });
                                break;
                            case POLineType.SMWorkOrder:
                                // SM Work Orders ( Service )
                                detailForm.ActivateFormProperties(new[] {
                                    "SMCo",
                                    "SMWorkOrder",
                                    "Scope",
                                    "SMCostType",
                                    "SMChange",
                                    "SMStandardItem",
                                    "SMJCCostType",
                                    "SMPhaseGroup",
                                    "SMPhase",
                                    "SMTaxLiability" });
                                break;
                            default: break;
                        }
                        break;
                    case LineType.SL:
                        detailForm.ActivateFormProperties(new[] { "JCCo", "Job", "Phase", "JCCType", "SL", "SLItem" });
                        detailForm.PullSlItemInfo("-1,130,135,-180,-185,-189,-190,-195,-205,-210,-215,-220,-230,-999,-206,-275,-235,-836,-187,-253,-260,-835,-999,-999", transaction);
                        break;
                    case LineType.SM:
                        // SM Work Orders ( Service )
                        detailForm.ActivateFormProperties(new[] {
                            "SMCo",
                            "SMWorkOrder",
                            "Scope",
                            "SMCostType",
                            "SMChange",
                            "SMStandardItem",
                            "SMJCCostType",
                            "SMPhaseGroup",
                            "SMPhase",
                            "SMTaxLiability"
                            });
                        break;
                    default: break;
                }
                
                // 6. THEN, validate the  ApDetailForm first (so, we can do all the conditional logic)  
                detailForm.ValidateActiveRecord();

                // 5. Set the Paytype 
                detailForm.SetPayTypes(110, 126, 239, 240, 311, 312, 313, 315, 801, 802, 803, 811, 815, 816, transaction);

                // 7. Calculate Tax Values and Authorities
                // Set the line taxcodes for the detail lines
                detailForm.SetTaxCodeByType(110, 126, 255, 260, 254, 188, 173, 757, 835, 850, HeaderVendorTaxCode, transaction);

                // 8. Calculate taxes
                // Arrive at Tax Amounts for each - through stored procedures or manually
                detailForm.CalculateTax(255, 256, 285, 814, 825, transaction);

                // 9. Get Gl Account
                detailForm.GetDefaultGlAccount(110, 126, 102, 234, 140, 154, 155, 160, 164, 170, 172, 180, 185,
                    189, 190, 195, 197, 198, 207, 205, 210, 700, 705, 710, 715, transaction);
                                

                // UM lump sum 
                if (detailForm.GetProperty("UM")?.Value?.ToString().Trim() == "LS")
                {
                    detailForm.SetProperty("Units", 0, transaction);
                    detailForm.SetProperty("UnitCost", 0, transaction);
                    detailForm.DeactivateFormProperties(new[] { "ECM" });
                }

                // These defaults apply only to fields that are still unset after validation and
                // the lump-sum handling.
                detailForm.ApplyDefaultValueIfNotSet("Units", 0, transaction);
                detailForm.ApplyDefaultValueIfNotSet("MiscAmt", 0, transaction);
                detailForm.ApplyDefaultValueIfNotSet("MiscYN", "Y", transaction);

                // The next line number is read back from APLine instead of just counting. This
                // matters because the line JSON can overwrite APLine. If a line sets APLine to 5,
                // the next line gets 6.
                lineNumber = int.Parse(detailForm.GetProperty("APLine").Value.ToString());
                lineNumber++;
            }

            // All lines are saved in one call after the loop, inside the caller's transaction. If
            // any line fails, the caller holds the failure for the whole batch sequence. If
            // LineItems is absent, the foreach above throws before anything is saved.
            var result = detailForm.Save(transaction, overrideValidation);

            // The total is recomputed only when the header arrived without InvTotal, and only
            // after a successful save, so that the stored procedure sees every line.
            if(result.Item1 && ShouldCalculateInvoiceTotal)
            {
                // Update the invoice total 
                var totalResult = UpdateInvoiceTotal(co, mth, batchId, batchSeq, transaction);
                if (!totalResult.Success)
                {
                    throw new InvalidOperationException(totalResult.ErrorMessage);
                }
            }

            return result;
        }
        
        /// <summary>
        /// Deletes the lines through a join on the header's key columns, so only lines of that
        /// batch sequence are removed. Returns false when there were no lines, which is not an
        /// error.
        /// </summary>
        public bool RemoveLines(long headerKeyId, IDbTransaction transaction)
        {
            // remove all detail line items for the given header Id
            var deleteSql = @"DELETE l FROM APHB h INNER JOIN APLB l  ON
                                h.Co = l.Co
                                AND h.Mth = l.Mth
                                AND h.BatchId = l.BatchId
                                AND h.BatchSeq = l.BatchSeq
                                WHERE h.KeyID = @headerKeyId";

            return transaction.Connection.Execute(deleteSql, new { headerKeyId }, transaction) > 0;
        }

        /// <summary>
        /// Returns false when no header has that KeyID.
        /// </summary>
        public bool RemoveHeader(long headerKeyId, IDbTransaction transaction)
        {
            // remove the header record for the given header Id
            var deleteSql = @"DELETE FROM APHB WHERE KeyID = @headerKeyId";

            return transaction.Connection.Execute(deleteSql, new { headerKeyId }, transaction) > 0;
        }

        /// <summary>
        /// The stored procedure signals success with a return code of 0. Only then is the computed
        /// total written to the batch header. Otherwise its message is returned and APHB is left
        /// unchanged.
        /// </summary>
        private (bool Success, string ErrorMessage) UpdateInvoiceTotal(int co, DateTime mth, int batchId, int batchSeq, IDbTransaction trans)
        {
            var conn = trans.Connection;

            // Calculate Invoice Total now that all line items for an invoice has been saved
            var p = new DynamicParameters(new { Co = co, Mth = mth, BatchId = batchId, BatchSeq = batchSeq });
            // The outputs use precision 12, scale 2, so totals arrive rounded to cents.
            p.Add("@gross", dbType: DbType.Decimal, direction: ParameterDirection.Output, size: null, precision: 12, scale: 2);
            p.Add("@freight", dbType: DbType.Decimal, direction: ParameterDirection.Output, size: null, precision: 12, scale: 2);
            p.Add("@retainage", dbType: DbType.Decimal, direction: ParameterDirection.Output, size: null, precision: 12, scale: 2);
            p.Add("@discount", dbType: DbType.Decimal, direction: ParameterDirection.Output, size: null, precision: 12, scale: 2);
            p.Add("@salestax", dbType: DbType.Decimal, direction: ParameterDirection.Output, size: null, precision: 12, scale: 2);
            p.Add("@total", dbType: DbType.Decimal, direction: ParameterDirection.Output, size: null, precision: 12, scale: 2);
            p.Add("@msg", dbType: DbType.String, direction: ParameterDirection.Output, size: 255, scale: null);
            // The return value comes through as @rcode and is what decides success.
            p.Add("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue, size: null, scale: null);

            var storedProcValue = conn.Execute("bspAPTHTotalGet", p, trans, null, commandType: CommandType.StoredProcedure);

            if (p.Get<int>("@rcode") == 0)
            {
                var total = p.Get<decimal>("@total");

                // The WHERE clause matches the same four key columns that were passed to the
                // procedure, so only this invoice's header row is updated.
                var sql = "UPDATE APHB SET InvTotal = @total WHERE BatchId = @batchId AND Co = @co AND Mth = @mth AND BatchSeq = @batchSeq";

                var cmd = new SqlCommand(sql, (SqlConnection)trans.Connection, (SqlTransaction)trans);
                cmd.Parameters.AddWithValue("@total", total);
                cmd.Parameters.AddWithValue("@batchId", batchId);
                cmd.Parameters.AddWithValue("@co", co);
                cmd.Parameters.AddWithValue("@mth", mth);
                cmd.Parameters.AddWithValue("@batchSeq", batchSeq);
                var result = cmd.ExecuteNonQuery();
                return (true, "Success");
            }
            else
            {
                var message = p.Get<string>("@msg");
                return (false, "Error Getting Invoice Total : " + message);
            }
        }

        
        /// <summary>
        /// Builds the cache update for one batch entry. The result is empty (only a warning is
        /// logged) when the record is not found, and otherwise holds a single upsert keyed by
        /// keyid.
        /// </summary>
        public Dictionary<string, List<CacheChange>> GetCacheChanges(ViewpointSystemConfig systemConfig, ILogger logger, int company, long keyId)
        {
            var dataReader = new DataReader(systemConfig, logger, new CacheWriterObjectConfig());

            // Only the first matching entry is used.
            var apTransaction = dataReader.GetApEntriesForCompany(company, keyId).FirstOrDefault();

            var result = new Dictionary<string, List<CacheChange>>();
            
            if(apTransaction == null)
            {
                logger.Warn($"Could not find Ap Transaction Entry record for Company:{company} and KeyId:{keyId}");
            }
            else
            {
                result.Add("ap/2/data/inv_batch_entries",
                new List<CacheChange>(1)
                {
                    new CacheChange()
                    {
                        Data = apTransaction,
                        Key = $"keyid/{keyId}",
                        Operation = "upsert"
                    }
                });
            }

            return result;
        }
    }
}
