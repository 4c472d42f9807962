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
        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config)
            : base(systemConfig, logger)
        { }

        /// <summary>
        /// Lazy iterator. The query runs only when enumerated, and the connection is disposed when
        /// enumeration finishes or stops early.
        /// </summary>
        protected override IEnumerable<Newtonsoft.Json.Linq.JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            using var connection = new SqlConnection(companyConfigSquashed.DataSourceGroup);
            // The path is relative to the current working directory, so the process must start
            // where the query folder is reachable.
            var query = File.ReadAllText(Path.Combine(Directory.GetCurrentDirectory(), RunnerSettings.QueryFolderLocation, "em.v2.epm_lu.job_templates.sql"));
            var queryWithoutCompanyIdCheck = ReplaceCompanyIdCheck(query);

            // Materialised first so its reader is closed before the per-group queries run on the
            // same connection.
            List<EquipmentGroups> equipmentGroups = connection.Query<EquipmentGroups>("SELECT * FROM dbo.velrilin_vw_equipment_groups").ToList();
            List<DbConnectionExtensions.InClauseValue> equipmentGroupIds = equipmentGroups.Select(x => new DbConnectionExtensions.InClauseValue { Value = x.ID }).ToList();

            foreach (EquipmentGroups equipmentGroup in equipmentGroups)
            {
                // One round trip per equipment group. The total query count grows with the number
                // of groups.
                var results = connection.Query(queryWithoutCompanyIdCheck, new { companyId = companyConfigSquashed.CompanyId, equipmentGroup.ID });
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
