/*
 * Applies a queued update to the line items of an existing purchase order batch entry inside one
 * SQL transaction, then reports the changed entry to the cache. HandleQueuedActionAsync checks the
 * company, then passes each object in the input's PoLineItems array to
 * UpdatePurchaseOrderEntryLineItems. That method reads the stored line item, overlays the supplied
 * fields by reflection, checks and fills tax fields through VelidateTaxInfo and AddTaxInfo, and
 * writes the changed columns. All line items share one connection and transaction, so they commit
 * together, or none is committed if any throws. GetCacheChanges then re-reads the entry on a fresh
 * connection to build an upsert.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Dapper;
using GnetLogger;
using PriviNia.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor.ActionProcessorHandlers.PoBatchEntryActionHandler.LineItemTypes;
using Velrilin.Attachments.Vista.ActionProcessor.BatchOperations;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using Velrilin.Attachments.Vista.CacheWriter.DataReaders.PO;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Core.InterfaceSystem;
using CacheWriterModels = Velrilin.Attachments.Vista.CacheWriter.Models.PO;
using QueuedActionHandlerOutcome = PriviNia.Core.SystemInterface.QueuedActionHandlerOutcome;


namespace Velrilin.Attachments.Vista.ActionProcessor.ActionProcessorHandlers.PoBatchEntryActionHandler
{
    public class UpdatePurchaseOrderEntryActionHandler : ActionHandlerBase
    {
        public UpdatePurchaseOrderEntryActionHandler(
            ViewpointActionProcessorServiceConfig actionProcessorServiceConfig,
            ViewpointSystemConfig systemConfig,
            ILogger logger,
            IOrganizationContext organizationContext) : base(systemConfig, logger, organizationContext)
        { }

        public override async Task<PriviNia.Core.SystemInterface.QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            try
            {
                // The input is parsed twice: once into the entry header, and once to take the raw
                // PoLineItems tokens, so each line item keeps exactly the fields the caller sent.
                var poEntry = JObject.Parse(actionInstance.InputJson).ToObject<UpdatePurchaseOrderEntry>();
                var LineItems = JObject.Parse(actionInstance.InputJson)["PoLineItems"].ToArray();


                // A missing company yields 0 from SingleOrDefault over the int list and is
                // rejected before any connection is opened; a Co of 0 is rejected as well.
                if (CompanyConfigSquashed.Companies.SingleOrDefault(s => s == poEntry.Co) == 0)
                {
                    Logger.Error($"Cannot update purchase order with company {poEntry.Co} as company does not exist in Viewpoint.");
                    return this.GetFailedOutcome($"Cannot update purchase order with company {poEntry.Co} as company does not exist in Viewpoint.");
                }


                using (var conn = this.DatabaseMutator.GetOpenConnection())
                {
                    // One transaction spans every line item; if any update throws, the transaction
                    // is disposed without Commit and rolled back, and the catch reports failure.
                    using (var trans = conn.BeginTransaction())
                    {
                        foreach (var item in LineItems)
                        {
                            // Each token is reparsed into its own JObject, which
                            // UpdatePurchaseOrderEntryLineItems later extends with tax keys.
                            await UpdatePurchaseOrderEntryLineItems(JObject.Parse(item.ToString()), poEntry, conn, trans);
                        }
                        trans.Commit();
                    }
                }


                // This check runs after Commit, so a zero KeyId changes only the reported outcome,
                // not writes already made.
                return poEntry.KeyId != default(int)
                   ? QueuedActionHandlerOutcome.Successful(
                       this.GetResponseData(poEntry),
                       this.GetCacheChanges(actionInstance, poEntry))
                   : this.GetFailedOutcome("Could not update purchase order");



            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message, ex);
                return this.GetFailedOutcome(ex.Message);
            }

        }

        /// <summary>
        /// Merges one input line item into its stored row and writes the supplied columns. The
        /// order matters: the stored row is read first, input fields overlay it, tax fields are
        /// checked and added to jObject, and only then is the column list built from jObject.
        /// </summary>
        private async Task UpdatePurchaseOrderEntryLineItems(JObject jObject, UpdatePurchaseOrderEntry record, System.Data.SqlClient.SqlConnection conn, System.Data.SqlClient.SqlTransaction trans)
        {
            UpdatePurchaseOrderEntryLineItem poEntryLineItem = JObject.FromObject(jObject).ToObject<UpdatePurchaseOrderEntryLineItem>();
            // The unit of measure is checked only when supplied, and it is replaced by the
            // spelling stored in the unit table.
            if (poEntryLineItem.Um != null)
            {
                poEntryLineItem.Um = ValidateUnitOfMeasure(poEntryLineItem.Um, trans);
            }

            // The read runs inside the transaction, so changes from earlier line items in this
            // action are visible; the first result set is the header and the second holds the line
            // items.
            using (var multi = conn.QueryMultiple(
                    PurchaseOrderBatchEntryDataReader.GetSqlString(record.KeyId),
                    new { PurchaseOrderKeyId = record.KeyId },
                    transaction: trans))
            {
                var entry = multi.Read<Model.PurchaseOrderEntry>(true);
                // Picks the stored line item whose PoItem matches the input; First throws if none
                // matches, which fails and rolls back the whole action.
                UpdatePurchaseOrderEntryLineItem updatePoEntryLineItem = multi.Read<UpdatePurchaseOrderEntryLineItem>(true).First(x => x.PoItem == poEntryLineItem.PoItem);
                // Only properties named in the input JSON are overwritten, matched by exact name;
                // e.g. input {"PoItem":3,"Um":"EA"} changes Um on stored item 3 and leaves every
                // other property as read. Keys with no such property are skipped here.
                foreach (var itm in jObject)
                {
                    PropertyInfo lineItemProp = updatePoEntryLineItem.GetType().GetProperty(itm.Key);
                    if (lineItemProp != null)
                    {
                        lineItemProp.SetValue(updatePoEntryLineItem, GetPropValue(poEntryLineItem, itm.Key), null);
                    }
                }

                // entry.First() is the header row; the merged line item is checked against tax
                // data, and jObject gains any tax keys it lacked.
                VelidateTaxInfo(jObject, entry.First(), conn, trans, updatePoEntryLineItem);


                // These names are left out of the SET column list; the five key names passed after
                // it identify the row being updated.
                string[] nonUpdatableFields = { "Co", "Mth", "BatchId", "BatchSeq", "POItem", "BatchTransType" };
                // The column list is taken from jObject after VelidateTaxInfo, so tax keys it
                // added are written too; jObject also supplies the value dictionary.
                await DatabaseMutator.Update(
                                updatePoEntryLineItem,
                                jObject.Properties()
                                .Where(p => !nonUpdatableFields.Contains(p.Name))
                                .Select(p => p.Name).ToList(),
                                 new List<string>()
                                 {
                                "Co",
                                "Mth",
                                "BatchId",
                                "BatchSeq",
                                "POItem"
                                 }, jObject.ToObject<Dictionary<string, object>>(), null, conn, trans);
            }
        }

        /// <summary>
        /// Copies the merged line item into the base line-item model by a JSON round trip, lets the
        /// handler for its ItemType fetch the line item through GetPurchaseOrderLineItem, and
        /// reconciles each tax field of the fetched item with jObject through AddTaxInfo.
        /// </summary>
        private static void VelidateTaxInfo(JObject jObject, Model.PurchaseOrderEntry po, System.Data.SqlClient.SqlConnection conn, System.Data.SqlClient.SqlTransaction trans, UpdatePurchaseOrderEntryLineItem poEntryLineItem)
        {
            PurchaseOrderEntryLineItem basePoEntryLineItem = JObject.FromObject(poEntryLineItem).ToObject<PurchaseOrderEntryLineItem>();
            IPurchaseOrderLineItem newLineItem = PoItemObjCreator.Create(basePoEntryLineItem.ItemType);
            PurchaseOrderEntryLineItem fetchedPoEntryLineItem = newLineItem.GetPurchaseOrderLineItem(po, basePoEntryLineItem, conn, trans);

            AddTaxInfo(jObject, "OrigTax", fetchedPoEntryLineItem.OrigTax, fetchedPoEntryLineItem.OrigTax.GetType());
            AddTaxInfo(jObject, "GSTRate", fetchedPoEntryLineItem.GstRate, fetchedPoEntryLineItem.GstRate.GetType());
            AddTaxInfo(jObject, "TaxRate", fetchedPoEntryLineItem.TaxRate, fetchedPoEntryLineItem.TaxRate.GetType());
            AddTaxInfo(jObject, "TaxCode", fetchedPoEntryLineItem.TaxCode, fetchedPoEntryLineItem.TaxCode.GetType());
            // TaxGroup and TaxType pass a null type when their value is null, so AddTaxInfo leaves
            // those keys untouched.
            AddTaxInfo(jObject, "TaxGroup", fetchedPoEntryLineItem.TaxGroup, fetchedPoEntryLineItem.TaxGroup?.GetType());
            AddTaxInfo(jObject, "TaxType", fetchedPoEntryLineItem.TaxType, fetchedPoEntryLineItem.TaxType?.GetType());
            AddTaxInfo(jObject, "GLAcct", fetchedPoEntryLineItem.GlAcct, fetchedPoEntryLineItem.GlAcct.GetType());
        }

        /// <summary>
        /// Acts on the value's runtime type. For string, int or decimal, a key already in jObject
        /// must equal the fetched value or an exception is thrown; otherwise the fetched value is
        /// written under key. Example: an input TaxCode "A" with a fetched "B" throws "Invalide
        /// TaxCode.", while a missing TaxCode becomes "B". Any other type, or a null type, changes
        /// nothing.
        /// </summary>
        private static void AddTaxInfo(JObject jObject, string key, object value, Type type)
        {
            if (type == typeof(string))
            {
                if (jObject[key] != null && (string)jObject[key] != (string)value)
                {
                    throw new Exception($"Invalide {key}.");
                }
                jObject[key] = (string)value;
            }

            if (type == typeof(int))
            {
                if (jObject[key] != null && (int)jObject[key] != (int)value)
                {
                    throw new Exception($"Invalide {key}.");
                }
                jObject[key] = (int)value;
            }

            if (type == typeof(decimal))
            {
                if (jObject[key] != null && (decimal)jObject[key] != (decimal)value)
                {
                    throw new Exception($"Invalide {key}.");
                }
                jObject[key] = (decimal)value;
            }
        }

        /// <summary>
        /// The success payload carries only the purchase order key.
        /// </summary>
        private object GetResponseData(UpdatePurchaseOrderEntry poEntry)
        {
            return new
            {
                PurchaseOrderKeyId = poEntry.KeyId,
            };
        }

        /// <summary>
        /// The failure payload nests the text as Error.Message, joining the message and the base
        /// class's ErrorText with " : ".
        /// </summary>
        private QueuedActionHandlerOutcome GetFailedOutcome(string message)
        {
            return QueuedActionHandlerOutcome.Failed(new
            {
                Error = new { Message = message + " : " + this.ErrorText }
            });
        }

        /// <summary>
        /// Runs after the commit on a new connection, so it reads the stored result of all
        /// line-item updates.
        /// </summary>
        private object GetCacheChanges(
            ActionInstance actionInstance,
            UpdatePurchaseOrderEntry poEntry)
        {
            object cacheChanges;
            using (var conn = this.DatabaseMutator.GetOpenConnection())
            {
                // Unlike the per-item reads, every line-item row from the second result set is
                // attached, with no filtering by key.
                var multi = conn.QueryMultiple(
                    PurchaseOrderBatchEntryDataReader.GetSqlString(poEntry.KeyId),
                    new { PurchaseOrderKeyId = poEntry.KeyId });

                // Single throws unless exactly one header row is returned; the exception reaches
                // the catch in HandleQueuedActionAsync.
                var entry = multi.Read<CacheWriterModels.PurchaseOrderEntry>(true).Single();
                entry.PurchaseOrderEntryLineItems = multi.Read<CacheWriterModels.PurchaseOrderEntryLineItem>(true).ToArray();

                var cacheChangelist = new[]
                {
                    new
                    {
                        // An upsert matched by the lower-cased key name and value, e.g. KeyId 42
                        // gives Match "keyid/42".
                        Action = "upsert",
                        Match = $"{nameof(Model.PurchaseOrderEntry.KeyId).ToLowerInvariant()}/{poEntry.KeyId}",
                        Data = entry,
                    }
                };

                var cacheChangesDictionary = new Dictionary<string, object>
                {
                    {
                        $"{actionInstance.DataObjectAction.DataObject.SystemInterface.Code}/{actionInstance.DataObjectAction.DataObject.SystemInterface.Version}/data/{actionInstance.DataObjectAction.DataObject.UrlPart}",
                        JArray.FromObject(cacheChangelist)
                    }
                };
                cacheChanges = cacheChangesDictionary;

                return cacheChanges;

            }
        }

        /// <summary>
        /// Resolves the caller's unit to the exact spelling stored in bHQUM: an exact ordinal match
        /// wins, then a single case-insensitive match; several case-insensitive matches, or none,
        /// throw. Example: "ea" against stored "EA" returns "EA", while against "EA" and "Ea" it
        /// throws and lists both.
        /// </summary>
        protected string ValidateUnitOfMeasure(string unitOfMeasure, System.Data.IDbTransaction trans)
        {
            // Blank or whitespace units are rejected before any query runs.
            if (string.IsNullOrWhiteSpace(unitOfMeasure))
            {
                throw new Exception("Unit of Measure must be present on line items.");
            }

            // Validate against existing UM
            var umsQuery = "SELECT UM FROM [bHQUM] WITH (NOLOCK)";
            // Every stored unit is read on the transaction's connection and compared in memory.
            var existingUnitOfMesures = trans.Connection.Query<string>(umsQuery, transaction: trans).ToArray();
            var selectedUnitOfMesure = existingUnitOfMesures.SingleOrDefault(x => unitOfMeasure.Equals(x, StringComparison.Ordinal));

            if (selectedUnitOfMesure != null) return selectedUnitOfMesure;

            var caseInsensitiveMatches = existingUnitOfMesures.Where(x => string.Equals(unitOfMeasure, x, StringComparison.OrdinalIgnoreCase)).ToArray();

            if (caseInsensitiveMatches.Length == 1) return caseInsensitiveMatches.Single();

            if (caseInsensitiveMatches.Length > 1)
            {
                throw new Exception("We found more than one Unit of Measure matching " + unitOfMeasure + " in Viewpoint: " + string.Join(", ", caseInsensitiveMatches));
            }

            // With no match, stored units that start with the input's first letter, ignoring case,
            // are offered as suggestions; e.g. "XYZ" against "EA" and "HR" finds none.
            var umSimilar = existingUnitOfMesures.Where(x => x.StartsWith(unitOfMeasure.ToCharArray().First().ToString(), StringComparison.OrdinalIgnoreCase)).ToArray();
            var umSimilarText = string.Join(", ", umSimilar);

            // Any on the joined string is true only when at least one suggestion was found.
            if (!umSimilarText.Any())
            {
                throw new Exception("We found no Unit of Measures matching " + unitOfMeasure + " in Viewpoint.");
            }
            else
            {
                throw new Exception("We found no Unit of Measures matching " + unitOfMeasure + " in Viewpoint but we have identified the following which are similar: " + umSimilarText);
            }

        }


    }
}
