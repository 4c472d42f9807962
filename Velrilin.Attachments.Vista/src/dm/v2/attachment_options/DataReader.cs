/*
 * Supplies the DM attachment options row to the DataReaderBase pipeline as JSON objects, with one
 * property per selected column.
 */
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using GnetLogger;
using PriviNia.Core.SystemInterface;
using System.Collections.Generic;
using System.Linq;

namespace Velrilin.Attachments.Vista.dm.v2.attachment_options
{
    public class DataReader : DataReaderBase
    {
        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config) : base(systemConfig, logger)
        {
            
        }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            // The filter RecID = 1 limits the result to at most one row.
            const string sqlQuery = @"
SELECT SaveToDatabase,
       SavedAttachmentsPath,
       DocumentRegistry,
       RegistryUser,
       HQATLoggingEnabled
FROM dbo.vDMAttachmentOptions WITH (NOLOCK)
WHERE RecID = 1";

            // The using statement sits inside the iterator, so the connection stays open until
            // enumeration finishes or the enumerator is disposed.
            using (var conn = GetOpenConnection())
            foreach (var viewpointObject in Dapper.SqlMapper.Query(conn, sqlQuery).Select<dynamic, JObject>(row => JObject.FromObject(row)))
                yield return viewpointObject;
        }
    }
}
