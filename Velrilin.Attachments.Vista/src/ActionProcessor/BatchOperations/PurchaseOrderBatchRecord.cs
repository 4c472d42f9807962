/*
 * Inserts a purchase order header and its line items into the bPOHB and bPOIB batch tables within
 * one transaction. InsertAsync opens a connection, validates the order, and assigns the next batch
 * sequence. It then inserts the header and reads back its identity, and inserts each line item
 * after resolving its unit of measure against bHQUM. The details of each line come from a handler
 * chosen by the item's type. The header's BatchSeq and KeyId are written back onto the record
 * passed in, and any exception leaves the transaction uncommitted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dapper;
using Velrilin.Attachments.Vista.ActionProcessor.ActionProcessorHandlers.PoBatchEntryActionHandler;
using Velrilin.Attachments.Vista.ActionProcessor.ActionProcessorHandlers.PoBatchEntryActionHandler.LineItemTypes;
using Velrilin.Attachments.Vista.ActionProcessor.DatabaseAccessors;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using Velrilin.Attachments.Vista.shared;

namespace Velrilin.Attachments.Vista.ActionProcessor.BatchOperations
{
    public class PurchaseOrderBatchRecord : IBatchRecord<PurchaseOrderEntry>
    {
        /// <summary>
        /// ISNULL turns the NULL that MAX gives for a batch with no rows into 1; InsertAsync adds
        /// one to whatever this returns.
        /// </summary>
        private const string BatchSeqSql =   "SELECT ISNULL(MAX(BatchSeq), 1) \r\n" +
                                                "                FROM bPOHB \r\n" +
                                                "                WHERE Co = @company\r\n" +
                                                "                AND Mth = @monthField \r\n" +
                                                "                AND BatchId = @batchId";
        
        /// <summary>
        /// BatchTransType 'A' and Status 0 are fixed in the statement, and SELECT SCOPE_IDENTITY()
        /// returns the identity of the new header row, which becomes the record's KeyId.
        /// </summary>
        private const string PurchaseOrderInsertSqlQuery = "INSERT bPOHB " +
                                             "(Co, Mth, BatchId, BatchSeq, BatchTransType, PO, VendorGroup, Vendor, " +
                                             "Description, OrderDate, Status, JCCo, Job, CompGroup, OrderedBy, ExpDate, Notes, " +
                                             "Address, City, State, Zip, INCo, Loc, ShipLoc, ShipIns, HoldCode, PayTerms, Attention, PayAddressSeq, " +
                                             "POAddressSeq, Address2, Country, UniqueAttchID)" +
                                             "VALUES (@Company, @BatchMonth, @batchId, @seq, 'A', @PurchaseOrderNumber, @VendorGroup, @Vendor, @Description, @OrderDate, 0," +
                                             "@JCCo,@Job,@CompGroup, @OrderedBy, @ExpDate, @Notes, @Address, @City, @State, @Zip, @INCo, @Loc, @ShipLoc, @ShipIns, @HoldCode, " +
                                             "@PayTerms, @Attention, @PayAddressSeq, @POAddressSeq, @Address2, @Country, @UniqueAttchID) " +
                                             "SELECT SCOPE_IDENTITY()";

        /// <summary>
        /// Supplies the open connection and the JobFormatter applied to the header's Job.
        /// </summary>
        public ViewpointDatabaseMutator DatabaseMutator { get; }

        public PurchaseOrderBatchRecord(ViewpointDatabaseMutator databaseMutator)
        {
            DatabaseMutator = databaseMutator;
        }


        /// <summary>
        /// Validation runs inside the same transaction before any insert, so an order that fails it
        /// writes nothing. The header goes in first because each line reuses the BatchSeq assigned
        /// here. The record passed in is changed and then returned.
        /// </summary>
        public async Task<PurchaseOrderEntry> InsertAsync(PurchaseOrderEntry record)
        {
            using (var conn = DatabaseMutator.GetOpenConnection())
            {
                using (var trans = conn.BeginTransaction())
                {
                    await ValidatePurchaseOrder(record, conn, trans);
                    // The sequence is the batch's current maximum plus one; for example, existing
                    // sequences 1 to 3 give 4.
                    record.BatchSeq = (conn.ExecuteScalar<int?>(BatchSeqSql, new {company = record.Co, monthField = record.Mth, batchId = record.BatchId}, trans) ?? 0) + 1;
                    var purchaseOrderInsertData = GetPurchaseOrderToInsert(record);
                    record.KeyId = await conn.ExecuteScalarAsync<int>(PurchaseOrderInsertSqlQuery, purchaseOrderInsertData, trans);
                    // Lines are inserted sorted by InsertOrder, but each POItem number is the
                    // item's position in the unsorted list plus one. For example, the third list
                    // entry gets POItem 3 wherever it sorts.
                    var items = record.PurchaseOrderEntryLineItems.OrderBy(x => x.InsertOrder);
                    foreach(var item in items){
                        var lineItemNumber = record.PurchaseOrderEntryLineItems.IndexOf(item) + 1;
                        // The handler for the item type builds the line item and can query using
                        // the same connection and transaction.
                        var lineItemHandler = PoItemObjCreator.Create(item.ItemType);
                        PurchaseOrderEntryLineItem lineItem = lineItemHandler.GetPurchaseOrderLineItem(record, item, conn, trans);
                        List<string> dbFields = lineItemHandler.LineItemFields;
                        // Replaces the unit with its stored spelling before building the
                        // parameters, because the ecm value depends on an exact match with "LS".
                        lineItem.Um = ValidateUnitOfMeasure(lineItem.Um, trans);
                        string lineItemInsertSqlQuery = GetLineItemInsertQuery(dbFields);
                        var lineItemInsertData = GetLineItemToInsert(record, lineItem, lineItemNumber);
                        await conn.ExecuteScalarAsync<int>(lineItemInsertSqlQuery, lineItemInsertData, trans);
                    }
                    // This is reached only after every line is inserted; an exception before it
                    // skips the commit, and disposing the transaction rolls back the header and
                    // any lines already written.
                    trans.Commit();
                    return record;
                }
            }
        }

        /// <summary>
        /// Description is cut to its first 60 characters (an 80-character text keeps 60) and stays
        /// null when null. JCCo reuses the order's company, and Job goes through the mutator's
        /// JobFormatter.
        /// </summary>
        private object GetPurchaseOrderToInsert(PurchaseOrderEntry purchaseOrder)
        {
            return new
            {
                OrderDate = purchaseOrder.OrderDate,
                Description =  purchaseOrder.Description?.Substring(0, (purchaseOrder.Description.Length > 60) ? 60: purchaseOrder.Description.Length),
                PurchaseOrderNumber = purchaseOrder.PO,
                Company = purchaseOrder.Co,
                BatchMonth = purchaseOrder.Mth,
                BatchId = purchaseOrder.BatchId,
                Seq = purchaseOrder.BatchSeq,
                VendorGroup = purchaseOrder.VendorGroup,
                Vendor = purchaseOrder.Vendor,
                Job = DatabaseMutator.JobFormatter.GetFormattedValue(purchaseOrder.Job),
                JCCo = purchaseOrder.Co,
                CompGroup = purchaseOrder.CompGroup,
                OrderedBy = purchaseOrder.OrderedBy,
                ExpDate = purchaseOrder.ExpDate,
                Notes = purchaseOrder.Notes,
                Address = purchaseOrder.Address,
                City = purchaseOrder.City,
                State = purchaseOrder.State,
                Zip = purchaseOrder.Zip,
                INCo = purchaseOrder.InCo,
                Loc = purchaseOrder.Loc,
                ShipLoc = purchaseOrder.ShipLoc,
                ShipIns = purchaseOrder.ShipIns,
                HoldCode = purchaseOrder.HoldCode,
                PayTerms = purchaseOrder.PayTerms,
                Attention = purchaseOrder.Attention,
                PayAddressSeq = purchaseOrder.PayAddressSeq,
                POAddressSeq = purchaseOrder.PoAddressSeq,
                Address2 = purchaseOrder.Address2,
                Country = purchaseOrder.Country,
                UniqueAttchId = purchaseOrder.UniqueAttchId
            };
        }

        /// <summary>
        /// Combines the header keys (company, month, batch, sequence) with the item's values. ecm
        /// is null only when the unit is exactly "LS" and is "E" otherwise; this comparison is
        /// case-sensitive, so it depends on the unit already being normalized.
        /// </summary>
        private static object GetLineItemToInsert(PurchaseOrderEntry purchaseOrder, PurchaseOrderEntryLineItem lineItem, int lineNumber)
        {
            return new
            {
                companyNumber = purchaseOrder.Co,
                monthField = purchaseOrder.Mth,
                batchId = purchaseOrder.BatchId,
                batchSequence = purchaseOrder.BatchSeq,
                lineItemNumber = lineNumber,
                materialGroup = lineItem.MatlGroup,
                materialNumber = lineItem.Material,
                unitsOfMeasure = lineItem.Um,
                jobCompany = lineItem.JcCo,
                jobNumber = lineItem.Job,
                phaseGroup = lineItem.PhaseGroup,
                phaseNumber = lineItem.Phase,
                Description =  lineItem.Description?.Substring(0, (lineItem.Description.Length > 60) ? 60: lineItem.Description.Length),
                originalUnits = lineItem.OrigUnits,
                originalUnitCost = lineItem.OrigUnitCost,
                originalCost = lineItem.OrigCost,
                costType = lineItem.JccType,
                glAccount = lineItem.GlAcct,
                ecm = (lineItem.Um == "LS") ? (string)null : "E",
                origTax = lineItem.OrigTax,
                gstRate = lineItem.GstRate,
                taxRate = lineItem.TaxRate,
                taxCode = lineItem.TaxCode,
                taxType = lineItem.TaxType,
                taxGroup = lineItem.TaxGroup,
                reqDate = lineItem.ReqDate

            };
        }


        /// <summary>
        /// Several columns are constants here: BatchTransType 'A', RecvYN 'N', and the committed
        /// and old tax columns 0. The company number fills Co, PostToCo and GLCo.
        /// </summary>
        private static string GetLineItemInsertQuery(List<string> dbFields)
        {
            return "INSERT bPOIB(Co, Mth, JCCType, BatchId, BatchSeq, POItem, Description, BatchTransType, ItemType, MatlGroup, Material, UM, RecvYN, PostToCo, Job, PhaseGroup, OrigECM, Phase, GLCo, OrigUnits, OrigUnitCost, OrigCost, OrigTax, JCCo, JCCmtdTax, OldJCCmtdTax, JCRemCmtdTax, OldJCRemCmtdTax, OldTaxRate, OldGSTRate, TaxGroup, TaxType, TaxCode, TaxRate, GSTRate, GLAcct,ReqDate) " +
                   "VALUES (@companyNumber, @monthField, @costType, @batchId, @batchSequence, @lineItemNumber, @Description, 'A', 1, @materialGroup, @materialNumber, @unitsOfMeasure, 'N', @companyNumber, @jobNumber, @phaseGroup, @ecm, @phaseNumber, @companyNumber, @originalUnits, @originalUnitCost, @originalCost, @origTax, @jobCompany, 0, 0, 0, 0, 0, 0, @taxGroup, @taxType, @taxCode, @taxRate, @gstRate, @glAccount,@reqDate)";
        }





        /// <summary>
        /// Looks for the PO number in bPOHB for the company in any batch, then in bPOHD, and
        /// returns the first KeyID found, or null when neither table has it.
        /// </summary>
        protected int? PurchaseOrderExists(int company, string number, System.Data.SqlClient.SqlTransaction trans)
        {
            var data = new {company = company, number = number};
            var inBatchKey = trans.Connection.ExecuteScalar<int?>("SELECT KeyID FROM bPOHB WHERE Co = @company AND PO = @number", data, trans);
            return inBatchKey ?? trans.Connection.ExecuteScalar<int?>("SELECT KeyID FROM bPOHD WHERE POCo = @company AND PO = @number", data, trans);
        }

        /// <summary>
        /// Returns the bAPVM KeyID for the order's vendor and vendor group, or null when no such
        /// vendor row exists.
        /// </summary>
        private int? VendorOrderExists(PurchaseOrderEntry purchaseOrder, System.Data.SqlClient.SqlConnection conn, System.Data.SqlClient.SqlTransaction trans)
        {
            return conn.ExecuteScalar<int?>("SELECT KeyID FROM bAPVM WHERE Vendor = @vendor AND VendorGroup = @vendorGroup", new {vendor = purchaseOrder.Vendor, vendorGroup = purchaseOrder.VendorGroup}, trans);
        }

        private async Task<bool> IsValidBatchAsync(PurchaseOrderEntry record, System.Data.SqlClient.SqlConnection conn, System.Data.SqlClient.SqlTransaction trans)
        {
            const string query = "SELECT * FROM HQBC WHERE Co = @Co AND Mth = @Mth AND BatchId = @BatchId";
            // Single throws when HQBC has no row, or more than one, for this company, month and
            // batch.
            var existingBatch = (await conn.QueryAsync<Batch>(query, new {Co = record.Co, Mth = record.Mth, BatchId = record.BatchId}, trans)).Single();
            // Only a batch whose TableName contains "POHB" accepts purchase order headers.
            return existingBatch.TableName.Contains("POHB");
        }

        /// <summary>
        /// Resolves the unit against every row of bHQUM in stages. An exact ordinal match wins.
        /// Otherwise a single case-insensitive match is returned in its stored spelling, so "ea"
        /// becomes "EA" when only "EA" exists. Blank input, several case-insensitive matches, or no
        /// match all throw.
        /// </summary>
        protected string ValidateUnitOfMeasure(string unitOfMeasure, System.Data.IDbTransaction trans)
        {
            if (string.IsNullOrWhiteSpace(unitOfMeasure))
            {
                throw new System.Exception($"Unit of Measure must be present on line items.");
            }

            var ums = trans.Connection.Query<string>("SELECT UM FROM [bHQUM]", null, trans).ToArray();
            var caseSensitiveUm = ums.SingleOrDefault(x => unitOfMeasure.Equals(x, System.StringComparison.Ordinal));
            if (caseSensitiveUm != null)
            {
                return caseSensitiveUm;
            }

            var umMatches = ums.Where(x => string.Equals(unitOfMeasure, x, System.StringComparison.OrdinalIgnoreCase)).ToArray();
            if (umMatches.Length == 1)
            {
                return umMatches.Single();
            }

            if (umMatches.Length > 1)
            {
                throw new System.Exception("We found more than one Unit of Measure matching " + unitOfMeasure + " in Viewpoint: " + string.Join(", ", umMatches));
            }

            // The input is not blank at this point, so First has a character; suggestions are
            // stored units that start with that character, ignoring case.
            var caseInsensitiveUms = ums.Where(x => x.StartsWith(unitOfMeasure.ToCharArray().First().ToString(), System.StringComparison.OrdinalIgnoreCase)).ToArray();
            var characterMatches = string.Join(", ", caseInsensitiveUms);
            // An empty joined string means there are no suggestions, so the message gives no list.
            if (!characterMatches.Any())
            {
                throw new System.Exception("We found no Unit of Measures matching " + unitOfMeasure + " in Viewpoint.");
            }

            throw new System.Exception("We found no Unit of Measures matching " + unitOfMeasure + " in Viewpoint but we have identified the following which are similar: " + characterMatches);
        }

        /// <summary>
        /// The checks run in order (batch belongs to POHB, PO number unused, vendor present,
        /// transaction type "A"), and the first one that fails throws its own message.
        /// </summary>
        private async Task ValidatePurchaseOrder(PurchaseOrderEntry record, System.Data.SqlClient.SqlConnection conn, System.Data.SqlClient.SqlTransaction trans)
        {
            if (!(await IsValidBatchAsync(record, conn, trans)))
            {
                throw new System.Exception("Purchase order cannot be downloaded - invalid batch.");
            }
            var existingPO = PurchaseOrderExists(record.Co, record.PO, trans);
            if (existingPO != null)
            {
                throw new System.Exception("Purchase Order already exists in Viewpoint, so it will not be inserted.");
            }
            var existingVendor = VendorOrderExists(record, conn, trans);
            if(existingVendor == null)
            {
                throw new System.Exception("Purchase order cannot be downloaded - vendor has not been downloaded to Viewpoint.");
            }
            if(record.BatchTransType != "A")
            {
                throw new System.Exception("Only Transaction type A is currently supported, all actions must be performed in an open un-posted batch.");
            }
        }
    }
}
