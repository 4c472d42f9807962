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

namespace Velrilin.Attachments.Vista.em.v2.locations
{
    /// <summary>
    /// Reads one lookup type for a company, running the query once per equipment group and yielding
    /// each row as a JObject.
    /// </summary>
    public class DataReader : DataReaderBase
    {
        public const string Pointer = Constants.locations.ObjectCacheEndpoint;

        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config)
            : base(systemConfig, logger)
        { }

        /// <summary>
        /// This is an iterator, so nothing runs until the caller enumerates it. The connection
        /// stays alive until enumeration ends or the enumerator is disposed.
        /// </summary>
        protected override IEnumerable<Newtonsoft.Json.Linq.JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            // The SQL file is resolved against the current working directory, not the assembly
            // location. Starting the process from another folder breaks the lookup.
            var query = File.ReadAllText(Path.Combine(Directory.GetCurrentDirectory(), RunnerSettings.QueryFolderLocation, "em.v2.epm_lu.locations.sql"));
            var queryWithoutCompanyIdCheck = ReplaceCompanyIdCheck(query);
            using var connection = GetOpenConnection();
            // Each list is passed as one comma-separated string parameter, not as separate values.
            // The SQL must split it, and the spaces after the commas must be handled there.
            var locationTypeSlugsToInclude = "SERVICE, UNIT";
            var locationStatusSlugsToNotInclude = "SOLD, SALE-PEND";

            // The EM groups of the configured companies (HQCO).
            List<int> equipmentGroups = companyConfigSquashed.EMGroups.ToList();
            List<DbConnectionExtensions.InClauseValue> equipmentGroupIds = equipmentGroups.Select(x => new DbConnectionExtensions.InClauseValue { Value = x }).ToList();

            // With no equipment groups, no rows are yielded for the company. Output order follows
            // the order of the groups.
            foreach (int equipmentGroup in equipmentGroups)
            {
                // Each group's rows stream from the open reader as they are yielded.
                var results = connection.QueryForJObjectWithCustomFields(queryWithoutCompanyIdCheck, new { companyId = companyConfigSquashed.Companies.Select(c => new DbConnectionExtensions.InClauseValue { Value = c }).ToList(), locationTypeSlugsToInclude, locationStatusSlugsToNotInclude, ID = equipmentGroup });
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
