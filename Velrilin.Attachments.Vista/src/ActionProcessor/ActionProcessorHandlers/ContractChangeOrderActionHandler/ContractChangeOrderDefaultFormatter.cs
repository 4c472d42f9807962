/*
 * Normalizes a contract change order request in place before Viewpoint insertion, reading lookup
 * values through the caller's transaction. ApplyViewpointDefaultFormatting drives the pass: it
 * formats Job and Contract, assigns the next ACO sequence and builds the change order number from
 * it, then walks new contract items, change order items and their phase details. Along the way it
 * pads keys, converts months, replaces null amounts with zero and resolves unit of measure casing
 * from HQUM. Every query reads WITH (NOLOCK) with a 300 second timeout.
 */
using Dapper;
using GnetLogger;
using Velrilin.Attachments.Vista.ActionProcessor.DatabaseAccessors;
using Velrilin.Attachments.Vista.ActionProcessor.Model.ContractChangeOrder.Create.Request;
using Velrilin.Attachments.Vista.ViewpointDataTypeExtensions;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Velrilin.Attachments.Vista.ActionProcessor.ActionProcessorHandlers.ContractChangeOrderActionHandler
{
    public class ContractChangeOrderDefaultFormatter
    {
        private ILogger Logger { get; }
        public ContractChangeOrderDefaultFormatter(ILogger logger)
        {
            this.Logger = logger;
        }

        /// <summary>
        /// Returns the same request object it was given, after mutating it; failed HQCO or HQUM
        /// lookups surface as exceptions, not results.
        /// </summary>
        public CreateContractChangeOrderRequest ApplyViewpointDefaultFormatting(CreateContractChangeOrderRequest createContractChangeOrderRequest
            , IDbTransaction transaction, ViewpointDatabaseMutator mutator)
        { 
            // Job and Contract are formatted first because the sequence query binds these request
            // properties as @Job and @Contract.
            FormatJobAndContractValues(createContractChangeOrderRequest, mutator);
            // The sequence is assigned before the number, since GetApprovedChangeOrderNumber may
            // append it.
            createContractChangeOrderRequest.ApprovedChangeOrderSequence = GetNextAcoSequenceNumber(createContractChangeOrderRequest, transaction);
            createContractChangeOrderRequest.ApprovedChangeOrderNumber = GetApprovedChangeOrderNumber(createContractChangeOrderRequest, transaction);
            PhaseAndTaxGroups phaseAndTaxGroups = GetPhaseAndTaxGroupsFromJobCompany(createContractChangeOrderRequest, transaction);

            foreach(CreateContractItemRequest newContractItem in createContractChangeOrderRequest.NewContractItems)
            {
                newContractItem.TaxGroup = phaseAndTaxGroups.TaxGroup;
                // Left-pads to 16 characters, e.g. "5" becomes 15 spaces then "5"; longer values
                // stay as they are. The item loop below compares against these padded keys.
                newContractItem.ContractItem = newContractItem.ContractItem.PadLeft(16);
                newContractItem.StartMonth = newContractItem.StartMonth.GetDateInViewpointMonthFormatOrDefault();
                newContractItem.Um = GetUnitOfMeasureInCorrectCasing(newContractItem.Um, transaction);
            }

            foreach (CreateContractChangeOrderItemRequest item in createContractChangeOrderRequest.Items)
            {
                item.ApprovedMonth = item.ApprovedMonth.GetDateInViewpointMonthFormatOrDefault();
                item.ContractAmount = item.ContractAmount ?? 0.00m;
                item.ContractUnitPrice = item.ContractUnitPrice ?? 0.00m;
                item.ContractUnits = item.ContractUnits ?? 0.00m;
                // An item found in bJCCI, or exactly equal to one of the new contract items padded
                // above, keeps its key; any other key is padded to 16 characters.
                if (!CheckContractItemExistsOnContract(createContractChangeOrderRequest, item, transaction))
                {
                    item.ContractItem = item.ContractItem.PadLeft(16);
                }
                item.ApprovedChangeOrderItemNumber = item.ApprovedChangeOrderItemNumber.PadLeft(10);
                foreach (CreatePhaseDetailRequest phaseDetail in item.PhaseDetails)
                {
                    phaseDetail.Um = GetUnitOfMeasureInCorrectCasing(phaseDetail.Um, transaction);
                    phaseDetail.MonthAdded = phaseDetail.MonthAdded.GetDateInViewpointMonthFormatOrDefault();
                    phaseDetail.Phase = mutator.PhaseFormatter.GetFormattedValue(phaseDetail.Phase);
                    // Null estimate values default to zero; supplied values pass through
                    // unchanged.
                    phaseDetail.EstCost = phaseDetail.EstCost ?? 0.00m;
                    phaseDetail.EstHours = phaseDetail.EstHours ?? 0.00m;
                    phaseDetail.EstUnits = phaseDetail.EstUnits ?? 0.00m;
                    phaseDetail.UnitCost = phaseDetail.UnitCost ?? 0.00m;
                }
            }
            return createContractChangeOrderRequest;
        }

        private void FormatJobAndContractValues(CreateContractChangeOrderRequest createContractChangeOrderRequest, ViewpointDatabaseMutator mutator) {
            createContractChangeOrderRequest.Job = mutator.JobFormatter.GetFormattedValue(createContractChangeOrderRequest.Job);
            createContractChangeOrderRequest.Contract = mutator.ContractFormatter.GetFormattedValue(createContractChangeOrderRequest.Contract);
        }

        /// <summary>
        /// When the flag is Y the sequence is appended as text, e.g. "CO" with sequence 3 gives
        /// "CO3", which is then padded to "       CO3" (10 characters). The append also changes the
        /// request's own ApprovedChangeOrderNumber before the padded value is returned.
        /// </summary>
        private string GetApprovedChangeOrderNumber(CreateContractChangeOrderRequest createContractChangeOrderRequest, IDbTransaction trans)
        {
            //If Y use the Sequence number of the ApprovedChangeOrder
            if (createContractChangeOrderRequest.AppendAcoSequenceToApprovedChangeOrderNumber == Model.YNBoolean.Y) { 
            
                createContractChangeOrderRequest.ApprovedChangeOrderNumber += createContractChangeOrderRequest.ApprovedChangeOrderSequence;
            }
            return createContractChangeOrderRequest.ApprovedChangeOrderNumber.PadLeft(10);
        }

        /// <summary>
        /// An item counts as existing when bJCCI has a row for the company, contract and item, or
        /// when a new contract item in this request has an identical ContractItem string. More than
        /// one bJCCI row throws.
        /// </summary>
        private bool CheckContractItemExistsOnContract(CreateContractChangeOrderRequest changeOrderRequest, CreateContractChangeOrderItemRequest createContractChangeOrderItemRequest, IDbTransaction trans)
        {
            string queryStmt = @"SELECT KeyID FROM bJCCI WITH (NOLOCK) WHERE JCCo = @JcCo AND Contract = @Contract AND Item = @ContractItem";
            var parameters = new { changeOrderRequest.JcCo, changeOrderRequest.Contract, createContractChangeOrderItemRequest.ContractItem };
            long? result = trans.Connection.QuerySingleOrDefault<long?>(queryStmt, parameters, trans, 300);
            bool resultExists = result.HasValue;

            if (!resultExists)
            {
                foreach (CreateContractItemRequest newContractItem in changeOrderRequest.NewContractItems)
                {
                    if (newContractItem.ContractItem == createContractChangeOrderItemRequest.ContractItem)
                    {
                        return true;
                    }
                }
            }
            return resultExists;
        }
        private PhaseAndTaxGroups GetPhaseAndTaxGroupsFromJobCompany(CreateContractChangeOrderRequest changeOrderRequest, IDbTransaction trans)
        {
            string queryStmt = @"SELECT PhaseGroup, TaxGroup FROM HQCO WITH (NOLOCK)  WHERE HQCo = @JcCo";
            return trans.Connection.QuerySingle<PhaseAndTaxGroups>(queryStmt, changeOrderRequest, trans, 300);
        }

        /// <summary>
        /// Takes the highest ACOSequence for the company, job and contract and adds one, e.g.
        /// existing 1, 2, 4 give 5; ISNULL turns no rows into 0, so the first order gets 1.
        /// </summary>
        private int GetNextAcoSequenceNumber(CreateContractChangeOrderRequest changeOrderRequest, IDbTransaction trans)
        {
            string queryStmt = @"SELECT ISNULL(MAX(ACOSequence), 0) FROM JCOH WITH (NOLOCK)  WHERE [JCCo] = @JcCo AND Job = @Job AND Contract = @Contract";
            var querySingleResult = trans.Connection.QuerySingle<int>(queryStmt, changeOrderRequest, trans, 300);
            return querySingleResult + 1;
        }

        /// <summary>
        /// Resolves a unit of measure to the value stored in HQUM. The first query matches trimmed,
        /// upper-cased text, so " ea " can match both "EA" and "ea"; only if several rows match is
        /// a second query without UPPER tried. Several matches on that pass, or none on either,
        /// throw.
        /// </summary>
        private string GetUnitOfMeasureInCorrectCasing(string unitOfMeasure, IDbTransaction trans)
        {
            string queryStmt = @"SELECT UM FROM [HQUM] WITH (NOLOCK) WHERE UPPER(LTRIM(RTRIM(UM))) = @Um";
            var parameters = new { Um = unitOfMeasure.Trim().ToUpper() };
            IEnumerable<string> result = trans.Connection.Query<string>(queryStmt, parameters, trans, true, 300);
            int count = result.Count();
            if (count > 1)
            {
                queryStmt = @"SELECT UM FROM [HQUM] WITH (NOLOCK) WHERE LTRIM(RTRIM(UM)) = @Um";
                parameters = new { Um = unitOfMeasure.Trim() };
                result = trans.Connection.Query<string>(queryStmt, parameters, trans, true, 300);
                count = result.Count();
                if (count > 1)
                {
                    throw new Exception("More than one matching Unit Of Measure Found: " + String.Join(", ", result));
                }
            }
            if (count < 1)
            {
                throw new Exception("There was not Exactly 1 Unit Of Measure Found Matching UM: " + unitOfMeasure);
            }
            // Returns the stored value with the table's own casing and spacing.
            return result.Single();
        }
    }
}
