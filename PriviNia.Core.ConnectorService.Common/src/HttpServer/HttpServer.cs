/*
 * Declares a public class whose only member is an empty parameterless constructor.
 */
using System.Net.Http;
using System.Net.Http.Headers;

using PriviNia.Core.ConnectorService.Common.HttpServer.Models;

using Newtonsoft.Json;

namespace PriviNia.Core.ConnectorService.Common.HttpServer {
    public class HttpServer
    {
        public HttpServer()
        {
        }
    }
}
