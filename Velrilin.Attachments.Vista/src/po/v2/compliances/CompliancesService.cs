/*
 * Holds shared helpers for the compliance add and change handlers. SanatizeRecord clears fields
 * that do not fit a compliance code's type before a form is saved. GetCacheChanges rereads a saved
 * row by KeyID and wraps it as one cache upsert. GetDescriptionFromCompCode looks up a code's
 * text. The two lookups use the caller's transaction, while the cache read goes through DataReader
 * without it.
 */
using Dapper;
using GnetLogger;
using GnetLogger.Models;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormToolingV2;
using Velrilin.Attachments.Vista.shared.data_reader;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Velrilin.Attachments.Vista.ExtensionMethods;

namespace Velrilin.Attachments.Vista.po.v2.compliances
{
    public class CompliancesService
    {
        public static void SanatizeRecord(Form form, IDbTransaction transaction)
        {
            // CompType is read from HQCP for the form's current CompCode; with no matching row it
            // is null, which equals neither "D" nor "F", so both resets below apply.
            var compType = transaction.Connection.ExecuteScalar<string>("SELECT CompType FROM HQCP with (NOLOCK) WHERE CompCode = @CompCode",
                new
                {
                    CompCode = form.GetProperty("CompCode").GetValue<string>(),
                }, transaction);

            // Any type other than D clears ExpDate; type F, for example, clears ExpDate but keeps
            // Complied.
            if (compType != "D")
            {
                form.SetFormPropertyAndActivate("ExpDate", null, transaction);
            }

            // Any type other than F forces Complied to N, so a D-type record keeps ExpDate and
            // ends with Complied N.
            if (compType != "F")
            {
                form.SetFormPropertyAndActivate("Complied", "N", transaction);
            }
        }

        public static Dictionary<string, List<CacheChange>> GetCacheChanges(ViewpointSystemConfig systemConfig,
            ILogger logger, long keyId)
        {
            // A null config is passed, which works because GetViewpointObject does not read it.
            var dataReader = new DataReader(systemConfig, logger, null);
            var compliance = dataReader.GetViewpointObject(keyId);
            var cacheChangesForTable = new Dictionary<string, List<CacheChange>>();

            if (compliance == null)
            {
                logger.Warn($"Could not find compliance record for KeyId:{keyId}");
            }
            else
            {
                // Yields one entry under the compliances cache path, keyed like "keyid/42" for
                // KeyID 42; otherwise the dictionary is returned empty after the warning.
                cacheChangesForTable.Add("po/2/data/compliances",
                    new List<CacheChange>()
                    {
                        new CacheChange()
                        {
                            Data = compliance, Key = $"keyid/{keyId}", Operation = "upsert"
                        }
                    });
            }

            return cacheChangesForTable;
        }

        public static string GetDescriptionFromCompCode(string compCode, IDbTransaction transaction)
        {
            // Returns null when no HQCP row has the code.
            return transaction.Connection.ExecuteScalar<string>("SELECT Description FROM HQCP WITH(nolock) WHERE CompCode = @CompCode",
                new
                {
                    CompCode = compCode
                }, transaction);
        }
    }
}
