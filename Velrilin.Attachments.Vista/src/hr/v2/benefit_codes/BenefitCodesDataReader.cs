/*
 * Reads benefit code rows for the configured HR companies and returns each one with its related
 * rows attached as nested lists. A header query on HRBC is paired with three child queries that
 * use the same company filter and key order: HRBI earnings rows, HRBI deduction and liability
 * rows, and HRBenefitCodeOption rows. Each child set is matched to a header on equal HRCo and
 * BenefitCode values and handed to the base class join, whose combined rows this reader yields.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Dapper;
using GnetLogger;
using Newtonsoft.Json.Linq;
using System.Linq;
using Velrilin.Attachments.Vista.ConfigModels;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.CacheWriter;

namespace Velrilin.Attachments.Vista.hr.v2.benefit_codes
{
    public class BenefitCodesDataReader : DataReaderBase
    {
        /// <summary>
        /// Every query here sorts by HRCo then BenefitCode, so header and child rows arrive in the
        /// same key order. NOLOCK lets the reads see uncommitted rows instead of waiting on locks.
        /// </summary>
        private const string QUERY_HRBC = @"SELECT * 
                FROM 
	                HRBC with (NOLOCK)
                WHERE 
	                HRCo in (@HRCoList)
                ORDER BY
	                HRCo, BenefitCode ";

        /// <summary>
        /// HRBI is read twice: this set keeps only EDLType 'E' rows and the next keeps 'D' and 'L'
        /// rows, so each group ends up under its own parent property.
        /// </summary>
        private const string QUERY_HRBI_EC = @"SELECT * 
                FROM 
	                HRBI with (NOLOCK)
                WHERE 
	                HRCo in (@HRCoList) AND
                    EDLType = 'E'
                ORDER BY
	                HRCo, BenefitCode ";

        private const string QUERY_HRBI_DL = @"SELECT * 
                FROM 
	                HRBI with (NOLOCK)
                WHERE 
	                HRCo in (@HRCoList) AND
                    EDLType in ('D', 'L')
                ORDER BY
	                HRCo, BenefitCode ";

        private const string QUERY_HRBENEFITCODEOPTION = @"SELECT * 
                FROM 
	                HRBenefitCodeOption with (NOLOCK)
                WHERE 
	                HRCo in (@HRCoList)
                ORDER BY
	                HRCo, BenefitCode ";
            
        public BenefitCodesDataReader(ViewpointSystemConfig systemConfig, ILogger logger) : base(systemConfig, logger) { }

        /// <summary>
        /// As an iterator, nothing in this body runs until the caller starts enumerating. The
        /// connection stays open until enumeration ends or the enumerator is disposed.
        /// </summary>
        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
          // One parameter dictionary, holding one InClauseValue per company, is shared by all four
          // queries.
          var commandParams = new Dictionary<string, object>() { { "@HRCoList", companyConfigSquashed.Companies.Select(i => new DbConnectionExtensions.InClauseValue { Value = i }).ToList() } };
          using (var conn = GetOpenConnection())
          {
            var HRBC = conn.QueryForJObjectWithCustomFields(QUERY_HRBC, commandParams, timeout: 60);
            var HRBI_EC = conn.QueryForJObjectWithCustomFields(QUERY_HRBI_EC, commandParams, timeout: 60);
            var HRBI_DL = conn.QueryForJObjectWithCustomFields(QUERY_HRBI_DL, commandParams, timeout: 60);
            var HRBenefitCodeOption = conn.QueryForJObjectWithCustomFields(QUERY_HRBENEFITCODEOPTION, commandParams, timeout: 60);

            // One key list serves both as the match keys and as the ChildPropertiesToRemove value,
            // and all three joins share this same list instance.
            var keys = new List<string> { "HRCo", "BenefitCode" };
            var join = new DataReaderBase.ChildForJoin
            {
              ParentPropertyNameToCreate = "BenefitCodesEC"
                , Child = HRBI_EC
                , Match = (p, c) => DeepEquals(p, c, keys)
                , ChildPropertiesToRemove = keys
            };
            var join2 = new DataReaderBase.ChildForJoin
            {
              ParentPropertyNameToCreate = "BenefitCodesDL"
                , Child = HRBI_DL
                , Match = (p, c) => DeepEquals(p, c, keys)
                , ChildPropertiesToRemove = keys
            };
            var join3 = new DataReaderBase.ChildForJoin
            {
              ParentPropertyNameToCreate = "BenefitOptions"
                , Child = HRBenefitCodeOption
                , Match = (p, c) => DeepEquals(p, c, keys)
                , ChildPropertiesToRemove = keys
            };
            foreach (var row in JoinParentAndChildren(HRBC, join, join2, join3))
            {
              yield return row;
            }
          }
        }

        /// <summary>
        /// Returns true only when every named property is deep-equal in both objects. A property
        /// missing from both objects reads as null on each side and counts as equal, and an empty
        /// name list matches any pair.
        /// </summary>
        static bool DeepEquals(JObject a, JObject b, IEnumerable<string> propNames)
        {
          return propNames.All(property => JToken.DeepEquals(a[property], b[property]));
        }
    }
}
