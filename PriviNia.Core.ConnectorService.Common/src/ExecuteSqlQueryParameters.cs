/*
 * Data carriers for running a SQL query: the connection, a query file path, named parameters,
 * credentials, a root URL and a timeout, plus the outcome.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace PriviNia.Core.ConnectorService.Common
{
    
    public class ExecuteSqlQueryParameters
    {
        public string ConnectionString { get; set; }
        public PriviNia.Core.ApiSystemModels.RemoteDatabaseQueryConnection ConnectionType { get; set; }
        public string SqlQueryFilePath { get; set; }

        public Dictionary<string, object> Parameters { get; set; }

        public string Username { get; set; }
        public string Password { get; set; }

        public string RootUrl { get; set; }
       

        public int SqlTimeout { get; set; } = 120;

       
    }

    public class ExecuteSqlQueryResult
    {
        /// <summary>
        /// Success depends only on UploadFileId being set, whatever ExceptionText holds; it is left
        /// out of JSON and recomputed after deserialization.
        /// </summary>
        [JsonIgnore]
        public bool Successful => UploadFileId.HasValue;
        public int? UploadFileId { get; set; }
        public string ExceptionText { get; set; }
    }


}
