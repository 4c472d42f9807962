/*
 * Deletes one vendor compliance record from APVC inside a transaction and reports a delete cache
 * change. The input's __key may hold a KeyID or the natural key fields. The KeyID is resolved
 * first, and when the key carries a KeyID field, the natural key is reread from the row before
 * deletion because the PO/SL update needs it. The transaction commits only after the delete and
 * any optional Delete call to vspAPAddComplianceToPOSL succeed. Exceptions become failed outcomes
 * instead of propagating.
 */
using Dapper;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Core.InterfaceSystem;
using System;
using System.Collections.Generic;
using GnetLogger;
using System.Data;
using System.Data.SqlClient;
using System.Threading.Tasks;
using GnetLogger.Models;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ap.v2.vendor_compliances._DataAccess;
using Velrilin.Attachments.Vista.ap.v2.vendor_compliances._Models;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ExtensionMethods;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;

namespace Velrilin.Attachments.Vista.ap.v2.vendor_compliances.remove
{
  public class Handler : ActionHandlerBase
  {
    public Handler(ViewpointSystemConfig systemConfig, GnetLogger.ILogger logger, IOrganizationContext organizationContext) : base(systemConfig, logger, organizationContext)
    {
    }

    public override Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, System.Threading.CancellationToken cancellationToken)
    {
      // Runs the synchronous handler and wraps its outcome in an already completed task.
      return Task.FromResult(HandleQueuedAction(actionInstance, cancellationToken));
    }

    public override QueuedActionHandlerOutcome HandleQueuedAction(ActionInstance actionInstance, System.Threading.CancellationToken cancellationToken)
    {
      try
      {
        var inputObject = JObject.Parse(actionInstance.InputJson);
        // Captured before RetrieveKeyId removes __key from inputObject; this reference still
        // points at the key object after that removal.
        var naturalKey = inputObject.Value<JObject>("__key");

        using (var conn = GetOpenConnection())
        {
          using (var tran = conn.BeginTransaction())
          {
            var keyId = RetrieveKeyId(inputObject, tran);
            // Runs before Remove, because the natural key can only be read while the row still
            // exists. For example, a key of KeyID 0 plus natural fields that resolves to 57 has 57
            // written back, and GetNaturalKey then reads row 57.
            if (naturalKey.ContainsKey("KeyID"))
            {
              naturalKey["KeyID"] = keyId;
              naturalKey = GetNaturalKey(tran, naturalKey);
            }

            // Remove is true only if the DELETE affected a row; otherwise the action fails as Not
            // Found through the transaction-aware ActionFailed overload.
            var success = Remove(keyId, tran);
            if (!success)
            {
              return ActionFailed(tran, "No records for provided key found in Vista DB", string.Empty, "Not Found");
            }

            // Update POs
            var updatePO = inputObject.Value<string>("__updatePO");
            var updateSL = inputObject.Value<string>("__updateSL");
            // Only a flag equal to exactly Y triggers the update; a missing flag or any other
            // value skips it.
            if (updatePO == "Y" || updateSL == "Y")
            {
              var apco = naturalKey.Value<int>("APCo");
              var vendor = naturalKey.Value<int>("Vendor");
              var compCode = naturalKey.Value<string>("CompCode");
              var vendorGroup = naturalKey.Value<int>("VendorGroup");

              // Only the key fields are sent with the Delete operation; the three status values
              // that the change handler passes are null here.
              var spResults = StoredProcedures.vspAPAddComplianceToPOSL(
                  apco, vendorGroup, vendor, compCode,
                  null,
                  null, 
                  null,
                  AddComplianceToPOSLEnum.Delete.ToString(),
                  updatePO, updateSL,
                  tran);
              var slRetCd = spResults.Result;
              var slMessage = spResults.Message;

              // A nonzero return code fails the action and returns before Commit, so the delete is
              // never committed.
              if (slRetCd != 0) { return ActionFailed(slMessage, "", "Unexpected Error"); }
            }

            // A delete cache change carries only its key and operation, with no row data.
            var cacheChanges = new Dictionary<string, List<CacheChange>>()
            {
              {
                  "ap/2/data/vendor_compliances",new List<CacheChange>(1)
                  {
                      new CacheChange()
                      {
                          Key = $"keyid/{keyId}",
                          Operation = "delete"
                      }
                  }
              }
            };

            // Commit comes last, after the delete and any PO/SL update have succeeded.
            tran.Commit();
            return QueuedActionHandlerOutcome.Successful(
                new { success = true },
                cacheChanges
            );
          }
        }
      }
      catch (InvalidOperationException ex)
      {
        // An InvalidOperationException can come from three places, all reported as Not Found.
        // RetrieveKeyId throws one for an unresolved key, QueryFirst when no row has the KeyID,
        // and QuerySingleOrDefault when several rows match.
        Logger.Warn(ex.Message, ex);
        return ActionFailed("No records for provided key found in Vista DB", string.Empty, "Not Found");
      }
      catch (Exception ex)
      {
        // Any other exception, such as the one thrown when __key is missing, is reported as Bad
        // Request with its message and stack trace.
        Logger.Warn(ex.Message, ex);
        return ActionFailed(ex.Message, ex.StackTrace, "Bad Request");
      }
    }

    /// <summary>
    /// Reads APCo, VendorGroup, Vendor and CompCode for the key's KeyID and converts the row to a
    /// JObject, so the PO/SL step can read them with Value&lt;T&gt;.
    /// </summary>
    private JObject GetNaturalKey(IDbTransaction tran, JObject keyToken)
    {
      // Get natural keys using key id
      return JObject.FromObject(tran.Connection.QueryFirst(
          "SELECT APCo, VendorGroup, Vendor, CompCode from APVC (nolock) where KeyID = @KeyID",
          new { KeyID = keyToken.Value<long>("KeyID") },
          tran));
    }

    /// <summary>
    /// Returns true when the DELETE affected at least one row.
    /// </summary>
    protected static bool Remove(long KeyId, IDbTransaction transaction)
      => transaction.Connection.Execute(RemoveSql, new { KeyId }, transaction) > 0;

    private static string RemoveSql => @"
        DELETE FROM APVC WHERE KeyID = @KeyId
      ";

    /// <summary>
    /// Returns vendor compliance keyId value from inputObject token for update and delete
    /// </summary>
    private long RetrieveKeyId(JObject entryObject, IDbTransaction transaction)
    {
      // A zero KeyID, from a null key or no matching row, throws InvalidOperationException, which
      // the caller maps to Not Found. __key is removed before that check.
      var keyId = GetVendorCompliencesKeyId(
          entryObject.SelectToken("__key").ToObject<VendorComplianceKey>(),
          transaction);

      entryObject.Remove("__key");

      if (keyId == 0)
      {
        throw new InvalidOperationException();
      }

      return keyId;
    }

    /// <summary>
    /// Same resolution rules as VendorComplianceDataAccess.GetVendorComplianceKeyId: a null key
    /// gives 0, and a nonzero KeyID is returned unchanged. Otherwise the natural key is queried,
    /// giving 0 when no row matches.
    /// </summary>
    private long GetVendorCompliencesKeyId(VendorComplianceKey vendorComplienceKey, IDbTransaction transaction)
    {
      if (vendorComplienceKey == null) { return 0; }

      if (vendorComplienceKey.KeyID != 0)
      {
        return vendorComplienceKey.KeyID;
      }

      return transaction.Connection.QuerySingleOrDefault<long>(@"
          SELECT KeyID FROM [APVC]
            WHERE 
              APCo = @APCo AND
              VendorGroup = @VendorGroup AND
              Vendor  = @Vendor AND
              CompCode = @CompCode",
          vendorComplienceKey,
          transaction);
    }
  }
}
