/*
 * Reads rows of the EQM_MASTER__EQUIPMENT_OWNERSHIP table as JSON objects, ordered by Equipment.
 * One private query builder serves both paths. With no argument it reads every row for the base
 * reader's full load. With an ownership it filters to that Equipment, so the add and change
 * handlers can fetch the stored row after a write.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using Velrilin.Attachments.Sage300.DataApi;
using Velrilin.Attachments.Sage300.ConfigModels;
using Velrilin.Attachments.Sage300.CacheWriters;
using Velrilin.Attachments.Sage300.SystemInterfaces.eq._1._Models;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.eq._1.equipment_ownerships
{
    public class EquipmentOwnershipDataReader : Sage300DataReaderBase
    {
        private readonly ISageData<EquipmentOwnership> _sageData;

        public EquipmentOwnershipDataReader(Sage300SystemConfig systemConfig, ISageData<EquipmentOwnership> sageData) : base(systemConfig)
        {
            _sageData = sageData;
        }

        protected override IEnumerable<string> UniqueProperties => new[] {"Equipment"};

        protected override IEnumerable<JToken> GetSage300Objects()
        {
            return GetEquipmentOwnerships();
        }

        public JObject GetCachedChanges(EquipmentOwnership equipmentOwnership)
        {
            // Yields null when no row has that Equipment value.
            return GetEquipmentOwnerships(equipmentOwnership).FirstOrDefault();
        }

        private IEnumerable<JObject> GetEquipmentOwnerships(EquipmentOwnership equipmentOwnership = null)
        {
            // Single quotes are doubled inside the SQL literal, so A'B is sent as Equipment =
            // 'A''B'; a null Equipment gives Equipment = ''.
            var masterEmployeeRequest = new SageDataReadParameters
            {
                TableName = "EQM_MASTER__EQUIPMENT_OWNERSHIP",
                WhereClause = equipmentOwnership == null ? "" : $"Equipment = '{equipmentOwnership.Equipment?.Replace("'", "''")}'",
                OrderByFields = new HashSet<string> { "Equipment" }
            };

            return _sageData.ReadJObject(masterEmployeeRequest, true);
        }
    }
}
