/*
 * Supports the compliance change handler. GetKeyID resolves an SLCT KeyID from the natural key,
 * and GetCacheChanges re-reads the saved row through the compliances DataReader to build the cache
 * update.
 */
using Dapper;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Data;
using Velrilin.Attachments.JsonUtilities.ActionModels;
using Velrilin.Attachments.Vista.ActionProcessor;
using GnetLogger;
using Velrilin.Core.InterfaceSystem;
using Velrilin.Attachments.Vista.FormToolingV2;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.ExtensionMethods;
using Velrilin.Attachments.Vista.sl.v2.compliances.Models;
using System.Data.SqlClient;

namespace Velrilin.Attachments.Vista.sl.v2.compliances
{
    public static class CompliancesService
    {
        internal static Dictionary<string, List<CacheChange>> GetCacheChanges(
            long keyID,
            IDbTransaction transaction,
            ViewpointSystemConfig systemConfig,
            ILogger logger
            )
        {
            // The reader is built with a null config, which works here because GetViewpointObject
            // never reads the config.
            var dataReader = new DataReader(systemConfig, logger, null);
            var change = dataReader.GetViewpointObject(keyID);

            var changes = new Dictionary<string, List<CacheChange>>();

            // A missing row produces a warning and an empty dictionary, so the caller sends no
            // cache change instead of failing.
            if (change == null)
            {
                logger.Warn($"Could not find compliance record for KeyId:{keyID}");
            }
            else
            {
                changes.Add("sl/2/data/compliances", new List<CacheChange> {
                        new CacheChange
                        {
                            Data = change,
                            Key = $"keyid/{keyID}",
                            Operation = "upsert"
                        }
                    });
            }

            return changes;
        }

        internal static long GetKeyID(ComplianceKey complianceKey, IDbTransaction transaction)
        {
            // Matches on SLCo, SL, CompCode and Seq from the key object. When no row matches, the
            // scalar is null and the method returns 0, which the change handler treats as not
            // found.
            return transaction.Connection.ExecuteScalar<long?>(@"SELECT 
                    KeyID
                FROM 
                    SLCT with (NOLOCK) 
                WHERE 
                    [SLCo] = @SLCo AND 
                    [SL] = @SL AND
                    [CompCode] = @CompCode AND 
                    [Seq] = @Seq", complianceKey, transaction) ?? 0
            ;
        }
    }
}
