/*
 * Reads SLCT compliance rows as JSON objects for the cache writer. GetViewpointObjects streams
 * every row for each configured company, joined to its SLHD header so that rows under headers
 * closed at or before a configured month can be left out. GetViewpointObject fetches a single row
 * by KeyID. Both trim trailing spaces from SL, CompCode and APRef, so bulk and single reads give
 * identical values.
 */
using System;
using System.Collections.Generic;
using Dapper;
using GnetLogger;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor.BatchOperations;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.ExtensionMethods;
using System.Data.SqlClient;
using System.Linq;


namespace Velrilin.Attachments.Vista.sl.v2.compliances
{
    public class DataReader : DataReaderBase
    {
        /// <summary>
        /// Supplies MthClosed. It must be non-null for GetViewpointObjects, though
        /// GetViewpointObject never reads it.
        /// </summary>
        private readonly DataReaderConfig _config;

        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, DataReaderConfig config) : base(systemConfig, logger)
        {
            _config = config;
        }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            foreach (var slco in companyConfigSquashed.Companies)
            {
                // A fresh connection for each company stays open until that company's rows have
                // been yielded or the enumerator is disposed.
                using (var conn = GetOpenConnection())
                {
                    string mthClosed = null;

                    // Only a value that DateTime.TryParse accepts becomes a yyyy-MM-dd cutoff. A
                    // null or unparsable MthClosed leaves mthClosed null, and the SQL then returns
                    // every row for the company.
                    if (DateTime.TryParse(_config.MthClosed, out DateTime outMth))
                    {
                        mthClosed = outMth.ToString("yyyy-MM-dd");
                    }

                    // With a cutoff set, a row is kept only when its header has no MthClosed or
                    // one later than the cutoff; a header closed exactly at the cutoff is
                    // excluded.
                    var viewpointObjects = conn
                        .QueryForJObjectWithCustomFields($@"SELECT SLCT.*
                            FROM SLCT WITH (NOLOCK)
                            INNER JOIN SLHD (NOLOCK)
                                ON SLCT.SLCo = SLHD.SLCo
                                AND SLCT.SL = SLHD.SL
                            WHERE SLCT.SLCo = @SLCo
                                AND (@MthClosed IS NULL OR (SLHD.MthClosed IS NULL OR SLHD.MthClosed > @MthClosed))                                
                            ORDER BY SLCT.SLCo, SLCT.SL, SLCT.CompCode, SLCT.Seq",
                            new Dictionary<string, object> {
                                {"@SLCo", slco },
                                {"@MthClosed", mthClosed }
                            },
                            null,
                            null,
                            new Dictionary<string, Func<JProperty, JProperty>> {
                                {"SL", JPropertyExtensions.TrimTrailingWhiteSpace },
                                {"CompCode", JPropertyExtensions.TrimTrailingWhiteSpace },
                                {"APRef", JPropertyExtensions.TrimTrailingWhiteSpace }
                            })
                        ;

                    foreach (var viewpointObject in viewpointObjects)
                    {
                        yield return viewpointObject;
                    }
                }
            }
        }

        public JObject GetViewpointObject(long keyId)
        {
            using (var conn = GetOpenConnection())
            {
                // SingleOrDefault gives null when no row has this KeyID and throws if more than
                // one does.
                return conn
                    .QueryForJObjectWithCustomFields($@"SELECT *
                            FROM SLCT WITH (NOLOCK)
                            WHERE KeyID = @KeyID",
                            new Dictionary<string, object> {
                                {"@KeyID", keyId }
                            },
                            null,
                            null,
                            new Dictionary<string, Func<JProperty, JProperty>> {
                                {"SL", JPropertyExtensions.TrimTrailingWhiteSpace },
                                {"CompCode", JPropertyExtensions.TrimTrailingWhiteSpace },
                                {"APRef", JPropertyExtensions.TrimTrailingWhiteSpace }
                            })
                        .SingleOrDefault()
                        ;
            }
        }
    }
}
