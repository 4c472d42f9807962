/*
 * Converts the invoice responses inside a posted XML message response into cache insert changes,
 * one per invoice, each keyed by invoice ID and holding the invoice serialized as JSON.
 */
using PriviNia.Partners.Sage300Cre.XmlMessagingApi.ApMessagingModels;
using PriviNia.Partners.Sage300Cre.XmlMessagingApi.Extensions;
using Newtonsoft.Json.Linq;
using Velrilin.SystemInterface.Sage300;
using System.Collections.Generic;

namespace Velrilin.Attachments.Sage300.Extensions
{
    public static class Sage300XmlApiExtensions
    {
        public static List<CacheChange> ProcessInvoiceResponsesForCacheChanges(this PostMessageResponse postMessageResponse)
        {
            var result = new List<CacheChange>();
            var invoiceResponses = postMessageResponse.GetInvoiceResponses();

            //Wrap the "Object" for cache inserts...
            foreach (var invoice in invoiceResponses)
            {
                // Key is "invoice/" plus the ID, so ID 1001 becomes "invoice/1001"; null
                // properties are left out of Data because of NullValueHandling.Ignore.
                result.Add(new CacheChange
                {
                    Operation = CacheChange.Operations.insert.ToString(),
                    Key = $"invoice/{invoice.ID}",
                    Data = JObject.FromObject(invoice, new Newtonsoft.Json.JsonSerializer
                    {
                        NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore
                    })
                });
            }

            return result;
        }
    }
}
