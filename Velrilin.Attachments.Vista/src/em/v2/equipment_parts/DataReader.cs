/*
 * Streams equipment-part rows from the Viewpoint database as JObjects. The SQL comes from
 * em.v2.epm_lu.equipment_parts.sql and is passed through ReplaceCompanyIdCheck. It then runs once
 * per EM group of the squashed company config on one open connection, yielding each row in turn.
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

namespace Velrilin.Attachments.Vista.em.v2.equipment_parts
{
    public class DataReader : DataReaderBase
    {
        public const string Pointer = Constants.equipment_parts.ObjectCacheEndpoint;

        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config)
            : base(systemConfig, logger)
        { }

        /// <summary>
        /// Because this is an iterator, nothing runs until enumeration starts. The connection is
        /// disposed when enumeration ends or when the enumerator is disposed early.
        /// </summary>
        protected override IEnumerable<Newtonsoft.Json.Linq.JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            // The path is built from the current working directory.
            var query = File.ReadAllText(Path.Combine(Directory.GetCurrentDirectory(), RunnerSettings.QueryFolderLocation, "em.v2.epm_lu.equipment_parts.sql"));
            var queryWithoutCompanyIdCheck = ReplaceCompanyIdCheck(query);
            using var connection = GetOpenConnection();

            // The EM groups of the configured companies (HQCO).
            List<int> equipmentGroups = companyConfigSquashed.EMGroups.ToList();
            List<DbConnectionExtensions.InClauseValue> equipmentGroupIds = equipmentGroups.Select(x => new DbConnectionExtensions.InClauseValue { Value = x }).ToList();

            foreach (int equipmentGroup in equipmentGroups)
            {
                // ID changes per group while the company list stays the same. With two groups, all
                // rows of the first are yielded before the second query runs.
                var results = connection.QueryForJObjectWithCustomFields(queryWithoutCompanyIdCheck, new { companyId = companyConfigSquashed.Companies.Select(c => new DbConnectionExtensions.InClauseValue { Value = c }).ToList(), ID = equipmentGroup });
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
