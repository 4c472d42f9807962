/*
 * Validates and prepares a new PO receipt batch entry before the base add handler writes it.
 * BeforeBatchEntryAction first checks the batch, then looks up the unit of measure of the
 * referenced PO item inside the same transaction. It stops with an error result if either check
 * fails. On success it fills defaults for date, units and costs, and it zeroes either the unit
 * fields or the cost fields depending on whether the unit of measure is ls. It then stamps the
 * fixed source and transaction type.
 */
using Dapper;
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor.BatchEntryOperations.v1;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormTooling;
using System;
using System.Data;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Vista.po.v2.receipt_bat_entries.add
{
    public class Handler : BatchEntryAddHandlerBase
    {
        public Handler(ViewpointSystemConfig systemConfig, ILogger logger, PriviNia.Core.IOrganizationContext organizationContext) : base(systemConfig, logger, organizationContext, "PORB", "po/2/data/receipt_bat_entries", "POReceipts")
        {
        }

        protected override async Task<BaseEventReturn> BeforeBatchEntryAction(BatchEntryConfig batchEntryConfig, JObject inputJObject, Form form, IDbTransaction transaction)
        {
            var validBatchResult = IsValidBatch(transaction);
            // IsValidBatch reports problems as text; any non-empty string rejects the entry and is
            // reported against the Co, Mth and BatchId fields.
            if (!string.IsNullOrEmpty(validBatchResult))
            {
                Logger.Error(validBatchResult);
                return new BaseEventReturn()
                {
                    Success = false,
                    Errors = new System.Collections.Generic.List<PriviNia.Core.SystemInterface.ActionError>(){new PriviNia.Core.SystemInterface.ActionError()
                    {
                        Text = validBatchResult,
                        Source = new System.Collections.Generic.List<string>() {"Co", "Mth", "BatchId"}
                    } }
                };
            }

            // The company comes from the base's _BatchEntryConfig, while PO and POItem come from
            // the incoming JSON; POItem must convert to an int.
            var um = GetUnitOfMeasureForPoItem(_BatchEntryConfig.Co, inputJObject.SelectToken("PO").Value<string>(), inputJObject.SelectToken("POItem").Value<int>(), transaction);

            // A missing POIT row gives null from QueryFirstOrDefault, and a blank UM is treated
            // the same way, so both are reported as a nonexistent item.
            if (string.IsNullOrEmpty(um))
            {
                Logger.Error($"Purchase Order Item does not exist. PO: {inputJObject.SelectToken("PO").Value<string>()}, POItem: {inputJObject.SelectToken("POItem").Value<int>()}");
                return new BaseEventReturn()
                {
                    Success = false,
                    Errors = new System.Collections.Generic.List<PriviNia.Core.SystemInterface.ActionError>(){new PriviNia.Core.SystemInterface.ActionError()
                    {
                        Text = $"Purchase Order Item does not exist. PO: {inputJObject.SelectToken("PO").Value<string>()}, POItem: {inputJObject.SelectToken("POItem").Value<int>()}",
                        Source = new System.Collections.Generic.List<string>() {"Co", "PO", "POItem"}
                    } }
                };
            }

            // The defaults run before the overrides below, so the zeroed pair ends at 0 whatever
            // was supplied, while the other pair keeps input values or these defaults.
            form.ApplyDefaultValueIfNotSet("RecvdDate", DateTime.Now, transaction);
            form.ApplyDefaultValueIfNotSet("RecvdUnits", 0, transaction);
            form.ApplyDefaultValueIfNotSet("BOUnits", 0, transaction);
            form.ApplyDefaultValueIfNotSet("RecvdCost", 0, transaction);
            form.ApplyDefaultValueIfNotSet("BOCost", 0, transaction);

            // Case is ignored. With UM LS, the unit fields are forced to 0 and the costs stay as
            // given; any other UM, such as EA, forces the cost fields to 0 instead.
            if (um.ToLower() == "ls")
            {
                form.SetFormPropertyAndActivate("RecvdUnits", 0, transaction);
                form.SetFormPropertyAndActivate("BOUnits", 0, transaction);
            }
            else
            {
                form.SetFormPropertyAndActivate("RecvdCost", 0, transaction);
                form.SetFormPropertyAndActivate("BOCost", 0, transaction);
            }

            // Static values
            form.SetFormPropertyAndActivate("Source", "PO Receipt", transaction);
            form.SetFormPropertyAndActivate("BatchTransType", "A", transaction);

            return new BaseEventReturn() { Success = true };
        }

        private string GetUnitOfMeasureForPoItem(int company, string po, int poItem, IDbTransaction transaction)
        {
            // Reads on the caller's transaction and its connection, with NOLOCK; only the first
            // matching UM is returned.
            return transaction.Connection.QueryFirstOrDefault<string>(
                @"SELECT UM FROM POIT (NOLOCK) WHERE POCo = @co AND PO = @po AND POItem = @poItem", new { co = company, po= po, poItem = poItem }, transaction);
        }
    }
}
