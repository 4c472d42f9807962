/*
 * Handles adding a single GL journal batch entry. Before the entry is saved, it stamps the batch
 * month onto the form and fills two defaults. After the save, it reads the saved GLDB row back by
 * KeyID and turns it into one upsert cache change. Both steps are overrides, so the base class
 * decides when they run, using the fixed codes and endpoint passed to it in the constructor.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading.Tasks;
using GnetLogger;
using PriviNia.Core;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor.BatchEntryOperations.v1;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormTooling;

namespace Velrilin.Attachments.Vista.gl.v2.trans_batch_entries.add
{
    public class Handler : BatchEntryAddHandlerBase
    {
        public Handler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) : base(systemConfig, logger, organizationContext, "GLDB", "gl/2/data/trans_batch_entries", "GLJE", null,false)
        { }

        /// <summary>
        /// Property 1 is always set from the batch config's month. The two defaults are applied
        /// only when the caller has not set those fields, so a caller-supplied BatchTransType or
        /// Source wins.
        /// </summary>
        protected override async Task<BaseEventReturn> BeforeBatchEntryAction(BatchEntryConfig batchEntryConfig, JObject inputJObject, Form form, System.Data.IDbTransaction transaction)
        {
            form.SetProperty(1, batchEntryConfig.Mth, transaction);
            form.ApplyDefaultValueIfNotSet("BatchTransType", "A", transaction);
            form.ApplyDefaultValueIfNotSet("Source", "GL Jrnl", transaction);
            return new BaseEventReturn() { Success = true };
        }

        protected override Dictionary<string, List<Vista.ActionProcessor.CacheChange>> GetCacheChanges(int keyID, System.Data.IDbConnection conn)
        {
            // Rows come back filtered to the saved entry's KeyID, with trailing whitespace trimmed
            // from GLAcct.
            var gLDBFull = conn.QueryForJObjectWithCustomFields(@"SELECT *
                        FROM GLDB WITH (NOLOCK) 
                        WHERE KeyID = @keyID
                        ORDER BY Co, Mth, BatchId, BatchSeq",
                new Dictionary<string, object>
                {
                    ["@keyID"] = keyID
                },
                propertyOperations: new Dictionary<string, System.Func<Newtonsoft.Json.Linq.JProperty, Newtonsoft.Json.Linq.JProperty>>
                {
                    {"GLAcct", ExtensionMethods.JPropertyExtensions.TrimTrailingWhiteSpace }
                });
            var changes = new Dictionary<string, List<Vista.ActionProcessor.CacheChange>>();
            // A missing row is only logged. The method then returns an empty dictionary, so no
            // cache change is produced for that KeyID.
            if (gLDBFull == null)
            {
                Logger.Warn($"Could not find batch entry record for KeyId:{keyID}");
            }
            else
            {
                // Only the first row is used. It is sent as an upsert keyed "keyid/{keyID}", for
                // example keyid/42 for KeyID 42.
                var obj = JObject.FromObject(System.Linq.Enumerable.FirstOrDefault(gLDBFull));
                changes.Add(_BatchEntryConfig.CacheChangesEndpoint, new List<Vista.ActionProcessor.CacheChange>
                    {
                        new Vista.ActionProcessor.CacheChange
                        {
                            Data = obj,
                            Key = $"keyid/{keyID}",
                            Operation = "upsert"
                        }
                    });
            }

            return changes;
        }
    }
}
