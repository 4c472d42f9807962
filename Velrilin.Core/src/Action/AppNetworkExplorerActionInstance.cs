/*
 * A mutable record of one action instance as the explorer client returns it in pages. It carries
 * the action's id, status text, JSON input, output and context, timestamps, and the app, path and
 * URL parts that locate it.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;

namespace Velrilin.Core.Action
{
    public class AppNetworkExplorerActionInstance
    {
        public Guid Id { get; set; }

        public string Status { get; set; }

        /// <summary>
        /// Input, output and context are kept as raw JSON objects, so any payload shape fits
        /// without a typed model.
        /// </summary>
        public JObject InputData { get; set; }

        public JObject OutputData { get; set; }

        public JObject Context { get; set; }

        public DateTimeOffset CreatedUtc { get; set; }

        public DateTimeOffset ModifiedUtc { get; set; }

        public string ActionPath { get; set; }

        public string DataObjectUrlPart { get; set; }

        public string ActionUrlPart { get; set; }

        public string App { get; set; }

        public int DataObjectActionId { get; set; }
    }
}
