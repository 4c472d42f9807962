/*
 * Base for queued action handlers: subclasses implement HandleQueuedActionAsync and use the
 * logger, organization context and system configuration that the constructor stores. The static
 * helpers turn results into cache-change payloads, which are dictionaries mapping one data path to
 * a list of SyncOperation entries, and into a small attachment response object.
 */
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Sage100.ConfigModels;
using Velrilin.Attachments.Sage100.VelrilinPlatform;
using Velrilin.Core.InterfaceSystem;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Sage100
{
    public abstract class ActionHandlerBase : IQueuedActionHandler
    {
        public abstract Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, System.Threading.CancellationToken cancellationToken);
        protected ILogger Logger { get; }
        protected IOrganizationContext OrganizationContext { get; }
        protected Sage100SystemConfig SystemConfig { get; }

        protected ActionHandlerBase(ILogger logger, IOrganizationContext organizationContext, Sage100SystemConfig sage100SystemConfig)
        {
            this.Logger = logger;
            this.OrganizationContext = organizationContext;
            this.SystemConfig = sage100SystemConfig;
        }

        protected static object GetCacheChanges(ActionInstance actionInstance, JToken changes, string operation = "upsert")
        {
            // The key joins the data object's system interface code, version and URL part; for
            // example, code "ABC", version 1 and URL part "orders" give "ABC/1/data/orders".
            var path = $"{actionInstance.DataObjectAction.DataObject.SystemInterface.Code}/{actionInstance.DataObjectAction.DataObject.SystemInterface.Version}/data/{actionInstance.DataObjectAction.DataObject.UrlPart}";
            return new Dictionary<string, object>
            {
                { path, JArray.FromObject(
                    new[] {
                        new SyncOperation(operation, changes),
                    })
                }
            };
        }
        protected static Dictionary<string, IEnumerable<SyncOperation>> GetCacheChanges(ActionInstance actionInstance, IEnumerable<JToken> changes, string operation)
        {
            var path = $"{actionInstance.DataObjectAction.DataObject.SystemInterface.Code}/{actionInstance.DataObjectAction.DataObject.SystemInterface.Version}/data/{actionInstance.DataObjectAction.DataObject.UrlPart}";
            return new Dictionary<string, IEnumerable<SyncOperation>>
            {
                { path, changes.Select(change=> new SyncOperation(operation, change))
                }
            };
        }
        protected static object GetDmAttachmentCacheChanges(JToken changes, string operation)
        {
            // This path does not depend on any data object, so every attachment change is keyed to
            // the same collection.
            var path = $"dm/2/data/attachments";
            return new Dictionary<string, object>
            {
                { path, JArray.FromObject(
                    new[] {
                        new SyncOperation(operation, changes),
                    })
                }
            };
        }
        protected static object GetDocumentAttachmentResponse(JObject attachment)
        {
            // attachment_id must be present and numeric, or this throws; details must hold at
            // least one entry, while a missing idnum or file link becomes null.
            return new
            {
                doc_id = attachment["idnum"]?.ToString(),
                attachment_id = long.Parse(attachment["attachment_id"].ToString()),
                url = attachment["details"][0]["attachment_file_link"]?.ToString()
            };
        }
    }
}
