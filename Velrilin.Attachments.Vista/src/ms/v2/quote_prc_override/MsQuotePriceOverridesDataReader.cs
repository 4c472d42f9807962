/*
 * Reads quote price override rows from the MSMD table as JObjects, either in bulk for every
 * configured company or as one record looked up by key. GetViewpointObjects drives the bulk path:
 * it walks each company in the squashed config and streams that company's rows from
 * GetQuotePriceOverrides. For a single record, GetQuotePriceOverrideByKey resolves a key to its
 * KeyID, and GetViewpointObject then fetches the full row by that KeyID.
 */
using System.Collections.Generic;
using System.Linq;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.ms.v2.quote_prc_override._Model;
using System.Data.SqlClient;
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista;

namespace Velrilin.Attachments.Vista.ms.v2.quote_prc_override
{
    public class MsQuotePriceOverridesDataReader : DataReaderBase
    {
        public MsQuotePriceOverridesDataReader(ViewpointSystemConfig systemConfig, ILogger logger)
            : base(systemConfig, logger)
        {
        }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            foreach (var company in companyConfigSquashed.Companies)
            {
                foreach (var row in GetQuotePriceOverrides(company))
                {
                    yield return row;
                }
            }
        }

        private IEnumerable<JObject> GetQuotePriceOverrides(int company)
        {
            var query = @"
                SELECT * 
                FROM MSMD WITH (NOLOCK) 
                WHERE MSCo = @MSCo";

            // Because this is an iterator, the connection opens only when enumeration starts and
            // stays open until the caller finishes or disposes the enumeration.
            using (var conn = GetOpenConnection())
            {
                foreach (var item in conn.QueryForJObjectWithCustomFields(
                    query,
                    new Dictionary<string, object>
                    {
                        { "@MSCo", company }
                    }
                ))
                {
                    yield return item;
                }
            }
        }

        internal JObject GetQuotePriceOverrideByKey(QuotePrcOverrideKey keyObject)
        {
            var sql = @"
                SELECT KeyID 
                FROM MSMD ";

            var parameters = new Dictionary<string, object>();

            // A nonzero KeyID wins and MSCo, Quote and Seq are ignored. With KeyID 0, all three
            // must match, e.g. MSCo 1, Quote "Q100", Seq 2.
            if (keyObject.KeyID != 0)
            {
                parameters.Add("@KeyID", keyObject.KeyID);

                sql += " WHERE KeyID = @KeyID ";
            }
            else
            {
                parameters.Add("@MSCo", keyObject.MSCo);
                parameters.Add("@Quote", keyObject.Quote);
                parameters.Add("@Seq", keyObject.Seq);

                sql += " WHERE MSCo = @MSCo AND Quote = @Quote AND Seq = @Seq ";
            }

            using (var conn = GetOpenConnection())
            {
                // Only the KeyID column is selected, and the result is null when no row matches.
                return conn.QueryForJObjectWithCustomFields(sql, parameters).FirstOrDefault();
            }
        }

        internal JObject GetViewpointObject(long keyID)
        {
            var sql = "SELECT * FROM MSMD WITH (NOLOCK) WHERE KeyID = @KeyID";

            using (var conn = GetOpenConnection())
            {
                // Returns null when no row matches, and SingleOrDefault throws if more than one
                // row has this KeyID.
                return conn.QueryForJObjectWithCustomFields(sql, new Dictionary<string, object> { { "@KeyID", keyID } }).SingleOrDefault();
            }
        }
    }
}
