/*
 * Streams equipment-warranty rows from the Viewpoint database as JObjects, sending an ACTIVE
 * status slug with the query. The SQL comes from em.v2.epm_lu.equipment_warranties.sql and is
 * passed through ReplaceCompanyIdCheck. It then runs once per EM group of the squashed company
 * config on one open connection, yielding each row.
 */
using Dapper;
using GnetLogger;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;

namespace Velrilin.Attachments.Vista.em.v2.equipment_warranties
{
    public class DataReader : DataReaderBase
    {
        public const string Pointer = Constants.equipment_warranties.ObjectCacheEndpoint;

        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config)
            : base(systemConfig, logger)
        { }

        /// <summary>
        /// This method is deferred like any iterator: the file read and the connection open happen
        /// on the first MoveNext. A missing query file therefore throws there, not when this method
        /// is called.
        /// </summary>
        protected override IEnumerable<Newtonsoft.Json.Linq.JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            var query = File.ReadAllText(Path.Combine(Directory.GetCurrentDirectory(), RunnerSettings.QueryFolderLocation, "em.v2.epm_lu.equipment_warranties.sql"));
            var queryWithoutCompanyIdCheck = ReplaceCompanyIdCheck(query);
            using var connection = GetOpenConnection();
            // The same fixed slug is sent with every group's query under the parameter name
            // warrantyStatusTypeSlug.
            var warrantyStatusTypeSlug = "ACTIVE";

            // The EM groups of the configured companies (HQCO).
            List<int> equipmentGroups = companyConfigSquashed.EMGroups.ToList();
            List<DbConnectionExtensions.InClauseValue> equipmentGroupIds = equipmentGroups.Select(x => new DbConnectionExtensions.InClauseValue { Value = x }).ToList();

            // With no EM groups, no queries run and the result is empty.
            foreach (int equipmentGroup in equipmentGroups)
            {
                // Each group's rows stream from the open reader as they are yielded.
                var results = connection.QueryForJObjectWithCustomFields(queryWithoutCompanyIdCheck, new { companyId = companyConfigSquashed.Companies.Select(c => new DbConnectionExtensions.InClauseValue { Value = c }).ToList(), warrantyStatusTypeSlug, ID = equipmentGroup });
                foreach (dynamic viewpointObject in results)
                {
                    // Each row comes as a JObject, its ud columns under __custom_fields.
                    JObject jObj = viewpointObject;
                    yield return jObj;
                }
            }
        }
    }
}
