/*
 * Helpers for the inventory bill-of-materials actions: they resolve record KeyIDs, read and delete
 * INBM component rows, and build cache changes for a bill-of-materials record. The component
 * methods run Dapper queries on the connection of the transaction the caller passes in, so those
 * reads and deletes join that transaction and the caller decides on commit or rollback. Every key
 * lookup branches the same way: a nonzero KeyID is used directly, and a KeyID of 0 falls back to
 * the record's natural key columns. Cache changes go under the area "in/2/data/bill_of_mats" as
 * upserts keyed "keyid/{KeyID}".
 */
using Newtonsoft.Json;
using Velrilin.Attachments.JsonUtilities;
using Velrilin.Attachments.Vista._in.v2.bill_of_mats._Models;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormToolingV2;
using Dapper;
using GnetLogger;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using System.Web;



namespace Velrilin.Attachments.Vista._in.v2.bill_of_mats
{
    class BillOfMatsServices
    {
        /// <summary>
        /// Static setting that defaults to true, so a change to it applies to every caller in the
        /// process.
        /// </summary>
        internal static bool LoadCacheChangesOnAddComponentHandler { get; set; } = true;

        /// <summary>
        /// Reads the record through BillOfMatsDataReader and wraps it in a one-entry cache change;
        /// for keyID 42 the change is an upsert with key "keyid/42" under "in/2/data/bill_of_mats".
        /// </summary>
        internal static async Task<Dictionary<string, List<CacheChange>>> GetCacheChangesAsync(long keyID, ViewpointSystemConfig systemConfig, ILogger logger)
        {
            var dataReader = new v2.bill_of_mats.BillOfMatsDataReader(systemConfig: systemConfig, logger: logger);
            var billOfMatRecord = dataReader.GetBillOfMatByKeyID(keyID);
            var cacheChanges = new Dictionary<string, List<CacheChange>>();
            // A missing record is logged as a warning and yields an empty dictionary rather than
            // an exception, so callers get no cache change.
            if (billOfMatRecord is null)
            {
                logger.Warn($"Could not find Bill Of Mats record for KeyID: {keyID}");
            }
            else
            {

                cacheChanges.Add($"in/2/data/bill_of_mats", new List<CacheChange>(1)
                { new CacheChange { Operation = "upsert", Data = billOfMatRecord, Key= $"keyid/{keyID}" } });
            }
            return cacheChanges;
        }

        /// <summary>
        /// Does lookups if the object key does not have a keyid
        /// </summary>
        /// <returns>keyID of the bill of mats record</returns>
        internal static long GetBillOfMatsKeyId(_Models.BillOfMatsKey objectKey, ViewpointSystemConfig systemConfig, ILogger logger)
        {
            // KeyID 0 marks a key that carries only the natural key fields, so only then is a
            // database lookup needed.
            if (objectKey.KeyID != 0)
            {
                return objectKey.KeyID;
            }
            var dataReader = new v2.bill_of_mats.BillOfMatsDataReader(systemConfig: systemConfig, logger: logger);
            return dataReader.GetBillOfMatKeyID(objectKey);
        }
        internal static async Task<long> GetBillOfMatComponentKeyIdAsync(_Models.BillOfMatsComponentKey objectKey, IDbTransaction transaction)
        {
            var result = await LoadBillOfMatComponentKeyAsync(objectKey, transaction);
            // A null result (no matching row) becomes 0, the same value keys use for "no KeyID",
            // so callers test for 0 to detect not found.
            return result?.KeyID ?? 0;
        }

        /// <summary>
        /// Picks the KeyID query when the key already has one, otherwise the natural-key query;
        /// either returns null when no row matches.
        /// </summary>
        internal static async Task<BillOfMatsComponentKey> LoadBillOfMatComponentKeyAsync(_Models.BillOfMatsComponentKey objectKey, IDbTransaction transaction)
        {
            BillOfMatsComponentKey result;
            if (objectKey.KeyID != 0)
            {
                result = await GetBillOfMatComponentKey(objectKey.KeyID, transaction);
            }
            else
            {
                result = await GetBillOfMatComponentKey(objectKey, transaction);
            }
            return result;
        }

        /// <summary>
        /// Returns true when at least one row was deleted and false when no INBM row had that
        /// KeyID.
        /// </summary>
        internal static async Task<bool> DeleteBillOfMatComponent(long keyId, IDbTransaction transaction)
        {
            var rowsAffected = await transaction.Connection.ExecuteAsync(
                    sql: $"DELETE FROM INBM WHERE KeyID = @KeyID",
                    param: new { KeyID = keyId },
                    transaction: transaction
                    );
            return rowsAffected > 0;
        }

        internal static async Task<BillOfMatsComponentKey> GetBillOfMatComponentKey(BillOfMatsComponentKey objectKey, IDbTransaction transaction)
        {
            return await transaction.Connection.QueryFirstOrDefaultAsync<BillOfMatsComponentKey>(
                    sql: $@"SELECT 
                    INCo, LocGroup, MatlGroup, FinMatl, CompMatl, KeyID
                  FROM INBM (NOLOCK)
                  WHERE INCo = @INCo AND LocGroup = @LocGroup AND FinMatl = @FinMatl AND CompMatl = @CompMatl",
                    param: objectKey,
                    transaction: transaction
                    );
        }

        /// <summary>
        /// Single-row lookup by KeyID; QueryFirstOrDefaultAsync yields null when the KeyID does not
        /// exist.
        /// </summary>
        internal static async Task<BillOfMatsComponentKey> GetBillOfMatComponentKey(long keyId, IDbTransaction transaction)
        {
            return await transaction.Connection.QueryFirstOrDefaultAsync<BillOfMatsComponentKey>(
                    sql: $@"SELECT 
                    INCo, LocGroup, MatlGroup, FinMatl, CompMatl, KeyID
                  FROM INBM (NOLOCK)
                  WHERE KeyID = @KeyId",
                    param: new { KeyId = keyId },
                    transaction: transaction
                    );
        }
    }
}
