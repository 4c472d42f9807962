/*
 * Handles a queued health-monitor action by parsing its input JSON, opening one database
 * connection and running, in a fixed order, each check whose key is present. The primary and
 * attachment connection-string checks run first, then the datatype security tests, then the return
 * setup, each DataTypeSecurity built with its matching SecurityType. All checks fill the same
 * Output. Any exception inside the connection block ends the run as Failed with the exception
 * message, dropping any partial output; otherwise the filled Output is returned as Successful.
 */
using System;
using Velrilin.Attachments.Vista.ActionProcessor;
using GnetLogger;
using PriviNia.Core.SystemInterface;
using PriviNia.Core;
using Velrilin.Core.InterfaceSystem;
using System.Data;
using Velrilin.Attachments.Vista.ConfigModels;
using System.Threading.Tasks;
using System.Threading;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.internal_api.v2.health_monitor.Models;

namespace Velrilin.Attachments.Vista.internal_api.v2.health_monitor.run
{
    public class Handler : ActionHandlerBase
    {
        private readonly IDbConnection connection;

        public Handler(
            ViewpointSystemConfig systemConfig,
            ILogger logger,
            IOrganizationContext organizationContext) : base(
            systemConfig,
            logger,
            organizationContext)
        {
        }

        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            var output = new Output();
            // Parsing happens before the try, so malformed InputJson throws out of this method
            // instead of returning Failed.
            var input = JObject.Parse(actionInstance.InputJson);

            try
            {
                // The connection is disposed when this block ends, before the outcome is built.
                using (var connection = GetOpenConnection())
                {
                    // A missing key skips that check and leaves its part of the output unset.
                    if (input["PrimaryConnectionStringTests"] != null)
                    {
                        var primaryConnectionString = new PrimaryConnectionString(input["PrimaryConnectionStringTests"]);
                        primaryConnectionString.Run(connection, ref output);
                    }

                    if (input["AttachmentConnectionStringTests"] != null)
                    {
                        var attachmentConnectionString = new AttachmentConnectionString(input["AttachmentConnectionStringTests"], SystemConfig);
                        attachmentConnectionString.Run(connection, ref output);
                    }

                    if (input["DataTypeSecurityTests"] != null)
                    {
                        var dataTypeSecurityTests = new DataTypeSecurity(input["DataTypeSecurityTests"], SecurityType._data, SystemConfig);
                        dataTypeSecurityTests.Run(connection, ref output);
                    }

                    // For this check the key's value is read as a boolean that turns the setup
                    // report on or off.
                    if (input["ReturnDataSecuritySetup"] != null)
                    {
                        var dataTypeSecurityTests = new DataTypeSecurity(input["ReturnDataSecuritySetup"], SecurityType._return, SystemConfig);
                        dataTypeSecurityTests.Run(connection, ref output);
                    }
                }
            }
            catch (Exception ex)
            {
                return QueuedActionHandlerOutcome.Failed(ex.Message);
            }
            return QueuedActionHandlerOutcome.Successful(output);
        }
    }
}
