using System;
using Newtonsoft.Json.Linq;

namespace PriviNia.Core.Commands
{
    /// <summary>
    /// A system command sent from the cloud over SignalR: the handler is found by
    /// "SystemName/CommandName", and CommandData is read into the handler's request type.
    /// </summary>
    public class SystemCommandRequest
    {
        public Guid RequestId { get; set; }
        public int SystemId { get; set; }
        public string SystemName { get; set; }
        public string CommandName { get; set; }
        public JObject CommandData { get; set; }
    }
}
