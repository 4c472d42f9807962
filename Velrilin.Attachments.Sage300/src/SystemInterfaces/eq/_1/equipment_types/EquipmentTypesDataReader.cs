/*
 * Reads the whole EQM_MASTER__EQUIPMENT_TYPE table as JSON objects ordered by Equipment_Type, with
 * Equipment_Type as the unique property. It has no filtered read and no column filter, so every
 * column of every row is returned.
 */
using System.Collections.Generic;
using Velrilin.Attachments.Sage300.CacheWriters;
using Velrilin.Attachments.Sage300.ConfigModels;
using Velrilin.Attachments.Sage300.DataApi;
using Velrilin.Attachments.Sage300.SystemInterfaces.eq._1._Models;
using Newtonsoft.Json.Linq;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.eq._1.equipment_types
{
    public class EquipmentTypesDataReader : Sage300DataReaderBase
    {
        private readonly ISageData<EquipmentType> _sageDataEmployeeType;

        /// <summary>
        /// Equipment_Type, not Equipment, identifies a row here, matching the order-by field below.
        /// </summary>
        protected override IEnumerable<string> UniqueProperties => new[] { "Equipment_Type" };

        public EquipmentTypesDataReader(Sage300SystemConfig systemConfig, ISageData<EquipmentType> sageDataEmployeeType)
        : base(systemConfig)
        {
            _sageDataEmployeeType = sageDataEmployeeType;
        }

        protected override IEnumerable<JToken> GetSage300Objects()
        {
            return GetMasterEquipmentType();
        }

        private IEnumerable<JObject> GetMasterEquipmentType()
        {
            var parameters = new SageDataReadParameters
            {
                TableName = "EQM_MASTER__EQUIPMENT_TYPE",

                OrderByFields = new HashSet<string>
                {
                    "Equipment_Type"
                }
            };

            // The rows come straight from the injected data source with no join.
            return _sageDataEmployeeType.ReadJObject(parameters);
        }
    }
}
