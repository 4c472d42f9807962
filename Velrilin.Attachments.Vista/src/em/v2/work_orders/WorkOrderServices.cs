/*
 * Adds line items to existing equipment work orders through the EMWOEditItems form, looks up work
 * order and line item KeyIDs, and reads work orders with their line items and parts as JSON for
 * the object cache. AddItem fills one form row per input item with defaults, caller values and
 * custom fields, validates each row, and saves them all together in the caller's transaction.
 * GetCacheChanges asks WorkOrderDataReader for one EMWH header joined with its EMWI items and EMWP
 * parts, and wraps it as a single upsert keyed by KeyID. The reader's bulk path builds the same
 * shape for every configured company.
 */
using ChangeAndDeletionTooling;
using Dapper;
using GnetLogger;
using GnetLogger.Models;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormToolingV2;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Vista.em.v2.work_orders
{
    /// <summary>
    /// Keeps the system config and logger only so GetCacheChanges can build a WorkOrderDataReader;
    /// the other methods work through the transaction they are given.
    /// </summary>
    class WorkOrderServices
    {
        private readonly ViewpointSystemConfig _systemConfig;
        private readonly ILogger _logger;

        public WorkOrderServices(ViewpointSystemConfig systemConfig, ILogger logger)
        {
            _systemConfig = systemConfig;
            _logger = logger;
        }

        /// <summary>
        /// Returns the Save result tuple on success. If any item fails validation it returns false
        /// with that item's errors, and Save is never called, so this method saves none of the
        /// items. An empty array still reaches Save without any Add.
        /// </summary>
        public (bool, IEnumerable<IDictionary<string, object>> /*results*/, IEnumerable<ValidationResult> /*validationErrors*/) AddItem(
            int emCo, string equipment, string workOrder, JArray items, IDbTransaction transaction)
        {
            // One form serves all items: each Add starts a new row on it, and the single Save at
            // the end writes every row.
            var form = FormFactory.LoadForm<Form>("EMWOEditItems", transaction, "EMCo");
            // nextId counts the items already added in this call. They are not saved until the
            // end, so GetNextWOItem cannot see them, and this offset keeps their numbers apart.
            // Example: if the highest WOItem in EMWI is 4, three items default to 5, 6 and 7.
            var nextId = 0;
            foreach (var item in items)
            {
                form.Add(transaction, emCo);
                form.ActivateFormProperties("PRCo");
                form.SetFormPropertyAndActivate("EMCo", emCo, transaction);
                form.ApplyDefaultValueIfNotSet("EMGroup", form.GetProperty(351).Value, transaction);
                form.SetFormPropertyAndActivate("Equipment", equipment, transaction);
                form.SetFormPropertyAndActivate("WorkOrder", workOrder, transaction);
                form.ApplyDefaultValueIfNotSet("WOItem", () => GetNextWOItem(emCo, workOrder, transaction) + nextId, transaction);
                form.ApplyDefaultValueIfNotSet(370, 2, transaction);
                form.ApplyDefaultValueIfNotSet("InHseSubFlag", "I", transaction);
                form.ApplyDefaultValueIfNotSet("StatusCode", 1, transaction);
                form.ApplyDefaultValueIfNotSet("RepairType", 1, transaction);
                form.ApplyDefaultValueIfNotSet("Priority", "N", transaction);
                form.ApplyDefaultValueIfNotSet("DateCreated", DateTime.Now.ToString("yyyy-MM-dd"), transaction);
                // Item values are set after the defaults, and custom fields after the item values,
                // so the later step wins for any field both give.
                form.SetFormPropertiesAndActivateFromJToken(item, transaction);

                var customFields = item["__custom_fields"];
                if (customFields is JObject)
                {
                    form.SetFormPropertiesAndActivateFromJToken(customFields, transaction);
                }

                // The subcontract flag decides which estimate is kept. QuoteAmt stays only for "O"
                // and EstHrs only for "I", so any other flag value clears both. This runs after
                // the item values, so an amount the caller sent for the other mode is dropped.
                if (form.GetProperty("InHseSubFlag").GetValue<string>() != "O")
                {
                    form.SetProperty("QuoteAmt", null, transaction);
                }
                if (form.GetProperty("InHseSubFlag").GetValue<string>() != "I")
                {
                    form.SetProperty("EstHrs", null, transaction);
                }

                // Validation runs per item, so returning here leaves the later items unchecked.
                var validationErrors = Validate(form);
                if (validationErrors != null)
                {
                    return (false, null, validationErrors);
                }

                // Incremented only after an item passes validation.
                nextId++;
            }
            return form.Save(transaction);
        }

        /// <summary>
        /// Reads the Equipment of the work order header. WITH (NOLOCK) lets SQL Server read
        /// uncommitted rows without waiting on locks. When no row matches, Dapper gives the default
        /// value, null.
        /// </summary>
        internal async Task<string> GetWOEquipment(int emco, string workorder, IDbTransaction transaction)
        {
            return await transaction.Connection.ExecuteScalarAsync<string>(
                @"SELECT Equipment 
                   FROM 
                     EMWH WITH (NOLOCK)
                   WHERE 
                    EMCo = @emco AND 
                    WorkOrder = @workorder", new { emco, workorder }, transaction);
        }

        /// <summary>
        /// Returns null rather than an empty list when nothing fails, and AddItem tests for null to
        /// decide whether to stop. The only rule is that a ComponentTypeCode without a Component is
        /// an error at ShowErrorNoSave level, and the message names the row's WOItem.
        /// </summary>
        internal IEnumerable<ValidationResult> Validate(Form form)
        {
            var results = new List<ValidationResult>();

            if (string.IsNullOrEmpty(form.GetProperty("Component").Value?.ToString()))
            {
                // WO Header - Component
                // Problem Type - ComponentTypeCode
                // If Component is empty for line item and ComponentTypeCode is not null, report an error.
                if (!string.IsNullOrEmpty(form.GetProperty("ComponentTypeCode").Value?.ToString()))
                {
                    results.Add(
                        new ValidationResult()
                        {
                            ValidatedPropertyName = "ComponentTypeCode",
                            ValLevel = ValLevel.ShowErrorNoSave,
                            ErrorMessage = $"Invalid ComponentTypeCode. Component is empty for item [{form.GetProperty("WOItem").Value}]."
                        });
                }
            }


            if (results.Count > 0)
            {
                return results;
            }
            return null;
        }

        /// <summary>
        /// Dapper binds the EMCo and WorkOrder properties of workOrderKey to the parameters of the
        /// same names. No match yields null.
        /// </summary>
        internal async Task<long?> GetWorkOrderKeyIdAsync(WorkOrderKey workOrderKey, IDbTransaction transaction)
        {
            return await transaction.Connection.ExecuteScalarAsync<long?>(
                @"SELECT KeyID 
                   FROM 
                     EMWH WITH (NOLOCK)
                   WHERE 
                    EMCo = @EMCo AND 
                    WorkOrder = @WorkOrder", workOrderKey, transaction);
        }

        /// <summary>
        /// ISNULL turns the MAX of an empty set into 1, so a work order with no items starts at 1,
        /// and one whose highest WOItem is 4 gets 5. The aggregate always returns one row, which
        /// QuerySingle requires. Rows added to the form but not yet saved are not counted, which is
        /// why AddItem adds its own offset.
        /// </summary>
        private int GetNextWOItem(int emCo, string workOrder, IDbTransaction transaction)
        {
            return transaction.Connection.QuerySingle<int>(
@"SELECT ISNULL((MAX(WOItem)+1),1) 
                            FROM EMWI with (nolock) 
                            WHERE 
                                EMCo = @EMCo AND 
                                WorkOrder = @WorkOrder",
                new WorkOrderKey() { EMCo = emCo, WorkOrder = workOrder },
                transaction);
        }

        /// <summary>
        /// The filter on li.KeyID keeps only a header that has a line item with that KeyID, so an
        /// unknown item gives no row despite the LEFT JOIN.
        /// </summary>
        private const string HeaderKeyIDFromLineItemQuery = @"
SELECT h.KeyID
FROM EMWH h (NOLOCK)
LEFT JOIN EMWI li ON li.EMCo = h.EMCo AND li.WorkOrder = h.WorkOrder
WHERE li.KeyID = @KeyID
";
        /// <summary>
        /// The return type is a non-nullable long, so when no row matches the result is 0. A null
        /// lineItemKeyId matches nothing and also gives 0.
        /// </summary>
        internal async Task<long> GetHeaderKeyIDOfLineItem(long? lineItemKeyId, IDbTransaction transaction)
        {
            return await transaction.Connection.ExecuteScalarAsync<long>(HeaderKeyIDFromLineItemQuery, new { KeyID = lineItemKeyId }, transaction);
        }

        /// <summary>
        /// Looks up a line item by EMCo, WorkOrder and WOItem, all bound from workOrderItemKey. No
        /// match yields null.
        /// </summary>
        internal async Task<long?> GetWorkOrderItemKeyIdAsync(WorkOrderItemKey workOrderItemKey, IDbTransaction transaction)
        {
            return await transaction.Connection.ExecuteScalarAsync<long?>(
                @"SELECT KeyID 
                   FROM 
                     EMWI WITH (NOLOCK)
                   WHERE 
                    EMCo = @EMCo AND 
                    WorkOrder = @WorkOrder AND
                    WOItem = @WOItem", workOrderItemKey, transaction);
        }

        /// <summary>
        /// Logs a warning and returns an empty dictionary when no header has keyId. Otherwise it
        /// returns one upsert under the work order cache path, keyed from keyId (KeyID 42 gives
        /// keyid/42), carrying the header with its items and parts. A new reader is built on each
        /// call.
        /// </summary>
        public Dictionary<string, List<CacheChange>> GetCacheChanges(long keyId)
        {
            WorkOrderDataReader reader = new WorkOrderDataReader(_systemConfig, _logger);
            var workOrder = reader.GetWorkOrder(keyId);
            var cacheUpdates = new Dictionary<string, List<CacheChange>>();

            if (workOrder == null)
            {
                _logger.Warn($"Could not find work order entry record for KeyID: {keyId}");
            }
            else
            {
                cacheUpdates.Add("em/2/data/work_orders", new List<CacheChange>(1)
                {
                    new CacheChange()
                    {
                        Data = workOrder,
                        Key = $"keyid/{keyId}",
                        Operation = "upsert"
                    }
                });
            }
            return cacheUpdates;
        }
    }

    /// <summary>
    /// Loads work order headers from EMWH and nests matching EMWI line items under WOItemInfo and
    /// EMWP parts under WOItemParts. Items and parts are matched to a header by EMCo and WorkOrder.
    /// </summary>
    public class WorkOrderDataReader : DataReaderBase
    {
        public const string Pointer = Constants.work_orders.ObjectCacheEndpoint;

        /// <summary>
        /// Each bulk query caps KeyID at a maximum read just before it runs, so rows inserted after
        /// that read are left out.
        /// </summary>
        private static string EMWHQuery => @"SELECT * 
                FROM
                    EMWH WITH (NOLOCK)
                WHERE
                    EMCo in (@EMCo_List)
                    AND KeyID <= @MaxKeyId";

        private static string EMWIQuery => @"SELECT *
                FROM
                    EMWI WITH (NOLOCK)
                WHERE
                    EMCo in (@EMCo_List)
                    AND KeyID <= @MaxKeyId";
        private static string EMWPQuery => @"SELECT *
                FROM
                    EMWP WITH (NOLOCK)
                WHERE
                    EMCo in (@EMCo_List)
                    AND KeyID <= @MaxKeyId";

        public WorkOrderDataReader(ViewpointSystemConfig systemConfig, ILogger logger)
            : base(systemConfig, logger)
        {
        }


        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            // @EMCo_List is bound from one InClauseValue per configured company.
            var companyInList = companyConfigSquashed.Companies.Select(company => new DbConnectionExtensions.InClauseValue { Value = company }).ToList();

            // The method is an iterator, so the connection opens on first enumeration and stays
            // open until enumeration ends or the enumerator is disposed.
            using (var conn = GetOpenConnection())
            {
                // Results are collected inside the try and yielded after it, because C# does not
                // allow yield return in a try block that has a catch clause.
                IEnumerable<JObject> results;
                try
                {
                    // When the EMWH view gives no maximum KeyID, the sequence ends empty and the
                    // child queries never run.
                    var maxKeyId = conn.QueryMaxKeyIdFromView("EMWH", Logger);
                    if (!maxKeyId.HasValue)
                    {
                        yield break;
                    }
                    var items = conn.QueryForJObjectWithCustomFields(
                        EMWHQuery,
                        new Dictionary<string, object>()
                        {
                            { "@MaxKeyId", maxKeyId },
                            { "@EMCo_List", companyInList },
                        }
                    );

                    // Each child query reads its maximum from its own view, so headers, items and
                    // parts are capped independently.
                    results = JoinParentAndChildren(
                        items,
                        LineItems(companyInList, conn),
                        LineItemsParts(companyInList, conn));
                }
                catch (Exception ex)
                {
                    // The error is logged and rethrown, so the caller still sees the failure.
                    Logger.Error(ex);
                    throw;
                }

                foreach (JObject item in results)
                {
                    yield return item;
                }
            }
        }


        /// <summary>
        /// Returns null when the EMWI view gives no maximum KeyID. Otherwise each item whose EMCo
        /// and WorkOrder equal a header's is nested under that header's WOItemInfo. Those two keys
        /// are removed from the item because the header already holds them.
        /// </summary>
        private ChildForJoin LineItems(IEnumerable<DbConnectionExtensions.InClauseValue> companyInList, IDbConnection conn)
        {
            var maxKeyId = conn.QueryMaxKeyIdFromView("EMWI", Logger);
            if (!maxKeyId.HasValue)
            {
                return null;
            }
            var items = conn.QueryForJObjectWithCustomFields(
                WorkOrderDataReader.EMWIQuery,
                new Dictionary<string, object>()
                {
                    { "@MaxKeyId", maxKeyId },
                    { "@EMCo_List", companyInList },
                }
            );

            var keys = new List<string>() { "EMCo", "WorkOrder" };
            return new ChildForJoin
            {
                ParentPropertyNameToCreate = "WOItemInfo",
                Child = items,
                Match = (p, c) => DeepEquals(p, c, keys),
                ChildPropertiesToRemove = keys
            };
        }

        /// <summary>
        /// Reads one header by KeyID, then its items and parts by the header's EMCo and WorkOrder,
        /// without the KeyID cap of the bulk path. It joins them into a single object, and any
        /// error is logged and rethrown.
        /// </summary>
        internal JObject GetWorkOrder(long keyId)
        {
            using (var conn = GetOpenConnection())
            {
                try
                {
                    var workOrderArray = conn.QueryForJObjectWithCustomFields(
                        @"SELECT * 
                        FROM
                            EMWH WITH (NOLOCK)
                        WHERE
                            KeyID = @KeyID",
                        new Dictionary<string, object>()
                        {
                            { "@KeyID", keyId }
                        });
                    // SingleOrDefault gives null when no EMWH row has this KeyID, and that null is
                    // returned so the caller can handle the missing work order.
                    var workOrderObject = workOrderArray.SingleOrDefault();
                    if (workOrderObject == null)
                    {
                        return null;
                    }

                    var lineItems = conn.QueryForJObjectWithCustomFields(
                        @"SELECT *
                        FROM
                            EMWI WITH (NOLOCK)
                        WHERE
                            EMCo = @EMCo AND
                            WorkOrder = @WorkOrder",
                        new Dictionary<string, object>()
                        {
                            { "@EMCo", workOrderObject["EMCo"].Value<int>() },
                            { "@WorkOrder", workOrderObject["WorkOrder"].ToString() }
                        });

                    var lineItemParts = conn.QueryForJObjectWithCustomFields(
                        @"SELECT *
                      FROM
                        EMWP WITH (NOLOCK)
                      WHERE
                        EMCo = @EMCo AND
                        WorkOrder = @WorkOrder",
                        new Dictionary<string, object>()
                        {
                            { "@EMCo", workOrderObject["EMCo"].Value<int>() },
                            { "@WorkOrder", workOrderObject["WorkOrder"].ToString() }
                        });

                    // The same two keys match both items and parts to the header and are removed
                    // from each child.
                    var keys = new List<string>() { "EMCo", "WorkOrder" };
                    var lineItemsChildForJoin = new ChildForJoin
                    {
                        ParentPropertyNameToCreate = "WOItemInfo",
                        Child = lineItems,
                        Match = (p, c) => DeepEquals(p, c, keys),
                        ChildPropertiesToRemove = keys
                    };

                    var lineItemPartsChildForJoin = new ChildForJoin
                    {
                        ParentPropertyNameToCreate = "WOItemParts",
                        Child = lineItemParts,
                        Match = (p, c) => DeepEquals(p, c, keys),
                        ChildPropertiesToRemove = keys
                    };

                    // Single expects the join to return exactly the one header it was given. Any
                    // other count throws and is logged below.
                    var result = JoinParentAndChildren(new List<JObject>() { workOrderObject }, lineItemsChildForJoin, lineItemPartsChildForJoin);
                    return result.Single();
                }
                catch (Exception ex)
                {
                    Logger.Error(ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Works like LineItems, but for EMWP parts under WOItemParts. The match uses only EMCo and
        /// WorkOrder, so every part of a work order sits on the header rather than under a
        /// particular line item.
        /// </summary>
        private ChildForJoin LineItemsParts(IEnumerable<DbConnectionExtensions.InClauseValue> companyInList, IDbConnection conn)
        {
            var maxKeyId = conn.QueryMaxKeyIdFromView("EMWP", Logger);
            if (!maxKeyId.HasValue)
            {
                return null;
            }
            var items = conn.QueryForJObjectWithCustomFields(
                WorkOrderDataReader.EMWPQuery,
                new Dictionary<string, object>()
                {
                    { "@MaxKeyId", maxKeyId },
                    { "@EMCo_List", companyInList },
                }
            );

            var keys = new List<string>() { "EMCo", "WorkOrder" };
            return new ChildForJoin
            {
                ParentPropertyNameToCreate = "WOItemParts",
                Child = items,
                Match = (p, c) => DeepEquals(p, c, keys),
                ChildPropertiesToRemove = keys
            };
        }

        /// <summary>
        /// True only when every named property is token-equal in both objects. JToken.DeepEquals
        /// compares structure and values, not references.
        /// </summary>
        private static bool DeepEquals(JObject a, JObject b, IEnumerable<string> propNames)
        {
            return propNames.All(property => JToken.DeepEquals(a[property], b[property]));
        }

    }
}
