/*
 * Writes subcontract change orders into the bSLCB batch table inside a transaction owned by the
 * batch base class, one record per call to InsertBatchRecordAsync. Each change order is turned
 * into a batch row. If its subcontract item has no KeyId, the item is first created through the
 * vspSLAddSLIT stored procedure, using a GL account from vspJCVCOSTTYPE_GlacctDflt. The item is
 * then read back from bSLIT for its identifiers and tax rate, a change order number is chosen, and
 * the row is inserted. Items created this way are remembered so that FindKeyIdsAsync can return
 * their new keys along with the change order keys read from bSLCD.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Dapper;
using GnetLogger;
using PriviNia.Partners.Selrotix.DatabaseAccessors.BatchedRecordInserters.BatchModels;
using PriviNia.Partners.Selrotix.DatabaseAccessors.VPClasses;
using PriviNia.Partners.Selrotix.Models;

namespace PriviNia.Partners.Selrotix.DatabaseAccessors.BatchedRecordInserters
{
    public class ScChangeOrderWriter : BatchInserterBase<SubcontractChangeOrder>
    {
        public ViewpointDatabaseMutator DatabaseMutator { get; }

        /// <summary>
        /// Collects every subcontract item this instance creates in Viewpoint, each already
        /// carrying its new KeyId. FindKeyIdsAsync reads this list, and entries build up across all
        /// records written by the instance.
        /// </summary>
        private List<PriviNia.Partners.Selrotix.Models.SubcontractItem> ItemsToSetKeyIdOn { get; set; }

        /// <summary>
        /// The base class gets the fixed strings shown and the batch month. BatchMonth later stamps
        /// Mth on each batch row and filters the key and change order number queries.
        /// </summary>
        public ScChangeOrderWriter(ILogger logger, string connectionString,
            HQCoRecord companyConfig, ViewpointDatabaseMutator databaseMutator, DateTime batchMonth)
        : base(logger, connectionString, companyConfig, "SL Change", "SL",
            "SLCB", batchMonth)
        {
            DatabaseMutator = databaseMutator;
            ItemsToSetKeyIdOn = new List<PriviNia.Partners.Selrotix.Models.SubcontractItem>();
        }

        private long InsertSlChangeOrder(IDbTransaction trans, int company, string subcontractNumber, int subcontractItem, SubcontractChangeOrderBatch co)
        {
            var validatedUm = ValidateUnitOfMeasure(co.UM, trans);

            const string insertQuery =
                @"insert bSLCB ( Mth, BatchId,
            [Co],
            [BatchSeq],
            [ChgToTax],
            [BatchTransType],
            [SLTrans],
            [SL],
            [SLItem],
            [SLChangeOrder],
            [AppChangeOrder],
            [ActDate],
 [Description],
            [UM],[ChangeCurUnits],[CurUnitCost],[ChangeCurCost],[Notes]
            )
values (@Mth, @BatchId,@Co,@BatchSeq,@ChgToTax,@BatchTransType,@SLTrans,@SL,@SLItem,@SLChangeOrder,@AppChangeOrder,@ActDate,@Description,@UM2,@ChangeCurUnits,@CurUnitCost,@ChangeCurCost,@Notes);
SELECT SCOPE_IDENTITY()";
            // The batch model acts as the parameter template, so its property names supply the
            // remaining @ placeholders such as @Mth, @BatchSeq and @ChangeCurCost.
            var iD = new DynamicParameters(co);
            iD.Add("@UM2", validatedUm);
            iD.Add("@SL", subcontractNumber);
            iD.Add("@Co", company);
            iD.Add("@SLItem", subcontractItem);
            iD.Add("@UM2", validatedUm);
            // SCOPE_IDENTITY() returns a decimal, which Dapper converts to the long returned here.
            return trans.Connection.ExecuteScalar<long>(insertQuery, iD, trans);
        }

        private long AddSlItem(IDbTransaction trans, int batchId, string description, int company, string subcontractNumber, int subcontractItem, string jobNumber,
            string phaseNumber, int costType, string glAccount, decimal retainage, string notes, string uom, CommitmentTaxInfo taxInfo)
        {
            var conn = trans.Connection;
            // The description is cut to at most 60 characters; for example, a 75-character
            // description keeps its first 60, and null stays null. Job cost company, phase group,
            // material group and tax group come from the company configuration, the GL company is
            // the subcontract company, and remaining cost starts at zero.
            var insertPar = new DynamicParameters(new
            {
                //required fields
                SLCo = company,
                PO = subcontractNumber,
                POItem = subcontractItem,
                JCCo = CompanyConfig.HQCo,
                Job = jobNumber,
                PhaseGroup = CompanyConfig.PhaseGroup,
                Phase = phaseNumber,
                JCCType = costType,
                Description= description?.Substring(0, description.Length > 60 ? 60 : description.Length),
                UM = uom,
                GLCo = company,
                GLAcct = glAccount,
                RetPct = retainage,
                RemCost = 0m,
                MatlGroup = CompanyConfig.VendorGroup,
                RecvYN = (string)null,
                Notes = notes,
                TaxGroup = CompanyConfig.TaxGroup,
                TaxCode = taxInfo.TaxCode,
                TaxType = taxInfo.TaxType,
                TaxRate = taxInfo.TaxRate,
                GSTRate = taxInfo.GstTaxRate
            });

            // The procedure reports failure text through @msg, up to 255 characters, and its
            // status through the return value read as @rcode.
            insertPar.Add("@msg", null, System.Data.DbType.String, System.Data.ParameterDirection.Output, 255);
            insertPar.Add("@rcode", null, System.Data.DbType.Int32, System.Data.ParameterDirection.ReturnValue);

            conn.Execute("vspSLAddSLIT", insertPar, transaction: trans, commandType: CommandType.StoredProcedure);
            if (insertPar.Get<int>("@rcode") != 0)
            {
                var errorMessage = insertPar.Get<string>("@msg");
                var message = $"Error inserting SL Item for the Change Order to effect. SL: {subcontractNumber} Item: {subcontractItem} Error{errorMessage}";
                Log.Error(message);
                throw new BatchInsertException(message);
            }

            const string getKeyIdCommand = @"SELECT KeyID FROM bSLIT WHERE SL = @subcontractNumber AND SLCo = @Company AND SLItem = @subcontractItem";
            var keyId = conn.ExecuteScalar<long?>(getKeyIdCommand, new
            {
                subcontractNumber,
                Company,
                subcontractItem
            }, trans);
            // No value means no bSLIT row matched the lookup, so the key cannot be returned.
            if (!keyId.HasValue)
            {
                var message = $"Error getting KeyId for Po Item related Change Order to effect. PO: {subcontractNumber} Item: {subcontractItem}";
                throw new BatchInsertException(message);
            }

            return keyId.Value;
        }

        /// <summary>
        /// Copies the change order into a batch row for the given month, batch, sequence and
        /// transaction type, with the action date set to the current local time. The description is
        /// cut to 60 characters, and null tax amounts become 0.
        /// </summary>
        private SubcontractChangeOrderBatch ConvertSlCdToSlCb(SubcontractChangeOrder changeOrder, string batchTransType,
            int sequenceId, int batchNumber)
        {
            var insertRecord = new SubcontractChangeOrderBatch
            {
                Mth = BatchMonth,
                BatchId = batchNumber,
                BatchTransType = batchTransType,

                SL = changeOrder.SubcontractNumber,
                BatchSeq = sequenceId,
                SLItem = changeOrder.SubcontractItemNumber,
                ActDate = DateTime.Now,
            };

            insertRecord.Description = changeOrder.Description?.Substring(0,
                changeOrder.Description.Length > 60 ? 60 : changeOrder.Description.Length);

            insertRecord.UM = changeOrder.UnitOfMeasureAbbrev;

            insertRecord.ChangeCurUnits = changeOrder.ChangeCurUnits;
            insertRecord.ChangeCurCost = changeOrder.ChangeCurCost;
            insertRecord.CurUnitCost = changeOrder.ChangeCurUnitCost;
            insertRecord.Notes = changeOrder.Notes;
            insertRecord.ChgToTax = changeOrder.ChangeToTaxAmount ?? 0;
            insertRecord.ChgToJCCmtdTax = changeOrder.ChangeToJcCommitedTaxAmount ?? 0;
            insertRecord.AppChangeOrder = changeOrder.ApprovedChangeOrderNumber;
            insertRecord.SLChangeOrder = changeOrder.SubcontractChangeOrderNumber;
            // A transaction number of 0 is stored as null, so 0 becomes null and 12 stays 12.
            insertRecord.SLTrans = changeOrder.SubcontractTransactionNumber == 0 ? null : changeOrder.SubcontractTransactionNumber as int?;
            return insertRecord;
        }

        /// <summary>
        /// Holds what the default GL procedure returns. InsertBatchRecordAsync reads only GlCode.
        /// </summary>
        class SlGlDetails
        {
            public string GlCode { get; set; }
            public decimal Retainage { get; set; }
        }

        /// <summary>
        /// Builds an add ("A") batch row and makes sure its subcontract item exists in Viewpoint.
        /// It then reads that item back, fills in tax and the change order number, and inserts the
        /// row when the change order has no KeyId. Every failed precondition throws
        /// BatchInsertException.
        /// </summary>
        protected override async Task InsertBatchRecordAsync(SubcontractChangeOrder changeOrder, int sequenceId, int batchNumber, IDbTransaction trans)
        {
            var conn = trans.Connection;

            var ocoRecord = ConvertSlCdToSlCb(changeOrder, "A", sequenceId, batchNumber);


            var poItemRelated = changeOrder.SubcontractItem;
            // Cost type is chosen in this order: CostTypeNumber, then CostTypeReferenceId parsed
            // as an integer when non-empty, then the related item's CostTypeCode. For example, a
            // null CostTypeNumber with reference "3" gives 3. A non-numeric reference makes
            // int.Parse throw.
            var ocoCostType = changeOrder.CostTypeNumber ?? (!string.IsNullOrEmpty(changeOrder.CostType?.CostTypeReferenceId) ? int.Parse(changeOrder.CostType?.CostTypeReferenceId) : (poItemRelated != null ? poItemRelated.CostTypeCode : (int?)null));
            if (!ocoCostType.HasValue)
            {
                throw new BatchInsertException($"Subcontract change order has no cost type associated to it.");
            }

            // This check runs after the cost type is resolved, so a change order missing both a
            // cost type and an item fails with the cost type message.
            if (poItemRelated == null)
            {
                throw new BatchInsertException("The Subcontract Change Order did not have an attached Subcontrat Item when insert was attempted in Viewpoint.");
            }

            var poItemKeyId = poItemRelated.KeyId;
            string subcontractNumber;
            int subcontractItem;
            int company;
            // An item without a KeyId is created here. That requires a subcontract already in
            // Viewpoint and a job phase. When the item already has a KeyId, the batch row's
            // CurUnitCost is set to 0 instead.
            if (!poItemKeyId.HasValue)
            {
                //need to insert into viewpoint
                var changeOrderSubcontract = changeOrder.Subcontract;
                var subcontractKeyId = changeOrderSubcontract?.KeyId;
                if (!subcontractKeyId.HasValue)
                {
                    throw new BatchInsertException($"The attached Subcontract does not yet exist in Viewpoint.");
                }
                var jobPhase = changeOrder.JobPhase;
                if (jobPhase == null)
                {
                    throw new BatchInsertException($"The attached Subcontract does not have a job phase attached.");
                }

                // Reads the subcontract header for its number, company, job and maximum retainage
                // percent; the retainage percent becomes the new item's retainage.
                const string poQuery = "SELECT SL, SLCo, Job,MaxRetgPct FROM bSLHD WHERE KeyID = @subcontractKeyId";
                var subcontractRecord = conn.QuerySingleOrDefault<SubcontractQueryObject>(poQuery, new
                {
                    subcontractKeyId
                }, trans);

                if (subcontractRecord == null)
                {
                    throw new BatchInsertException("The attached Subcontract was deleted from Viewpoint.");
                }
                subcontractNumber = subcontractRecord.SL;
                company = subcontractRecord.SLCo;

                // A new item gets the number one above the highest existing item on this
                // subcontract, or 1 when it has none (MAX over no rows gives NULL).
                const string maxPoItem = @"SELECT ISNULL(MAX(SLItem), 0) + 1 FROM bSLIT WHERE SLCo = @Co AND SL = @PO";
                var nextPoItemNumber = conn.ExecuteScalar<int>(maxPoItem, new { Co = company, PO = subcontractNumber }, trans);

                subcontractItem = nextPoItemNumber;
                // The job is taken from the change order first, then from the subcontract header,
                // then from the job phase's job, and is passed through the job formatter before
                // use.
                var jobNumber = DatabaseMutator.JobFormatter.GetFormattedValue(changeOrder.JobNumber ?? subcontractRecord.Job ?? jobPhase.Job.JobCode);

                var jobphaseCode = DatabaseMutator.PhaseFormatter.GetFormattedValue(jobPhase.PhaseCode);

                // Throws when the job, phase and cost type yield no GL account or the procedure
                // fails.
                var glDetails = GetDefaultGlAccount(trans, jobNumber, jobphaseCode, ocoCostType.Value);
                var validUM = ValidateUnitOfMeasure(changeOrder.UnitOfMeasureAbbrev, trans);
                var taxInfo = GetTaxInfo(jobNumber, Company, changeOrderSubcontract.VendorCode, CompanyConfig.VendorGroup, CompanyConfig.TaxGroup, true);
                var inserted = AddSlItem(trans, batchNumber, ocoRecord.Description, company, subcontractNumber, subcontractItem, jobNumber,
                    jobphaseCode, ocoCostType.Value,
                    glDetails.GlCode, subcontractRecord.MaxRetgPct,
                    ocoRecord.Notes, validUM, taxInfo);

                // The new key is written onto the item model and the item is queued. A later
                // record pointing to the same model then takes the existing-item path, and
                // FindKeyIdsAsync reports the key.
                poItemKeyId = inserted;
                poItemRelated.KeyId = inserted;
                ItemsToSetKeyIdOn.Add(poItemRelated);
            }
            else
            {
                //nothing to update
                ocoRecord.CurUnitCost = 0;
            }


            //Query it back out
            const string query = @"SELECT SL,SLCo,SLItem,TaxRate FROM bSLIT WHERE KeyID = @poItemKeyId";
            // Both paths meet here. Subcontract, company and item number are taken from the stored
            // bSLIT row, not from the model.
            var item = conn.QuerySingleOrDefault<SubcontracItemQueryObject>(query, new
            {
                poItemKeyId
            }, trans);

            if (item == null)
            {
                throw new BatchInsertException($"SL Item with KeyID {poItemKeyId} no longer exists in the Viewpoint database.");
            }
            subcontractNumber = item.SL;
            company = item.SLCo;
            subcontractItem = item.SLItem;

            // Replaces the converted tax change with cost times the item's tax rate; for example,
            // 1000 × 0.0825 gives 82.5.
            ocoRecord.ChgToTax = ocoRecord.ChangeCurCost * item.TaxRate;



            ocoRecord.SLChangeOrder = GetNextChangeOrderNumber(trans, company, subcontractNumber, batchNumber);
            //insert into the child table
            var childKeyId = changeOrder.KeyId;
            // A change order that already has a KeyId writes no batch row, although a missing item
            // may still have been created above.
            if (!childKeyId.HasValue)
            {
                InsertSlChangeOrder(trans, company, subcontractNumber, subcontractItem, ocoRecord);
            }
        }



        /// <summary>
        /// Receives the bSLHD columns selected by the subcontract lookup; Dapper matches them by
        /// name.
        /// </summary>
        private class SubcontractQueryObject
        {
            public string SL { get; set; }

            public int SLCo { get; set; }

            public string Job { get; set; }
            public decimal MaxRetgPct { get; set; }
        }

        /// <summary>
        /// Receives the bSLIT columns selected when the item is read back; Dapper matches them by
        /// name.
        /// </summary>
        private class SubcontracItemQueryObject
        {
            public string SL { get; set; }

            public int SLCo { get; set; }

            public int SLItem { get; set; }
            public decimal TaxRate { get; set; }
        }

        /// <summary>
        /// If this batch and month already holds a row for the subcontract, its number is reused,
        /// so change orders in one batch for one subcontract share a number. Otherwise the result
        /// is the highest number in bSLCD plus one, or 1 when there is none. For example, with a
        /// bSLCD maximum of 4 and no batch row the result is 5, and a second change order for that
        /// subcontract in the batch also gets 5.
        /// </summary>
        private int GetNextChangeOrderNumber(IDbTransaction transaction, int company, string subcontractNumber, int batchId)
        {
            var query = @"DECLARE @SLCONum int;
            select @SLCONum = SLChangeOrder
            from bSLCB
                where Co = @Co
            and Mth = @BatchMth
            and BatchId = @BatchId
            and SL = @SL
            if @@rowcount = 0
            begin
            select @SLCONum = isnull(max(SLChangeOrder), 0) + 1
            from bSLCD where SLCo = @Co and SL = @SL
            end
            SELECT @SLCONum;";

            return transaction.Connection.ExecuteScalar<int>(query, new
            {
                SL = subcontractNumber,
                Co = company,
                BatchMth = BatchMonth,
                BatchId = batchId
            }, transaction);
        }

        /// <summary>
        /// Pairs each input change order with a key. Existing keys are kept, and the others take
        /// the next bSLCD KeyID for this company, month and batch in ascending order. The items
        /// created during the batch are then appended.
        /// </summary>
        protected override Task<IEnumerable<KeyIdContainer>> FindKeyIdsAsync(IEnumerable<SubcontractChangeOrder> subcontractChangeOrders, int batchNumber, IDbConnection conn)
        {
            const string GetKeyIdsQuery =
@"SELECT KeyID FROM bSLCD WHERE SLCo = @Company AND Mth = @BatchMonth AND BatchId = @BatchId ORDER BY KeyID";
            // Key IDs are matched by position to the change orders that were inserted; a change
            // order that already had a key keeps it. This relies on the batch rows
            // being inserted in the same order as the input sequence, so that ascending KeyID
            // lines up with input index.
            var allKeyIds = conn.Query<long>(GetKeyIdsQuery, new { Company, BatchMonth, BatchId = batchNumber });
            // An array input is used as is; any other sequence is copied once so it is not
            // enumerated again.
            var asArray = subcontractChangeOrders as SubcontractChangeOrder[] ?? subcontractChangeOrders.ToArray();
            var retVal = new List<KeyIdContainer>();
            var allkeyArray = allKeyIds.ToArray();
            var keyIndex = 0;
            for (int i = 0; i < asArray.Length; i++)
            {
                var existingKeyId = asArray[i].KeyId;
                // For example, inputs [new, KeyId 77, new] with stored keys [101, 102] give 101,
                // 77 and 102.
                retVal.Add(new KeyIdContainer(asArray[i], existingKeyId.HasValue ? existingKeyId.Value : allkeyArray[keyIndex++]));
            }
            foreach (var relatedItem in ItemsToSetKeyIdOn)
            {
                retVal.Add(new KeyIdContainer(relatedItem, relatedItem.KeyId.Value));
            }

            // The work is synchronous, so a completed task wraps a read-only view of the list.
            return Task.FromResult(retVal.AsReadOnly().AsEnumerable());
        }
        private SlGlDetails GetDefaultGlAccount(IDbTransaction trans, string changeOrderJobNumber, string changeOrderJobPhaseCode, int costType)
        {
            var conn = trans.Connection;
            var defaultGlParams = new DynamicParameters(new
            {
                JCCompany = Company,
                Job = changeOrderJobNumber,
                PhaseGroup = CompanyConfig.PhaseGroup,
                Phase = changeOrderJobPhaseCode,
                CostType = costType.ToString()
            });

            // The procedure fills all of these outputs. Only @glacct, @retainpct, @rcode and @msg
            // are read back.
            defaultGlParams.Add("@retainpct", null, DbType.Decimal, ParameterDirection.Output);
            defaultGlParams.Add("@glacct", null, DbType.String, ParameterDirection.Output, size: 255);
            defaultGlParams.Add("@ctdesc", null, DbType.String, ParameterDirection.Output, size: 255);
            defaultGlParams.Add("@rcode", null, DbType.Int32, ParameterDirection.ReturnValue);
            defaultGlParams.Add("@msg", null, DbType.String, size: 255, direction: ParameterDirection.Output);
            defaultGlParams.Add("@um", null, DbType.String, size: 255, direction: ParameterDirection.Output);
            defaultGlParams.Add("@glcostoverride", null, DbType.String, size: 255, direction: ParameterDirection.Output);
            defaultGlParams.Add("@costtypeout", null, DbType.String, size: 255, direction: ParameterDirection.Output);

            const string procedureName = "vspJCVCOSTTYPE_GlacctDflt";
            conn.Execute(procedureName, defaultGlParams, transaction: trans, commandType: CommandType.StoredProcedure);
            if (defaultGlParams.Get<int>("@rcode") == 0)
            {
                var details = new SlGlDetails()
                {
                    GlCode = defaultGlParams.Get<string>("@glacct"),
                    Retainage = defaultGlParams.Get<decimal>("@retainpct")
                };
                if (string.IsNullOrWhiteSpace(details.GlCode))
                {
                    throw new BatchInsertException($"Unable to find a GL Account for Job {changeOrderJobNumber}, Phase {changeOrderJobPhaseCode}, cost type {costType}.");
                }
                return details;
            }
            var err = defaultGlParams.Get<string>("@msg");
            var msg = $"Error Getting Default GL Account For Job: {changeOrderJobNumber} Phase:{changeOrderJobPhaseCode} Cost Type: {costType}: {err}";
            Log.Error(msg);
            throw new BatchInsertException(msg);
        }

    }
}
