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
        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config)
            : base(systemConfig, logger)
        { }

        protected override IEnumerable<Newtonsoft.Json.Linq.JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            // The iterator keeps this connection until enumeration completes or the enumerator is
            // disposed.
            using var connection = new SqlConnection(companyConfigSquashed.DataSourceGroup);
            // The file is resolved from the current working directory, so a different start folder
            // makes this read fail.
            var query = File.ReadAllText(Path.Combine(Directory.GetCurrentDirectory(), RunnerSettings.QueryFolderLocation, "em.v2.epm_lu.equipment_parts.sql"));
            var queryWithoutCompanyIdCheck = ReplaceCompanyIdCheck(query);

            // Fully read before looping so the same connection can run the per-group queries.
            List<EquipmentGroups> equipmentGroups = connection.Query<EquipmentGroups>("SELECT * FROM dbo.velrilin_vw_equipment_groups").ToList();
            List<DbConnectionExtensions.InClauseValue> equipmentGroupIds = equipmentGroups.Select(x => new DbConnectionExtensions.InClauseValue { Value = x.ID }).ToList();

            foreach (EquipmentGroups equipmentGroup in equipmentGroups)
            {
                // Runs once per equipment group. If no groups exist, nothing is queried or
                // yielded.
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
