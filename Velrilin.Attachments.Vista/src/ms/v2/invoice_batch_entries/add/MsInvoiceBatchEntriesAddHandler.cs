/*
 * Fills in a material sales invoice header form for a batch entry from the incoming JSON, then
 * adds one invoice line record for each entry in "__InvoiceDetails". BeforeBatchEntryAction runs
 * before the header is saved. It takes defaults from stored procedures and lookup queries, and any
 * value present in the input wins over them. AfterBatchEntryAction runs after the save and ties
 * each line to the header through the saved record's BatchSeq. Every query, procedure call and
 * form write goes through the one transaction the caller passes in. Each failure is reported as an
 * unsuccessful BaseEventReturn rather than an exception.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Dapper;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor.BatchEntryOperations.v3;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormToolingV2;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Vista.ms.v2.invoice_batch_entries.add
{
    /// <summary>
    /// Holds no state of its own: the constructor only hands fixed identifiers to the base class,
    /// and all behaviour lives in the two overrides.
    /// </summary>
    public class MsInvoiceBatchEntriesAddHandler : BatchEntryAddHandlerBase
    {
        public MsInvoiceBatchEntriesAddHandler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) 
            : base(systemConfig, logger, organizationContext
                , "MSIB"
                , "ms/2/data/inv_batch_entries"
                , "MSInvEdit"
                , "MS Invoice"
            ) { }

        /// <summary>
        /// Sets the header fields in a fixed order: key fields, then looked-up values, then the
        /// invoice number, then fields that use input first and database defaults second. Custom
        /// fields are applied last. It returns Success = true whenever it finishes without
        /// throwing.
        /// </summary>
        protected override Task<BaseEventReturn> BeforeBatchEntryAction(BatchEntryConfig batchEntryConfig, JObject inputJObject, 
            Form form, IDbTransaction transaction)
        {
            var companyNumber = inputJObject.Value<int>("Co");
            var mth = inputJObject.Value<string>("Mth");
            var batchId = inputJObject.Value<int>("BatchId");
            var customer = inputJObject.Value<long>("Customer");
            var custJob = inputJObject.Value<string>("CustJob");
            var custPO = inputJObject.Value<string>("CustPO");

            // The auto-apply flag is read from form property 4, not from the input. It only
            // matters below, where it is combined with the payment type to decide whether the CM
            // fields are set.
            var autoApply = form.GetProperty(4).GetValue<string>();

            var connection = transaction.Connection;
            // Output parameters must be declared before Execute so they can be read back with Get
            // afterwards. The sizes bound the length of the string outputs.
            var vspMSCommonInfoGetParams = new DynamicParameters(new { MSCo = companyNumber });
            vspMSCommonInfoGetParams.Add("@arco", dbType: DbType.Int32, direction: ParameterDirection.Output);
            vspMSCommonInfoGetParams.Add("@custgroup", dbType: DbType.Int32, direction: ParameterDirection.Output);
            vspMSCommonInfoGetParams.Add("@autoapply", size: 1, dbType: DbType.String, direction: ParameterDirection.Output);
            vspMSCommonInfoGetParams.Add("@invformat", size: 60, dbType: DbType.String, direction: ParameterDirection.Output);
            vspMSCommonInfoGetParams.Add("@cmco", dbType: DbType.Int32, direction: ParameterDirection.Output);
            vspMSCommonInfoGetParams.Add("@cmacct", dbType: DbType.Int32, direction: ParameterDirection.Output);
            vspMSCommonInfoGetParams.Add("@taxopt", dbType: DbType.Int32, direction: ParameterDirection.Output);
            vspMSCommonInfoGetParams.Add("@errmsg", size:255,  dbType: DbType.String, direction: ParameterDirection.Output);

            // Of this call's outputs, @arco and @custgroup feed the customer validation call
            // below, and @cmco and @cmacct are the CM defaults.
            connection.Execute("vspMSCommonInfoGet", vspMSCommonInfoGetParams, transaction, commandType: CommandType.StoredProcedure);

            var custGroup = vspMSCommonInfoGetParams.Get<int>("@custgroup");

            // The AR company returned above is passed as MSCo here, not the MS company number.
            // This call's outputs are the fallbacks for RecType, PayTerms, PrintLvl, SubtotalLvl
            // and SepHaul.
            var bspMSTicCustomerValParams = new DynamicParameters(new { MSCo = vspMSCommonInfoGetParams.Get<int>("@arco"), CustGroup = custGroup, Customer = customer });
            bspMSTicCustomerValParams.Add("@payterms", size: 10, dbType: DbType.String, direction: ParameterDirection.Output);
            bspMSTicCustomerValParams.Add("@rectype", dbType: DbType.Int32, direction: ParameterDirection.Output);
            bspMSTicCustomerValParams.Add("@printlvl", dbType: DbType.Int32, direction: ParameterDirection.Output);
            bspMSTicCustomerValParams.Add("@subtotallvl", dbType: DbType.Int32, direction: ParameterDirection.Output);
            bspMSTicCustomerValParams.Add("@sephaul", size: 1, dbType: DbType.String, direction: ParameterDirection.Output);

            connection.Execute("bspMSTicCustomerVal", bspMSTicCustomerValParams, transaction, commandType: CommandType.StoredProcedure);

            // Gives the customer's default invoice report, or null when the customer has no ARCM
            // row. The null case is handled with ?. when ReportID is resolved.
            var arcmValue = connection.QuerySingleOrDefault(
                        @"
                        SELECT 
                            MSDefaultInvoiceReport 
                        FROM ARCM WITH (NOLOCK) 
                        WHERE CustGroup = @custGroup AND Customer = @customer
                        ORDER BY CustGroup, Customer",
                        new { CustGroup = custGroup, Customer = customer }, transaction, null);
            // Expects one MSCO row for the company: QuerySingleOrDefault throws on more than one,
            // and InterCoInv is read from the result with no null check.
            var mscoValue = connection.QuerySingleOrDefault(
                            @"
                            SELECT 
                                InterCoInv
                            FROM MSCO WITH (NOLOCK) 
                            WHERE MSCo = @MSCo",
                            new { MSCo = companyNumber }, transaction, null);

            // The company, month, batch and customer keys are set first, before any of the
            // dependent header fields. Month and batch are addressed by property index, the rest
            // by name.
            form.SetFormPropertyAndActivate("Co", companyNumber, transaction);
            form.SetFormPropertyAndActivate(1, mth, transaction);
            form.SetFormPropertyAndActivate(2, batchId, transaction);
            form.SetFormPropertyAndActivate("Customer", customer, transaction);
            form.SetFormPropertyAndActivate("CustGroup", custGroup, transaction);
            form.SetFormPropertyAndActivate("InterCoInv", (string)mscoValue.InterCoInv, transaction);
            form.SetFormPropertyAndActivate("Interfaced", "N", transaction);
            form.SetFormPropertyAndActivate("Void", "N", transaction);

            var msInv = inputJObject.Value<string>("MSInv");
            // A missing or empty MSInv in the input makes the next invoice number come from
            // bspMSInvGetNext. A supplied number is used as given.
            if (string.IsNullOrEmpty(msInv))
            {
                var vspMSInvGetNextParams = new DynamicParameters(new { MSCo = companyNumber });
                vspMSInvGetNextParams.Add("@msinv", size:10, dbType: DbType.String, direction: ParameterDirection.Output);
                vspMSInvGetNextParams.Add("@msg", size:60, dbType: DbType.String, direction: ParameterDirection.Output);
                vspMSInvGetNextParams.Add("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);

                connection.Execute("bspMSInvGetNext", vspMSInvGetNextParams, transaction, commandType: CommandType.StoredProcedure);

                msInv = vspMSInvGetNextParams.Get<string>("@msinv");
            }
            form.SetFormPropertyAndActivate("MSInv", msInv, transaction);
            form.SetFormPropertyAndActivate("CustJob", custJob, transaction);
            form.SetFormPropertyAndActivate("CustPO", custPO, transaction);
            // Looks up a quote description that matches the customer, job and PO exactly. When
            // there is no match the result is null, and the description falls back further.
            var msqhValue = connection.QuerySingleOrDefault(
                            @"
                            SELECT 
                                Description 
                            FROM MSQH WITH (NOLOCK) 
                            WHERE MSCo = @MSCo AND CustGroup = @CustGroup AND Customer = @Customer AND CustJob = @CustJob AND CustPO = @CustPO",
                            new { MSCo = companyNumber, CustGroup = custGroup, Customer = customer, CustJob = custJob, CustPO = custPO }, transaction, null);
            // Precedence is input, then quote, then a constant. For example, with no Description
            // in the input and no MSQH row, the header gets "Material Sales".
            string description = inputJObject.Value<string>("Description") ?? msqhValue?.Description ?? "Material Sales";
            form.SetFormPropertyAndActivate("Description", description, transaction);

            // The input wins, then the customer validation output, then 0. A customer with no
            // receivable type and none in the input therefore gets RecType 0.
            int recType = inputJObject.Value<int?>("RecType") ?? bspMSTicCustomerValParams.Get<int?>("@rectype") ?? 0;
            form.SetFormPropertyAndActivate("RecType", recType, transaction);

            // Same precedence as RecType, ending in an empty string instead of null.
            string payTerms = inputJObject.Value<string>("PayTerms") ?? bspMSTicCustomerValParams.Get<string>("@payterms") ?? "";
            form.SetFormPropertyAndActivate("PayTerms", payTerms, transaction);

            // When neither the input nor ARCM gives a report, the procedure below supplies one.
            // Its return value, not an output parameter, is the report id.
            int? reportId = inputJObject.Value<int?>("ReportID") ?? arcmValue?.MSDefaultInvoiceReport;
            if (!reportId.HasValue)
            {
                var vspMSGetDefaultInvoiceReportParams = new DynamicParameters(new { MSCo = companyNumber, CustGroup = custGroup, Customer = customer });
                vspMSGetDefaultInvoiceReportParams.Add("@ReturnValue", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);
                connection.Execute("vspMSGetDefaultInvoiceReport", vspMSGetDefaultInvoiceReportParams, transaction, commandType: CommandType.StoredProcedure);
                reportId = vspMSGetDefaultInvoiceReportParams.Get<int>("@ReturnValue");
            }
            form.SetFormPropertyAndActivate("ReportID", reportId, transaction);

            // Each missing date becomes DateTime.Now, local time including the time of day, read
            // separately for each of the three fields.
            form.SetFormPropertyAndActivate("InvDate", inputJObject.Value<DateTime?>("InvDate") ?? DateTime.Now, transaction);
            form.SetFormPropertyAndActivate("DiscDate", inputJObject.Value<DateTime?>("DiscDate") ?? DateTime.Now, transaction);
            form.SetFormPropertyAndActivate("DueDate", inputJObject.Value<DateTime?>("DueDate") ?? DateTime.Now, transaction);
            // These fields are copied straight from the input with no database default, so a
            // missing key sets the property to null.
            form.SetFormPropertyAndActivate("ApplyToInv", inputJObject.Value<string>("ApplyToInv"), transaction);
            string paymentType = inputJObject.Value<string>("PaymentType");
            form.SetFormPropertyAndActivate("PaymentType", paymentType, transaction);
            form.SetFormPropertyAndActivate("ShipAddress", inputJObject.Value<string>("ShipAddress"), transaction);
            form.SetFormPropertyAndActivate("ShipAddress2", inputJObject.Value<string>("ShipAddress2"), transaction);
            form.SetFormPropertyAndActivate("City", inputJObject.Value<string>("City"), transaction);
            form.SetFormPropertyAndActivate("State", inputJObject.Value<string>("State"), transaction);
            form.SetFormPropertyAndActivate("Zip", inputJObject.Value<string>("Zip"), transaction);
            form.SetFormPropertyAndActivate("Country", inputJObject.Value<string>("Country"), transaction);
            form.SetFormPropertyAndActivate("LocGroup", inputJObject.Value<int?>("LocGroup"), transaction);
            form.SetFormPropertyAndActivate("Location", inputJObject.Value<string>("Location"), transaction);

            // PrintLvl, SubtotalLvl and SepHaul have no constant fallback: a missing input value
            // always takes the customer validation output.
            int printLvl = inputJObject.Value<int?>("PrintLvl") ?? bspMSTicCustomerValParams.Get<int>("@printlvl");
            form.SetFormPropertyAndActivate("PrintLvl", printLvl, transaction);

            int subtotalLvl = inputJObject.Value<int?>("SubtotalLvl") ?? bspMSTicCustomerValParams.Get<int>("@subtotallvl");
            form.SetFormPropertyAndActivate("SubtotalLvl", subtotalLvl, transaction);

            string sepHaul = inputJObject.Value<string>("SepHaul") ?? bspMSTicCustomerValParams.Get<string>("@sephaul");
            form.SetFormPropertyAndActivate("SepHaul", sepHaul, transaction);

            // CMCo and CMAcct are set only when PaymentType is "C" and the form's auto-apply flag
            // is "Y". In every other case they are left untouched.
            if(paymentType == "C" && autoApply == "Y")
            {
                form.SetFormPropertyAndActivate("CMCo", inputJObject.Value<int?>("CMCo") ?? vspMSCommonInfoGetParams.Get<int>("@cmco"), transaction);
                form.SetFormPropertyAndActivate("CMAcct", inputJObject.Value<int?>("CMAcct") ?? vspMSCommonInfoGetParams.Get<int>("@cmacct"), transaction);
            }

            form.SetFormPropertyAndActivate("Notes", inputJObject.Value<string>("Notes"), transaction);

            // The `as` cast yields null when "__custom_fields" is missing or not an object, so
            // such input is skipped. These fields are applied after every standard field.
            JObject customFields = inputJObject["__custom_fields"] as JObject;
            if (customFields != null)
            {
                form.SetFormPropertiesAndActivateFromJToken(customFields, transaction);
            }

            return Task.FromResult(new BaseEventReturn { Success = true });
        }

        /// <summary>
        /// For each detail, adds a line record under the saved header, fills it from the matching
        /// MSTD ticket row, and saves it. Processing stops at the first missing ticket or failed
        /// save, and lines saved earlier in the loop are not removed here.
        /// </summary>
        protected override Task<BaseEventReturn> AfterBatchEntryAction(BatchEntryConfig batchEntryConfig
            , JObject inputJObject, IDictionary<string, object> savedRecordSet, IDbTransaction transaction)
        {
            var InvoiceDetails = inputJObject["__InvoiceDetails"] as JArray;
            if (InvoiceDetails != null)
            {
                // The form is loaded once and reused for every detail: Add starts a new record on
                // each pass. The map pairs numeric keys with the property names the loop sets by
                // name.
                var batchFormState = FormFactory.LoadForm<Form>("MSInvEditLines", transaction, "Co"
                    , new Dictionary<int, string>
                    {
                        {280, "Mth"},
                        {281, "BatchId"},
                        {282, "BatchSeq"},
                        {301, "Ticket"},
                        {302, "Cust Job"},
                        {303, "Cust PO"},
                        {308, "MatlGroup"},
                        {309, "Material"},
                        {310, "UM"},
                        {312, "UnitPrice"}
                    });

                // Company and month come from the header input on every pass. Only MSTrans differs
                // between details.
                foreach (var invoice in InvoiceDetails)
                {
                    var companyNumber = inputJObject.Value<int>("Co");
                    var mth = inputJObject.Value<string>("Mth");
                    var msTrans = invoice.Value<int>("MSTrans");

                    // The header key values are set first and then activated together. BatchSeq
                    // must be present in savedRecordSet, because the dictionary indexer throws on
                    // a missing key.
                    batchFormState.Add(transaction, companyNumber);
                    batchFormState.SetProperty("Mth", mth, transaction);
                    batchFormState.SetProperty("BatchId", inputJObject.Value<int>("BatchId"), transaction);
                    batchFormState.SetProperty("BatchSeq", savedRecordSet["BatchSeq"], transaction);
                    batchFormState.ActivateFormProperties(new []{ "Co","Mth", "BatchId", "BatchSeq"});

                    batchFormState.SetFormPropertyAndActivate("MSTrans", msTrans, transaction);

                    // Finds the ticket detail by company, month and MSTrans. QuerySingleOrDefault
                    // returns null when there is no row and throws when there is more than one.
                    var msqrValue = transaction.Connection.QuerySingleOrDefault(
                        @"
                            SELECT 
                                CustJob, 
                                CustPO,
                                MatlGroup, 
                                Material, 
                                Ticket,
                                UM, 
                                UnitPrice
                            FROM MSTD WITH (NOLOCK) 
                            WHERE MSCo = @MSCo and Mth=@Mth and MSTrans=@MSTrans",
                            new { MSCo = companyNumber, Mth = mth, msTrans }, transaction, null);

                    // A missing ticket ends the whole loop with one error attached to MSTrans.
                    // Details after it are not processed.
                    if (msqrValue == null)
                    {
                        return Task.FromResult(new BaseEventReturn
                        {
                            Success = false,
                            Errors = new List<ActionError>
                            {
                                new ActionError
                                {
                                    Source = new List<string>{ "MSTrans" },
                                    Text = $"Ticket detail not found for MSTrans {msTrans}"
                                }
                            }
                        });
                    }

                    // The ticket's job, PO, material, unit and price overwrite the line values.
                    // The int and decimal casts throw when MatlGroup or UnitPrice is NULL in MSTD.
                    batchFormState.SetFormPropertyAndActivate("CustJob", (string)msqrValue.CustJob, transaction);
                    batchFormState.SetFormPropertyAndActivate("CustPO", (string)msqrValue.CustPO, transaction);
                    batchFormState.SetFormPropertyAndActivate("MatlGroup", (int)msqrValue.MatlGroup, transaction);
                    batchFormState.SetFormPropertyAndActivate("Material", (string)msqrValue.Material, transaction);
                    batchFormState.SetFormPropertyAndActivate("Ticket", (string)msqrValue.Ticket, transaction);
                    batchFormState.SetFormPropertyAndActivate("UM", (string)msqrValue.UM, transaction);
                    batchFormState.SetFormPropertyAndActivate("UnitPrice", (decimal)msqrValue.UnitPrice, transaction);

                    // On failure, each validation result becomes one ActionError whose source is
                    // the property that failed. The loop stops at this line.
                    var (success, savedPropertyValues, validationResults) = batchFormState.Save(transaction);
                    if (!success)
                    {
                        return Task.FromResult(new BaseEventReturn
                        {
                            Success = false,
                            Errors = validationResults.Select<ValidationResult, ActionError>(o => new ActionError
                            {
                                Source = new List<string>{ o.ValidatedPropertyName }, 
                                Text = o.ErrorMessage
                            }).ToList()
                        });
                    }
                }
            }
            // Reached when the input has no "__InvoiceDetails" array or when every line saved.
            return Task.FromResult(new BaseEventReturn { Success = true});
        }
    }
}
