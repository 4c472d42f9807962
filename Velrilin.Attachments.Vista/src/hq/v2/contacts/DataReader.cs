/*
 * Reads HQContact rows whose ContactGroup is one of the contact groups in the squashed company
 * configuration. The rows are ordered by group and then by ContactSeq, and they are yielded one at
 * a time over a single open connection.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using Dapper;
using GnetLogger;
using Newtonsoft.Json.Linq;
using PriviNia.Core.SystemInterface;

namespace Velrilin.Attachments.Vista.hq.v2.contacts
{
    public class DataReader : DataReaderBase
    {
        public DataReader(
            ViewpointSystemConfig systemConfig,
            ILogger logger,
            CacheWriterObjectConfig config
        ) : base(systemConfig, logger)
        {
        }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            using (var connection = GetOpenConnection())
            {
                // Each configured group is wrapped in an InClauseValue, and the resulting list is
                // bound to @ContactGroup_List for the IN clause. The LINQ Select throws if
                // ContactGroups is null.
                var data = connection.QueryForJObjectWithCustomFields(
                    @"
    SELECT * 
    FROM HQContact WITH (NOLOCK) 
    WHERE ContactGroup IN (@ContactGroup_List)
    ORDER BY ContactGroup, ContactSeq",
                    new Dictionary<string, object>
                    {
                        {
                            "@ContactGroup_List",
                            companyConfigSquashed.ContactGroups.Select(x => new DbConnectionExtensions.InClauseValue
                            {
                                Value = x,
                            }).ToList()
                        },
                    }
                );

                // Rows are yielded inside the using block, so the connection closes only after the
                // caller finishes enumerating or disposes the enumerator.
                foreach (var x in data)
                    yield return x;
            }
        }
    }
}
