/*
 * Handles a queued upsert of an AR change request. The input JSON is padded, sent to Spectrum
 * through the AR action client with an authentication token, and the saved record is then read
 * back from the database to build the result. When the input has no Change_Request_Number, the
 * handler snapshots the customer and job's requests before the save. Afterward, the new record is
 * the one missing from that snapshot. ChangeRequestComparer supplies the key equality for that
 * difference.
 */
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.Api;
using Velrilin.Attachments.Spectrum.Api.Models.Token;
using Velrilin.Attachments.Spectrum.ConfigModels;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.SystemInterface;
using Velrilin.Core.InterfaceSystem;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;
using System.Collections.Generic;
using Velrilin.Attachments.Spectrum.SystemInterfaces._Shared;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ar._1.change_request.upsert
{
    public class UpsertChangeRequestHandler : SpectrumActionHandlerBase
    {
        /// <summary>
        /// Client whose ARChangeRequest call performs the save.
        /// </summary>
        private readonly IArActionHandlerClient _actionHandlerClient;
        /// <summary>
        /// Reader built from the same system config. It supplies column sizes and the reads before
        /// and after the save.
        /// </summary>
        private readonly ChangeRequestDataReader _dataReader;

        public UpsertChangeRequestHandler(
            ILogger logger, 
            SpectrumSystemConfig spectrumSystemConfig, 
            IApiClientResolver apiClientResolver,
            ServiceConfigurationBase serviceConfig,
            IArActionHandlerClient actionHandlerClient
        ) : base(logger, spectrumSystemConfig, apiClientResolver, serviceConfig)
        {
            _actionHandlerClient = actionHandlerClient;
            _dataReader = new ChangeRequestDataReader(spectrumSystemConfig, logger);
        }

        #region overrides
        /// <summary>
        /// The steps run in a fixed order: padding, snapshot, token, save, then read-back. A token
        /// or save failure returns a Failed outcome, while a new record that cannot be found
        /// throws.
        /// </summary>
        protected override async Task<QueuedActionHandlerOutcome> InternalHandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            // JObject.Parse throws on malformed input JSON.
            JObject changeRequestObj = JObject.Parse(actionInstance.InputJson);

            // Pads Change_Request_Number and Job_Number to their column widths. The reader's LTRIM
            // comparisons still match the padded values.
            AddLeadingSpaces(changeRequestObj);

            IEnumerable<JObject> recordsBeforeSaving = null;

            //When creating a change request
            //We need to retrieve the records before saving 
            //So we can compare them after running stored procedure
            //Finding the newly saved record that was returned
            if (Utils.IsPropertyNullOrEmpty(changeRequestObj, "Change_Request_Number"))
            {
                // ToList fixes the snapshot now. GetRecords is deferred, so without ToList the
                // query would run after the save, already include the new record, and leave Except
                // nothing to return.
                recordsBeforeSaving = _dataReader.GetRecords(changeRequestObj["Company_Code"].ToString(), changeRequestObj["Job_Number"].ToString(), changeRequestObj["Customer_Code"].ToString()).ToList();
            }
            
            // A second pass leaves the values padded above unchanged, because PadLeft returns a
            // string as is once it reaches the width.
            AddLeadingSpaces(changeRequestObj);

            // Authorize/authenticate
            TokenApiResponseModel tokenApiResponseModel = await GetAuthenticationToken(changeRequestObj["Company_Code"].ToString(), cancellationToken);
            // A non-null error from the token request ends the action as Failed before anything is
            // saved.
            if (tokenApiResponseModel.GetErrorResult() != null) { return QueuedActionHandlerOutcome.Failed(tokenApiResponseModel.GetErrorResult()); }

            // Call one or more exposed methods from Spectrum
            var result = _actionHandlerClient.ARChangeRequest(changeRequestObj, tokenApiResponseModel.AccessToken);
            // An unsuccessful save ends the action as Failed with the client's error and skips the
            // read-back.
            if (!result.Succeeded) { return QueuedActionHandlerOutcome.Failed(result.Error); }

            JObject newRecord;

            IEnumerable<JObject> recordsAfterSaving;

            //Change request number is null when the RR inssues it
            //After we perform the operation, we need to get the change request number
            //and we do it by reading the database again
            if (Utils.IsPropertyNullOrEmpty(changeRequestObj, "Change_Request_Number"))
            {
                recordsAfterSaving = _dataReader.GetRecords(changeRequestObj["Company_Code"].ToString(), changeRequestObj["Job_Number"].ToString(), changeRequestObj["Customer_Code"].ToString());

                // Except keeps the after-save records whose four keys appear in no before-save
                // record. If the snapshot held requests 1 and 2 and the read now returns 1, 2 and
                // 3, request 3 is taken. recordsAfterSaving is not materialized, so this line and
                // each Count below query the database again.
                newRecord = recordsAfterSaving.Except(recordsBeforeSaving, new ChangeRequestComparer()).FirstOrDefault();

                if (newRecord == null)
                {
                    // Both counts are logged before throwing, which shows whether any row was
                    // added at all.
                    Logger.Warn($"RecordsBeforeSaving: {recordsBeforeSaving.Count()}, RecordsAfterSaving: {recordsAfterSaving.Count()}");
                    throw new Exception($"The new record was not found on the database. Company_Code: {changeRequestObj["Company_Code"]}, Job_Number: {changeRequestObj["Job_Number"]}, Customer_Code: {changeRequestObj["Customer_Code"]}");
                }
            }
            else
            {
                // With a number supplied, the request is looked up directly. The reader's LTRIM
                // comparisons make the padding irrelevant here.
                newRecord = _dataReader.GetSingleRecord(
                    changeRequestObj["Company_Code"].ToString(), 
                    changeRequestObj["Job_Number"].ToString(), 
                    changeRequestObj["Customer_Code"].ToString(), 
                    changeRequestObj["Change_Request_Number"]?.ToString()
                );
            }

            // The read-back record is handed to the cache under the "upsert" operation.
            object cacheItem = GetCacheChanges(actionInstance, newRecord, "upsert");

            // The outcome reports only the four keys of the saved record, and ?. lets
            // Change_Request_Number be missing.
            return QueuedActionHandlerOutcome.Successful(new
            {
                Company_Code = newRecord["Company_Code"].ToString(),
                Job_Number = newRecord["Job_Number"].ToString(),
                Customer_Code = newRecord["Customer_Code"].ToString(),
                Change_Request_Number = newRecord["Change_Request_Number"]?.ToString()
            }, cacheItem);
        }

        

        /// <summary>
        /// Left-pads Change_Request_Number and Job_Number with spaces to the width GetColumnSize
        /// reports for CR_CHNG_REQ_HDR_MC in the input's company. For example, Job_Number '100'
        /// with width 10 becomes seven spaces followed by '100'. Empty or missing fields are
        /// skipped, so an absent request number stays blank for the new-record checks.
        /// </summary>
        private void AddLeadingSpaces(JObject changeRequestObj)
        {
            //Adding padding to parameters
            //This is done by adding spaces to the description ELSE argument is invalid exception thrown...in CR_SPI_UPDATE_CHANGE_REQUEST
            if (!Utils.IsPropertyNullOrEmpty(changeRequestObj, "Change_Request_Number"))
            {
                //Add spaces to the column temporarily to begin stored procedure logic
                changeRequestObj["Change_Request_Number"] = changeRequestObj["Change_Request_Number"].ToString().PadLeft(
                    _dataReader.GetColumnSize("CR_CHNG_REQ_HDR_MC", "Change_Request_Number", changeRequestObj["Company_Code"].ToString())
                );
            }

            if (!Utils.IsPropertyNullOrEmpty(changeRequestObj, "Job_Number"))
            {
                //Add spaces to the column temporarily to begin stored procedure logic
                changeRequestObj["Job_Number"] = changeRequestObj["Job_Number"].ToString().PadLeft(
                    _dataReader.GetColumnSize("CR_CHNG_REQ_HDR_MC", "Job_Number", changeRequestObj["Company_Code"].ToString())
                );
            }
        }
        #endregion
    }

    /// <summary>
    /// Key equality for Except: two records are equal when Company_Code, Job_Number, Customer_Code
    /// and Change_Request_Number have identical strings, compared ordinally and with case.
    /// </summary>
    internal class ChangeRequestComparer : IEqualityComparer<JObject>
    {
        public bool Equals(JObject x, JObject y)
        {
            return x["Company_Code"].ToString() == y["Company_Code"].ToString() &&
                    x["Job_Number"].ToString() == y["Job_Number"].ToString() &&
                    x["Customer_Code"].ToString() == y["Customer_Code"].ToString() &&
                    x["Change_Request_Number"].ToString() == y["Change_Request_Number"].ToString();
        }

        /// <summary>
        /// Combines the same four keys, so records that are Equals always share a hash. The
        /// unchecked block lets the multiply-and-add wrap on overflow instead of throwing.
        /// </summary>
        public int GetHashCode(JObject obj)
        {
            unchecked
            {
                int hash = 17;
                hash = hash * 23 + obj["Company_Code"].ToString().GetHashCode();
                hash = hash * 23 + obj["Job_Number"].ToString().GetHashCode();
                hash = hash * 23 + obj["Customer_Code"].ToString().GetHashCode();
                hash = hash * 23 + obj["Change_Request_Number"].ToString().GetHashCode();
                return hash;
            }
        }
    }
}
