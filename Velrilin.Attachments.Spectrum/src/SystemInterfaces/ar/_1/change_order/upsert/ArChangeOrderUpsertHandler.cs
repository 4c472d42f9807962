/*
 * Runs one queued AR change-order upsert. It parses the action's JSON, gets a token for its
 * Company_Code, and fails early if that fails. If no change order number is given, the data reader
 * supplies the next one. Key fields are then left-padded to their column widths before the AR
 * client call. The record is read back from Spectrum to confirm it exists, and the handler returns
 * its key fields with cache changes. A separate comparer matches change-order JObjects on the same
 * four key fields.
 */
using GnetLogger;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.Api.Models.Token;
using Velrilin.Attachments.Spectrum.ConfigModels;
using Velrilin.Attachments.Spectrum.DataExchange;
using Velrilin.Attachments.Spectrum.SystemInterfaces._Shared;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ar._1.change_order.upsert
{
    public class ArChangeOrderUpsertHandler : SpectrumActionHandlerBase
    {
        private readonly IArActionHandlerClient _arActionHandlerClient;
        private readonly ArChangeOrderDataReader _dataReader;
        /// <summary>
        /// These names serve both as JSON property names and as column names passed to the data
        /// reader's size lookup.
        /// </summary>
        private readonly string COLUMN_NAME_CHANGE_ORDER_NUMBER = "Change_Order_Number";
        private readonly string COLUMN_NAME_JOB_NUMBER = "Job_Number";
        private readonly string COLUMN_NAME_CUSTOMER_CODE = "Customer_Code";

        public ArChangeOrderUpsertHandler(
                ILogger logger,
                SpectrumSystemConfig spectrumSystemConfig,
                Spectrum.Api.IApiClientResolver apiClientResolver,
                PriviNia.Core.ApiSystemModels.ServiceConfigurationBase serviceConfig,
                IArActionHandlerClient arActionHandlerClient
                )
            : base (
                    logger,
                    spectrumSystemConfig,
                    apiClientResolver,
                    serviceConfig
                )
        {
            _arActionHandlerClient = arActionHandlerClient;
            // The data reader is built here from the same config and logger rather than injected,
            // unlike the AR client.
            _dataReader = new ArChangeOrderDataReader(spectrumSystemConfig, logger);
        }

        protected async override Task<QueuedActionHandlerOutcome> InternalHandleQueuedActionAsync(Velrilin.Core.InterfaceSystem.ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            var upsertRequestObj = JObject.Parse(actionInstance.InputJson);
            // Company_Code is required, and a missing property throws when ToString is called on
            // null.
            var tokenResponse = await GetAuthenticationToken(upsertRequestObj["Company_Code"].ToString(), cancellationToken);

            if (tokenResponse.GetErrorResult() != null)
            {
                return QueuedActionHandlerOutcome.Failed(tokenResponse.GetErrorResult());
            }

            var changeorderNumberIsMissing = Utils.IsPropertyNullOrEmpty(upsertRequestObj, COLUMN_NAME_CHANGE_ORDER_NUMBER);

            // Job_Number and Customer_Code must also be present here, because the next number is
            // scoped by company, job and customer.
            if (changeorderNumberIsMissing)
            {
                //calculate the next change order number
                var nextChangeOrderNumber = _dataReader.GetNextChangeOrderNumber(
                    upsertRequestObj["Company_Code"].ToString(),
                    upsertRequestObj["Job_Number"].ToString(),
                    upsertRequestObj["Customer_Code"].ToString()
                );
                // The generated number is added before AddLeadingSpaces, so it is padded the same
                // way as a caller-supplied one.
                upsertRequestObj.Add(COLUMN_NAME_CHANGE_ORDER_NUMBER, nextChangeOrderNumber);
            }

            //add spaces to the beginning if any values length are less than the required length
            AddLeadingSpaces(upsertRequestObj);

            // Padding has to happen before this call, because the same padded values are sent to
            // Spectrum and then used as keys for the read-back.
            var result = _arActionHandlerClient.UpsertChangeOrder(upsertRequestObj, tokenResponse.AccessToken);

            if (!result.Succeeded)
                return QueuedActionHandlerOutcome.Failed(result.Error);

            //check if the change order is actually inserted in the database table after the service operation success            
            var upsertedSubcontract = this._dataReader.GetSingleChangeOrder(
                upsertRequestObj["Company_Code"].ToString(),
                upsertRequestObj["Job_Number"].ToString(),
                upsertRequestObj["Customer_Code"].ToString(),
                upsertRequestObj["Change_Order_Number"].ToString()
            );


            // A succeeded service result is not trusted on its own, and a row that cannot be read
            // back counts as a failure.
            if (upsertedSubcontract == null)
            {
                //data not found even after the service operation was success    
                return QueuedActionHandlerOutcome.Failed("Upserted Change Order was not found on Spectrum database after operation was completed.");
            }


            // The tuple takes its values from the stored row rather than the request, so callers
            // get the keys in their stored, padded form.
            var responseResult =
            (
                Company_Code: upsertedSubcontract["Company_Code"].ToString(),
                Job_Number: upsertedSubcontract["Job_Number"].ToString(),
                Customer_Code: upsertedSubcontract["Customer_Code"].ToString(),
                Change_Order_Number: upsertedSubcontract["Change_Order_Number"].ToString()
            );

            // The "upsert" label and the read-back row determine the cache changes returned with
            // the successful outcome.
            var cacheChanges = GetCacheChanges(actionInstance, upsertedSubcontract, "upsert");

            return QueuedActionHandlerOutcome.Successful(responseResult, cacheChanges);
        }


        //add leading spaces where applicable
        private void AddLeadingSpaces(JObject upsertRequestObj)
        {
            if (!Utils.IsPropertyNullOrEmpty(upsertRequestObj, COLUMN_NAME_CHANGE_ORDER_NUMBER))
            {
                // Each field is padded to its column width in CR_CHANGE_ORDER_HEADER_MC for this
                // company. For example, a width of 10 turns "42" into eight spaces followed by
                // "42". PadLeft leaves a value that is already at least that long unchanged rather
                // than truncating it.
                upsertRequestObj[COLUMN_NAME_CHANGE_ORDER_NUMBER] = upsertRequestObj[COLUMN_NAME_CHANGE_ORDER_NUMBER].ToString().PadLeft(_dataReader.GetColumnSize("CR_CHANGE_ORDER_HEADER_MC", COLUMN_NAME_CHANGE_ORDER_NUMBER, upsertRequestObj["Company_Code"].ToString()));
            }

            if (!Utils.IsPropertyNullOrEmpty(upsertRequestObj, COLUMN_NAME_JOB_NUMBER))
            {
                upsertRequestObj[COLUMN_NAME_JOB_NUMBER] = upsertRequestObj[COLUMN_NAME_JOB_NUMBER].ToString().PadLeft(_dataReader.GetColumnSize("CR_CHANGE_ORDER_HEADER_MC", COLUMN_NAME_JOB_NUMBER, upsertRequestObj["Company_Code"].ToString()));
            }

            if (!Utils.IsPropertyNullOrEmpty(upsertRequestObj, COLUMN_NAME_CUSTOMER_CODE))
            {
                upsertRequestObj[COLUMN_NAME_CUSTOMER_CODE] = upsertRequestObj[COLUMN_NAME_CUSTOMER_CODE].ToString().PadLeft(_dataReader.GetColumnSize("CR_CHANGE_ORDER_HEADER_MC", COLUMN_NAME_CUSTOMER_CODE, upsertRequestObj["Company_Code"].ToString()));
            }
        }
        

    }

    /// <summary>
    /// Two JObjects are equal when Company_Code, Job_Number, Customer_Code and Change_Order_Number
    /// match as strings, and each property must exist on both or ToString throws.
    /// </summary>
    class ChangeOrderComparer : IEqualityComparer<JObject>
    {
        public bool Equals(JObject x, JObject y)
        {
            return
                x["Company_Code"].ToString() == y["Company_Code"].ToString() &&
                x["Job_Number"].ToString() == y["Job_Number"].ToString() &&
                x["Customer_Code"].ToString() == y["Customer_Code"].ToString() &&
                x["Change_Order_Number"].ToString() == y["Change_Order_Number"].ToString();
        }

        public int GetHashCode(JObject obj)
        {
            // unchecked lets the multiply-and-add wrap on overflow instead of throwing when
            // checked arithmetic is on.
            unchecked
            {
                // The hash starts at 17 and multiplies by 23 before adding each key's string hash.
                // This combines the same four fields that Equals compares, so equal objects always
                // hash alike.
                int hash = 17;
                hash = hash * 23 + obj["Company_Code"].ToString().GetHashCode();
                hash = hash * 23 + obj["Job_Number"].ToString().GetHashCode();
                hash = hash * 23 + obj["Customer_Code"].ToString().GetHashCode();
                hash = hash * 23 + obj["Change_Order_Number"].ToString().GetHashCode();
                return hash;
            }
        }
    }
}
