/*
 * Provides the shared steps that unapproved-invoice action handlers use to write an AP unapproved
 * invoice. The header is mapped from input JSON onto a form and saved. Then each entry of
 * LineItems is added to a line form, keyed by the saved header's APCo, UIMth and UISeq, and all
 * lines are saved together. Header mapping stores the vendor tax code and the pay-terms discount
 * in instance properties that line mapping later reads, so the header must be mapped first on the
 * same handler instance. Static helpers get the next sequence number and delete lines and headers
 * inside the caller's transaction, and GetCacheChanges re-reads the saved invoice to build an
 * upsert for the cache.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Dapper;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.Exceptions;
using Velrilin.Attachments.Vista.FormTooling;
using Velrilin.Core.InterfaceSystem;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using GnetLogger;

namespace Velrilin.Attachments.Vista.ap.v2.unapproved_invoices
{
    /// <summary>
    /// Subclasses supply HandleQueuedActionAsync and call these helpers. Database writes here go
    /// through the IDbTransaction passed in; only the key lookup and the cache re-read open their
    /// own connections.
    /// </summary>
    public abstract class ApUnApprovedInvoiceActionHandlerBase : ActionHandlerBase
    {
        public abstract override Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken);

        protected ApUnApprovedInvoiceActionHandlerBase(QueuedActionHandlerServiceConfig actionProcessorServiceConfig, ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) : base(systemConfig, logger, organizationContext)
        {
        }

        /// <summary>
        /// Set by MapAndSaveInvoiceHeader from form property 385 and passed to SetTaxCodeByType for
        /// each line. It is null when that property's value is not a string.
        /// </summary>
        public string HeaderVendorTaxCode { get; set; }
        /// <summary>
        /// Parsed from header property 18 after PayTermsDateCalc, and 0 when that value is missing
        /// or not a decimal. Lines receive it only when the saved header has a DiscDate.
        /// </summary>
        public decimal DiscountFromPayTerms { get; set; }
        
        /// <summary>
        /// Loads the APUnappInv form with APCo as the company field; MapAndSaveInvoiceHeader fills
        /// and saves it.
        /// </summary>
        protected ApHeaderForm GetApHeaderForm(IDbTransaction transaction)
        {
            var headerForm = FormFactory.LoadForm<ApHeaderForm>(formName: "APUnappInv"
                , transaction: transaction, companyFieldOverride: "APCo"
                , formPropertyOverrides: null, naturalKeyOverride: null, valProcParamsOverrides: null);

            return headerForm;
        }

        /// <summary>
        /// Applies the input JSON to the header form in layers: the top level, then
        /// PaymentOverride, then its 1099Info, then AddressOverride and __custom_fields. A later
        /// layer overwrites a field set by an earlier one. After validation it fills derived
        /// values, records HeaderVendorTaxCode and DiscountFromPayTerms, enforces the PayMethod
        /// rule and saves, returning the save flag, saved records and validation failures.
        /// </summary>
        protected (bool Saved, IEnumerable<IDictionary<string, object>> Records, IEnumerable<ValidationResult> Failures)
            MapAndSaveInvoiceHeader(ApHeaderForm headerForm, JObject inputJson, IDbTransaction transaction)
        {
            headerForm.SetFormPropertiesAndActivateFromJToken(inputJson, transaction);
            // A missing PaymentOverride gives null here, and the ?. below then makes 1099Info null
            // too; the setter is still called with those nulls.
            var payOverride = inputJson.SelectToken("PaymentOverride");
            headerForm.SetFormPropertiesAndActivateFromJToken(payOverride, transaction);

            var v1099info = payOverride?.SelectToken("1099Info");
            headerForm.SetFormPropertiesAndActivateFromJToken(v1099info, transaction);
            // 1099 type and box stay active only when V1099YN is Y or has no value. Any other
            // value, such as N, deactivates them.
            if (headerForm.GetProperty("V1099YN").Value != null && headerForm.GetProperty("V1099YN").Value.ToString() != "Y")
            {
                headerForm.DeactivateFormProperties("V1099Type", "V1099Box");
            }
            
            var addressOverride = inputJson.SelectToken("AddressOverride");
            // An AddressOverride object with at least one child turns the payment override on. An
            // absent or empty one sets PayOverrideYN to N.
            if (addressOverride != null && addressOverride.HasValues)
            {
                headerForm.SetFormPropertiesAndActivateFromJToken(addressOverride, transaction);
                headerForm.SetFormPropertyAndActivate("PayOverrideYN", "Y", transaction);
                // When an address sequence was supplied, it is validated first. Then the values of
                // properties 92, 93, 94, 95 and 97 are copied into 82, 83, 84, 85 and 310,
                // overwriting anything the override set for those five.
                if (headerForm.GetProperty("AddressSeq").IsSet)
                {
                    headerForm.ValidateProperty("AddressSeq");
                    headerForm.SetFormPropertyAndActivate(82, headerForm.GetProperty(92).Value, transaction);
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
            // With N, properties 82 to 85 and 310 are deactivated even if the input JSON gave them
            // values.
            if (headerForm.GetProperty("PayOverrideYN").Value.ToString() == "N")
            {
                headerForm.DeactivateFormProperties(82, 83, 84, 85, 310);
            }

            var customFields = inputJson.SelectToken("__custom_fields");
            headerForm.SetFormPropertiesAndActivateFromJToken(customFields, transaction);

            // The record is validated after every JSON layer is applied, so the derived values and
            // defaults below work from validated input.
            headerForm.ValidateActiveRecord();

            // Property 55 falls back to the value of property 22 when the input left it unset.
            if (!headerForm.GetProperty(55).IsSet)
            {
                headerForm.SetFormPropertyAndActivate(55, headerForm.GetProperty(22).Value, transaction);
            }

            // The pay-terms calculation runs before property 18 is read, so DiscountFromPayTerms
            // reflects its result.
            headerForm.PayTermsDateCalc("16,25,-30,-35,-18,-999", transaction);

            HeaderVendorTaxCode = headerForm.GetProperty(385).Value as string;
            // A null or non-numeric value leaves disc at 0; the TryParse result itself is not
            // checked.
            decimal.TryParse(headerForm.GetProperty(18)?.Value?.ToString(), out var disc);
            DiscountFromPayTerms = disc;

            headerForm.SetDefaultCMAcctIfNotSet(59, 60, 10, 55, 23, 24, transaction);
            headerForm.ApplyDefaultValueIfNotSet("InvTotal", 0, transaction);
            // PayMethod S requires SeparatePayYN to be exactly N. Any other value stops the method
            // with an ActionErrorException naming SeparatePayYN, before Save is reached.
            if (headerForm.GetProperty("PayMethod").Value.ToString() == "S" && headerForm.GetProperty("SeparatePayYN").Value.ToString() != "N")
                throw new ActionErrorException("SeparatePayYN", "If PayMethod is S this value must be N.");
            // Save returns a three-item tuple, which is repackaged under the names Saved, Records
            // and Failures.
            var save = headerForm.Save(transaction);
            return (save.Item1, save.Item2, save.Item3);
        }

        /// <summary>
        /// Adds one form record per entry of LineItems and links each to the header through APCo,
        /// UIMth and UISeq taken from the header's save result. All lines are then saved with a
        /// single Save call. The dictionary must contain APCo, UIMth, UISeq, Vendor, InvDate, APRef
        /// and DiscDate. MapAndSaveInvoiceHeader must already have run on this instance so the tax
        /// code and discount are filled.
        /// </summary>
        protected (bool Saved, IEnumerable<IDictionary<string, object>> Records, IEnumerable<ValidationResult> Failures)
            AddLineItemsToInvoice(JObject inputJson, IDictionary<string, object> headerSaveResultDictionary, IDbTransaction transaction)
        {
            var apco = headerSaveResultDictionary["APCo"];
            var uiMth = headerSaveResultDictionary["UIMth"];
            var uiSeq = headerSaveResultDictionary["UISeq"];
            var vendor = headerSaveResultDictionary["Vendor"];
            var invDate = headerSaveResultDictionary["InvDate"];
            var apRef = headerSaveResultDictionary["APRef"];
            // A non-blank DiscDate on the saved header means line property 284 receives
            // DiscountFromPayTerms; otherwise it receives 0.
            var hasDisc = !string.IsNullOrWhiteSpace(headerSaveResultDictionary["DiscDate"]?.ToString());
            // If APCo does not parse as an int, apcoNum stays 0.
            int.TryParse(apco.ToString(), out var apcoNum);
           
            // The override map binds properties 103 and 104 to UIMth and UISeq.
            var lineForm = FormFactory.LoadForm<ApLineForm>(formName: "APUnappInvItems", transaction: transaction
                                                            , companyFieldOverride: "APCo"
                                                            , formPropertyOverrides: new Dictionary<int, string>()
                                                            {
                                                                { 103, "UIMth"}
                                                                , { 104, "UISeq"}
                                                            }, naturalKeyOverride: null, valProcParamsOverrides: null);

            // Numbering starts at 1 and follows the previous line. After each item, Line is read
            // back and incremented. So if the first item's JSON sets Line to 10, the next item
            // gets 11 unless it sets its own.
            var lineNumber = 1;
            // LineItems must be present. An empty array adds no records, but Save still runs.
            foreach (var lineItem in inputJson.SelectToken("LineItems"))
            {
                // Each item starts a new record through Add before any value is set on it.
                lineForm.Add(transaction, apcoNum);
                
                
                // The header-derived values are set before the item's own JSON, so the item can
                // overwrite any of them, including Line.
                lineForm.SetFormPropertyAndActivate("APCo", apcoNum, transaction);
                lineForm.ActivateFormProperties("LineType", "Description", "GLCo", "GLAcct", "Material", "PayType", 
                    "PaidYN", "PayCategory", "Notes", "Receiver#", "Supplier", "VendorGroup", "PhaseGroup", "EMGroup",
                    "MatlGroup", "Discount", "Retainage", "TaxGroup", "TaxBasis", "TaxAmt", "UM", "Units", "UnitCost",  
                    "BurUnitCost", "ECM", "GrossAmt", "MiscAmt", "MiscYN");
                lineForm.SetFormPropertyAndActivate("UIMth", uiMth, transaction);
                lineForm.SetFormPropertyAndActivate("UISeq", uiSeq, transaction);
                lineForm.SetFormPropertyAndActivate("Line", lineNumber, transaction);
                lineForm.SetFormPropertyAndActivate(101, vendor, transaction);
                lineForm.SetFormPropertyAndActivate(102, invDate, transaction);
                lineForm.SetFormPropertyAndActivate(107, apRef, transaction);
                lineForm.SetFormPropertyAndActivate(284, hasDisc ? DiscountFromPayTerms : 0, transaction);
                
                lineForm.SetFormPropertiesAndActivateFromJToken(lineItem, transaction);
                
                // Amount, Tax and __custom_fields are nested objects whose fields are applied
                // after the item's top-level fields.
                var amount = lineItem.SelectToken("Amount");
                lineForm.SetFormPropertiesAndActivateFromJToken(amount, transaction);
                
                var tax = lineItem.SelectToken("Tax");
                lineForm.SetFormPropertiesAndActivateFromJToken(tax, transaction);

                var customFields = lineItem.SelectToken("__custom_fields");
                lineForm.SetFormPropertiesAndActivateFromJToken(customFields, transaction);

                // The line type is read from property 105 after all JSON is applied. Text that
                // parses as no LineType leaves the enum's default value. A type not listed in the
                // switch activates no extra properties.
                Enum.TryParse(lineForm.GetProperty(105).Value.ToString(), out LineType lineType);
                switch (lineType)
                {
                    case LineType.Job:
                        lineForm.ActivateFormProperties("JCCo", "Job", "Phase", "JCCType", "ReviewerGroup");
                        break;
                    case LineType.Inventory:
                        lineForm.ActivateFormProperties("INCo", "Loc", "ReviewerGroup");
                        break;
                    case LineType.Equipment:
                        lineForm.ActivateFormProperties("EMCo", "Equip", "CostCode", "EMCType", "CompType", "Component", "ReviewerGroup");
                        break;
                    case LineType.WorkOrder:
                        lineForm.ActivateFormProperties("EMCo", "Equip", "CostCode", "EMCType", "CompType", "Component", "WO", "WOItem", "ReviewerGroup");
                        break;
                    // PO lines pull the PO item's data first, and property 125 is read as the PO
                    // line type only after that pull.
                    case LineType.PO:
                        lineForm.ActivateFormProperties("PO", "POItem", "POItemLine", "ItemType");
                        lineForm.PullPoItemInfo("-1,110,115,116,-111,-130,-135,-141,-140,-145,-160,-180,-185,-165,-161,-170,"
                                                + "-175,-150,-155,-189,-190,-205,-210,-215,-220,-225,-240,-254,-250,-255,"
                                                + "-200,-201,-350,-355,-800,-430,-435,-136,-235,-233,-230,-229,-700,-705,"
                                                + "-710,-735,-750,-730,-193,-999", 115, transaction);
                        Enum.TryParse(lineForm.GetProperty(125).Value?.ToString(), out POLineType poLineType);
                        switch (poLineType)
                        {
                            case POLineType.Job:
                                lineForm.ActivateFormProperties("JCCo", "Job"
                                                                , "Phase", "JCCType"
                                                                , "ReviewerGroup");
                                break;
                            case POLineType.Inventory:
                                lineForm.ActivateFormProperties("INCo", "Loc"
                                                                , "ReviewerGroup");
                                break;
                            case POLineType.Equipment:
                                lineForm.ActivateFormProperties("EMCo", "Equip"
                                                                , "CostCode", "EMCType"
                                                                , "CompType", "Component"
                                                                , "ReviewerGroup");
                                break;
                            case POLineType.EMWorkOrder:
                                lineForm.ActivateFormProperties("EMCo", "Equip"
                                                                , "CostCode", "EMCType"
                                                                , "CompType", "Component"
                                                                , "WO", "WOItem"
                                                                , "ReviewerGroup");
                                break;
                            case POLineType.SL:
                                lineForm.ActivateFormProperties("JCCo", "Job"
                                                                , "Phase", "JCCType"
                                                                , "SL", "SLItem"
                                                                , "ReviewerGroup");
                                break;
                            case POLineType.SMWorkOrder:
                                lineForm.ActivateFormProperties("SMCo", "SMWorkOrder"
                                                                , "Scope"
                                                                , "SMCostType"
                                                                , "SMChange"
                                                                , "SMStandardItem"
                                                                , "SMJCCostType"
                                                                , "SMPhaseGroup"
                                                                , "SMPhase"
                                                                , "SMTaxLiability"
                                                                , "ReviewerGroup");
                                break;
                            default:
                                //Leave null po linettypes blank (e.g. comments lines)
                                break;
                        }
                        break;
                    // SL lines activate the job and subcontract properties before the subcontract
                    // item data is pulled.
                    case LineType.SL:
                        lineForm.ActivateFormProperties("JCCo", "Job", "Phase", "JCCType", "SL", "SLItem", "ReviewerGroup");
                        lineForm.PullSlItemInfo("-1,120,125,-130,-135,-141,-140,-145,-200,-205,-210,-215,-220,-999,"
                                                + "-201,-270,-230,-999," 
                                                + "-136,-249,-255,-250,-193,-999", transaction);
                        break;
                    case LineType.SM:
                        lineForm.ActivateFormProperties("SMCo", "SMWorkOrder"
                                                        , "Scope"
                                                        , "SMCostType"
                                                        , "SMChange"
                                                        , "SMStandardItem"
                                                        , "SMJCCostType"
                                                        , "SMPhaseGroup"
                                                        , "SMPhase"
                                                        , "SMTaxLiability"
                                                        , "ReviewerGroup");
                        break;
                }
                // The record is validated with the type-specific properties active, before the
                // defaulting chain below.
                lineForm.ValidateActiveRecord();
                //after pay type retrieved set line defaults
                lineForm.SetPayTypes(105, 111, 233, 235, 400, 401, 402, 403, 801, 802, 803, 805, 815, 816, transaction);
                // after pay type is set pull tax code
                lineForm.SetTaxCodeByType(105, 111, 250, 255, 191, 137, 156, 256, 137, 840, HeaderVendorTaxCode, transaction);
                // after pay type is set pull tax
                lineForm.CalculateTax(250, 251, 284, 814, 850, transaction);
                // after pay type and job, phase, cost type are set pull gl account
                lineForm.GetDefaultGlAccount(105, 111, 101, 229, 160, 161, 165, 170, 175, 150, 155, 130, 135, 141, 140, 145,
                    189, 190, 199, 200, 205, 700, 705, 710, 715, transaction);
                // A unit of measure of LS, or none, zeroes Units and UnitCost and deactivates ECM.
                // The value is trimmed first, so LS with trailing spaces counts as LS.
                var uM = lineForm.GetProperty("UM")?.Value?.ToString()?.Trim();
                if (uM == "LS" || string.IsNullOrEmpty(uM))
                {
                    lineForm.SetProperty("Units", 0, transaction);
                    lineForm.SetProperty("UnitCost", 0, transaction);
                    lineForm.DeactivateFormProperties("ECM");
                }
                // MiscAmt, MiscYN and GrossAmt are defaulted only after the tax and GL steps.
                lineForm.ApplyDefaultValueIfNotSet("MiscAmt", 0M, transaction);
                lineForm.ApplyDefaultValueIfNotSet("MiscYN", "N", transaction);
                lineForm.ApplyDefaultValueIfNotSet("GrossAmt", 0, transaction);
                // Reading Line back, rather than counting loop passes, keeps numbering continuous
                // after an item that set its own Line.
                lineNumber = int.Parse(lineForm.GetProperty("Line").Value.ToString());
                lineNumber++;
            }

            // One Save call covers every record added in the loop, and its results are renamed as
            // in the header save.
            var save = lineForm.Save(transaction);
            return (save.Item1, save.Item2, save.Item3);
        }

        /// <summary>
        /// Purpose: To retrieve the next Accounts Payable Unapproved Invoice Sequence Number
        /// Behavior: Given an APCO company number and Unapproved Invoice Date (UIMth) which are
        /// representative of the Accounts Payable Unapproved Invoice Date and Company where the 
        /// next sequence number is retrieved
        /// </summary>
        protected static int GetNextSequenceNumber(int apco, DateTime uiMth, IDbTransaction trans)
        {
            // UIMth is cut to the first day of its month, so any day within a month is passed as
            // that month's first day.
            var queryParameters = new DynamicParameters(new { apco = apco, uiMth = new DateTime(uiMth.Year, uiMth.Month, 1) });
            queryParameters.Add("@uiseq", null, DbType.Int32, ParameterDirection.Output);
            queryParameters.Add("@msg", null, DbType.String, ParameterDirection.Output, 255);
            queryParameters.Add("@rcode", null, DbType.Int32, ParameterDirection.ReturnValue);
            
            trans.Connection.Execute("vspAPUIGetNextSeq", queryParameters, trans, commandType: CommandType.StoredProcedure);
            
            // A non-zero return code yields 0, which callers must treat as no sequence; the @msg
            // output is not read.
            return queryParameters.Get<int>("@rcode") != 0 ? 0 : queryParameters.Get<int>("@uiseq");
        }

        /// <summary>
        /// Purpose: To remove the Accounts Payable Unapproved Invoice Lines
        /// Behavior: Given an APUI Header KeyID will remove the line items for
        /// an Accounts Payable Unapproved Invoice
        /// </summary>
        protected static bool RemoveLines(long headerKeyId, IDbTransaction transaction) =>
            transaction.Connection.Execute(RemoveLineSql, new { headerKeyId = headerKeyId}, transaction) > 0;      

        /// <summary>
        /// Purpose: To remove the Accounts Payable Unapproved Invoice Header record
        /// Behavior: Given an APUI KeyID will remove the record.
        /// </summary>
        protected static bool RemoveHeader(long headerKeyId, IDbTransaction transaction) =>
            transaction.Connection.Execute(RemoveHeaderSql, new { headerKeyId = headerKeyId}, transaction) > 0;       
        
        /// <summary>
        /// Deletes the header by KeyID alone. Call RemoveLines first, because its join needs this
        /// header row to find the lines.
        /// </summary>
        private static string RemoveHeaderSql =>
            @"DELETE FROM APUI WHERE KeyID = @headerKeyId";
        
        /// <summary>
        /// Lines are found by joining on APCo, UIMth and UISeq to the header with the given KeyID.
        /// Once that header row is deleted, this statement matches nothing.
        /// </summary>
        private static string RemoveLineSql => 
            @"DELETE l FROM APUI h INNER JOIN APUL l  ON
h.APCo = l.APCo
AND h.UIMth = l.UIMth
AND h.UISeq = l.UISeq
 WHERE h.KeyID = @headerKeyId";
        
        /// <summary>
        /// Returns the header's KeyID when either the given KeyID or the APCo, UISeq and UIMth
        /// combination matches a row. A null keyId compares as unknown in SQL, so then only the
        /// combination can match. It uses a fresh connection outside the caller's transaction and
        /// reads with NOLOCK. QuerySingleOrDefault returns null for no rows and throws when more
        /// than one row matches.
        /// </summary>
        protected long? GetInvoiceKeyIdFromKey(long? keyId, int? apco, int? uiSeq, DateTime? uiMth)
        {
            using (var sqlConnection = GetOpenConnection())
            {
                return sqlConnection.QuerySingleOrDefault<long?>
                    ("Select KeyID FROM APUI WITH (NOLOCK) WHERE KeyID = " +
                     "@keyId OR (APCo = @apco AND UISeq = @uiSeq AND UIMth = @uiMth)", new { keyId, apco, uiSeq, uiMth});
            }
        }
        
        /// <summary>
        /// Re-reads the invoice through DataReader and wraps it as a single upsert keyed
        /// keyid/{keyId} under the unapproved_invoices path. If no record is found, it logs a
        /// warning and returns an empty dictionary.
        /// </summary>
        protected Dictionary<string, List<CacheChange>> GetCacheChanges(int company, long keyId)
        {
            var reader = new DataReader(SystemConfig, Logger, new CacheWriterObjectConfig());
            // FirstOrDefault stops the reader's iterator after the first object, which disposes
            // the reader's connection.
            var newRecord = reader.GetUnApprovedInvoicesForCompany(company, keyId).FirstOrDefault();
            var dictionary = new Dictionary<string, List<CacheChange>>();
            if (newRecord == null)
            {
                Logger.Warn(
                    $"Could not find Ap Unapproved Invoice record for Company:{company} and KeyId:{keyId}");
                return dictionary;
            }

            dictionary.Add("ap/2/data/unapproved_invoices",
                new List<CacheChange>(1)
                {
                    new CacheChange
                    {
                        Data = newRecord,
                        Key = $"keyid/{keyId}",
                        Operation = "upsert"
                    }
                });
            return dictionary;
        }
    }
} 
