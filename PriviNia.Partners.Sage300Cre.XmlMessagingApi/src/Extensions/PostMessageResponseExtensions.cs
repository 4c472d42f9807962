/*
 * Reads results out of a deserialized PostMessageResponse: a status check, the error list, the
 * first batch ID and the invoice results of the first batch. Only the first ReturnParam and its
 * first Batch are read.
 */
using PriviNia.Partners.Sage300Cre.XmlMessagingApi.ApMessagingModels;
using System.Collections.Generic;
using System.Linq;

namespace PriviNia.Partners.Sage300Cre.XmlMessagingApi.Extensions
{
    public static class PostMessageResponseExtensions
    {
        private const string SuccessfulMessage = "succeeded";

        public static bool IsSuccessful(this PostMessageResponse postMessageResponse)
        {
            // The match is ordinal and case-sensitive, so "Succeeded" or a null status gives
            // false.
            return string.Equals(SuccessfulMessage, postMessageResponse.Status);
        }
        
        public static List<Error> GetErrors(this PostMessageResponse postMessageResponse)
        {
            return postMessageResponse.Errors;
        }

        public static string GetBatchId(this PostMessageResponse postMessageResponse)
        {
            // Every step is null-conditional, so a missing or empty link anywhere in the chain
            // yields null instead of throwing.
            return postMessageResponse?.ReturnParams?.FirstOrDefault()?.Recap?.BatchList?.FirstOrDefault()?.ID;
        }

        public static List<InvoiceResponse> GetInvoiceResponses(this PostMessageResponse postMessageResponse)
        {
            // Unlike GetBatchId, this method uses ReturnParams, Recap and BatchList without null
            // checks. Only an empty list at either level returns an empty result.
            var returnParam = postMessageResponse.ReturnParams.FirstOrDefault();
            if (returnParam == null)
            {
                return new List<InvoiceResponse>();
            }

            var recap = returnParam.Recap;
            var batch = recap.BatchList.FirstOrDefault();
            if (batch == null)
            {
                return new List<InvoiceResponse>();
            }

            return batch.InvoiceList;
        }
    }
}
