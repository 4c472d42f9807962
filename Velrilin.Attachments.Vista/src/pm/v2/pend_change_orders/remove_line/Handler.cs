/*
 * Removes one pending change order item and its dependent rows within the caller's transaction.
 * The item is found by KeyID or by its natural key, loaded into the item form, and refused if it
 * is approved. Otherwise its rows in PMOL, PMOM and PMOA are deleted, then the PMOI item row
 * itself. ActionErrorException becomes a failed response with its own errors. Any other exception
 * is logged and returned as an Unexpected Error carrying the exception message.
 */
using Dapper;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ConfigModels;
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using GnetLogger;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.pm.v2.pend_change_orders._DataAccess;
using Velrilin.Attachments.Vista.pm.v2.pend_change_orders._Form;
using Velrilin.Attachments.Vista.pm.v2.pend_change_orders._Models;
using Velrilin.Attachments.Vista.pm.v2.pend_change_orders._Utils;
using Velrilin.Attachments.Vista.Exceptions;
using PriviNia.Core.SystemInterface;

namespace Velrilin.Attachments.Vista.pm.v2.pend_change_orders.remove_line
{
  public class Handler : FormBasedActionHandler<ActionSuccess>
  {
    public Handler(ViewpointSystemConfig systemConfig, ILogger logger, PriviNia.Core.IOrganizationContext organizationContext) : base(systemConfig, logger, organizationContext)
    {
    }

    protected override async Task<FormResult<ActionSuccess, ActionErrorResponseV1>> HandleQueuedActionAsync(FormTooling.Form form, IDbTransaction transaction, JObject inputObject)
    {
      try
      {
        var keyObj = GetPcoLineFromKeyObject(inputObject["__key"], transaction);

        if (keyObj == null)
        {
          return NotFound().WithError("__key", "No records for provided key found in Vista DB");
        }

        // A lookup that yields no positive KeyID is reported as unexpected input, with the whole
        // request JSON in the message.
        if (keyObj.KeyID <= 0)
        {
          throw new ActionErrorException("KeyID", $"Unexpected input: {inputObject}");
        }

        // A failed form load stops the removal before anything is deleted and is returned as a bad
        // request on __key.
        var (success, errorMessage) = form.Load(keyObj.KeyID, transaction);
        if (!success)
        {
          return BadRequest().WithError("__key", errorMessage);
        }

        var isApproved = await PcoLinesData.IsLineApproved(keyObj.KeyID, transaction);
        if (isApproved)
        {
          return BadRequest().WithError("Status", "This pending change order item is approved.");
        }

        // Child rows go first because DeleteChildren finds them by joining to the PMOI row. Once
        // that row is gone, the join matches nothing and the children would stay behind.
        await DeleteChildren("PMOL", keyObj.KeyID, transaction);
        await DeleteChildren("PMOM", keyObj.KeyID, transaction);
        await DeleteChildren("PMOA", keyObj.KeyID, transaction);

        await Delete(keyObj.KeyID, transaction);

        var cacheChanges = new SuccessResponseBuilder(SystemConfig, Logger).GetCacheChanges(keyObj, "upsert");
        var actionSuccess = new ActionSuccess() { Success = true };
        return Success(actionSuccess, cacheChanges);
      }
      catch (ActionErrorException e)
      {
        return Failed(e.ErrorResponse);
      }
      catch (Exception e)
      {
        Logger.Error(e.Message, e);
        return Failed(new ActionErrorResponseV1
        {
          Code = "Unexpected Error",
          Errors = new List<ActionError> {
            new ActionError { Text = e.Message}
          }
        });
      }
    }

    private PcoLineKey GetPcoLineFromKeyObject(JToken key, IDbTransaction transaction)
    {
      // A KeyID in the key object takes precedence. Without one, the natural key fields in the
      // same object are used for the lookup.
      var keyID = key.Value<int?>("KeyID");
      if (keyID != null)
      {
        return new PcoLineKey(PcoLinesData.GetLineByKeyID((int)keyID, transaction));
      }
      else
      {
        return new PcoLineKey(PcoLinesData.GetLineByNaturalKey(new PcoLineKey(key), transaction));
      }
    }

    private async Task Delete(long keyId, IDbTransaction transaction)
    {
      await transaction.Connection.ExecuteAsync("DELETE FROM PMOI WHERE KeyID = @keyId", new { keyId }, transaction);
    }

    private async Task DeleteChildren(string tableName, long keyId, IDbTransaction transaction)
    {
      // The table name is placed in the SQL text, while keyId stays a parameter. The five-column
      // join picks the child rows that belong to the one item.
      await transaction.Connection.ExecuteAsync($@"
                    DELETE c
                    FROM {tableName} c JOIN PMOI i ON
                        c.PMCo = i.PMCo AND
                        c.Project = i.Project AND
                        c.PCOType = i.PCOType AND
                        c.PCO = i.PCO AND
                        c.PCOItem = i.PCOItem
                    WHERE i.KeyID = @keyId
                ", new { keyId }, transaction);
    }

    protected override FormTooling.Form CreateForm(IDbTransaction transaction)
    {
      return new ItemFormDataHandler(SystemConfig, Logger).CreateForm(transaction);
    }
  }
}
