/*
 * Models a page of queued actions, with Limit, Offset and Next alongside the list of items. Each
 * item carries its identity, its codes, its JSON payload as a JToken, its timestamps, its status,
 * its data object keys and its partner system organization.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Velrilin.Core.InterfaceSystem;

namespace PriviNia.Core.SystemInterface
{
    public class QueuedActions
    {
        public int Limit { get; set; }
        public int Offset { get; set; }
        public List<QueuedAction> Data { get; set; }
        public string Next { get; set; }
    }

    public class QueuedAction
    {
        public System.Guid Id { get; set; }
        public string DataObjectCode { get; set; }
        public string SubscriberCode { get; set; }
        public string ActionCode { get; set; }
        public JToken Data { get; set; }
        public System.DateTime CreatedUtc { get; set; }
        public System.DateTime ModifiedUtc { get; set; }
        public string Status { get; set; }
        public List<DataObjectKey> Keys { get; set; }
        public Velrilin.Core.Organization PartnerSystem { get; set; }
    }
}
