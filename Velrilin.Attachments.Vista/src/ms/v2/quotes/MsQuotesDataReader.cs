/*
 * Reads quote headers from MSQH and their detail lines from MSQD and nests each header's details
 * under a "QuoteDetails" property. The bulk path runs one company at a time: it opens a
 * connection, runs a header query and a detail query filtered on MSCo, and joins them in memory.
 * The single-quote paths, GetQuote and GetQuoteByDetail, run the same shape of queries keyed on a
 * KeyID instead. All of them pair parents and children through the base class join, matching on
 * MSCo and Quote.
 */
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.ExtensionMethods;
using Dapper;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace Velrilin.Attachments.Vista.ms.v2.quotes
{
    public class MsQuotesDataReader : DataReaderBase
    {
        public MsQuotesDataReader(ViewpointSystemConfig systemConfig, ILogger logger) : base(systemConfig, logger)
        {
            
        }


        /// <summary>
        /// Each company in the squashed config gets its own call to GetQuotes, so each one opens
        /// and disposes its own connection. Results stream out company by company, in the
        /// configured company order.
        /// </summary>
        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            foreach (var company in companyConfigSquashed.Companies)
            {
                foreach (var quote in GetQuotes(company))
                {
                    yield return quote;
                }
            }
        }

        /// <summary>
        /// This connection is disposed here once the results are read. Header and detail rows are
        /// read separately and joined in memory.
        /// </summary>
        private IEnumerable<JObject> GetQuotes(int company)
        {
            // Both queries below share this connection and the same @MSCo parameter dictionary.
            using (var conn = GetOpenConnection())
            {
            var parameters = new Dictionary<string, object>()
            {
                {"@MSCo", company}
            };
            var headerData = GetHeaderData(conn, parameters);
            var detailData = GetDetailData(conn, parameters);
            // The header and detail queries have each already trimmed Quote, so the join's
            // equality test on Quote is not thrown off by trailing spaces.
            var returnData = JoinParentAndChildren(headerData, detailData);

            // ToList builds the joined sequence into a list before the using block ends.
            return returnData.ToList();
            }
        }

        /// <summary>
        /// Resolves the header that owns a detail line, then rebuilds the whole quote through
        /// GetQuote. The second step opens a new connection after the first one is disposed.
        /// </summary>
        public JObject GetQuoteByDetail(long detailKeyID)
        {
            int headerKeyId;
            using (var conn = GetOpenConnection())
            {
            var parameters = new Dictionary<string, object>()
            {
                { "@KeyID", detailKeyID }
            };
            // Dapper's QuerySingle throws if the detail KeyID matches no row or more than one row,
            // so an unknown detail key ends in an exception rather than a null.
            headerKeyId = conn.QuerySingle<int>(@"SELECT h.KeyID 
                  FROM MSQH h WITH (NOLOCK) 
                  INNER JOIN MSQD d ON 
                     h.MSCo = d.MSCo AND 
                     h.Quote = d.Quote
                  WHERE d.KeyID = @KeyID", parameters);
            }

            return GetQuote(headerKeyId);
        }

        /// <summary>
        /// Returns one header with its nested "QuoteDetails", or null when no MSQH row has that
        /// KeyID.
        /// </summary>
        public JObject GetQuote(long keyID)
        {
            using (var conn = GetOpenConnection())
            {
            var parameters = new Dictionary<string, object>()
            {
                {"@KeyID", keyID}
            };

            var headerSql = @"SELECT * FROM MSQH WITH (NOLOCK) WHERE KeyID = @KeyID";

            // This selects the details through their header's KeyID, joined on MSCo and Quote, so
            // every detail of that quote comes back.
            var detailsSql = @"SELECT d.* 
                  FROM MSQH h WITH (NOLOCK) 
                  INNER JOIN MSQD d WITH (NOLOCK) ON 
                     h.MSCo = d.MSCo AND 
                     h.Quote = d.Quote
                  WHERE h.KeyID = @KeyID";

            var headerData = conn.QueryForJObjectWithCustomFields(headerSql, parameters,
                timeout: 60);
            var detailData = conn.QueryForJObjectWithCustomFields(detailsSql, parameters,
                timeout: 60);
            var joinedData = JoinParentAndChildren(headerData, detailData);

            // The header query filters on KeyID, so the join yields at most the one quote this
            // code looks for, and FirstOrDefault gives null when there is none.
            return joinedData.FirstOrDefault();
            }
        }


        /// <summary>
        /// Sets up the quote-specific join. A header and a detail are paired when their MSCo and
        /// Quote tokens are deep-equal. MSCo and Quote are then removed from each nested detail,
        /// because the parent already holds the same values.
        /// </summary>
        private IEnumerable<JObject> JoinParentAndChildren(IEnumerable<JObject> parentData,
            IEnumerable<JObject> childData)
        {
            return JoinParentAndChildren(
                parentData,
                new ChildForJoin()
                {
                    ParentPropertyNameToCreate = "QuoteDetails",
                    Child = childData,
                    Match = (p, c) => JToken.DeepEquals(p["MSCo"], c["MSCo"]) &&
                                      JToken.DeepEquals(p["Quote"], c["Quote"]),
                    ChildPropertiesToRemove = new List<string>()
                    {
                        "MSCo",
                        "Quote"
                    }
                });
        }


        /// <summary>
        /// The header rows for one company are sorted by MSCo, then Quote. The detail query uses
        /// the same order.
        /// </summary>
        private IEnumerable<JObject> GetHeaderData(SqlConnection conn, Dictionary<string, object> parameters)
        {
            var sql = @"
                SELECT * 
                FROM MSQH WITH (NOLOCK) 
                WHERE MSCo = @MSCo
                ORDER BY MSCo, Quote";

            // Trailing whitespace is trimmed from the Quote value only. For example, a stored
            // value of "Q100   " comes out as "Q100".
            var customJPropertyValuesReplacements = new Dictionary<string, Func<JProperty, JProperty>>()
            {
                { "Quote", x => x.TrimTrailingWhiteSpace() }
            };
            return conn.QueryForJObjectWithCustomFields(sql, parameters, propertyOperations: customJPropertyValuesReplacements, timeout: 60);
        }

        /// <summary>
        /// The inner join to MSQH keeps only detail rows whose quote has a header row for the same
        /// company.
        /// </summary>
        private IEnumerable<JObject> GetDetailData(SqlConnection conn, Dictionary<string, object> parameters)
        {
            var sql = @"
                SELECT d.* 
                FROM MSQH h WITH (NOLOCK) 
                INNER JOIN MSQD d WITH (NOLOCK) on h.MSCo = d.MSCo and h.Quote = d.Quote
                WHERE d.MSCo = @MSCo
                ORDER BY d.MSCo, d.Quote";

            // This applies the same Quote trimming as the header query, so the two sides compare
            // equal in the join.
            var customJPropertyValuesReplacements = new Dictionary<string, Func<JProperty, JProperty>>()
            {
                { "Quote", x => x.TrimTrailingWhiteSpace() }
            };
            return conn.QueryForJObjectWithCustomFields(sql, parameters, propertyOperations: customJPropertyValuesReplacements, timeout: 60);
        }


    }
}
