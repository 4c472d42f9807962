/*
 * Creates quote headers and their detail lines through form objects inside one caller-owned
 * transaction. Add chooses which input fields to drop by QuoteType and hands the cleaned object to
 * AddQuoteAndQuoteDetails. That method saves the header and, only if the save succeeds, saves each
 * detail through AddQuoteDetail, which fills unset detail fields from QuotesData lookups. Detail
 * errors are collected and do not stop the loop. Other helpers clear the dropped fields on an
 * existing form, build a cache upsert entry and find a header's KeyID.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Dapper;
using GnetLogger;
using Newtonsoft.Json.Linq;
using Polly;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.FormToolingV2;
using Velrilin.Attachments.Vista.ms.v2._DataAccess;
using Velrilin.Attachments.Vista.ms.v2.quotes._Models;

namespace Velrilin.Attachments.Vista.ms.v2._Form
{
    public static class QuotesForm
    {
        /// <summary>
        /// Fields a customer quote (type C) does not take. Add strips them from input, and
        /// CleanCustomerIgnoredFields clears them on a form.
        /// </summary>
        private static readonly IEnumerable<string> CustomerIgnoredFields = new[] { "JCCo", "Job", "Phase", "INCo", "Loc" };
        /// <summary>
        /// Fields a job quote (type J) does not take, used the same way as the customer list.
        /// </summary>
        private static readonly IEnumerable<string> JobIgnoredFields = new[] { "CustJob", "CustPO", "DiscTemplate", "INCo", "Loc", "Customer" };

        /// <summary>
        /// Fields an inventory quote (type I) does not take. Clearing them on a form also sets
        /// EscalationFactor to 0.
        /// </summary>
        private static readonly IEnumerable<string> InventoryIgnoredFields = new[]
        {
            "JCCo",
            "Job",
            "CustJob",
            "CustPO",
            "DiscTemplate",
            "Phase",
            "Customer",
            "BidIndexDate",
            "Phase"
        };

        /// <summary>
        /// Changes data in place and returns the created key with any error messages. QuoteType is
        /// matched ignoring case, so "c" follows the customer path. Any other value, including a
        /// missing QuoteType, throws BusinessException.
        /// </summary>
        public static async Task<(JObject CreatedKey, IEnumerable<string> Errors)> Add(
            IForm form,
            JObject data,
            IDbTransaction tran,
            ILogger logger)
        {
            string quoteType = data.Value<string>("QuoteType");

            if (string.Equals(quoteType, "C", StringComparison.InvariantCultureIgnoreCase))
            {
                var ignoredFields = RemoveFields(data, CustomerIgnoredFields);

                // RemoveFields reports only names that were actually present, so the warning
                // appears only when the input carried them.
                if (ignoredFields.Any())
                {
                    logger.Warn($"Fields {string.Join(",", ignoredFields.Select(s => $"'{s}'"))} will be ignored.");
                }

                // The nested invoice object is flattened into top-level header fields and then
                // removed, so it is not passed on as a field of its own. JObject.Add throws if a
                // property of the same name already exists at the top level.
                var customerInvoiceDetail = data.Value<JObject>("CustomerInvoiceDetail");

                if (customerInvoiceDetail != null)
                {
                    foreach (var property in customerInvoiceDetail)
                    {
                        data.Add(property.Key, property.Value);
                    }
                    data.Remove("CustomerInvoiceDetail");
                }

                return await AddQuoteAndQuoteDetails(form, data, tran, logger);
            }

            if (string.Equals(quoteType, "J", StringComparison.InvariantCultureIgnoreCase))
            {
                var ignoredFields = RemoveFields(data, JobIgnoredFields);

                if (ignoredFields.Any())
                {
                    logger.Warn($"Fields {string.Join(",", ignoredFields.Select(s => $"'{s}'"))} will be ignored.");
                }

                return await AddQuoteAndQuoteDetails(form, data, tran, logger);
            }

            if (string.Equals(quoteType, "I", StringComparison.InvariantCultureIgnoreCase))
            {
                var ignoredFields = RemoveFields(data, InventoryIgnoredFields);

                if (ignoredFields.Any())
                {
                    logger.Warn($"Fields {string.Join(",", ignoredFields.Select(s => $"'{s}'"))} will be ignored.");
                }

                return await AddQuoteAndQuoteDetails(form, data, tran, logger);
            }

           throw new BusinessException($"Unknown QuoteType '{quoteType}'");
        }

        /// <summary>
        /// Sets the header's fields in a fixed order: first Add with the company, then the SepInv
        /// default, then the input values, then the custom fields. The header is saved before any
        /// detail is added.
        /// </summary>
        private static async Task<(JObject CreatedKey, IEnumerable<string> Errors)> AddQuoteAndQuoteDetails(
            IForm form,
            JObject data,
            IDbTransaction tran,
            ILogger logger)
        {
            var errors = new List<string>();

            // Purge and audit flags are forced to "N", whatever the input holds.
            data["PurgeYN"] = "N";
            data["AuditYN"] = "N";

            // A missing QuoteDetails array gives an empty loop, so a header can be created without
            // any details.
            var quoteDetails = data.Value<JArray>("QuoteDetails") ?? new JArray();

            if (data.ContainsKey("QuotedDetails"))
            {
                data.Remove("QuotedDetails");
            }

            form.Add(tran, data.Value<int>("MSCo"));
            form.ApplyDefaultValueIfNotSet("SepInv", "N", tran);
            form.SetFormPropertiesAndActivateFromJToken(data, tran);

            // Custom fields are applied only when they form a JSON object. Any other shape is
            // ignored.
            var custom = data["__custom_fields"];

            if (custom is JObject)
            {
                form.SetFormPropertiesAndActivateFromJToken(custom, tran);
            }

            var result = form.Save(tran);
            var savedRecordSet = result.rows;

            // A header that is not saved returns its validation errors, and no detail is added.
            if (!result.success)
            {
                errors.AddRange(result.validationResults.Select(vr => vr.ErrorMessage));
                return (CreatedKey: null, Errors: errors);
            }

            // Each detail gets a newly loaded MSQuoteDetail form. The company and quote are copied
            // from the header, and the audit flag is forced to "N". An element that is not a JSON
            // object throws at the cast.
            foreach (JToken qd in quoteDetails)
            {
                var qdObj = (JObject)qd;
                var detailForm = FormFactory.LoadForm<Form>("MSQuoteDetail", tran, data.Value<string>("MSCo"));
                qdObj["MSCo"] = data["MSCo"];
                qdObj["Quote"] = data["Quote"];
                qdObj["AuditYN"] = "N";
                var addDetailResult = await AddQuoteDetail(detailForm, qdObj, tran, logger);
                var qdErrors = addDetailResult.Errors;

                // A failed detail is logged with its Seq and its errors are added to the list. The
                // loop goes on, and the header stays saved.
                if (qdErrors != null && qdErrors.Any())
                {
                    logger.Warn(string.Format("Failed to add Quote Detail sequence #{0}: {1}", qdObj.Value<int>("Seq"), string.Join(";", qdErrors)));
                    errors.AddRange(qdErrors);
                }
            }
            
            // The key is built from the first saved row: MSCo, KeyID, and Quote, which becomes an
            // empty string when null.
            var created = savedRecordSet?.FirstOrDefault() ?? new Dictionary<string, object>();

            return (
                CreatedKey: JObject.FromObject(new
                {
                    MSCo = created["MSCo"],
                    Quote = created["Quote"] ?? string.Empty,
                    KeyID = created["KeyID"]
                }),
                Errors: errors
            );
        }

        /// <summary>
        /// Marks every property active, applies the input, then fills only the fields still unset.
        /// MatlGroup comes from the company (0 when not found), UM from the material, and Seq from
        /// the last sequence plus one. For example, an existing maximum of 3 gives 4.
        /// </summary>
        public static async Task<(JObject CreatedKey, IEnumerable<string> Errors)> AddQuoteDetail(
            IForm form,
            JObject data,
            IDbTransaction tran,
            ILogger logger)
        {
            var errors = new List<string>();
            var custom = data["__custom_fields"];

            form.Add(tran, data.Value<int>("MSCo"));
            ((Form)form).SetAllFormPropertiesToActive();
            form.SetFormPropertiesAndActivateFromJToken(data, tran);

            form.ApplyDefaultValueIfNotSet(
                "MatlGroup",
                () => QuotesData.GetMaterialGroup(tran, data.Value<int>("MSCo")) ?? default,
                tran);

            form.ApplyDefaultValueIfNotSet(
                "UM",
                () => QuotesData.GetUm(tran, form.GetProperty("Material").GetValue<string>()),
                tran);

            form.ApplyDefaultValueIfNotSet(
                "Seq",
                () => QuotesData.GetLastSeq(tran, data.Value<string>("Quote")) + 1,
                tran);
            form.ApplyDefaultValueIfNotSet("QuoteUnits", "0.0", tran);
            form.ApplyDefaultValueIfNotSet("UnitPrice", "0.0", tran);
            form.ApplyDefaultValueIfNotSet("OrderUnits", "0.0", tran);
            form.ApplyDefaultValueIfNotSet("SoldUnits", "0.0", tran);
            form.ApplyDefaultValueIfNotSet("ECM", "E", tran);
            form.ApplyDefaultValueIfNotSet("Status", "0", tran);

            // Properties identified by number receive the audit flag ("N" when absent) and the
            // quote.
            form.SetProperty(222, data.Value<string>("AuditYN") ?? "N", tran);
            form.SetProperty(2000, data.Value<string>("Quote"), tran);

            // Custom fields are applied last, so they override both the defaults and the input.
            if (custom is JObject)
            {
                form.SetFormPropertiesAndActivateFromJToken(custom, tran);
            }

            // This check and the Status check below read the raw input, not the form. They add
            // errors but do not stop the save that follows.
            if (data.Value<string>("UM") != null && data.Value<string>("UM") == "LS")
            {
                errors.Add("Unit of measure cannot be 'LS' lump sum.");
            }

            if (data.Value<string>("Status") != null && data.Value<string>("Status") == "1")
            {
                errors.Add("Status cannot be set to ordered until quote is activated.");
            }

            var result = form.Save(tran);
            var savedRecordSet = result.rows;
            var validationResults = result.validationResults;

            // Validation messages are appended. The created row is returned even when there are
            // errors.
            if (validationResults != null)
            {
                errors.AddRange(validationResults.Select(vr => vr.ErrorMessage));
            }

            // CreatedKey is the whole first saved row, or an empty object when no row came back.
            var created = savedRecordSet?.FirstOrDefault() ?? new Dictionary<string, object>();

            return (
                CreatedKey: JObject.FromObject(created),
                Errors: errors
            );
        }

        /// <summary>
        /// Returns the names removed, in list order. A name listed twice is reported only once,
        /// because it is already gone the second time.
        /// </summary>
        private static IEnumerable<string> RemoveFields(JObject data, IEnumerable<string> fieldsToRemove)
        {
            var removedFields = new List<string>();

            foreach (var field in fieldsToRemove)
            {
                if (data.ContainsKey(field) && data.Remove(field))
                {
                    removedFields.Add(field);
                }
            }

            return removedFields;
        }

        /// <summary>
        /// Only fields whose current value is non-null are set to null, activated and reported.
        /// Fields that are already null are left alone.
        /// </summary>
        private static IEnumerable<string> CleanFields(Form form, IEnumerable<string> fieldsToRemove, IDbTransaction transaction)
        {
            var cleanedFields = new List<string>();

            foreach (var field in fieldsToRemove)
            {
                if (form.GetProperty(field)?.Value != null)
                {
                    form.SetFormPropertyAndActivate(field, null, transaction);
                    cleanedFields.Add(field);
                }
            }

            return cleanedFields;
        }

        public static IEnumerable<string> CleanCustomerIgnoredFields(Form form, IDbTransaction transaction)
        {
            return CleanFields(form, CustomerIgnoredFields, transaction);
        }

        public static IEnumerable<string> CleanJobIgnoredFields(Form form, IDbTransaction transaction)
        {
            return CleanFields(form, JobIgnoredFields, transaction);
        }

        public static IEnumerable<string> CleanInventoryIgnoredFields(Form form, IDbTransaction transaction)
        {
            // EscalationFactor is always set to 0, but it does not appear in the returned list.
            form.SetFormPropertyAndActivate("EscalationFactor", 0, transaction);
            return CleanFields(form, InventoryIgnoredFields, transaction);
        }

        /// <summary>
        /// Builds one upsert for the quotes cache, keyed by KeyID. For example, keyID 42 gives the
        /// key "keyid/42".
        /// </summary>
        public static Dictionary<string, List<CacheChange>> GetCacheChanges(long keyID, JObject entryObject)
        {
            return new Dictionary<string, List<CacheChange>>
            {
                {
                    "ms/2/data/quotes", new List<CacheChange>
                    {
                        new CacheChange
                        {
                            Data = entryObject,
                            Key = $"keyid/{keyID}",
                            Operation = "upsert"
                        }
                    }
                }
            };
        }

        /// <summary>
        /// When KeyID is given, it only confirms that the row exists in MSQH. Otherwise it looks
        /// the row up by MSCo and Quote, read into QuoteKey. It returns null when no row matches.
        /// </summary>
        public static async Task<long?> RetrieveKeyIdAsync(JToken inputKey, IDbTransaction transaction)
        {
            var idKey = inputKey["KeyID"];
            return idKey != null
                ? await transaction.Connection.ExecuteScalarAsync<long?>(
                    @"SELECT KeyID 
                        FROM 
                            MSQH WITH (NOLOCK)
                        WHERE 
                            KeyID = @KeyID",
                    new { KeyID = idKey.Value<long>() }, transaction
                )
                : await transaction.Connection.ExecuteScalarAsync<long?>(
                    @"SELECT KeyID 
                       FROM 
                         MSQH WITH (NOLOCK)
                       WHERE 
                        MSCo = @MSCo AND 
                        Quote = @Quote",
                    inputKey.ToObject<QuoteKey>(), transaction
                );
        }
    }
}
