/*
 * Reads rows of the INAB table as JObjects that include custom fields. It can read every row for
 * each configured company, or a single row by KeyID.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Dapper;
using GnetLogger;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormTooling;

namespace Velrilin.Attachments.Vista._in.v2.adj_batch_entries;

public class AdjBatchEntriesDataReader : DataReaderBase
{
    public AdjBatchEntriesDataReader(ViewpointSystemConfig systemConfig, ILogger logger)
        : base(systemConfig, logger)
    {
    }


    /// <summary>
    /// This is an iterator, so the connection opens on the first MoveNext. It stays open across all
    /// companies and is disposed only when enumeration ends or the enumerator is disposed.
    /// </summary>
    protected override IEnumerable<Newtonsoft.Json.Linq.JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
    {
        using (var conn = GetOpenConnection())
        {
            foreach (int company in companyConfigSquashed.Companies)
            {
                // The company is passed as a SQL parameter, so each loop pass runs the same query
                // text with a different @company value.
                var query = $"SELECT * FROM[INAB] WITH(NOLOCK) WHERE Co = @company";
                var parameters = new Dictionary<string, object>()
                {
                    {"@company",company},
                };
                var jObjects = conn.QueryForJObjectWithCustomFields(query, parameters);
                // Rows are yielded one at a time while the connection is still open, so a caller
                // that stops early still releases it through the using block.
                foreach (var jObject in jObjects)
                {
                    yield return jObject;
                }
            }
        }
    }

    public Newtonsoft.Json.Linq.JObject GetViewpointObject(long keyID)
    {
        using (var conn = GetOpenConnection())
        {
            var query = $"SELECT * FROM [INAB] WITH(NOLOCK) WHERE KeyID = @keyID";
            var parameters = new Dictionary<string, object>()
            {
                { "@keyID", keyID }
            };
            // Single throws InvalidOperationException when no row or more than one row has this
            // KeyID, so a missing entry surfaces as an exception rather than null.
            return conn.QueryForJObjectWithCustomFields(query, parameters).Single();
        }
    }
}
