/*
 * Helpers shared by the add and change handlers for HREH records. GetKeyID turns an HRCo/HRRef/Seq
 * key into the row's KeyID. GetCacheChanges re-reads a row by KeyID and packages it as a cache
 * change. Both handlers call GetCacheChanges after a successful save.
 */
using System.Collections.Generic;
using System.Data;
using Dapper;
using GnetLogger;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.hr.v2.resource_emp_history._Models;

namespace Velrilin.Attachments.Vista.hr.v2.resource_emp_history
{
    public static class ResourceEmpHistoryService
    {
        internal static Dictionary<string, List<CacheChange>> GetCacheChanges(long keyId, string operation, IDbTransaction transaction, ViewpointSystemConfig systemConfig, ILogger logger)
        {
            var reader = new ResourceEmpHistoryDataReader(systemConfig, logger);
            var obj = reader.GetViewpointObject(keyId);
            var cacheChanges = new Dictionary<string, List<CacheChange>>();
            // A missing row yields an empty dictionary rather than null, so callers still get a
            // usable result that holds no changes.
            if (obj == null)
            {
                logger.Warn($"Could not find Resource Employment History record for KeyId:{keyId}");
                return cacheChanges;
            }
            var changes = new List<CacheChange>();
            // For keyId 42 this produces one change keyed keyid/42 in the
            // hr/2/data/resource_emp_history bucket.
            changes.Add(new CacheChange
            {
                Data = obj,
                Key = $"keyid/{keyId}",
                Operation = operation
            });
            cacheChanges.Add("hr/2/data/resource_emp_history", changes);
            return cacheChanges;
        }

        internal static long GetKeyID(ResourceEmpHistoryKey resourceEmpHistoryKey, IDbTransaction transaction)
        {
            var result = transaction.Connection.ExecuteScalar<long?>(@"SELECT 
                    KeyID
                FROM 
                    HREH with (NOLOCK) 
                WHERE 
                    [HRCo] = @HRCo AND 
                    [HRRef] = @HRRef AND
                    [Seq] = @Seq", resourceEmpHistoryKey, transaction);

            // ExecuteScalar gives null when no row matches. That becomes 0, which the change
            // handler treats as not found.
            return result ?? 0;
        }
    }
}
