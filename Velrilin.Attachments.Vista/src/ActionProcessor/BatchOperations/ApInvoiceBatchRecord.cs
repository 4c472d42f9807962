/*
 * Adds one AP invoice and its lines to a batch inside a single database transaction. InsertAsync
 * picks the next batch sequence and makes the invoice number unique. It then checks the pay method
 * against the vendor's, inserts the header row and reads back its identity. Last, it inserts one
 * line row per invoice line, with columns that depend on each line's type. The helper methods
 * build the SQL text and the parameter objects, so their parameter names must stay in step with
 * the queries.
 */
using Velrilin.Attachments.Vista.ActionProcessor.ActionProcessorHandlers.ApTransactionEntryActionHandler;
using Velrilin.Attachments.Vista.ActionProcessor.ActionProcessorHandlers.ApTransactionEntryActionHandler.LineItemTypes;
using Velrilin.Attachments.Vista.ActionProcessor.DatabaseAccessors;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using Velrilin.Attachments.Vista.shared;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using Dapper;

namespace Velrilin.Attachments.Vista.ActionProcessor.BatchOperations
{
    public class ApInvoiceBatchRecord : IBatchRecord<ApTransactionEntry>
    {
        /// <summary>
        /// Reads the highest sequence already used for this company, month and batch, with ISNULL
        /// standing in when the batch has no rows; InsertAsync adds 1 to the value returned.
        /// </summary>
        private const string BatchSeqSql = @"SELECT ISNULL(MAX(BatchSeq), 1) 
                                                FROM bAPHB 
                                                WHERE Co = @company
                                                AND Mth = @monthField 
                                                AND BatchId = @batchId";
        private const string InvoiceInsertSqlQuery =
                @"INSERT bAPHB (Co, Mth, BatchId, BatchSeq, BatchTransType, APRef, Description, VendorGroup, Vendor,
             InvDate, DueDate, InvTotal, PayControl, PayMethod, CMCo, PrePaidYN, PrePaidProcYN, V1099YN, PayOverrideYN, SeparatePayYN,
            ChkRev, PaidYN, AddendaTypeId) 
            VALUES (@Company, @BatchMonth, @batchId, @seq, 'A', @InvoiceNumber, @Description, @VendorGroup, @Vendor,
            @InvDate, @DueDate, @InvTotal, @PayControl, @PayMethod, @CMCo, @PrePaidYN, @PrePaidProcYN, @V1099YN, @PayOverrideYN, @SeparatePayYN,
            @ChkRev, @PaidYN, @AddendaTypeId) 
            SELECT SCOPE_IDENTITY()";

        public ViewpointDatabaseMutator DatabaseMutator { get; }

        public ApInvoiceBatchRecord(ViewpointDatabaseMutator databaseMutator)
        {
            DatabaseMutator = databaseMutator;
        }
        /// <summary>
        /// Every read and write goes through one connection and one transaction, so the line-type
        /// handlers see the uncommitted header. If anything throws before Commit, disposing the
        /// transaction rolls back the header and any lines already written. The record passed in is
        /// changed in place and returned.
        /// </summary>
        public async Task<ApTransactionEntry> InsertAsync(ApTransactionEntry record)
        {
            using var conn = DatabaseMutator.GetOpenConnection();
            using var trans = conn.BeginTransaction();

            var apInvoice = record;

            // get next available batch seq
            var batchSeq = conn.ExecuteScalar<int?>(BatchSeqSql, new { company = record.Co, monthField = record.Mth, batchId = record.BatchId}, trans) + 1;
            // The scalar goes through int? so that a null result cannot throw, and it falls back
            // to 1.
            apInvoice.BatchSeq = batchSeq ?? 1;

            // Must run after BatchSeq is set, because InvoiceExists sends BatchSeq to the stored
            // procedure. Must run before the header insert, because it can rewrite ApRef.
            EnsureUniqueInvoiceNumber(record, conn, trans);

            // check for paymethod first
            if (GetPayMethodFromVendor(record, conn, trans) != record.PayMethod)
            {
                // The check is plain string equality, so a vendor with no matching row gives null
                // and fails against any non-null PayMethod.
                throw new Exception("pay method sent must be equal to vendor pay method");
            }

            // Inserts the header and receives the SCOPE_IDENTITY value as an int.
            var id = await conn.ExecuteScalarAsync<int>( InvoiceInsertSqlQuery
                , GetInvoiceToInsert(record), trans);

            apInvoice.KeyId = id;

            // instert invoice line items
            foreach (var lineItem in record.InvoiceLines)
            {
                // APLine is the 1-based position in the list, so the third line gets 3.
                var lineItemNumber = record.InvoiceLines.IndexOf(lineItem) + 1;

                // The line type picks the handler that knows which extra columns and values that
                // kind of line needs.
                IInvoiceLineItem invoiceLineItem =
                    InvoiceLineObjCreator.Create(lineItem.LineType);

                // The handler gets the same connection and transaction, so any lookups it makes
                // run inside this unit of work.
                var lineValue = invoiceLineItem.GetInvoiceLineItem(record, lineItem, conn, trans);

                // Names of the extra columns this line type writes. They are added after the fixed
                // columns and bound by the same names as parameters.
                var fieldValueDictionary = invoiceLineItem.LineItemFields;

                string query =      GetLineItemInsertQuery(fieldValueDictionary);
                var res = await conn.ExecuteScalarAsync<int>(query, GetLineItemToInsert(record, lineValue, lineItemNumber), trans);
            }

            // Committed only once the header and every line have been inserted.
            trans.Commit();
            // The same instance is returned, now carrying the final BatchSeq, the possibly
            // suffixed ApRef and the header KeyId.
            return record;
        }

        /// <summary>
        /// Gets the pay method of the vendor of the invoice
        /// </summary>
        private string GetPayMethodFromVendor(ApTransactionEntry apInvoice, SqlConnection conn, SqlTransaction trans)
        {
            // Looks up the vendor by number and vendor group inside the open transaction.
            return conn.ExecuteScalar<string>(@"SELECT PayMethod FROM bAPVM WHERE Vendor = @vendor AND VendorGroup = @vendorGroup"
                , new { vendor = apInvoice.Vendor, vendorGroup = apInvoice.VendorGroup }, trans);
        }

        /// <summary>
        /// Caps ApRef at 15 characters, then keeps trying two-digit suffixes while the stored
        /// procedure reports a clash. For example, "ABCDEFGHIJKLMNOPQ" becomes "ABCDEFGHIJKLMNO";
        /// if that clashes, it becomes "ABCDEFGHIJKLM01", then "ABCDEFGHIJKLM02". Each retry cuts
        /// back to 13 characters first, so the previous suffix is replaced rather than stacked.
        /// ApRef must be non-null, since its Length is read.
        /// </summary>
        private void EnsureUniqueInvoiceNumber(ApTransactionEntry apInvoice, SqlConnection conn, SqlTransaction trans)
        {
            // check if unique invoice number
            apInvoice.ApRef = apInvoice.ApRef.Length > 15 ? apInvoice.ApRef.Substring(0, 15) : apInvoice.ApRef;
            int nextSuffix = 1;
            while (InvoiceExists(apInvoice, conn, trans))
            {
                // make sure that appending suffix doesnt exceed max length for invoices, 15
                var truncated = apInvoice.ApRef.Length > 13 ? apInvoice.ApRef.Substring(0, 13) : apInvoice.ApRef;
                var paddedSuffix = nextSuffix.ToString("00");
                apInvoice.ApRef = $"{truncated}{paddedSuffix}";
                nextSuffix++;
            }
        }

        /// <summary>
        /// Asks bspAPHDRefUnique whether this reference is free for the vendor. Mth is sent as the
        /// first day of its month.
        /// </summary>
        private static bool InvoiceExists(ApTransactionEntry apInvoice, SqlConnection conn, SqlTransaction trans)
        {
            var p = new DynamicParameters(new
            {
                Co = apInvoice.Co,
                Mth = new DateTime(apInvoice.Mth.Year, apInvoice.Mth.Month, 1),
                APRef = apInvoice.ApRef,
                BatchSeq = apInvoice.BatchSeq,
                Vendor = apInvoice.Vendor,
                BatchId = apInvoice.BatchId,
                VendorGroup = apInvoice.VendorGroup
            });
            // The procedure's message output is declared so the call has all its parameters, but
            // it is not read here.
            p.Add("@msg", dbType: System.Data.DbType.String, direction: System.Data.ParameterDirection.Output, size: 255);
            p.Add("@rcode", dbType: System.Data.DbType.Int32, direction: System.Data.ParameterDirection.ReturnValue);

            conn.Execute("bspAPHDRefUnique", p, commandType: System.Data.CommandType.StoredProcedure, transaction: trans);
            var rcode = p.Get<int?>("@rcode");

            // Any nonzero return code counts as "already exists", which drives another suffix
            // attempt.
            return rcode != 0;
        }

        /// <summary>
        /// Gets the query for inserting
        /// </summary>
        private static string GetLineItemInsertQuery(List<string> dbFields)
        {
            // Appends the line type's extra columns after the fixed ones and binds each one as "@"
            // plus the same name. For example, fields Job and Phase add ", Job, Phase" to the
            // columns and ", @Job, @Phase" to the values. Each name must match a property of the
            // object from GetLineItemToInsert.
            return $@"
                INSERT bAPLB(Co, Mth, BatchId, BatchSeq, APLine, BatchTransType, LineType, CostCode, GLCo, GLAcct,
                Description, Units, UnitCost, GrossAmt, PayType, MiscAmt, MiscYN, TaxBasis, TaxAmt,TaxCode,TaxType,TaxGroup,Supplier,Retainage,
                Discount, BurUnitCost, SMChange, PaidYN, POPayTypeYN, SubjToOnCostYN, Notes, UM, {string.Join( ", ", dbFields.Select(f=>f??""))})
                VALUES (@companyNumber, @monthField, @batchId, @batchSequence, @lineNumber, @batchTransType, @lineType, @costCode, @glCo, @glAccount,
                @Description, @units, @unitCost, @grossAmt, @payType, @miscAmt, @miscYN, @taxBasis, @taxAmt, @taxCode, @taxType, @taxGroup, @supplier, @retainage,
                @discount, @burUnitCost, @smChange, @paidYN, @poPayTypeYN, @subjToOnCostYN,
                @notes, @um, {string.Join(", ", dbFields.Select(c => "@" + c))})";
        }


        /// <summary>
        /// InvTotal is the sum of gross plus tax over all lines, so lines of (100, 8) and (50, 0)
        /// give 158. CMCo reuses the invoice company, and the yes/no flags are all written as 'N'.
        /// </summary>
        private static object GetInvoiceToInsert(ApTransactionEntry apInvoice)
        {
            return new
            {
                Company = apInvoice.Co,
                BatchMonth = apInvoice.Mth,
                batchId = apInvoice.BatchId,
                seq = apInvoice.BatchSeq,
                InvoiceNumber = apInvoice.ApRef,
                Description = apInvoice.Description,
                VendorGroup = apInvoice.VendorGroup,
                Vendor = apInvoice.Vendor,
                InvDate = apInvoice.InvDate,
                DueDate = apInvoice.DueDate,
                InvTotal = apInvoice.InvoiceLines.Sum(l => l.GrossAmt + l.TaxAmt),
                CMCo = apInvoice.Co,
                PayControl = apInvoice.PayControl,
                PayMethod = apInvoice.PayMethod,
                PrePaidYN = 'N',
                PrePaidProcYN = 'N',
                V1099YN = 'N',
                PayOverrideYN = 'N',
                SeparatePayYN = "N",
                ChkRev = 'N',
                PaidYN = 'N',
                AddendaTypeId = apInvoice.AddendaTypeId
            };
        }

        /// <summary>
        /// Return an object for invoice line items
        /// </summary>
        private static object GetLineItemToInsert(ApTransactionEntry invoice, Invoiceline lineItem, int lineNumber)
        {
            // The common part binds the fixed columns of the line insert. The remaining properties
            // supply values for whichever extra columns a line type lists. Every company-type
            // field (GL, JC, material, equipment, SM) takes the invoice's Co.
            return new
            {
                //
                // ******* common *******
                //
                companyNumber = invoice.Co,
                monthField = invoice.Mth,
                batchId = invoice.BatchId,
                batchSequence = invoice.BatchSeq,
                lineNumber = lineNumber,
                batchTransType = 'A',
                lineType = lineItem.LineType,
                costCode = lineItem.CostCode,
                glCo = invoice.Co,
                glAccount = lineItem.GlAcct ?? string.Empty,
                Description = lineItem.Description,
                units = lineItem.Units,
                unitCost = lineItem.UnitCost,
                payType = lineItem.PayType,
                grossAmt = lineItem.GrossAmt,
                miscAmt = 0d,
                miscYN = 'N',
                taxBasis = lineItem.TaxBasis,
                taxAmt = lineItem.TaxAmt,
                taxCode = lineItem.TaxCode,
                taxType = lineItem.TaxType,
                taxGroup = lineItem.TaxGroup,
                supplier = lineItem.Supplier,
                retainage = 0d,
                discount = 0d,
                burUnitCost = 0d,
                smChange = 0d,
                paidYN = 'N',
                poPayTypeYN = 'N',
                subjToOnCostYN = 'N',
                notes = lineItem.Notes,
                um = lineItem.Um,
                // ******* not common *******
                //
                Job = lineItem.Job,
                jcCo = invoice.Co,
                POItem = lineItem.Phase ?? string.Empty,
                jcCType = lineItem.JccType,
                // SL/PO type/phasegroup
                phaseGroup = lineItem.PhaseGroup,
                vendorGroup = lineItem.VendorGroup,
                // Material type/line
                matlCo = invoice.Co,
                matlLoc = lineItem.Loc,
                material = lineItem.Material,
                matlGroup = lineItem.MatlGroup,
                ecm = lineItem.Ecm,
                // Equipment type/line
                emco = invoice.Co,
                equipment = lineItem.Equip,
                emCType = lineItem.EmcType,
                emGroup = lineItem.EmGroup,
                //WO type/line
                wo = lineItem.Wo,
                woItem = lineItem.WoItem,
                // Service Mgmt type/line
                smco = invoice.Co,
                smWorkOrder = lineItem.SmWorkOrder,
                smCostType = lineItem.SmCostType,
                scope = lineItem.Scope
            };
        }


    }

}
