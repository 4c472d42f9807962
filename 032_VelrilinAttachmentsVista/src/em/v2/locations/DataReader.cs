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
        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config)
            : base(systemConfig, logger)
        { }

        /// <summary>
        /// This is an iterator, so nothing runs until the caller enumerates it. The connection
        /// stays alive until enumeration ends or the enumerator is disposed.
        /// </summary>
        protected override IEnumerable<Newtonsoft.Json.Linq.JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            using var connection = new SqlConnection(companyConfigSquashed.DataSourceGroup);
            // The SQL file is resolved against the current working directory, not the assembly
            // location. Starting the process from another folder breaks the lookup.
            var query = File.ReadAllText(Path.Combine(Directory.GetCurrentDirectory(), RunnerSettings.QueryFolderLocation, "em.v2.epm_lu.locations.sql"));
            var queryWithoutCompanyIdCheck = ReplaceCompanyIdCheck(query);
            // Each list is passed as one comma-separated string parameter, not as separate values.
            // The SQL must split it, and the spaces after the commas must be handled there.
            var locationTypeSlugsToInclude = "SERVICE, UNIT";
            var locationStatusSlugsToNotInclude = "SOLD, SALE-PEND";

            // ToList reads every group before the loop, so this result is fully consumed before
            // the per-group queries reuse the same connection.
            List<EquipmentGroups> equipmentGroups = connection.Query<EquipmentGroups>("SELECT * FROM dbo.velrilin_vw_equipment_groups").ToList();
            List<DbConnectionExtensions.InClauseValue> equipmentGroupIds = equipmentGroups.Select(x => new DbConnectionExtensions.InClauseValue { Value = x.ID }).ToList();

            // With no equipment groups, no rows are yielded for the company. Output order follows
            // the order the view returns the groups in.
            foreach (EquipmentGroups equipmentGroup in equipmentGroups)
            {
                // Dapper buffers each group's result by default, so a whole group's rows are held
                // in memory before the first one is yielded.
                var results = connection.Query(queryWithoutCompanyIdCheck, new { companyId = companyConfigSquashed.CompanyId, locationTypeSlugsToInclude, locationStatusSlugsToNotInclude, equipmentGroup.ID });
                foreach (dynamic viewpointObject in results)
                {
                    //Convert dapper dynamic out to JObject
                    var jObj = GenerateJObject(viewpointObject, companyConfigSquashed.CompanyId);
                    yield return jObj;
                }
            }
        }
    }
}
