/*
 * Adds a pending change order header. The header form handler builds the form and performs the
 * insert inside the given transaction. The returned key is reported back as an upsert cache
 * change.
 */
using Newtonsoft.Json.Linq;
using System.Data;
using System.Threading.Tasks;
using PriviNia.Core.SystemInterface;
using GnetLogger;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.pm.v2.pend_change_orders._Form;
using Velrilin.Attachments.Vista.FormTooling;
using Velrilin.Attachments.Vista.pm.v2.pend_change_orders._Models;
using Velrilin.Attachments.Vista.pm.v2.pend_change_orders._Utils;
using Velrilin.Attachments.Vista.Exceptions;

namespace Velrilin.Attachments.Vista.pm.v2.pend_change_orders.add
{
  public class Handler : FormBasedActionHandler<PcoKey>
  {
    private readonly HeaderFormDataHandler _headerFormDataHandler;
    public Handler(ViewpointSystemConfig systemConfig, ILogger logger, PriviNia.Core.IOrganizationContext organizationContext) : base(systemConfig, logger, organizationContext)
    {
      _headerFormDataHandler = new HeaderFormDataHandler(systemConfig, logger);
    }

    protected override async Task<FormResult<PcoKey, ActionErrorResponseV1>> HandleQueuedActionAsync(Form form, IDbTransaction transaction, JObject entryObject)
    {
      try
      {
        // Add returns the key of the new record, which both the cache change and the success
        // response use.
        var responseKey = _headerFormDataHandler.Add(form, transaction, entryObject);
        var cacheChanges = new SuccessResponseBuilder(SystemConfig, Logger).GetCacheChanges(responseKey, "upsert");
        return Success(responseKey, cacheChanges);
      }
      catch (ActionErrorException e)
      {
        // A validation failure raised as ActionErrorException becomes a failed result carrying its
        // error response. Any other exception leaves this method unhandled.
        return Failed(e.ErrorResponse);
      }
    }

    protected override Form CreateForm(IDbTransaction transaction)
    {
      return _headerFormDataHandler.CreateForm(transaction);
    }
  }
}
