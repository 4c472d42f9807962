/*
 * Applies a change action to a job cost commitment by merging the requested fields into the
 * current record read from Sage 300. GetObjectWithChanges loads the commitment named in __key
 * through the data reader built in the constructor. It overlays every input property, blanks the
 * protected columns and converts the result to a DTO. The base class then does the write and calls
 * GetResults, which reports success and gathers the cache changes for the updated commitment.
 */
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Sage300.ActionProcessors;
using Velrilin.Attachments.Sage300.ConfigModels;
using Velrilin.Attachments.Sage300.DataApi;
using Velrilin.Attachments.Sage300.SystemInterfaces.jc._1._Models;
using Velrilin.Attachments.Sage300.SystemInterfaces.jc._1._Validation;
using Velrilin.Core.InterfaceSystem;
using System.Collections.Generic;
using System.Data.Odbc;
using System.Linq;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.jc._1.commitments.change
{
    public class ChangeCommitmentsActionHandler : ChangeHandlerBaseV2<CommitmentDto, CommitmentDataReader, CommitmentsValidator>
    {
        /// <summary>
        /// Each of these columns is written as null on the merged record, whatever the input holds;
        /// the names are written in lowercase.
        /// </summary>
        private readonly HashSet<string> _blackList = new HashSet<string>()
        {
            "commitment_type", "vendor", "unit_price_commitment",
            "job", "extra", "tax", "amount", "release_to_accounting",
            "committed_to_jc", "printed", "approved_commitment_co_amount",
            "approved_commitment_co_tax_amount", "pending_commitment_co_amount",
            "pending_commitment_co_tax_amount", "amount_invoiced", "amount_being_retained",
            "amount_paid", "last_invoice", "last_bank_account", "last_check", "last_check_date",
            "doc_id", "master_compliance_approvl", "operator_stamp",
            "date_stamp", "time_stamp", "row_id", "commitment_notes"
        };

        public ChangeCommitmentsActionHandler(
              Sage300SystemConfig systemConfig,
              GnetLogger.ILogger logger,
              IOrganizationContext organizationContext,
              ISageConnection sageConnection,
              ISageData<CommitmentDto> sageData,
              ISageData<CommitmentLineItem> sageDataLineItem,
              CommitmentsValidator validator) : base(
                   systemConfig,
                   logger,
                   organizationContext,
                   sageConnection,
                   sageData,
                   null,
                   validator,
                   "JCM_MASTER__COMMITMENT")
        {
            // The reader is built here with a null cache-writer config; GetCachedChanges, the
            // method used below, does not read that config.
            _dataReader = new CommitmentDataReader(systemConfig, sageData, null, sageDataLineItem, sageConnection, logger);
        }

        protected override (CommitmentDto Dto, HashSet<string> ColumnsWithChanges, bool SkipNoChanges) GetObjectWithChanges(ActionInstance actionInstance, OdbcConnection connection)
        {
            var currentInput = JObject.Parse(actionInstance.InputJson);

            // Get current record status
            var commitment = currentInput["__key"]?["Commitment"]?.Value<string>();
            // Reads the current record, with its line items and custom fields, on the action's
            // connection.
            var currentDto = _dataReader.GetCachedChanges(commitment, connection);

            // Merge current and desired record
            var columnsWithInputValues = new HashSet<string>();
            // Every top-level input property, __key included, either overwrites the existing value
            // or is appended, and its name is recorded as a changed column.
            foreach (var property in currentInput.OfType<JProperty>())
            {
                if (currentDto[property.Name] != null)
                {
                    // Override field value with given input
                    currentDto[property.Name] = property.Value;
                }
                else
                {
                    // Add missing field from input
                    currentDto.Add(property);
                }

                // Create list of properties as addition to manage field changes
                columnsWithInputValues.Add(property.Name);
            }

            // Remove any field that can't be changed
            foreach (var blockedColumn in _blackList)
            {
                currentDto[blockedColumn] = null;
            }

            // Set final record
            var changeDto = currentDto.ToObject<CommitmentDto>();
            // The key comes from __key rather than from the merged body, so an input field named
            // Commitment cannot redirect the update.
            changeDto.Commitment = commitment;

            // false: the base class is not asked to skip records that have no changes.
            return (changeDto, columnsWithInputValues, false);
        }

        protected override ActionHandlerReturn GetResults(CommitmentDto sageObject, CommitmentDataReader dataReader, OdbcConnection connection)
        {
            return new ActionHandlerReturn()
            {
                Result = new JcChangeResult
                {
                    Success = true
                },
                CacheChanges = CommitmentServices.GetCachedChanges(sageObject, dataReader, connection)
            };
        }

        /// <summary>
        /// Returns null because this handler supplies its own reader in the constructor.
        /// </summary>
        protected override CommitmentDataReader CreateDataReader(Sage300SystemConfig systemConfig, ISageData<CommitmentDto> sageData, ISageData<object> sageDataCustomFields) => null;
    }
}
