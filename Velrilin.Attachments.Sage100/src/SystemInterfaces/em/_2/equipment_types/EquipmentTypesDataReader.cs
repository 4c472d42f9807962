/*
 * Supplies the equipment type rows from eqptyp to the DataReaderBase pipeline by overriding
 * GetSage100Objects.
 */
using PriviNia.Core;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Sage100.ConfigModels;
using Velrilin.Attachments.Sage100.Extensions;
using Velrilin.Attachments.Sage100.SystemInterfaces.em._2.DataAccess;
using System.Collections.Generic;

namespace Velrilin.Attachments.Sage100.SystemInterfaces.em._2.equipment_types
{
    public class EquipmentTypesDataReader : DataReaderBase
    {
        private readonly Sage100SystemConfig _systemConfig;

        public EquipmentTypesDataReader(Sage100SystemConfig systemConfig)
        {
            _systemConfig = systemConfig;
        }

        /// <summary>
        /// As an iterator, the connection opens on first enumeration and is disposed once the rows
        /// run out or enumeration stops early, so each row is yielded while the connection is still
        /// open.
        /// </summary>
        protected override IEnumerable<JObject> GetSage100Objects()
        {
            using (var connection = _systemConfig.GetOpenConnection())
            {
                foreach (var c in EquipmentTypeDataAccess.QueryAll(connection))
                {
                    yield return c;
                }
            }
        }
    }
}
