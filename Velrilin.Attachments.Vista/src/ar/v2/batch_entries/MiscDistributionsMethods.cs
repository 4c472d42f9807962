using Velrilin.Attachments.Vista.ActionProcessor.Model;
using Velrilin.Attachments.Vista.FormTooling;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Velrilin.Attachments.Vista.ar.v2.batch_entries
{
    /// <summary>
    /// This class contains common methods for creating and updating AR Transactions Miscellaneous Distributions
    /// It will not work on its own, these methods must be called within a larger context of an API being serviced.
    /// </summary>
    public class MiscDistributionsMethods
    {
        /// <summary>
        /// Takes in company and batch information of an AR transaction that has already been initialized and adds the misc distributions
        /// </summary>
        /// <param name="batchEntryConfig">The configuration initialized for the batch this transaction belongs to.</param>
        /// <param name="inputJObject">The data transfer object containing the entry data for the misc distributions.</param>
        /// <param name="savedRecordSet">The returned data from the main transaction record created by the add batch entry transaction.</param>
        /// <param name="transaction">The DB transaction to pass through to database actions.</param>
        /// <returns>A simple object that represents a success or failed response containing an error messages.</returns>
        public static BaseEventReturn AddMiscDistributions(BatchEntryConfig batchEntryConfig, Newtonsoft.Json.Linq.JObject inputJObject,
            IDictionary<string, object> savedRecordSet, IDbTransaction transaction)
        {
            var company = batchEntryConfig.Co;
            var mth = batchEntryConfig.Mth.ToString();

            // One form collects every distribution and all of them are saved together after the
            // loop.
            var miscDistsForm = FormFactory.LoadForm<Form>("ARMiscDist", transaction);

            foreach (var miscDist in inputJObject["MiscDistributions"])
            {
                miscDistsForm.Add(transaction, company);
                // CustGroup is copied from property index 3 of the newly added record.
                miscDistsForm.SetFormPropertyAndActivate("CustGroup", miscDistsForm.GetProperty(3).Value, transaction);
                miscDistsForm.SetAllFormPropertiesToActive();
                // Input values are applied before the keys, so a key field they include is replaced
                // below.
                miscDistsForm.SetFormPropertiesAndActivateFromJToken(miscDist, transaction);
          
                var customFields = miscDist["__custom_fields"];
                // Custom fields are applied only when they form a JSON object; any other value is
                // ignored.
                if (customFields is Newtonsoft.Json.Linq.JObject)
                {
                    miscDistsForm.SetFormPropertiesAndActivateFromJToken(customFields, transaction);
                }
                // The key fields are set after the input so that they tie each distribution to
                // the saved header entry.
                miscDistsForm.SetFormPropertyAndActivate("Mth", mth, transaction);
                miscDistsForm.SetFormPropertyAndActivate("BatchId", batchEntryConfig.BatchId, transaction);
                miscDistsForm.SetFormPropertyAndActivate("BatchSeq", savedRecordSet["BatchSeq"], transaction);
                miscDistsForm.SetFormPropertyAndActivate("Co", batchEntryConfig.Co, transaction);
                miscDistsForm.SetFormPropertyAndActivate("TransType", "A", transaction);
            }
            // A validation failure returns its results rather than throwing.
            var (success, records, validationResults) = miscDistsForm.Save(transaction);
            if (!success)
            {
                return validationResults.ConvertToFailedBaseEventReturn();
            }

            return new BaseEventReturn
            {
                Success = true,
            };
        }
    }
}
