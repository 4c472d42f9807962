/*
 * Queued action handler that creates an IN location through the "INLocations" form inside one
 * database transaction. The input JSON is parsed and flattened, added as a new form record for its
 * INCo, filled from the input, given defaults and saved. Validation failures return a "Business
 * Error" outcome without committing. On success it commits and returns the KeyID, INCo and Loc of
 * the first saved record, plus a single upsert cache change for that record. Exceptions raised
 * inside the try block are logged and returned as an "Unexpected Error" outcome.
 */
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Core.InterfaceSystem;
using System;
using System.Collections.Generic;
using System.Linq;
using Velrilin.Attachments.Vista.FormToolingV2;
using System.Threading.Tasks;
using System.Threading;
using System.Data.SqlClient;

namespace Velrilin.Attachments.Vista._in.v2.locations.add
{
    public class AddLocationHandler : ActionHandlerBase
    {
        public AddLocationHandler(
            ViewpointSystemConfig systemConfig,
            ILogger logger,
            IOrganizationContext organizationContext)
            : base(systemConfig: systemConfig, logger: logger, organizationContext: organizationContext)
        {
        }

        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(
            ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            var inputJson = actionInstance.InputJson;
            var inputObject = JObject.Parse(inputJson);

            // Parsing and flattening run before the try block, so exceptions from them are not
            // turned into a Failed outcome by this handler.
            LocationsService.FlatInput(inputObject);
            try
            {
                using (var conn = GetOpenConnection())
                {
                    using (var transaction = conn.BeginTransaction())
                    {
                        var inLocationForm = FormFactory.LoadForm<Form>(formName: "INLocations", transaction: transaction);
                        // The new record's company is taken from the input's "INCo" value as an
                        // int.
                        inLocationForm.Add(transaction, inputObject.Value<int>("INCo"));
                        inLocationForm.SetFormPropertiesAndActivateFromJToken(
                            token: inputObject,
                            transaction: transaction);

                        // GLCo and TaxGroup are activated by name in addition to the properties
                        // set from the input.
                        inLocationForm.ActivateFormProperties(new string[] { "GLCo", "TaxGroup" });

                        // Defaults apply only when the input left these properties unset: Active
                        // becomes "Y" and WghtOpt becomes 0.
                        inLocationForm.ApplyDefaultValueIfNotSet("Active", "Y", transaction);
                        inLocationForm.ApplyDefaultValueIfNotSet("WghtOpt", 0, transaction);
                        var (success, outputRecords, validationResults) = inLocationForm.Save(transaction);
                        // Returning here leaves the using blocks without Commit, so the
                        // transaction is disposed uncommitted. Each validation result becomes one
                        // error naming its property.
                        if (!success)
                        {
                            return QueuedActionHandlerOutcome.Failed(new
                            {
                                Reason = "Business Error",
                                Errors = validationResults.Select(vr => new
                                {
                                    message = vr.ErrorMessage,
                                    propertyNames = new string[] { vr.ValidatedPropertyName },
                                    status = new
                                    {
                                    }
                                })
                            });
                        }
                        // Commit happens only after a successful Save.
                        transaction.Commit();
                        // First throws if Save returned no records; the catch below turns that
                        // into an "Unexpected Error" outcome.
                        var firstOutputRecord = outputRecords.First();
                        return QueuedActionHandlerOutcome.Successful(new
                        {
                            KeyID = firstOutputRecord["KeyID"],
                            INCo = firstOutputRecord["INCo"],
                            Loc = firstOutputRecord["Loc"],
                        }, GetCacheChanges(actionInstance, firstOutputRecord));
                    }
                }
            }
            catch (Exception e)
            {
                // The catch covers form loading, saving, commit and building the output, and
                // reports only the exception message to the caller.
                Logger.Error("Unexpected error: " + e.Message, e, null);
                return QueuedActionHandlerOutcome.Failed(new
                {
                    Reason = "Unexpected Error",
                    Errors = new object[] {
                        new {
                            message = e.Message,
                            propertyNames = new object[] {},
                            status = new {}
                        }
                    }
                });
            }
        }
        /// <summary>
        /// Builds one upsert keyed "keyid/{KeyID}" under the area
        /// "{Code}/{Version}/data/{UrlPart}"; for example, Code "in", Version 2 and UrlPart
        /// "locations" give "in/2/data/locations".
        /// </summary>
        static IDictionary<string, object> GetCacheChanges(ActionInstance actionInstance, IDictionary<string, object> savedRecord)
        {
            var changesBody = new[] { new { operation = "upsert", key = $"{"keyid"}/{ savedRecord["KeyID"]}", data =savedRecord } };
            var cacheAreaUrl = actionInstance.DataObjectAction.DataObject.SystemInterface.Code + "/" +
                $"{actionInstance.DataObjectAction.DataObject.SystemInterface.Version}" + "/" +
                "data" + "/" + actionInstance.DataObjectAction.DataObject.UrlPart;

            return new Dictionary<string, object> { { cacheAreaUrl, JArray.FromObject(changesBody) } };
        }
    }
}
