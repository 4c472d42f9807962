/*
 * Adds a receivable client from a queued action. The input JSON is validated against the database,
 * and the client is given the next reccln record number when it has none. It is then mapped to the
 * XML model, turned into a ClientAddRq element with empty elements stripped, stamped with a random
 * requestID and submitted through the MBXML client. An error status is logged and returned as a
 * failed outcome. On success, the new ObjectID is read from the response, the stored row is read
 * back, and the handler returns its idnum with an upsert cache change. One connection stays open
 * for the whole sequence, and exceptions are not caught here.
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
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace Velrilin.Attachments.Sage100.SystemInterfaces.ar._2.clients.@add
{
    public class AddReceivableClientActionHandler : ActionHandlerBase
    {
        private readonly Sage100SystemConfig _systemConfig;
        private readonly IMbxmlClient _mbxmlApiClient;
        private readonly ILogger _logger;
        private readonly IMapper _mapper;

        public AddReceivableClientActionHandler(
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
            var newClientJson = JsonConvert.DeserializeObject<ReceivableClientJson>(actionInstance.InputJson);
            using (var connection = _systemConfig.GetOpenConnection())
            {
                // Validation runs before a record number is drawn, so rejected input does not use
                // one up.
                var validationError = await ClientServices.ValidateAsync(newClientJson, connection);
                if (validationError != null)
                {
                    return QueuedActionHandlerOutcome.Failed(validationError);
                }
                //If this operation runs into errors and the system throw an exception, the MutexDataAccess is not rolled back. Leaving a gap in sequence.
                if (newClientJson.ClientId == null)
                {
                    // This only happens when the caller left ClientId null; a supplied ID is sent
                    // as given.
                    newClientJson.ClientId = MutexDataAccess.QueryNextRecNum("reccln", connection);
                }

                var newClientXmlData = _mapper.Map<ReceivableClientXml>(newClientJson);
                var newClientXmlJson = JsonConvert.SerializeObject(newClientXmlData);
                // The serialized model is wrapped in a root named ClientAddRq, and Root is that
                // element, so the mapped fields become its children.
                var xml = JsonConvert.DeserializeXNode(newClientXmlJson, "ClientAddRq").Root;

                // Value joins all descendant text, so an element whose children are all empty is
                // removed as well, not just empty leaf elements.
                var nodesToRemove = xml.Descendants().Where(node => string.IsNullOrEmpty(node.Value));
                nodesToRemove?.Remove();

                // The requestID comes from the Random shared by this class.
                xml.AddNewAttribute("requestID", RandomInt());
                var (requestMsg, responseMsg) = _mbxmlApiClient.SubmitRequest(xml);
                var mbxmlStatus = new MbxmlStatus(responseMsg);

                // Failure is judged from the status in the response, not from an exception; an
                // error status returns a failed outcome with the status message as its only error
                // text.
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
                    var objectId = GetObjectId(responseMsg);
                    // The client is read back from the database by the object ID from the
                    // response, so the result and the cache change reflect the row as it was
                    // stored.
                    var result = new ReceivableClientDataReader(_systemConfig, _logger).GetSage100Object(objectId);
                    var refJson = result["idnum"];
                    var refJsonObject = refJson;
                    // The reference pairs the database idnum with the Sage 100 object ID.
                    var objectReference = new { idnum = refJsonObject, sage100_object_id = objectId };

                    var changes = GetCacheChanges(actionInstance, result, "upsert");
                    return QueuedActionHandlerOutcome.Successful(objectReference, changes);
                }
            }
        }

        /// <summary>
        /// Walks MBXMLMsgsRs/ClientAddRs/ObjectRef and throws when that path is missing. A missing
        /// ObjectID element or a non-numeric value also throws, and this handler lets the exception
        /// out to its caller.
        /// </summary>
        private long GetObjectId(XElement element)
        {
            var elementRs = element.Element("MBXMLMsgsRs")?.Element("ClientAddRs")?.Element("ObjectRef");
            if (elementRs == null)
            {
                throw new System.Exception($"Unexpected response ClientAddRq: {element}");
            }

            return long.Parse(elementRs.Element("ObjectID").Value);
        }

        private static readonly System.Random SharedRandom = new System.Random();

        /// <summary>
        /// One shared Random is seeded once, so requestIDs made in quick succession do not repeat its seed.
        /// </summary>
        private static int RandomInt()
        {
            // System.Random is not thread-safe, so the lock keeps concurrent callers from using
            // the shared instance at the same time.
            lock (SharedRandom)
            {
                return SharedRandom.Next();
            }
        }
    }
}
