/*
 * Applies an edit to an existing change order line inside one database transaction. The input JSON
 * goes through the line form. The saved line's key then yields its company, its natural key and
 * its parent header KeyID, and these feed the cache changes returned with a successful outcome.
 */
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Core.InterfaceSystem;
using Velrilin.Attachments.Vista.jc.v2.change_orders.data_access;
using Velrilin.Attachments.Vista.jc.v2.change_orders.form;

namespace Velrilin.Attachments.Vista.jc.v2.change_orders.chg_line
{
	public class ChangeLineChangeOrderHandler : ChangeOrderActionHandlerBase
	{
		public ChangeLineChangeOrderHandler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext)
			: base(systemConfig, logger, organizationContext)
		{
		}

		public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
		{
			var changeOrder = JObject.Parse(actionInstance.InputJson);

			using (var conn = GetOpenConnection())
			using (var transaction = conn.BeginTransaction())
			{
				// The form is built on the same transaction, so the line save and the parent
				// lookup share it. Nothing is kept unless Commit is reached.
				var (lineKey, errors) = await ChangeOrderLineItemForm.ChangeLine(changeOrder, GetChangeOrderItemForm(transaction), transaction);

				// A null key covers three cases: a missing record, a failed load and a failed
				// save. The messages are joined with commas.
				if (lineKey == null)
				{
					return ActionFailed(string.Join(",", errors), "", "Unexpected Error");
				}

				var jcCo = lineKey.Value<int>("JCCo");
				var changeOrderNaturalKey = lineKey.ToObject<ChangeOrderNaturalKey>();

				var parentKeyId = await ChangeOrderData.ParentKeyId(lineKey.Value<int>("KeyID"), transaction);

				var cacheChanges = GetCacheChanges(jcCo, changeOrderNaturalKey, parentKeyId);


				transaction.Commit();

				return QueuedActionHandlerOutcome.Successful(
						new
						{
							Outcome = true
						},
						cacheChanges
				);
			}
		}
	}
}
