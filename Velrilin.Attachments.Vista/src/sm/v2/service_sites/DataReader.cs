/*
 * Builds one JSON object per SM service site across every configured company, with serviceable
 * items and contacts attached under ServiceableItems and Contacts. Rather than looping per
 * company, one connection runs three queries, each filtered by a single list of all company
 * numbers. The site rows and two child definitions go to JoinParentAndChildren. MatchSite pairs
 * each child with its site by company number and site code, and the joined results are yielded
 * while the connection is still open.
 */
using GnetLogger;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace Velrilin.Attachments.Vista.sm.v2.service_sites
{
    public class DataReader : DataReaderBase
    {
        /// <summary>
        /// All three queries read the configured companies only. The ORDER BY keeps the rows of one
        /// site together.
        /// </summary>
        private readonly string _serviceSitesQuery = @"select * from SMServiceSite with (nolock) where SMCo in (@SMCoList) order by SMCo, ServiceSite";
        private readonly string _serviceSitesItemsQuery = @"select * from SMServiceItems with (nolock) where SMCo in (@SMCoList) order by SMCo, ServiceSite";
        private readonly string _serviceSitesContactQuery = @"select * from SMServiceSiteContact with (nolock) where SMCo in (@SMCoList) order by SMCo, ServiceSite";
        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config) : base(systemConfig, logger)
        {
        }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            // Each company number is wrapped in an InClauseValue, and the list is bound to
            // @SMCoList, which the SQL uses inside in (...). The same args dictionary is reused
            // for all three queries.
            var companyList = companyConfigSquashed.Companies.Select(a => new DbConnectionExtensions.InClauseValue { Value = a }).ToList();
            var args = new Dictionary<string, object> { { "@SMCoList", companyList } };
            using (var conn = GetOpenConnection())
            {
                var serviceSites = conn.QueryForJObjectWithCustomFields(_serviceSitesQuery, args, timeout: 60);
                var itemsForSearch = conn.QueryForJObjectWithCustomFields(_serviceSitesItemsQuery, args, timeout: 60);
                var contactsForSearch = conn.QueryForJObjectWithCustomFields(_serviceSitesContactQuery, args, timeout: 60);

                // After a child row is matched, its SMCo and ServiceSite are listed for removal
                // because they equal the parent's values.
                var answer = JoinParentAndChildren(serviceSites,
                    new ChildForJoin
                    {
                        ParentPropertyNameToCreate = "ServiceableItems",
                        Child = itemsForSearch,
                        Match = MatchSite,
                        ChildPropertiesToRemove = new List<string> { "SMCo", "ServiceSite"}
                    },
                    new ChildForJoin
                    {
                        ParentPropertyNameToCreate = "Contacts",
                        Child = contactsForSearch,
                        Match = MatchSite,
                        ChildPropertiesToRemove = new List<string> { "SMCo", "ServiceSite"}
                    }
                );
                // Yielding inside the using keeps the one shared connection open until the caller
                // has consumed every site.
                foreach (var item in answer)
                {
                    yield return item;
                }
            }
        }
        /// <summary>
        /// Reads SMCo as an int and ServiceSite as a string on both objects. The string ==
        /// comparison is ordinal and case-sensitive, so a site "North1" would not match a child
        /// whose ServiceSite is "north1".
        /// </summary>
        private bool MatchSite(JObject fst, JObject snd)
        {
            return fst.Value<int>("SMCo") == snd.Value<int>("SMCo")
                        &&
                   fst.Value<string>("ServiceSite") == snd.Value<string>("ServiceSite");
        }
    }
}
