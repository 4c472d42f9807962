/*
 * Reads every row of DDUP, ordered by VPUserName then KeyID, as JObjects for the data reader base.
 * The method is an iterator, so the connection opens on first enumeration. It stays open until the
 * caller finishes or disposes the sequence. The company configuration argument does not change the
 * query.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;

namespace Velrilin.Attachments.Vista.internal_api.v2.user_profiles
{
    public class UserProfilesDataReader : DataReaderBase
    {
        private const string QUERY_DDUP = @"SELECT * 
                FROM DDUP
                ORDER BY VPUserName, KeyID";

        public UserProfilesDataReader(ViewpointSystemConfig systemConfig, ILogger logger)
            : base(systemConfig, logger)
        {
        }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            using (var connection = GetOpenConnection())
            using (var promptGroupsAndPrompts = connection.QueryForJObjectWithCustomFields(QUERY_DDUP).GetEnumerator())
            {
                while (promptGroupsAndPrompts.MoveNext())
                {
                    var ddfh = promptGroupsAndPrompts.Current;
                    yield return ddfh;
                }
            }
        }
    }
}
