/*
 * Returns three identifying values for a pending order. With no JsonProperty attributes, its JSON
 * names follow the property names and the serializer's naming settings.
 */
using PriviNia.Core;
using PriviNia.Core.ServiceConfigSchema.Attributes;
using PriviNia.Core.SchemaTools;
using Newtonsoft.Json;
using Newtonsoft.Json.Schema;
using Autofac;


namespace Velrilin.Attachments.Foundation.SystemInterface.po.v1._Models
{
    public class PendingPoOutput
    {
        public int row_unique_id { get; set; }

        public int company_no { get; set; }
        
        public string po_no { get; set; }
    }
}
