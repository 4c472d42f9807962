/*
 * Posts an accounts-payable payment from a queued action. It validates the input, creates a
 * payment batch, fills it with one header row, one invoice row per invoice and one detail row per
 * paid line, then validates and posts the batch. HandleQueuedActionAsync drives the whole sequence
 * on one connection and one transaction, and every helper runs its SQL through that transaction so
 * later steps see earlier writes. Validation helpers return null on success and a failed outcome
 * otherwise, and the handler returns the first failure without committing. Only after the post
 * succeeds and a matching payment history row is found does it commit and return the history as
 * cache upserts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Data;
using Newtonsoft.Json.Linq;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.Extensions;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json;
using Polly;
using Polly.Retry;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ActionProcessor.BatchOperations;
using Velrilin.Core.InterfaceSystem;
using Velrilin.Attachments.Vista.ConfigModels;
using System.Data.SqlClient;
using Newtonsoft.Json.Serialization;
using Velrilin.Attachments.Vista.ap.v2.payment_histories._Models;
using Velrilin.Attachments.Vista.ap.v2.company_parameters._Models;
using Velrilin.Attachments.Vista.ap.v2.invoices._Model;
using Dapper;
using Velrilin.Attachments.Vista.po.v2.po_batch_entries._DataAccess;
using Velrilin.Attachments.Vista.hq.v2.company_parameters._Models;
using Velrilin.Attachments.Vista.ap.v2.invoice_line_details._Models;

namespace Velrilin.Attachments.Vista.ap.v2.payment_histories.post_payment
{
    /// <summary>
    /// Handles the queued post-payment action by overriding HandleQueuedActionAsync from
    /// ActionHandlerBase; every other method here is a private step of that one flow.
    /// </summary>
    public class PostPaymentHandler : ActionHandlerBase
    {
        #region Private fields
        /// <summary>
        /// Used only by GetPaymentHistory, to read back the history rows that the batch post wrote.
        /// </summary>
        private readonly DataReader _dataReader;
        #endregion

        #region Public methods

        /// <summary>
        /// Public Constructor
        /// </summary>
        /// <param name="systemConfig"></param>
        /// <param name="logger"></param>
        /// <param name="organizationContext"></param>
        public PostPaymentHandler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext)
            : base(systemConfig, logger, organizationContext)
        {
            // Built once per handler from the same configuration, logger and organization context
            // that are passed to the base class.
            _dataReader = new DataReader(systemConfig, logger, null,null, organizationContext);
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Fills missing name and address fields on the parsed input from the vendor master row, so
        /// the APPB header always carries an address even when the caller sent none. It must run
        /// after ValidateInput, because it relies on the company info being non-null and the vendor
        /// existing.
        /// </summary>
        private static void DefaultVendorValues(JObject actionInputJson, HQCompanyParameters hqCompanyInfo, PostPaymentInput actionInput, SqlTransaction transaction)
        {
            // Read inside the caller's transaction, using the company's vendor group and the input
            // vendor number converted to text.
            var vendor = VendorData.GetVendorById(hqCompanyInfo.VendorGroup, actionInput.Vendor.ToString(), transaction);

            // Defaults one field by name; the same name is used both as the JSON key to test and
            // as the property and vendor field to copy.
            void DefaultValue(string field)
            {
                // Tests whether the key is present, not whether it has a value, so a field sent
                // explicitly as null is left null rather than replaced by the vendor's value.
                if (!actionInputJson.ContainsKey(field))
                {
                    // Reflection finds the property by its exact name; a vendor value that is null
                    // stays null because of the conditional ToString call.
                    actionInput.GetType().GetProperty(field).SetValue(actionInput, vendor[field]?.ToString());
                }
            }
            // Seven fields are defaulted, and each name must match both a PostPaymentInput
            // property and a field on the vendor row for the reflection above to work.
            DefaultValue("Name");
            DefaultValue("AddnlInfo");
            DefaultValue("Address");
            DefaultValue("City");
            DefaultValue("State");
            DefaultValue("Zip");
            DefaultValue("Country");
        }

        /// <summary>
        /// Builds the cache update returned with a successful outcome: one upsert per history row
        /// under the payment histories resource, keyed by that row's KeyID, so a row with KeyID 57
        /// gets the key "keyid/57".
        /// </summary>
        private static Dictionary<string, IEnumerable<CacheChange>> GetCacheChanges(IEnumerable<JObject> paymentHists)
        {
            // The Select is lazy, so the CacheChange objects are created when the consumer
            // enumerates them; the caller passes a materialized list, so the rows are read only
            // once.
            return new Dictionary<string, IEnumerable<CacheChange>>
            {
                {
                    "ap/2/data/payment_histories", paymentHists.Select(
                        data => new CacheChange
                        {
                            Data = data,
                            Key = $"keyid/{data["KeyID"].Value<int>()}",
                            Operation = "upsert"
                        }
                    )
                }
            };
        }

        /// <summary>
        /// Finds the payment history rows created by the post by matching the same company, bank
        /// account, payment method, reference and reference sequence that InsertAPPBRecord wrote
        /// into the batch header.
        /// </summary>
        private IEnumerable<JObject> GetPaymentHistory(PostPaymentInput actionInput, APCompanyParameters apCompanyInfo, SqlTransaction transaction)
        {
            // The condition text carries only parameter names and the values travel separately in
            // the dictionary; CMAcct falls back to the AP company default exactly as in
            // InsertAPPBRecord, and the "C" method matches the literal written there, so both
            // sides agree.
            return _dataReader.QueryPaymentHistories(
                transaction.Connection,
                $" APPH.APCo = @APCo AND APPH.CMCo = @CMCo AND APPH.CMAcct = @CMAcct AND APPH.PayMethod = @PayMethod AND APPH.CMRef = @CMRef AND APPH.CMRefSeq = @CMRefSeq ",
                new Dictionary<string, object>
                {
                    { "@APCo", actionInput.Co },
                    { "@CMCo", apCompanyInfo.CMCo },
                    { "@CMAcct", actionInput.CMAcct ?? apCompanyInfo.CMAcct},
                    { "@PayMethod", "C"},
                    { "@CMRef", actionInput.CMRef },
                    { "@CMRefSeq", actionInput.CMRefSeq }
                },
                transaction
            );
        }

        /// <summary>
        /// Runs batch validation and reads back the resulting batch status; returns null when the
        /// batch may be posted, or a failed outcome that, for validation errors, lists each stored
        /// error message.
        /// </summary>
        private QueuedActionHandlerOutcome ValidateBatch(PostPaymentInput actionInput, int batchId, SqlTransaction transaction)
        {
            // A non-zero result means the procedure itself could not run, which is reported
            // separately from a batch that ran but failed validation.
            var (bspResult, bspErrMsg) = StoredProcedures.bspAPPBVal(actionInput.Co, actionInput.Mth, batchId, transaction);
            // The message returned by the procedure is appended to the failure text so the caller
            // sees its reason.
            if (bspResult != 0)
            {
                return ActionFailed(
                    $"Batch Validation Failed to run. {bspErrMsg}"
                    , "", "Unexpected Error");
            }

            // The status is read as a nullable int, so the query yields null rather than a default
            // of zero when the column holds null.
            var batchStatus = transaction.Connection.QueryFirst<int?>(
                        @"SELECT 
                            Status
                        FROM HQBC WITH(NOLOCK)
                        WHERE 
                            Co = @input_Co AND 
                            Mth = @input_Mth AND 
                            BatchId = @HQBC_BatchId", new
                        {
                            input_Co = actionInput.Co,
                            input_Mth = actionInput.Mth,
                            HQBC_BatchId = batchId
                        }, transaction);

            // A null status is treated as a failure, because the batch state after validation
            // cannot be confirmed.
            if (batchStatus == null)
            {
                return ActionFailed(
                    $"Error selecting batch status after validation. {actionInput.Co}, {actionInput.Mth}, {batchId}"
                    , "", "Unexpected Error");
            }

            // Only the ValidationErrors status blocks posting; any other non-null status lets the
            // handler go on to bspAPPBPost.
            if (batchStatus == (int)BatchStatus.ValidationErrors)
            {
                var outComeFailed = ActionFailed(
                    $"Batch failed validation. ({actionInput.Co}, {actionInput.Mth}, {batchId})"
                    , "", "Unexpected Error");

                // Collects the batch error texts in Seq order so the failure lists them in the
                // order they were logged.
                var errorMsgs = transaction.Connection.Query<string>(@"SELECT 
                                ErrorText 
                            FROM 
                                HQBE with(NOLOCK)
                            WHERE 
                                Co = @input_Co AND 
                                Mth = @input_Mth AND 
                                BatchId = @HQBC_BatchId 
                            ORDER BY Seq", new
                {
                    input_Co = actionInput.Co,
                    input_Mth = actionInput.Mth,
                    HQBC_BatchId = batchId
                }, transaction, true);
                // Each message is added to the Errors list of the failed outcome's data and also
                // logged, so the details reach both the caller and the log.
                foreach (var errMsg in errorMsgs)
                {
                    (outComeFailed.Data as ActionErrorResponseV1).Errors.Add(new ActionError()
                    {
                        Text = errMsg
                    });
                    Logger.Info($"{errMsg}");
                }
                return outComeFailed;
            }
            // Null signals success to HandleQueuedActionAsync, which then posts the batch.
            return null;
        }

        /// <summary>
        /// Adds the detail row that ties one paid invoice line sequence to the batch header at
        /// batchSeq; returns the number of rows inserted, and the caller treats 0 as failure.
        /// </summary>
        private int InsertAPDBRecord(PostPaymentInput actionInput, int batchId, int batchSeq, PostPaymentInput.PostPaymentDetailsInput inputDetail, InvoiceLineDetail invoiceLineDetailInfo, SqlTransaction transaction)
        {
            // Pay type, amount, discount taken, pay category and tax come from
            // invoiceLineDetailInfo, so after a split they describe the new partial-pay row rather
            // than the original.
            return transaction.Connection.Execute(
                @"INSERT APDB
                    (
                        Co, Mth, BatchId,
                        BatchSeq, ExpMth, APTrans,
                        APLine, APSeq, PayType,
                        Amount, DiscTaken, PayCategory,
                        TotTaxAmount
                    )
                    VALUES
                    (
                        @input_Co, @input_Mth, @HQBC_BatchId,
                        @APPB_BatchSeq, @InputDetails_ExpMth, @InputDetails_ExpAPTrans,
                        @InputDetails_APLine, @APTD_APSeq, @APTD_PayType,
                        @APTD_Amount, @APTD_DiscTaken, @APTD_PayCategory,
                        @APTD_TotTaxAmount
                    )", new
                {
                    input_Co = actionInput.Co,
                    input_Mth = actionInput.Mth,
                    HQBC_BatchId = batchId,
                    APPB_BatchSeq = batchSeq,
                    InputDetails_ExpMth = inputDetail.Mth,
                    InputDetails_ExpAPTrans = inputDetail.APTrans,
                    InputDetails_APLine = inputDetail.APLine,
                    APTD_APSeq = invoiceLineDetailInfo.APSeq,
                    APTD_PayType = invoiceLineDetailInfo.PayType,
                    APTD_Amount = invoiceLineDetailInfo.Amount,
                    APTD_DiscTaken = invoiceLineDetailInfo.DiscTaken,
                    APTD_PayCategory = invoiceLineDetailInfo.PayCategory,
                    APTD_TotTaxAmount = invoiceLineDetailInfo.TotTaxAmount
                }, transaction);
        }

        /// <summary>
        /// Reduces the original invoice line sequence by the amount being paid, leaving the unpaid
        /// remainder on it after a partial payment has been split off; returns the rows affected.
        /// </summary>
        private int UpdateOriginalAPTD(PostPaymentInput actionInput, PostPaymentInput.PostPaymentDetailsInput inputDetail, SqlTransaction transaction)
        {
            // The subtraction happens in SQL against the stored value; for an amount of 1000 and a
            // payment of 400 the original row is left at 600.
            return transaction.Connection.Execute(
                @"UPDATE APTD
                    SET Amount = Amount - @InputDetails_AmountToPay
                WHERE
                    APCo = @input_Co AND
                    Mth = @InputDetails_ExpMth AND 
                    APTrans = @InputDetails_ExpAPTrans AND 
                    APLine = @InputDetails_APLine AND 
                    APSeq = @InputDetails_APSeq", new
                {
                    InputDetails_AmountToPay = inputDetail.AmountToPay,
                    input_Co = actionInput.Co,
                    InputDetails_ExpMth = inputDetail.Mth,
                    InputDetails_ExpAPTrans = inputDetail.APTrans,
                    InputDetails_APLine = inputDetail.APLine,
                    InputDetails_APSeq = inputDetail.APSeq
                }, transaction);
        }

        /// <summary>
        /// Creates the partial-pay sequence by copying the original invoice line sequence under
        /// newAptdSeq with the amount set to AmountToPay, discounts and tax amounts set to zero and
        /// status set to 1; returns the rows inserted.
        /// </summary>
        private int InsertAPTDRecord(PostPaymentInput actionInput, PostPaymentInput.PostPaymentDetailsInput inputDetail, int newAptdSeq, SqlTransaction transaction)
        {
            // The copy is an INSERT ... SELECT from the original row, so it must run before
            // UpdateOriginalAPTD reduces the original, and the new sequence must already have been
            // reserved by GetNextAPTDSeq.
            return transaction.Connection.Execute(

                @"INSERT APTD
                                    (
                                        APCo, Mth, APTrans, APLine,
                                        APSeq, PayType, Amount, DiscOffer,
                                        DiscTaken, DueDate, [Status], PaidMth,
                                        PaidDate, CMCo, CMAcct, PayMethod,
                                        CMRef, CMRefSeq, EFTSeq, VendorGroup,
                                        Supplier, PayCategory, TotTaxAmount, GSTtaxAmt,
                                        OldGSTtaxAmt, ExpenseGST, ReleaseBatchMonth, ReleaseDate,
                                        ReleaseBatchId
                                    )
                                    SELECT
                                        APCo, Mth, APTrans, APLine,
                                        @APTD_NewAPSeq, PayType, @InputDetails_AmountToPay,         0.00,
					                    0.00,			DueDate,		1,				PaidMth,
					                    PaidDate,		CMCo,			CMAcct,			PayMethod,	
					                    CMRef,			CMRefSeq,		EFTSeq,			VendorGroup,
					                    Supplier,		PayCategory,	0.00,			0.00,	
					                    0.00,			ExpenseGST,		ReleaseBatchMonth,	ReleaseDate,
					                    ReleaseBatchId
                                    FROM APTD with(NOLOCK)
                                    WHERE
                                        APCo = @input_Co AND
                                        Mth = @InputDetails_ExpMth AND 
                                        APTrans = @InputDetails_ExpAPTrans AND 
                                        APLine = @InputDetails_APLine AND 
                                        APSeq = @InputDetails_APSeq", new
                {
                    APTD_NewAPSeq = newAptdSeq,
                    InputDetails_AmountToPay = inputDetail.AmountToPay,
                    input_Co = actionInput.Co,
                    InputDetails_ExpMth = inputDetail.Mth,
                    InputDetails_ExpAPTrans = inputDetail.APTrans,
                    InputDetails_APLine = inputDetail.APLine,
                    InputDetails_APSeq = inputDetail.APSeq
                }, transaction);
        }

        /// <summary>
        /// Returns one more than the highest APSeq on the invoice line, giving the sequence for the
        /// new partial-pay row; with existing sequences 1 to 3 it returns 4.
        /// </summary>
        private int GetNextAPTDSeq(PostPaymentInput actionInput, PostPaymentInput.PostPaymentDetailsInput inputDetail, SqlTransaction transaction)
        {
            // The maximum covers every sequence of the line across company, month, transaction and
            // line, so the new number cannot collide with an existing sequence there.
            return transaction.Connection.ExecuteScalar<int>(
                $@"
                                SELECT max(APSeq) + 1
                                FROM APTD with(NOLOCK)
                                WHERE
                                    APCo = @input_Co AND
                                    Mth = @cursor_InputDetails_input_ExpMth AND
                                    APTrans = @cursor_InputDetails_input_ExpAPTrans AND
                                    APLine = @cursor_InputDetails_input_APLine"
                , new
                {
                    input_Co = actionInput.Co,
                    cursor_InputDetails_input_ExpMth = inputDetail.Mth,
                    cursor_InputDetails_input_ExpAPTrans = inputDetail.APTrans,
                    cursor_InputDetails_input_APLine = inputDetail.APLine
                }, transaction);
        }

        /// <summary>
        /// Checks that one invoice line sequence can be paid; returns null when it can, or a failed
        /// outcome naming the company, month, transaction, line and sequence.
        /// </summary>
        private QueuedActionHandlerOutcome ValidateInvoiceLineDetail(
            PostPaymentInput actionInput,
            PostPaymentInput.PostPaymentDetailsInput inputDetail,
            APCompanyParameters apCompanyInfo,
            InvoiceLineDetail invoiceLineDetailInfo)
        {
            // Any paid month already set means the sequence has been paid and cannot be paid
            // again.
            if (invoiceLineDetailInfo.PaidMth != null)
            {
                return ActionFailed(
                    $"Detail Line already paid. ({actionInput.Co}, {inputDetail.Mth}, {inputDetail.APTrans}, {inputDetail.APLine}, {inputDetail.APSeq})"
                    , "", "Unexpected Error");
            }

            // Retainage, detected by the company's retainage pay type, is payable only once it has
            // a release date.
            if (invoiceLineDetailInfo.PayType == apCompanyInfo.RetPayType)
            {
                if (invoiceLineDetailInfo.ReleaseDate == null)
                {
                    return ActionFailed(
                        $"Retainage Detail line not released. ({actionInput.Co}, {inputDetail.Mth}, {inputDetail.APTrans}, {inputDetail.APLine}, {inputDetail.APSeq})"
                        , "", "Unexpected Error");
                }
            }

            // Paying more than the open amount is rejected, while an equal amount is allowed and
            // counts as a full payment with no split.
            if (inputDetail.AmountToPay > invoiceLineDetailInfo.Amount)
            {
                return ActionFailed(
                    $"AmountToPay > Amount for detail line. ({actionInput.Co}, {inputDetail.Mth}, {inputDetail.APTrans}, {inputDetail.APLine}, {inputDetail.APSeq})"
                    , "", "Unexpected Error");
            }
            // Null tells the handler the line passed every check.
            return null;
        }

        /// <summary>
        /// Reads one invoice line sequence, or null when none matches; the sequence is a separate
        /// argument so the handler can read either the input sequence or the newly created
        /// partial-pay sequence.
        /// </summary>
        private InvoiceLineDetail GetInvoiceLineDetailInfo(PostPaymentInput actionInput, PostPaymentInput.PostPaymentDetailsInput inputDetail, int aptdSeq, SqlTransaction transaction)
        {
            return transaction.Connection.QueryFirstOrDefault<InvoiceLineDetail>(
                @"SELECT 
                                PayType, PaidMth, 
					            ReleaseDate, Amount,
					            PayCategory, DiscTaken,
					            TotTaxAmount, APSeq
                            FROM APTD with(NOLOCK) 
                            WHERE
                                APCo = @input_Co
                                and Mth = @cursor_InputDetails_input_ExpMth
                                and APTrans = @cursor_InputDetails_input_ExpAPTrans
                                and APLine = @cursor_InputDetails_input_APLine
                                and APSeq = @cursor_InputDetails_input_APSeq", new
                {
                    input_Co = actionInput.Co,
                    cursor_InputDetails_input_ExpMth = inputDetail.Mth,
                    cursor_InputDetails_input_ExpAPTrans = inputDetail.APTrans,
                    cursor_InputDetails_input_APLine = inputDetail.APLine,
                    cursor_InputDetails_input_APSeq = aptdSeq
                }, transaction);
        }

        /// <summary>
        /// Adds the batch row for one invoice under the header at batchSeq, with the previous-paid,
        /// discount and balance columns set to zero; returns the rows inserted.
        /// </summary>
        private int InsertAPTBRecord(PostPaymentInput actionInput, int batchId, int batchSeq, PostPaymentInput.PostPaymentDetailsInput inputDetail, Invoice invoiceInfo, InvoiceLine invoiceLineInfo, SqlTransaction transaction)
        {
            return transaction.Connection.Execute(
                @"INSERT APTB
                    (
                        Co, Mth, BatchId,
                        BatchSeq, ExpMth, APTrans,
                        APRef, Description, InvDate,
                        Gross, Retainage, PrevPaid,
                        PrevDisc, Balance, DiscTaken)

                    VALUES
                    (
                        @input_Co, @input_Mth, @HQBC_BatchId,
                            @APPB_BatchSeq, @cursor_InputDetails_input_ExpMth, @cursor_InputDetails_input_ExpAPTrans,
                            @cursor_InputDetails_input_APRef, @APTH_Description, @APTH_InvDate,
                        @APTL_GrossAmt, 0, 0,
                        0, 0, 0
                    )", new
                {
                    input_Co = actionInput.Co,
                    input_Mth = actionInput.Mth,
                    HQBC_BatchId = batchId,
                    APPB_BatchSeq = batchSeq,
                    cursor_InputDetails_input_ExpMth = inputDetail.Mth,
                    cursor_InputDetails_input_ExpAPTrans = inputDetail.APTrans,
                    cursor_InputDetails_input_APRef = inputDetail.APRef,
                    APTH_Description = invoiceInfo.Description,
                    APTH_InvDate = invoiceInfo.InvDate,
                    APTL_GrossAmt = invoiceInfo.InvTotal
                }, transaction);
        }

        /// <summary>
        /// Reads the gross amount of the invoice line, or null when the company, month, transaction
        /// and line do not match a line; the handler uses the null case to reject the input.
        /// </summary>
        private InvoiceLine GetInvoiceLineInfo(
            PostPaymentInput actionInput,
            PostPaymentInput.PostPaymentDetailsInput inputDetail, SqlTransaction transaction)
        {
            return transaction.Connection.QueryFirstOrDefault<InvoiceLine>(
                @"SELECT GrossAmt 
                        FROM APTL with(NOLOCK)
                    WHERE
                        APCo = @inputCo AND
                        Mth = @InputDetailsExpMth AND
                        APTrans = @InputDetailsExpAPTrans and 
                        APLine = @InputDetailsExpAPLine", new
                {
                    inputCo = actionInput.Co,
                    InputDetailsExpMth = inputDetail.Mth,
                    InputDetailsExpAPTrans = inputDetail.APTrans,
                    InputDetailsExpAPLine = inputDetail.APLine
                }, transaction);
        }

        /// <summary>
        /// Reads the invoice header fields copied into the batch invoice row, or null when no
        /// invoice matches the company, month and transaction.
        /// </summary>
        private Invoice GetInvoiceInfo(PostPaymentInput actionInput, PostPaymentInput.PostPaymentDetailsInput inputDetail, SqlTransaction transaction)
        {
            return transaction.Connection.QueryFirstOrDefault<Invoice>(
               @"SELECT 
                    Description, 
                    InvDate,
                    InvTotal
                FROM 
                    APTH with(NOLOCK)
                WHERE
                    APCo = @inputCo and 
                    Mth = @InputDetailsExpMth and 
                    APTrans = @InputDetailsExpAPTrans",
               new
               {
                   inputCo = actionInput.Co,
                   InputDetailsExpMth = inputDetail.Mth,
                   InputDetailsExpAPTrans = inputDetail.APTrans                   
               }, transaction);
        }


        /// <summary>
        /// Inserts the batch header holding the vendor, address, bank account and check reference;
        /// its amount starts at 0 and its void flag is 'N'. Returns the rows inserted.
        /// </summary>
        private int InsertAPPBRecord(PostPaymentInput actionInput, APCompanyParameters apCompanyInfo, HQCompanyParameters hqCompanyInfo, int batchId, int batchSeq, SqlTransaction transaction)
        {
            // The CMAcct rule and the payment method literal here are the ones GetPaymentHistory
            // filters on, so the two must change together.
            return transaction.Connection.Execute(
                @"INSERT APPB
                            (
                                Co, Mth, BatchId,
                                BatchSeq, CMCo, CMAcct,
                                PayMethod, ChkType, VendorGroup,
                                Vendor, Name, AddnlInfo,
                                Address, City, State,
                                Zip, Country, Amount,
                                VoidYN, PaidDate, CMRef,
                                CMRefSeq
                            )
                         VALUES
                            (
                                @input_Co, @input_Mth, @HQBC_BatchId,
                                @APPB_BatchSeq, @APCO_CMCo, @APCO_CMAcct,
                                'C', 'I', @HQCO_VendorGroup,
                                @input_Vendor, @input_Name, @input_AddnlInfo,
                                @input_Address, @input_City, @input_State,
                                @input_Zip, @input_Country, 0,
                                'N', @input_PaidDate, @input_CMRef,
                                @input_CMRefSeq
                            )", new
                {
                    input_Vendor = actionInput.Vendor,
                    input_Name = actionInput.Name,
                    input_AddnlInfo = actionInput.AddnlInfo,

                    input_Address = actionInput.Address,
                    input_City = actionInput.City,
                    input_State = actionInput.State,
                    input_Zip = actionInput.Zip,
                    input_Country = actionInput.Country,
                    input_PaidDate = actionInput.PaidDate,
                    input_CMRef = actionInput.CMRef,
                    input_CMRefSeq = actionInput.CMRefSeq,
                    input_Co = actionInput.Co,
                    input_Mth = actionInput.Mth,
                    HQBC_BatchId = batchId,
                    APPB_BatchSeq = batchSeq,
                    APCO_CMCo = apCompanyInfo.CMCo,
                    APCO_CMAcct = actionInput.CMAcct ?? apCompanyInfo.CMAcct,
                    HQCO_VendorGroup = hqCompanyInfo.VendorGroup
                }, transaction);
        }

        /// <summary>
        /// Returns the next free header sequence in the batch; for a newly created batch with no
        /// rows ISNULL turns the empty maximum into 0, so the result is 1.
        /// </summary>
        private int GetAPPBNextSeq(int co, DateTime mth, int batchId, SqlTransaction transaction)
        {
            // Scoped to company, month and batch id, so sequences from other batches do not affect
            // the result.
            var seq = transaction.Connection.ExecuteScalar<int>(@"SELECT ISNULL(MAX(BatchSeq), 0) + 1
                        FROM APPB WITH(NOLOCK)
                        WHERE Co = @input_Co AND Mth = @input_Mth AND BatchId = @HQBC_BatchId", new
            {
                input_Co = co,
                input_Mth = mth,
                HQBC_BatchId = batchId
            },
            transaction);
            Logger.Info($"next BatchSeq {seq}");
            return seq;
        }

        /// <summary>
        /// Checks the company, batch month, vendor, optional supplier and country and state in that
        /// order, returning the first failure or null when all pass.
        /// </summary>
        private QueuedActionHandlerOutcome ValidateInput(
            PostPaymentInput actionInput,
            APCompanyParameters apCompanyInfo,
            HQCompanyParameters hqCompanyInfo,
            SqlTransaction transaction)
        {
            // Checked first because every later check dereferences one of the two company records.
            if (apCompanyInfo == null || hqCompanyInfo == null)
            {
                return ActionFailed("Input Co is not valid", "Co", "Unexpected Error");
            }

            // The month is validated against the AP company's GL company, not the input company.
            var bspHQBatchMonthValResult = StoredProcedures.bspHQBatchMonthVal(apCompanyInfo.GLCo, actionInput.Mth, "AP Payment", transaction.Connection, transaction);
            if (bspHQBatchMonthValResult.Result != 0)
            {
                return ActionFailed($"Input Mth is not valid. {bspHQBatchMonthValResult.Msg}", "Mth", "Unexpected Error");
            }

            // Vendor and supplier are both looked up in the vendor group of the HQ company.
            if (!DoesVendorExists(hqCompanyInfo.VendorGroup, actionInput.Vendor, transaction))
            {
                return ActionFailed("Input Vendor is not valid.", "Vendor", "Unexpected Error");
            }

            // The supplier is optional and is only validated when a value is supplied.
            if (actionInput.Supplier != null)
            {
                if (!DoesVendorExists(hqCompanyInfo.VendorGroup, actionInput.Supplier.Value, transaction))
                {
                    return ActionFailed("Input Supplier is not valid.", "Supplier", "Unexpected Error");
                }
            }

            // A non-zero result means the country and state pair is rejected, and its message is
            // appended to the failure.
            var vspHQCountryStateValResult = StoredProcedures.vspHQCountryStateVal(actionInput.Co, actionInput.Country, actionInput.State, transaction.Connection, transaction);
            if (vspHQCountryStateValResult.Result != 0)
            {
                return ActionFailed($"Input State and Country is not a combination. {vspHQCountryStateValResult.Msg}", "Country,State", "Unexpected Error");
            }
            return null;
        }

        /// <summary>
        /// True when at least one vendor master row matches the group and vendor number.
        /// </summary>
        private bool DoesVendorExists(int vendorGroup, int vendor, SqlTransaction transaction)
        {
            return transaction.Connection.Query("SELECT * FROM APVM with (NOLOCK) WHERE VendorGroup = @HQCO_VendorGroup AND Vendor = @input_Vendor",
                        new
                        {
                            HQCO_VendorGroup = vendorGroup,
                            input_Vendor = vendor
                        },
                        transaction, true).IsAny();
        }

        /// <summary>
        /// Loads only the vendor group for the input company, or null when the company has no HQ
        /// row.
        /// </summary>
        private HQCompanyParameters GetHqCompanyInfo(PostPaymentInput actionInput, SqlTransaction transaction)
        {
            return transaction.Connection.QueryFirstOrDefault<HQCompanyParameters>(
                   @"SELECT VendorGroup FROM HQCO with (NOLOCK) where HQCo = @input_Co", new
                   {
                       input_Co = actionInput.Co
                   }, transaction);
        }

        /// <summary>
        /// Loads the GL company, bank company, default bank account and retainage pay type for the
        /// input company, or null when it has no AP row.
        /// </summary>
        private APCompanyParameters GetApCompanyInfo(PostPaymentInput actionInput, SqlTransaction transaction)
        {
            return transaction.Connection.QueryFirstOrDefault<APCompanyParameters>(
                   @"SELECT GLCo, CMCo, CMAcct, RetPayType FROM APCO with (NOLOCK) where APCo = @input_Co", new
                   {
                       input_Co = actionInput.Co
                   }, transaction);
        }
        #endregion

        #region ActionHandlerBase implementation

        /// <summary>
        /// Implementation of HandleQueuedActionAsync of ActionHandlerBase
        /// </summary>
        /// <param name="actionInstance"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            // Every step runs inside one transaction and any failure returns before the commit, so
            // nothing written here persists unless the whole payment posts.
            try
            {
                // The raw JSON is kept alongside the typed input because DefaultVendorValues needs
                // to know which keys were actually sent.
                var actionInputJson = JObject.Parse(actionInstance.InputJson);
                var actionInput = actionInputJson.ToObject<PostPaymentInput>();
                // Holds the most recent partial-pay sequence; it stays at 0 until a detail needs a
                // split.
                var aptdSeq = 0;
                using (var connection = GetOpenConnection())
                {
                    using (var transaction = connection.BeginTransaction())
                    {
                        // Both company records are read before validation, and ValidateInput
                        // rejects the input when either is null.
                        var apCompanyInfo = GetApCompanyInfo(actionInput, transaction);
                        var hqCompanyInfo = GetHqCompanyInfo(actionInput, transaction);
                        var validateInputResult = ValidateInput(actionInput, apCompanyInfo, hqCompanyInfo, transaction);
                        if (validateInputResult != null)
                        {
                            return validateInputResult;
                        }

                        // Runs only after validation so the vendor is known to exist before its
                        // address is copied.
                        DefaultVendorValues(actionInputJson, hqCompanyInfo, actionInput, transaction);
                        // Creates the batch; the returned id is 0 when creation fails, and it
                        // identifies every row inserted below.
                        var (newBatchId, pErrMsg) = StoredProcedures.bspHQBCInsert(actionInput.Co, actionInput.Mth, "AP Payment", "APPB", "N", "N", null, null, connection, transaction);
                        if (newBatchId == 0)
                        {
                            return ActionFailed($"Batch Creation Failed. {pErrMsg}", "", "Unexpected Error");
                        }
                        Logger.Info($"Created batch {newBatchId}");

                        // The header sequence is computed once and shared by the header row, every
                        // invoice row and every detail row.
                        var batchSeq = GetAPPBNextSeq(actionInput.Co, actionInput.Mth, newBatchId, transaction);

                        // The header must exist before any invoice or detail rows, because those
                        // rows reference it through batch id and sequence.
                        if (InsertAPPBRecord(actionInput, apCompanyInfo, hqCompanyInfo, newBatchId, batchSeq, transaction) == 0)
                        {
                            return ActionFailed($"Did not add new APPB entry. ('{actionInput.Co}, {actionInput.Mth}, {newBatchId}, {batchSeq} ')", "", "Unexpected Error");
                        }
                        Logger.Info($"Added APPB record");

                        // Sentinel values for the previous invoice; the first detail starts a new
                        // invoice group unless it has exactly this month and APTrans 0.
                        var lastMth = new DateTime(1900, 1, 1);
                        var lastAPTrans = 0;
                        // Sorting by month and transaction puts all lines of one invoice next to
                        // each other, which the grouping test below depends on; a null Details
                        // list posts a header with no details.
                        foreach (var inputDetail in actionInput.Details?.OrderBy(o => o.Mth)
                            .ThenBy(o => o.APTrans)
                            .ThenBy(o => o.APSeq) ?? Enumerable.Empty<PostPaymentInput.PostPaymentDetailsInput>())
                        {
                            Invoice invoiceInfo;
                            InvoiceLine invoiceLineInfo;
                            // A change of month or transaction marks a new invoice, so exactly one
                            // batch invoice row is inserted per invoice in the sorted input.
                            if (inputDetail.Mth != lastMth || inputDetail.APTrans != lastAPTrans)
                            {
                                lastMth = inputDetail.Mth;
                                lastAPTrans = inputDetail.APTrans;
                                // An unknown invoice fails the whole action before any row is
                                // written for it.
                                invoiceInfo = GetInvoiceInfo(actionInput, inputDetail, transaction);
                                if (invoiceInfo == null)
                                {
                                    return ActionFailed($"Mth APTrans are not valid. ('{actionInput.Co}, {inputDetail.Mth}, {inputDetail.APTrans} ')", "", "Unexpected Error");
                                }
                                // The line lookup is made only for the first detail of each
                                // invoice group and serves only to reject an unknown line.
                                invoiceLineInfo = GetInvoiceLineInfo(actionInput, inputDetail, transaction);
                                if (invoiceLineInfo == null)
                                {
                                    return ActionFailed($"Mth APTrans APLine are not valid. ('{actionInput.Co}, {inputDetail.Mth}, {inputDetail.APTrans}, " +
                                        $" {inputDetail.APLine} ')", "", "Unexpected Error");
                                }

                                // Written once per invoice, before that invoice's detail rows.
                                if (InsertAPTBRecord(actionInput, newBatchId, batchSeq, inputDetail, invoiceInfo, invoiceLineInfo, transaction) == 0)
                                {
                                    return ActionFailed($"Did not add new APTB entry. ({actionInput.Co}, {inputDetail.Mth}, {newBatchId}, {batchSeq}, {inputDetail.Mth}, {inputDetail.APLine})", "", "Unexpected Error");
                                }
                                Logger.Info($"Added APTB record ({actionInput.Co}, {inputDetail.Mth}, {newBatchId}, {batchSeq}, {inputDetail.Mth}, {inputDetail.APLine})");
                            }

                            // Every detail reads its own sequence and is validated, even when it
                            // belongs to an invoice already seen.
                            var invoiceLineDetailInfo = GetInvoiceLineDetailInfo(actionInput, inputDetail, inputDetail.APSeq, transaction);
                            if (invoiceLineDetailInfo == null)
                            {
                                return ActionFailed($"Mth APTrans APLine APSeq are not valid. ({actionInput.Co}, {inputDetail.Mth}, {inputDetail.APTrans}, " +
                                    $"{inputDetail.APLine}, {inputDetail.APSeq})", "", "Unexpected Error");
                            }

                            // Returns the first failing rule for this sequence; null means the
                            // line can be paid.
                            var validateDetailsResult = ValidateInvoiceLineDetail(actionInput, inputDetail, apCompanyInfo, invoiceLineDetailInfo);
                            if (validateDetailsResult != null)
                            {
                                return validateDetailsResult;
                            }

                            // A partial payment is split off into its own sequence so the amount
                            // paid can be posted while the remainder stays open; for 400 of 1000
                            // the new sequence holds 400 and the original keeps 600.
                            if (inputDetail.AmountToPay < invoiceLineDetailInfo.Amount)
                            {
                                // The new sequence number must be taken before the copy is
                                // inserted.
                                aptdSeq = GetNextAPTDSeq(actionInput, inputDetail, transaction);
                                // The copy is inserted before the original is reduced because it
                                // copies fields from the original row.
                                if (InsertAPTDRecord(actionInput, inputDetail, aptdSeq, transaction) == 0)
                                {
                                    return ActionFailed($"Did not add new APTD line for partial pay. ({actionInput.Co}, {inputDetail.Mth}, {inputDetail.APTrans}, " +
                                        $"{inputDetail.APLine}, {inputDetail.APSeq}, {aptdSeq})", "", "Unexpected Error");
                                }
                                Logger.Info($"Added APTD record ({actionInput.Co}, {inputDetail.Mth}, {inputDetail.APTrans}, " +
                                        $"{inputDetail.APLine}, {inputDetail.APSeq}, {aptdSeq})");

                                // Zero rows updated means the original sequence could not be
                                // reduced, so the action fails.
                                if (UpdateOriginalAPTD(actionInput, inputDetail, transaction) == 0)
                                {
                                    return ActionFailed($"Did not update APTD line after new partial pay Seq was added. ({actionInput.Co}, {inputDetail.Mth}, {inputDetail.APTrans}, " +
                                        $"{inputDetail.APLine}, {inputDetail.APSeq}, {aptdSeq})", "", "Unexpected Error");
                                }
                                Logger.Info($"updated original APTD record ({actionInput.Co}, {inputDetail.Mth}, {inputDetail.APTrans}, " +
                                        $"{inputDetail.APLine}, {inputDetail.APSeq}, {aptdSeq})");
                                // Re-reading the new sequence makes the detail row below record
                                // the split-off amount and sequence instead of the original.
                                invoiceLineDetailInfo = GetInvoiceLineDetailInfo(actionInput, inputDetail, aptdSeq, transaction);
                            }

                            // For a full payment this records the original sequence; after a split
                            // it records the new one.
                            if (InsertAPDBRecord(actionInput, newBatchId, batchSeq, inputDetail, invoiceLineDetailInfo, transaction) == 0)
                            {
                                return ActionFailed($"Did not insert APDB line. ({actionInput.Co}, {inputDetail.Mth}, {inputDetail.APTrans}, " +
                                        $"{inputDetail.APLine}, {inputDetail.APSeq}, {aptdSeq})", "", "Unexpected Error");
                            }
                            Logger.Info($"Added APDB record ({actionInput.Co}, {inputDetail.Mth}, {inputDetail.APTrans}, " +
                                        $"{inputDetail.APLine}, {inputDetail.APSeq}, {aptdSeq})");
                        }

                        // Validation runs after all rows are written, because it checks the batch
                        // as a whole.
                        var validateBatchOutcome = ValidateBatch(actionInput, newBatchId, transaction);
                        if (validateBatchOutcome != null)
                        {
                            return validateBatchOutcome;
                        }


                        // The post date is today's local date with no time part.
                        var postedDate = DateTime.Now.Date;
                        // A non-zero result means posting failed and its message is included in
                        // the failure.
                        var (bspPostResult, bspPostErrMsg) = StoredProcedures.bspAPPBPost(actionInput.Co, actionInput.Mth, newBatchId, postedDate, transaction);
                        if (bspPostResult != 0)
                        {
                            return ActionFailed(
                                $"Batch Post Failed to run. {bspPostErrMsg}"
                                , "", "Unexpected Error");
                        }

                        // Materialized once so the same rows feed both the success output and the
                        // cache changes.
                        var paymentHistories = GetPaymentHistory(actionInput, apCompanyInfo, transaction).ToList();

                        // The payment history is read before the commit, inside the same
                        // transaction, so the rows written by the post are visible. If the post
                        // produced no matching history row, the action fails before the commit,
                        // so the transaction is rolled back.
                        var paymentHist = paymentHistories.FirstOrDefault();
                        if (paymentHist == null)
                        {
                            return ActionFailed(
                                $"Payment history not found after post. ({actionInput.Co}, {actionInput.Mth}, {newBatchId})"
                                , "", "Unexpected Error");
                        }
                        // Reached only after every insert, validation, post and history lookup has
                        // succeeded.
                        transaction.Commit();

                        // The output identifies the payment by the first matching history row,
                        // while the cache changes cover every matched row.
                        return QueuedActionHandlerOutcome.Successful(
                            new
                            {
                                APCo = paymentHist["APCo"].Value<int>(),
                                CMCo = paymentHist["CMCo"].Value<int>(),
                                CMAcct = paymentHist["CMAcct"].Value<int>(),
                                PayMethod = paymentHist["PayMethod"].Value<string>(),
                                CMRef = paymentHist["CMRef"].Value<string>(),
                                CMRefSeq = paymentHist["CMRefSeq"].Value<int>(),
                                KeyID = paymentHist["KeyID"].Value<int>()
                            }
                            , GetCacheChanges(paymentHistories));
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, including from parsing, becomes
                // a failed outcome. An uncommitted transaction is rolled back when the using block
                // disposes it.
                Logger.Error(ex.Message, ex);

                // The exception message is copied into the failure text returned to the caller.
                return ActionFailed(
                    $"Error handling the action: {ex.Message}"
                    , "", "Unexpected Error");
            }
        }
        #endregion
    }
}
