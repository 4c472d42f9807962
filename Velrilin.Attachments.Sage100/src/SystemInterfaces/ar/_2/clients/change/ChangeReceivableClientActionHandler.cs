/*
 * Changes an existing receivable client from a queued action by the same steps as the add handler.
 * It validates the input, maps it to the XML model, builds a ClientModRq element with empty
 * elements removed and a random requestID, submits it, and returns the read-back row as an upsert.
 * No record number is drawn; the ClientId goes to the mapper as received. The whole sequence runs
 * inside a try/catch, so any exception becomes a failed outcome instead of leaving the method.
 */
using AutoMapper;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Sage100.ConfigModels;
using Velrilin.Attachments.Sage100.DataAccess;
using Velrilin.Attachments.Sage100.Extensions;
using Velrilin.Attachments.Sage100.Mbxml;
using Velrilin.Attachments.Sage100.VelrilinPlatform;
using Velrilin.Attachments.Sage100.SystemInterfaces.ar._2.clients._Models;
using Velrilin.Core.InterfaceSystem;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace Velrilin.Attachments.Sage100.SystemInterfaces.ar._2.clients.change
{
    public class ChangeReceivableClientActionHandler : ActionHandlerBase
    {
        private readonly Sage100SystemConfig _systemConfig;
        private readonly IMbxmlClient _mbxmlApiClient;
        private readonly ILogger _logger;
        private readonly IMapper _mapper;

        public ChangeReceivableClientActionHandler(
            ILogger logger,
            IOrganizationContext organizationContext,
            Sage100SystemConfig systemConfig,
            IMbxmlClient mbxmlApiClient,
            IMapper mapper)
            : base(logger, organizationContext, systemConfig)
        {
            _systemConfig = systemConfig;
            _mbxmlApiClient = mbxmlApiClient;
            _logger = logger;
            _mapper = mapper;
        }

        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            // The try covers deserialization, opening the connection, submission, parsing the
            // response and reading the row back, so a throw from GetObjectId is also returned as a
            // failure.
            try
            {
                var newClientJson = JsonConvert.DeserializeObject<ReceivableClientJson>(actionInstance.InputJson);
                using (var connection = _systemConfig.GetOpenConnection())
                {
                    // The same ClientServices validation as the add path runs first, and a
                    // non-null error ends the action before anything is sent.
                    var validationError = await ClientServices.ValidateAsync(newClientJson, connection);
                    if (validationError != null)
                    {
                        return QueuedActionHandlerOutcome.Failed(validationError);
                    }
                    var newClientXmlData = _mapper.Map<ReceivableClientXml>(newClientJson);
                    var newClientXmlJson = JsonConvert.SerializeObject(newClientXmlData);
                    // The root is named ClientModRq, which selects modify rather than add for the
                    // same mapped payload.
                    var xml = JsonConvert.DeserializeXNode(newClientXmlJson, "ClientModRq").Root;

                    // An element whose text, including all its descendants, is empty is dropped.
                    var nodesToRemove = xml.Descendants().Where(node => string.IsNullOrEmpty(node.Value));
                    nodesToRemove?.Remove();

                    xml.AddNewAttribute("requestID", RandomInt());
                    var (requestMsg, responseMsg) = _mbxmlApiClient.SubmitRequest(xml);
                    var mbxmlStatus = new MbxmlStatus(responseMsg);
                    // An error status in the response is logged with both messages and returned as
                    // a failed outcome carrying only the status message.
                    if (mbxmlStatus.IsError())
                    {
                        _logger.ErrorResponse(requestMsg, responseMsg);
                        return QueuedActionHandlerOutcome.Failed(new ActionErrorResponseV1()
                        {
                            Code = "Unexpected Error",
                            Errors = new System.Collections.Generic.List<ActionError> {
                                  new ActionError { Text = mbxmlStatus.StatusMessage }
                              }
                        });
                    }
                    else
                    {
                        // The ObjectID is read from the ClientModRs reply, and the row is then
                        // read back by that ID, so the cache change reflects the stored client.
                        var objectId = GetObjectId(responseMsg);
                        var result = new ReceivableClientDataReader(_systemConfig, _logger).GetSage100Object(objectId);
                        var refJson = result["idnum"];
                        var refJsonObject = refJson;
                        var objectReference = new { idnum = refJsonObject, sage100_object_id = objectId };

                        var changes = GetCacheChanges(actionInstance, result, "upsert");
                        return QueuedActionHandlerOutcome.Successful(objectReference, changes);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception thrown in the try is turned into the platform's error object, so
                // the caller always gets an outcome.
                return QueuedActionHandlerOutcome.Failed(VelrilinPlatform.ActionFailure.GetErrorObject(ex));
            }
        }

        /// <summary>
        /// Walks MBXMLMsgsRs/ClientModRs/ObjectRef, throws when it is missing, and parses ObjectID
        /// as a long.
        /// </summary>
        private long GetObjectId(XElement element)
        {
            var elementRs = element.Element("MBXMLMsgsRs")?.Element("ClientModRs")?.Element("ObjectRef");
            if (elementRs == null)
            {
                throw new System.Exception($"Unexpected response ClientModRs: {element}");
            }

            return long.Parse(elementRs.Element("ObjectID").Value);
        }

        private static readonly System.Random SharedRandom = new System.Random();

        /// <summary>
        /// One shared Random is seeded once, so requestIDs made close together do not repeat its seed.
        /// </summary>
        private static int RandomInt()
        {
            // The lock serializes use of the shared Random, which is not safe to call from several
            // threads at once.
            lock (SharedRandom)
            {
                return SharedRandom.Next();
            }
        }
    }
}
