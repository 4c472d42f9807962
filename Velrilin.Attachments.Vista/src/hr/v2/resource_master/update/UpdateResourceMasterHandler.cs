/*
 * Updates an existing HR resource master row from a flattened queued-action input. NormalizeKey
 * first looks the row up in bHRRM by KeyID or by HRCo plus HRRef, and replaces the three key
 * values in the input with the row's own values. DatabaseMutator then updates every non-key
 * column, matching on KeyID, inside a transaction. The row is read back, the transaction is
 * committed, and the keys plus a cache upsert are returned. Key lookup problems are reported
 * against __key, and everything else as an Unexpected Error.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dapper;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.Exceptions;
using Velrilin.Attachments.Vista.ExtensionMethods;
using Velrilin.Core.InterfaceSystem;

namespace Velrilin.Attachments.Vista.hr.v2.resource_master.update
{
    public class UpdateResourceMasterHandler : ActionHandlerBase
    {
        public UpdateResourceMasterHandler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext)
            : base(systemConfig, logger, organizationContext) { }

        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            var input = JObject.Parse(actionInstance.InputJson);
            var hrResourceAsJObject = input.Flatten();

            try
            {
                // Dapper's QuerySingleAsync throws InvalidOperationException when zero rows or
                // more than one row match. For example, if KeyID 5 is one row and the HRCo/HRRef
                // pair matches a different row, two rows come back and this becomes a key error.
                await NormalizeKey(hrResourceAsJObject);
            }
            catch (InvalidOperationException ioe)
            {
                var message = "Key Error: " + ioe.Message;
                Logger.Error(message);
                return ActionFailed(message, "__key", "UserDefined");
            }
            // The object is built after normalization, so its KeyID is the database's value rather
            // than the input's.
            var hrResource = hrResourceAsJObject.ToObject<HrResource>()!;

            try
            {
                using (var conn = GetOpenConnection())
                using (var trans = conn.BeginTransaction())
                {
                    // KeyID is the only match column. HRCo and HRRef are excluded from the updated
                    // columns by ColumnsToUpdate, so they are never changed.
                    await DatabaseMutator.Update(hrResource, ColumnsToUpdate(hrResourceAsJObject), new List<string> { "KeyID" }, hrResourceAsJObject.ToObject<Dictionary<string, object>>()!, null, conn, trans);

                    var reader = new DataReader(SystemConfig, Logger);
                    var savedRecord = reader.GetViewpointObject(hrResource.KeyID);

                    trans.Commit();
                    return QueuedActionHandlerOutcome.Successful(GetDataObject(hrResource), GetCacheChanges(savedRecord, actionInstance));
                }
            }
            catch (KeyException ke)
            {
                var message = "Key Error: " + ke.Message;
                Logger.Error(message);
                return ActionFailed(message, "__key", "UserDefined");
            }
            catch (Exception exception)
            {
                var message = "Unexpected error: " + exception.Message;
                Logger.Error(message);
                return ActionFailed(message, "", "Unexpected Error");
            }
        }

        /// <summary>
        /// After this runs, the input carries the matched row's KeyID, HRCo and HRRef, whichever
        /// identification the caller supplied.
        /// </summary>
        private async Task NormalizeKey(JObject hrResourceAsJObject)
        {
            var inputKeyId = hrResourceAsJObject.Value<int>("KeyID");
            var inputHrCo = hrResourceAsJObject.Value<int>("HRCo");
            var inputHrRef = hrResourceAsJObject.Value<int>("HRRef");

            using (var conn = GetOpenConnection())
            {
                (int keyId, int hrCo, int hrRef) = await conn.QuerySingleAsync<(int KeyID, int HRCo, int HRRef)>(@"
                SELECT KeyID Item1, HRCo Item2, HRRef Item3
                FROM bHRRM
                WHERE
                    KeyID = @KeyID
                    OR (HRCo = @HRCo AND HRRef = @HRRef)
                ", new { KeyID = inputKeyId, HRCo = inputHrCo, HRRef = inputHrRef });
                hrResourceAsJObject["KeyID"] = keyId;
                hrResourceAsJObject["HRCo"] = hrCo;
                hrResourceAsJObject["HRRef"] = hrRef;
            }
        }

        private static object GetDataObject(HrResource hrResource)
        {
            return new
            {
                hrResource.KeyID,
                hrResource.HRCo,
                hrResource.HRRef
            };
        }

        private List<string> ColumnsToUpdate(JObject hrResourceAsJObject)
        {
            var Keys = new List<string> { "KeyID", "HRCo", "HRRef" };
            // The key names are filtered out. For example, properties KeyID, HRCo, HRRef, Email
            // and Phone give [Email, Phone].
            return hrResourceAsJObject.Properties().Where(p => !Keys.Contains(p.Name)).Select(p => p.Name).ToList();
        }

        /// <summary>
        /// The cache item key is taken from the read-back record's KeyID, not from the input.
        /// </summary>
        private static Dictionary<string, object> GetCacheChanges(JToken hrResource, ActionInstance actionInstance)
        {
            var changes = new[]
            {
                // Add the new object to the Cache, ready for immediate availability in Cognito.
                new { op = "upsert", itemKey = $"keyid/{hrResource["KeyID"]}", value = hrResource }
            };
            var baseKey = $"{actionInstance.DataObjectAction.DataObject.SystemInterface.Code}/{actionInstance.DataObjectAction.DataObject.SystemInterface.Version}" +
                          $"/data/{actionInstance.DataObjectAction.DataObject.UrlPart}";
            return new Dictionary<string, object>
            {
                [baseKey] = JArray.FromObject(changes),
            };
        }
    }
}
