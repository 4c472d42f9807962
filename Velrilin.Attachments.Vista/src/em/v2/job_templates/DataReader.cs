/*
 * Streams job-template rows from the Viewpoint database as JObjects. The SQL comes from
 * em.v2.epm_lu.job_templates.sql and is passed through ReplaceCompanyIdCheck. It then runs once
 * per EM group of the squashed company config on one open connection.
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

namespace Velrilin.Attachments.Vista.em.v2.job_templates
{
    public class DataReader : DataReaderBase
    {
        public const string Pointer = Constants.job_templates.ObjectCacheEndpoint;

        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config)
            : base(systemConfig, logger)
        { }

        /// <summary>
        /// The connection lives for the whole enumeration, across every group's query. It is
        /// disposed once the iterator finishes or is disposed early.
        /// </summary>
        protected override IEnumerable<Newtonsoft.Json.Linq.JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            // The path is built from the current working directory, so with a relative folder
            // setting the file found depends on where the process was started.
            var query = File.ReadAllText(Path.Combine(Directory.GetCurrentDirectory(), RunnerSettings.QueryFolderLocation, "em.v2.epm_lu.job_templates.sql"));
            var queryWithoutCompanyIdCheck = ReplaceCompanyIdCheck(query);
            using var connection = GetOpenConnection();

            // The EM groups of the configured companies (HQCO).
            List<int> equipmentGroups = companyConfigSquashed.EMGroups.ToList();
            List<DbConnectionExtensions.InClauseValue> equipmentGroupIds = equipmentGroups.Select(x => new DbConnectionExtensions.InClauseValue { Value = x }).ToList();

            foreach (int equipmentGroup in equipmentGroups)
            {
                // Only ID differs between passes, and the company list is rebuilt into
                // InClauseValue items each time. Output follows the order of EMGroups.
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
