/*
 * Reads PCPotentialWork rows for every company in the squashed company configuration and yields
 * each one as a JObject. The company list is bound as one IN-clause parameter, and rows come back
 * ordered by JCCo, then PotentialProject.
 */
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using Newtonsoft.Json.Linq;
using GnetLogger;
using System.Collections.Generic;
using System.Linq;
using PriviNia.Core.SystemInterface;

namespace Velrilin.Attachments.Vista.pc.v2.potential_projects {
    public class PotentialProjectsDataReader : DataReaderBase {
        public PotentialProjectsDataReader(ViewpointSystemConfig systemConfig, ILogger logger) : base(systemConfig, logger) { }

        /// <summary>
        /// NOLOCK reads without taking shared locks, so rows may include uncommitted data; SELECT *
        /// turns every column into a property.
        /// </summary>
        private static string QUERY_POTENTIAL_PROJECTS = @"SELECT * 
                FROM 
                    PCPotentialWork WITH (NOLOCK) 
                WHERE JCCo IN (@CoList)
            ORDER BY JCCo, PotentialProject";

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed) {
            var inClauseValues = companyConfigSquashed.Companies.Select(c => new DbConnectionExtensions.InClauseValue {
                Value = c
            }).ToList();

            var parameters = new Dictionary<string, object> {
                { "@CoList", inClauseValues }
            };

            // Because this is an iterator, the connection opens on first enumeration and stays
            // open until enumeration ends or the enumerator is disposed.
            using (var conn = GetOpenConnection()) {
                foreach (var rec in conn.QueryForJObjectWithCustomFields(QUERY_POTENTIAL_PROJECTS, parameters))
                    yield return rec;
            }
        }
    }
}
