/*
 * Checks a contract change order request against Viewpoint data read through the caller's
 * transaction, gathering each problem as a ValidationResult instead of stopping at the first.
 * Validate confirms the job exists and carries the requested contract. It then checks each new
 * contract item's department and unit of measure, and each change order item's contract item and
 * phase details. The request comes back unchanged beside the results, and an empty list means no
 * check failed. All queries read WITH (NOLOCK) with a 300 second timeout.
 */
using Dapper;
using Velrilin.Attachments.Vista.ActionProcessor.DownloadValidators;
using Velrilin.Attachments.Vista.ActionProcessor.Model.ContractChangeOrder.Create.Request;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;

namespace Velrilin.Attachments.Vista.ActionProcessor.ActionProcessorHandlers.ContractChangeOrderActionHandler
{
    public class ContractChangeOrderValidator
    {
        /// <summary>
        /// Values are compared exactly as supplied; no job, contract, phase or padding formatting
        /// is applied here. A missing HQCO row for the company throws from QuerySingle instead of
        /// producing a result.
        /// </summary>
        public (IEnumerable<ValidationResult>, CreateContractChangeOrderRequest) Validate(CreateContractChangeOrderRequest createContractChangeOrderRequest
            , IDbTransaction transaction)
        {
            List<ValidationResult> validationResults = new List<ValidationResult>();

            string contractNumberFromJob = GetContractFromJob(createContractChangeOrderRequest, transaction);
            // A job with no JCJM row yields null, which is reported against the Contract member
            // since the contract cannot then be compared.
            if (string.IsNullOrWhiteSpace(contractNumberFromJob))
            {
                string validationMessage = $"Job : {createContractChangeOrderRequest.Job} provided in request could not be found in Viewpoint.";
                validationResults.Add(new ValidationResult(validationMessage, nameof(createContractChangeOrderRequest.Contract)));
            }
            else if (contractNumberFromJob.StartsWith(createContractChangeOrderRequest.Contract) == false)
            {
                // The job's contract only has to start with the requested value, so a stored
                // "1001-" accepts a request for "1001"; any other difference is reported.
                string validationMessage = $"Contract found on Job {contractNumberFromJob} and contract provided in request {createContractChangeOrderRequest.Contract} do not match.";
                validationResults.Add(new ValidationResult(validationMessage, nameof(createContractChangeOrderRequest.Contract)));
            }

            PhaseAndTaxGroups phaseAndTaxGroups = GetPhaseAndTaxGroupsFromJobCompany(createContractChangeOrderRequest, transaction);

            foreach (CreateContractItemRequest newContractItem in createContractChangeOrderRequest.NewContractItems)
            {
                if (!DepartmentExistsCheck(createContractChangeOrderRequest, newContractItem, transaction))
                {
                    string validationMessage = $"Department : {newContractItem.Department} provided in for the new Contract Item : {newContractItem.ContractItem} was not found in Viewpoint.";
                    validationResults.Add(new ValidationResult(validationMessage, nameof(newContractItem.Department)));
                }

                // Only a null or whitespace unit of measure is reported here; this class does not
                // look the value up in HQUM.
                if (string.IsNullOrWhiteSpace(newContractItem.Um))
                {
                    string validationMessage = $"Unit of measure provided on New Contract Item : {newContractItem.ContractItem} in request could not be found in Viewpoint.";
                    validationResults.Add(new ValidationResult(validationMessage, nameof(newContractItem.Um)));
                }
            }

            foreach (CreateContractChangeOrderItemRequest item in createContractChangeOrderRequest.Items)
            {
                // Passes when bJCCI holds the item or when NewContractItems contains the same
                // ContractItem string, so an order line may refer to an item created in the same
                // request.
                if (!CheckContractItemExistsOnContract(createContractChangeOrderRequest, item, transaction))
                {
                    string validationMessage = $"Contract Item : {item.ContractItem} of Change Order Line : {item.ApprovedChangeOrderItemNumber} was not found on the Contract and no new Contract Item with a matching Contract Item number was provided in the NewContractItems Array in the request";
                    validationResults.Add(new ValidationResult(validationMessage, nameof(item.ContractItem)));
                }

                foreach (CreatePhaseDetailRequest phaseDetail in item.PhaseDetails)
                {
                    // Each phase detail must carry the phase group held on HQCO for the company;
                    // the estimate check below still filters on the detail's own PhaseGroup, so a
                    // mismatch may also be reported there.
                    if (phaseDetail.PhaseGroup != phaseAndTaxGroups.PhaseGroup)
                    {
                        string validationMessage = $"Phase Group found in HQCO : {phaseAndTaxGroups.PhaseGroup} and Phase Group provided in request {phaseDetail.PhaseGroup} do not match.";
                        validationResults.Add(new ValidationResult(validationMessage, nameof(phaseDetail.PhaseGroup)));
                    }
                    if (string.IsNullOrWhiteSpace(phaseDetail.Um))
                    {
                        string validationMessage = $"Unit of measure provided on Phase Detail (Phase: {phaseDetail.Phase} CostType: {phaseDetail.CostType}) in request could not be found in Viewpoint.";
                        validationResults.Add(new ValidationResult(validationMessage, nameof(phaseDetail.Um)));
                    }
                    if (!CheckEstimateExistsOnJob(createContractChangeOrderRequest, phaseDetail, transaction))
                    {
                        string validationMessage = $"Phase : {phaseDetail.Phase} and CostType : {phaseDetail.CostType} provided in the request could not be found on the job.";
                        validationResults.Add(new ValidationResult(validationMessage, nameof(phaseDetail.Phase)));
                    }
                }
            }
            // The request returned is the same object that was passed in.
            return (validationResults, createContractChangeOrderRequest);
        }

        /// <summary>
        /// A bJCCI row for company, contract and item, or an exact string match among the request's
        /// new contract items, counts as existing; more than one bJCCI row throws.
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

        /// <summary>
        /// A department counts as present only when bJCDM returns a non-blank value for the company
        /// and department; no row, or a blank one, counts as missing.
        /// </summary>
        private bool DepartmentExistsCheck(CreateContractChangeOrderRequest changeOrderRequest, CreateContractItemRequest contractItem, IDbTransaction trans)
        {
            string queryStmt = @"SELECT Department FROM bJCDM WITH (NOLOCK)  WHERE JCCo = @JcCo AND Department = @Department";
            var parameters = new { changeOrderRequest.JcCo, contractItem.Department };
            var querySingleResult = trans.Connection.QuerySingleOrDefault<string>(queryStmt, parameters, trans, 300);
            return string.IsNullOrWhiteSpace(querySingleResult) == false;
        }

        private PhaseAndTaxGroups GetPhaseAndTaxGroupsFromJobCompany(CreateContractChangeOrderRequest changeOrderRequest, IDbTransaction trans)
        {
            string queryStmt = @"SELECT PhaseGroup, TaxGroup FROM HQCO WITH (NOLOCK)  WHERE HQCo = @JcCo";
            return trans.Connection.QuerySingle<PhaseAndTaxGroups>(queryStmt, changeOrderRequest, trans, 300);
        }

        private string GetContractFromJob(CreateContractChangeOrderRequest changeOrderRequest, IDbTransaction trans)
        {
            string queryStmt = @"SELECT Contract FROM JCJM WITH (NOLOCK) WHERE JCCo = @JcCo AND Job = @Job ";
            return trans.Connection.QuerySingleOrDefault<string>(queryStmt, changeOrderRequest, trans, 300);
        }

        /// <summary>
        /// An estimate exists when bJCCH has a row for the company, job, phase group, phase and
        /// cost type as given in the request; more than one row throws.
        /// </summary>
        private bool CheckEstimateExistsOnJob(CreateContractChangeOrderRequest createContractChangeOrderRequest, CreatePhaseDetailRequest createPhaseDetailRequest, IDbTransaction trans)
        {
            string queryStmt = @"SELECT KeyID FROM [bJCCH] WITH (NOLOCK) WHERE JCCo = @JcCo AND Job = @Job AND PhaseGroup = @PhaseGroup AND Phase = @Phase  AND CostType = @CostType";
            var parameters = new { createContractChangeOrderRequest.JcCo, createContractChangeOrderRequest.Job, createPhaseDetailRequest.PhaseGroup, createPhaseDetailRequest.Phase, createPhaseDetailRequest.CostType };
            long? result = trans.Connection.QuerySingleOrDefault<long?>(queryStmt, parameters, trans, 300);
            return result.HasValue;
        }
    }
}
