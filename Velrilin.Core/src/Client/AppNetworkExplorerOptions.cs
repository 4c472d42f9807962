/*
 * Holds the base URL setting for the explorer client.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Velrilin.Core.Client
{
    public class AppNetworkExplorerOptions
    {
        public string BaseUrl { get; set; }
    }
}
