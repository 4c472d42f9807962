/*
 * Returns an originating project's id and number, candidate projects as raw JSON objects, and the
 * connecting system's name.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace PriviNia.Core.Cdx
{
    public class SelectProjectCdxResponse
    {
        public string OriginatingSystemProjectId { get; set; }
        public string OriginatingSystemProjectNumber { get; set; }
        public IEnumerable<JObject> ProcoreProjects { get; set; }
        public string ConnectingSystemName { get; set; }
    }
}
