/*
 * Reads agreement rows from SMAgreementExtended as JSON objects, with custom fields, for the
 * cache. The override streams every row of the configured companies for a full load.
 * GetViewpointObject fetches a single row by SMAgreementID, and AgreementsCacheChange uses it
 * after one agreement is saved.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using GnetLogger;
using System.Data.SqlClient;

namespace Velrilin.Attachments.Vista.sm.v2.agreements {

    public class AgreementsDataReader : DataReaderBase {

        public AgreementsDataReader(ViewpointSystemConfig systemConfig, ILogger logger) : base(systemConfig, logger) { }

        /// <summary>
        /// Every revision of every agreement of the configured companies is read.
        /// </summary>
        private const string _query = @"SELECT * FROM SMAgreementExtended WITH(NOLOCK) WHERE SMCo IN (@SMCoList) ORDER BY SMCo, Agreement, Revision";
        

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed) {           
            // The using sits inside an iterator, so the connection stays open while the caller
            // enumerates. It is disposed when enumeration ends or the enumerator is disposed.
            using (var sqlConn = this.GetOpenConnection())
            {
                foreach (var res in sqlConn.QueryForJObjectWithCustomFields(_query, new Dictionary<string, object> { { "@SMCoList", companyConfigSquashed.Companies.Select(a => new DbConnectionExtensions.InClauseValue { Value = a }).ToList() } }))
                {
                    yield return res;
                }
                
            }
        }

        public JObject GetViewpointObject(long SMAgreementID)
        {
            var query = @"SELECT * FROM SMAgreementExtended WITH(NOLOCK) 
                  WHERE SMAgreementID = @SMAgreementID";
            using (var sqlConn = this.GetOpenConnection())
            {
                // The row is matched on SMAgreementID alone, with no company filter, and the first
                // matching row is returned.
                return sqlConn.QueryForJObjectWithCustomFields(query, new Dictionary<string, object> { { "@SMAgreementID", SMAgreementID } }).First();
            }
        }
    }
}
