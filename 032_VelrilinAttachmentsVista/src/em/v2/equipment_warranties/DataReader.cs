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
        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config)
            : base(systemConfig, logger)
        { }

        protected override IEnumerable<Newtonsoft.Json.Linq.JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            // Because of the yield below, this connection lives across the caller's whole
            // enumeration.
            using var connection = new SqlConnection(companyConfigSquashed.DataSourceGroup);
            var query = File.ReadAllText(Path.Combine(Directory.GetCurrentDirectory(), RunnerSettings.QueryFolderLocation, "em.v2.epm_lu.equipment_warranties.sql"));
            var queryWithoutCompanyIdCheck = ReplaceCompanyIdCheck(query);
            // Passed as the warrantyStatusTypeSlug parameter, so the SQL filters to this single
            // status.
            var warrantyStatusTypeSlug = "ACTIVE";

            // Buffered with ToList so this reader is finished before the connection is reused in
            // the loop.
            List<EquipmentGroups> equipmentGroups = connection.Query<EquipmentGroups>("SELECT * FROM dbo.velrilin_vw_equipment_groups").ToList();
            List<DbConnectionExtensions.InClauseValue> equipmentGroupIds = equipmentGroups.Select(x => new DbConnectionExtensions.InClauseValue { Value = x.ID }).ToList();

            foreach (EquipmentGroups equipmentGroup in equipmentGroups)
            {
                // Each group's rows are buffered by Dapper before any are yielded. A large group
                // is held in memory in full.
                var results = connection.Query(queryWithoutCompanyIdCheck, new { companyId = companyConfigSquashed.CompanyId, warrantyStatusTypeSlug, equipmentGroup.ID });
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
