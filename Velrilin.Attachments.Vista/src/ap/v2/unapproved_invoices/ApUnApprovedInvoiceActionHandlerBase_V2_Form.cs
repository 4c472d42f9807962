/*
 * Maps a JSON unapproved AP invoice onto a header form and a line form, saves both inside a
 * caller-supplied transaction, and offers helpers that get the next invoice sequence number,
 * delete an invoice, and build cache change records. Derived classes implement
 * HandleQueuedActionAsync and are expected to chain the steps: GetApHeaderForm, then
 * MapAndSaveInvoiceHeader, then AddLineItemsToInvoice, which takes a row from the header save
 * result. The header step leaves HeaderVendorTaxCode and DiscountFromPayTerms on the instance, and
 * the line step reads both, so the two must run in that order on the same object. All database
 * work uses the transaction's own connection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting;
using System.Threading;
using System.Threading.Tasks;
using Dapper;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Optional;
using Velrilin.Attachments.JsonUtilities;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.Exceptions;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormToolingV2;
using Velrilin.Attachments.Vista.ap.v2.unapproved_invoices.models;
using PriviNia.Core;
using Velrilin.Core.InterfaceSystem;
using GnetLogger;

namespace Velrilin.Attachments.Vista.ap.v2.unapproved_invoices
{
    /// <summary>
    /// Base handler for unapproved AP invoices; holds per-invoice state between the header and line
    /// steps, so one instance should not map two invoices at the same time.
    /// </summary>
    public abstract class ApUnApprovedInvoiceActionHandlerBase_V2_Form : ActionHandlerBase
    {

        /// <summary>
        /// The service config argument is accepted but only the system config, logger and
        /// organization context are passed on to the base.
        /// </summary>
        protected ApUnApprovedInvoiceActionHandlerBase_V2_Form(QueuedActionHandlerServiceConfig actionProcessorServiceConfig, ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) :
            base(systemConfig, logger, organizationContext)
        {
        }

        #region Properties

        /// <summary>
        /// Vendor tax code read from header property 385 in MapAndSaveInvoiceHeader;
        /// SetTaxCodeByType uses it as the tax code for every line.
        /// </summary>
        public string HeaderVendorTaxCode { get; set; }

        /// <summary>
        /// Pay-terms discount taken from header property 18; it is 0 when that value is missing or
        /// does not parse as a decimal.
        /// </summary>
        public decimal DiscountFromPayTerms { get; set; }

        #endregion

        #region HandleQueuedActionAsync

        /// <summary>
        /// Each concrete handler decides how to combine the header, line, removal and cache steps
        /// for its action.
        /// </summary>
        public abstract override Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance,
            CancellationToken cancellationToken);

        #endregion

        #region Processing Functions

        /// <summary>
        /// Loads the unapproved invoice header form; the returned form is what
        /// MapAndSaveInvoiceHeader fills and saves.
        /// </summary>
        protected ApHeaderFormV2 GetApHeaderForm(IDbTransaction transaction)
        {
            return FormFactory.LoadForm<ApHeaderFormV2>("APUnappInv", transaction, "APCo");
        }

        /// <summary>
        /// Fills the header form from inputJson in a fixed order (main fields, payment override,
        /// 1099 info, address override, custom fields), applies defaults, checks the vendor and pay
        /// method, then saves; it returns the form's save outcome or throws ActionErrorException.
        /// </summary>
        protected (bool result, IEnumerable<IDictionary<string, object>> saveResult, IEnumerable<ValidationResult> validationErrors) MapAndSaveInvoiceHeader(ApHeaderFormV2 headerForm, JObject inputJson,
            IDbTransaction transaction)
        {
            // set main form fields
            headerForm.SetFormPropertiesAndActivateFromJToken(inputJson, transaction);

            // PaymentOverride fields go onto the same form as the top-level fields, so a key found
            // in both places keeps the PaymentOverride value.
            var paymentOverrideToken = inputJson.SelectToken("PaymentOverride");
            headerForm.SetFormPropertiesAndActivateFromJToken(paymentOverrideToken, transaction);
            // 1099Info sits inside PaymentOverride; when PaymentOverride is absent both tokens are
            // null and are still passed to the setter.
            var vendor1099InfoToken = paymentOverrideToken?.SelectToken("1099Info");
            headerForm.SetFormPropertiesAndActivateFromJToken(vendor1099InfoToken, transaction);

            // set pay override properties
            var payOverrideAddressToken = inputJson.SelectToken("AddressOverride");
            // An AddressOverride with at least one child value turns the pay override on; a
            // missing or empty object turns it off.
            if (payOverrideAddressToken != null && payOverrideAddressToken.HasValues)
            {
                headerForm.SetFormPropertiesAndActivateFromJToken(payOverrideAddressToken, transaction);
                headerForm.SetFormPropertyAndActivate("PayOverrideYN", "Y", transaction);

                // When an address sequence is given, it is validated first and properties 92 to 95
                // and 97 are then copied into 82 to 85 and 310, so the copy uses values filled
                // during that validation.
                if (headerForm.GetProperty("AddressSeq").IsSet)
                {
                    headerForm.ValidateProperty("AddressSeq");
                    headerForm.SetFormPropertyAndActivate(82, headerForm.GetProperty(92).Value , transaction);
                    headerForm.SetFormPropertyAndActivate(83, headerForm.GetProperty(93).Value, transaction);
                    headerForm.SetFormPropertyAndActivate(84, headerForm.GetProperty(94).Value, transaction);
                    headerForm.SetFormPropertyAndActivate(85, headerForm.GetProperty(95).Value, transaction);
                    headerForm.SetFormPropertyAndActivate(310, headerForm.GetProperty(97).Value, transaction);
                }
            }
            else
            {
                headerForm.SetFormPropertyAndActivate("PayOverrideYN", "N", transaction);
            }

            // Reads the flag back rather than reusing the branch above, and clears the override
            // properties whenever the flag is N.
            if (headerForm.GetProperty("PayOverrideYN").Value.ToString() == "N")
            {
                headerForm.DeactivateFormProperties(82, 83, 84, 85, 310);
            }

            // Custom fields are applied last among the JSON sections, before validation, so they
            // can overwrite any earlier value.
            var attachmentJToken = inputJson.SelectToken("__custom_fields");
            headerForm.SetFormPropertiesAndActivateFromJToken(attachmentJToken, transaction);

            // validate active record
            headerForm.ValidateActiveRecord();

            // if 1099YN is N, deactivate 1099 fields if active
            if (headerForm.GetProperty("V1099YN").Value?.ToString() != "Y")
            {
                // A V1099YN that is null, N or anything other than Y clears the 1099 type and box.
                headerForm.DeactivateFormProperties("V1099Type", "V1099Box");
            }

            // default PayType Property
            if (!headerForm.GetProperty(55).IsSet)
            {
                // Pay type 55 falls back to the value of property 22 only when the JSON did not
                // set it.
                headerForm.SetFormPropertyAndActivate(55, headerForm.GetProperty(22).Value, transaction);
            }

            // default due date, discount due date and pay term discount rate
            headerForm.PayTermsDateCalc("16,25,-30,-35,-18,-999", transaction);

            // get the vendor tax code to be set on the lines
            HeaderVendorTaxCode = headerForm.GetProperty(385).Value as string;

            // get and store the discount from pay terms
            decimal.TryParse(headerForm.GetProperty(18)?.Value?.ToString(), out var payTermDiscount);
            // TryParse leaves payTermDiscount at 0 on failure, so a header with no pay-term
            // discount gives lines a discount of 0.
            DiscountFromPayTerms = payTermDiscount;

            // set APFormExtension.SetDefaultCMAcct
            headerForm.SetDefaultCMAcct(59, 60, 55, 23, 24, transaction);

            // set InvTotal property to 0.00 if not value set
            headerForm.ApplyDefaultValueIfNotSet("InvTotal", 0, transaction);

            // The vendor is validated again after all defaults; a failure is thrown with the field
            // name instead of being returned in the validation list.
            var vendorValidationResult = headerForm.ValidateProperty("Vendor");
            if (!vendorValidationResult.Success)
            {
                throw new ActionErrorException("Vendor", vendorValidationResult.Message);
            }

            // Example: PayMethod S with SeparatePayYN Y throws; PayMethod S with N passes, and any
            // other pay method skips the check.
            if (headerForm.GetProperty("PayMethod").Value.ToString() == "S" && headerForm.GetProperty("SeparatePayYN").Value.ToString() != "N")
            {
                throw new ActionErrorException("SeparatePayYN", "If PayMethod is S this value must be N.");
            }

            // The tuple comes straight from the form's Save; nothing is thrown here if the save
            // reports failure.
            return headerForm.Save(transaction);
        }

        /// <summary>
        /// Adds one record to a single line form for each element of LineItems, filling it from
        /// header keys, JSON and lookups, and saves all of them with one Save call after the loop.
        /// </summary>
        protected (bool result, IEnumerable<IDictionary<string, object>> saveResult, IEnumerable<ValidationResult> validationErrors) AddLineItemsToInvoice(JObject inputJson,
            IDictionary<string, object> headerSaveResultDictionary, IDbTransaction transaction)
        {
            // These keys must exist in the header save row; the dictionary indexer throws if one
            // is missing.
            var apco = headerSaveResultDictionary["APCo"];
            var uiMth = headerSaveResultDictionary["UIMth"];
            var uiSeq = headerSaveResultDictionary["UISeq"];
            var vendor = headerSaveResultDictionary["Vendor"];
            var invoiceDate = headerSaveResultDictionary["InvDate"];
            var invoiceReference = headerSaveResultDictionary["APRef"];
            // The pay-terms discount is applied to lines only when the saved header has a
            // non-blank DiscDate; otherwise each line gets 0.
            var invoiceHasDiscDate = !string.IsNullOrWhiteSpace(headerSaveResultDictionary["DiscDate"]?.ToString());

            // If APCo does not parse as an int, apcoInt stays 0 and that value is used for Add and
            // APCo.
            int.TryParse(apco.ToString(), out var apcoInt);
            // The dictionary pairs line properties 103 and 104 with the header key names UIMth and
            // UISeq.
            var lineForm =
                FormFactory.LoadForm<ApLineFormV2>("APUnappInvItems", transaction, "APCo", new Dictionary<int, string>
                {
                    { 103, "UIMth" },
                    { 104, "UISeq" }
                });

            // Numbering starts at 1 and continues from whatever Line holds after each record is
            // filled.
            var lineNumber = 1;
            foreach(var lineItem in inputJson.SelectToken("LineItems"))
            {
                // Add starts a new record on the shared form; every property set after this
                // belongs to the current line item.
                lineForm.Add(transaction, apcoInt);
                lineForm.SetFormPropertyAndActivate("APCo", apcoInt, transaction);
                lineForm.ActivateFormProperties(
                "LineType",
                "Description",
                "GLCo",
                "GLAcct",
                "Material",
                "PayType",
                "PaidYN",
                "PayCategory",
                "Notes",
                "Receiver#",
                "Supplier",
                "VendorGroup",
                "PhaseGroup",
                "MatlGroup",
                "Discount",
                "Retainage",
                "TaxGroup",
                "TaxBasis",
                "TaxAmt",
                "UM",
                "Units",
                "UnitCost",
                "BurUnitCost",
                "ECM",
                "GrossAmt",
                "MiscAmt",
                "MiscYN"
                );
                // Invoice keys and header values are set before the item JSON, so the JSON can
                // overwrite them.
                lineForm.SetFormPropertyAndActivate("UIMth", uiMth, transaction);
                lineForm.SetFormPropertyAndActivate("UISeq", uiSeq, transaction);
                lineForm.SetFormPropertyAndActivate("Line", lineNumber, transaction);
                lineForm.SetFormPropertyAndActivate(101, vendor, transaction);
                lineForm.SetFormPropertyAndActivate(102, invoiceDate, transaction);
                lineForm.SetFormPropertyAndActivate(107, invoiceReference, transaction);
                // Discount was first set so it can be used to calc GrossAmt in SetAmountFields
                lineForm.SetFormPropertyAndActivate(284, invoiceHasDiscDate ? DiscountFromPayTerms : decimal.Zero, transaction);

                // The item's top-level fields come first, then its Amount and Tax objects, then
                // custom fields, so later sections win on a shared key.
                lineForm.SetFormPropertiesAndActivateFromJToken(lineItem, transaction);
                var amountToken = lineItem.SelectToken("Amount");
                lineForm.SetFormPropertiesAndActivateFromJToken(amountToken, transaction);
                var taxToken = lineItem.SelectToken("Tax");
                lineForm.SetFormPropertiesAndActivateFromJToken(taxToken, transaction);
                var attachmentJToken = lineItem.SelectToken("__custom_fields");
                lineForm.SetFormPropertiesAndActivateFromJToken(attachmentJToken, transaction);

                // Property 105 is parsed as LineType after the JSON is applied; when parsing fails
                // lineType holds the enum's default value, and a value with no case below
                // activates no extra fields.
                Enum.TryParse(lineForm.GetProperty(105).Value.ToString(), out LineType lineType);
                // Each case activates the fields for that line type and sets property 206 to a
                // one-letter code for it.
                switch (lineType)
                {
                    case LineType.Job:
                        lineForm.ActivateFormProperties("JCCo", "Job", "Phase", "JCCType", "ReviewerGroup");
                        lineForm.SetFormPropertyAndActivate(206, "J", transaction);
                        break;
                    case LineType.Inventory:
                        lineForm.ActivateFormProperties("INCo", "Loc", "ReviewerGroup");
                        lineForm.SetFormPropertyAndActivate(206, "I", transaction);
                        break;
                    case LineType.Expense:
                        lineForm.SetFormPropertyAndActivate(206, "N", transaction);
                        break;
                    case LineType.Equipment:
                        lineForm.ActivateFormProperties("EMCo", "Equip", "CostCode", "EMCType", "CompType", "Component", "EMGroup", "ReviewerGroup");
                        lineForm.SetFormPropertyAndActivate(206, "E", transaction);
                        break;
                    case LineType.WorkOrder:
                        lineForm.ActivateFormProperties("EMCo", "Equip", "CostCode", "EMCType", "CompType", "Component", "WO", "WOItem", "EMGroup", "ReviewerGroup");
                        lineForm.SetFormPropertyAndActivate(206, "E", transaction);
                        break;
                    // PO lines copy details from the PO item, then choose fields and the property
                    // 206 code from the PO's own line type in property 111.
                    case LineType.PO:
                        lineForm.ActivateFormProperties("PO", "POItem", "POItemLine", "ItemType");
                        // Material and UM are flagged with ShouldValidationOverrideValue before
                        // the PO item is pulled.
                        SetPOLineDefaultValues(lineForm);
                        lineForm.PullPoItemInfo("-1,110,115,116,-111,-130,-135,-141,-140,-145,-160,-180,-185,-165,-161,-170,-175,-150,-155,-189,-190,-205,-210,-215,-220,-225,-240,-254,-250,-255,-200,-201,-350,-355,-800,-430,-435,-136,-235,-233,-230,-229,-700,-705,-710,-735,-750,-730,-193,-999", 115, transaction);
                        // Property 111 is read only after PullPoItemInfo, so its value comes from
                        // the PO item data or the JSON.
                        Enum.TryParse(lineForm.GetProperty(111).Value?.ToString(), out POLineType poLineType);
                        switch (poLineType)
                        {
                            case POLineType.Job:
                                lineForm.ActivateFormProperties("JCCo", "Job", "Phase", "JCCType", "ReviewerGroup");
                                lineForm.SetFormPropertyAndActivate(206, "J", transaction);
                                break;
                            case POLineType.Inventory:
                                lineForm.ActivateFormProperties("INCo", "Loc", "ReviewerGroup");
                                lineForm.SetFormPropertyAndActivate(206, "I", transaction);
                                break;
                            case POLineType.Equipment:
                                lineForm.ActivateFormProperties("EMCo", "Equip", "CostCode", "EMCType", "CompType", "Component", "ReviewerGroup");
                                lineForm.SetFormPropertyAndActivate(206, "E", transaction);
                                break;
                            case POLineType.Expense:
                                lineForm.SetFormPropertyAndActivate(206, "N", transaction);
                                break;
                            case POLineType.EMWorkOrder:
                                lineForm.ActivateFormProperties("EMCo", "Equip", "CostCode", "EMCType", "CompType", "Component", "WO", "WOItem", "ReviewerGroup");
                                lineForm.SetFormPropertyAndActivate(206, "E", transaction);
                                break;
                            case POLineType.SL:
                                lineForm.ActivateFormProperties("JCCo", "Job", "Phase", "JCCType", "SL", "SLItem", "ReviewerGroup");
                                lineForm.SetFormPropertyAndActivate(206, "J", transaction);
                                break;
                            case POLineType.SMWorkOrder:
                                lineForm.ActivateFormProperties("SMCo", "SMWorkOrder", "Scope", "SMCostType", "SMChange", "SMStandardItem", "SMJCCostType", "SMPhaseGroup", "SMPhase", "SMTaxLiability", "ReviewerGroup");
                                lineForm.SetFormPropertyAndActivate(206, "S", transaction);
                                break;
                        }

                        break;
                    case LineType.SL:
                        lineForm.ActivateFormProperties("JCCo", "Job", "Phase", "JCCType", "SL", "SLItem", "ReviewerGroup");
                        // SL lines pull subcontract item details after the JCCo, Job, Phase,
                        // JCCType, SL and SLItem fields are active.
                        lineForm.PullSlItemInfo("-1,120,125,-130,-135,-141,-140,-145,-200,-205,-210,-215,-220,-999,-201,-270,-230,-999,-136,-249,-255,-250,-193,-999", transaction);
                        lineForm.SetFormPropertyAndActivate(206, "J", transaction);
                        break;
                    case LineType.SM:
                        lineForm.ActivateFormProperties("SMCo", "SMWorkOrder", "Scope", "SMCostType", "SMChange", "SMStandardItem", "SMJCCostType", "SMPhaseGroup", "SMPhase", "SMTaxLiability", "ReviewerGroup");
                        lineForm.SetFormPropertyAndActivate(206, "S", transaction);
                        break;
                }

                // The record is validated once its type-specific fields are active, before the
                // derived values below are set.
                lineForm.ValidateActiveRecord();

                // These steps run in order because each can use values set by the one before: pay
                // types, then a tax code that may use HeaderVendorTaxCode, then tax, then the
                // default GL account.
                lineForm.SetPayTypes(105, 111, 233, 235, 400, 401, 402, 403, 801, 802, 803, 805, 815, 816, transaction);
                lineForm.SetTaxCodeByType(105, 111, 250, 255, 191, 137, 156, 256, 137, 840, HeaderVendorTaxCode, transaction);
                lineForm.CalculateTax(250, 251, 284, 814, 850,  transaction);
                lineForm.GetDefaultGlAccount(
                    105, 111, 101, 229, 160, 161, 165, 170, 175, 150, 155, 130, 135, 141, 140, 145, 189, 190, 199, 200, 205, 700, 705, 710, 715, transaction);

                // UM defaults are chosen here so the lump-sum check below sees the final unit of
                // measure.
                SetDefaultValueForUM(lineForm, transaction);

                var lineUm = lineForm.GetProperty("UM")?.Value?.ToString()?.Trim();
                // A UM of LS or an empty UM zeroes Units and UnitCost and deactivates ECM.
                if (lineUm == "LS" || string.IsNullOrEmpty(lineUm))
                {
                    lineForm.SetProperty("Units", 0, transaction);
                    lineForm.SetProperty("UnitCost", 0, transaction);
                    lineForm.DeactivateFormProperties("ECM");
                }

                // These defaults apply only to fields that are still unset.
                lineForm.ApplyDefaultValueIfNotSet("Units", decimal.Zero, transaction);
                lineForm.ApplyDefaultValueIfNotSet("UnitCost", decimal.Zero, transaction);
                lineForm.ApplyDefaultValueIfNotSet("MiscAmt", decimal.Zero, transaction);
                lineForm.ApplyDefaultValueIfNotSet("MiscYN", "Y", transaction);
                lineForm.ApplyDefaultValueIfNotSet("GrossAmt", 0, transaction);
                // Runs a database query for every line to stamp the current login name.
                SetLineInvOriginator(lineForm, transaction);
                    lineNumber = int.Parse(lineForm.GetProperty("Line").Value.ToString());
                lineNumber++;
            }

            // Returns the save outcome for all records added in the loop; an empty LineItems array
            // leads straight to this Save with no records added.
            return lineForm.Save(transaction);
        }

        /// <summary>
        /// Sets InvOriginator to SUSER_NAME(), the SQL Server login of the transaction's
        /// connection, trimmed to 128 characters.
        /// </summary>
        private static void SetLineInvOriginator(Form form, IDbTransaction transaction)
        {
            var user = transaction.Connection.ExecuteScalar<string>("SELECT CONVERT(VARCHAR(128),SUSER_NAME()) AS username", null, transaction);
            form.SetFormPropertyAndActivate("InvOriginator", user, transaction);
        }

        /// <summary>
        /// Only Material and UM are flagged; other pulled PO values are left unflagged.
        /// </summary>
        private static void SetPOLineDefaultValues(Form form)
        {
            form.GetProperty("Material").ShouldValidationOverrideValue = true;
            form.GetProperty("UM").ShouldValidationOverrideValue = true;
        }

        /// <summary>
        /// Chooses a UM only when the line has none: no Material and no JCCType gives LS, a JCCType
        /// without Material uses property 146, and a Material uses its standard UM and cost.
        /// </summary>
        private static void SetDefaultValueForUM(Form form, IDbTransaction transaction)
        {
            var material = form.GetProperty("Material")?.Value?.ToString();
            var jccType = form.GetProperty("JCCType")?.Value?.ToString();
            var lineUm = form.GetProperty("UM")?.Value?.ToString()?.Trim();
            
            if (string.IsNullOrEmpty(material) && string.IsNullOrEmpty(jccType) && string.IsNullOrEmpty(lineUm))
            {
                form.ApplyDefaultValueIfNotSet("UM", "LS", transaction);
            }
            else if (string.IsNullOrEmpty(material) && !string.IsNullOrEmpty(jccType) && string.IsNullOrEmpty(lineUm))
            {
                // Property 146 supplies the UM default for lines with a cost type but no material.
                int umIndex = 146;
                var umValue = form.GetProperty(umIndex)?.Value;

                form.ApplyDefaultValueIfNotSet("UM", umValue, transaction);
            }
            else if(!string.IsNullOrEmpty(material) && string.IsNullOrEmpty(lineUm))
            {
                // When the material has both a UM and a cost, they are applied only to fields that
                // are still unset.
                var lineMaterialModel = GetStandardUMAndUnitCostForMaterial(material, transaction);
                form.ApplyDefaultValueIfNotSet("UM", lineMaterialModel.StdUM, transaction);
                form.ApplyDefaultValueIfNotSet("UnitCost", lineMaterialModel.Cost, transaction);
            }
        }

        /// <summary>
        /// Looks up the material's standard UM and cost in bHQMT with a NOLOCK hint; the result is
        /// the first row, or null when there is none.
        /// </summary>
        private static LineMaterialModel GetStandardUMAndUnitCostForMaterial(string material, IDbTransaction transaction)
        {
            var sql = @"SELECT StdUM, Cost FROM bHQMT WITH (NOLOCK) WHERE Material=@Material";
            return transaction.Connection.Query<LineMaterialModel>(sql, new { Material = material },
                transaction).FirstOrDefault();
        }

        /// <summary>
        /// Calls vspAPUIGetNextSeq for the company and month and returns the next sequence, or 0
        /// when the procedure's return code is not 0.
        /// </summary>
        protected static int GetNextSequenceNumber(int apco, DateTime uiMth, IDbTransaction trans)
        {
            // The month is set to its first day, so 15 March and 31 March give the same sequence
            // lookup.
            var param = new DynamicParameters(new
            {
                APCo = apco,
                UIMth = new DateTime(uiMth.Year, uiMth.Month, 1)
            });
            param.Add("@uiseq", dbType: DbType.Int32, direction: ParameterDirection.Output);
            param.Add("@msg", dbType: DbType.String, direction: ParameterDirection.Output, size: 255);
            // Success is judged only from the return code; @msg is registered but not read.
            param.Add("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);
            trans.Connection.Execute("vspAPUIGetNextSeq", param, trans, commandType: CommandType.StoredProcedure);
            if (param.Get<int>("@rcode") == 0)
            {
                return param.Get<int>("@uiseq");
            }


            return 0;
        }

        /// <summary>
        /// Returns true when at least one line row was deleted; since lines are found through their
        /// header row, call this before RemoveHeader.
        /// </summary>
        protected static bool RemoveLines(long headerKeyId, IDbTransaction transaction)
        {
            return transaction.Connection.Execute(RemoveLineSql, new { headerKeyId }, transaction) > 0;
        }

        /// <summary>
        /// Returns true when a header row with that KeyID was deleted; run it after RemoveLines,
        /// which needs the header row for its join.
        /// </summary>
        protected static bool RemoveHeader(long headerKeyId, IDbTransaction transaction)
        {
            return transaction.Connection.Execute(RemoveHeaderSql, new { headerKeyId }, transaction) > 0;
        }

        private static string RemoveHeaderSql
        {
            get
            {
                return @"DELETE FROM APUI WHERE KeyID = @headerKeyId";
            }
        }

        private static string RemoveLineSql
        {
            get
            {
                // Lines have no header key of their own, so they are matched to the header on
                // APCo, UIMth and UISeq.
                return @"DELETE l FROM APUI h INNER JOIN APUL l  ON
h.APCo = l.APCo
AND h.UIMth = l.UIMth
AND h.UISeq = l.UISeq
 WHERE h.KeyID = @headerKeyId";
            }
        }

        /// <summary>
        /// Builds the cache update for one invoice: an upsert keyed by KeyID under the unapproved
        /// invoice path, or an empty dictionary when the record is not found.
        /// </summary>
        protected Dictionary<string, List<CacheChange>> GetCacheChanges(int company, long keyId)
        {
            var reader = new DataReader(SystemConfig, Logger, new CacheWriterObjectConfig());
            // Only the first record returned for the company and key is used.
            var changeData = reader.GetUnApprovedInvoicesForCompany(company, keyId).FirstOrDefault();

            var changesResult = new Dictionary<string, List<CacheChange>>();

            // A missing record is logged and returns an empty dictionary rather than throwing.
            if (changeData == null)
            {
                Logger.Warn($"Could not find Ap Unapproved Invoice record for Company:{company} and KeyId:{keyId}");
                return  changesResult;
            }

            changesResult.Add(
                "ap/2/data/unapproved_invoices",
                new List<CacheChange>(1)
                {
                    new CacheChange
                    {
                        // The whole record read above is sent as the upsert payload.
                        Data = changeData,
                        Key = $"keyid/{keyId}",
                        Operation = "upsert"
                    }
                });

            return changesResult;
        }
        #endregion 
    }
}
