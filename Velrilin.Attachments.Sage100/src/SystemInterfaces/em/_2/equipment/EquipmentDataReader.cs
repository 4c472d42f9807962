/*
 * Supplies the equipment rows from eqpmnt to the DataReaderBase pipeline by overriding
 * GetSage100Objects.
 */
using PriviNia.Core;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using Velrilin.Attachments.Sage100.ConfigModels;
using Velrilin.Attachments.Sage100.Extensions;
using Velrilin.Attachments.Sage100.SystemInterfaces.em._2.DataAccess;

namespace Velrilin.Attachments.Sage100.SystemInterfaces.em._2.equipment
{
    public class EquipmentDataReader : DataReaderBase
    {
        private readonly Sage100SystemConfig _systemConfig;

        public EquipmentDataReader(Sage100SystemConfig systemConfig)
        {
            _systemConfig = systemConfig;
        }

        /// <summary>
        /// Because this is an iterator, the connection opens when enumeration starts and is
        /// disposed when enumeration ends or the enumerator is disposed. Yielding each row keeps
        /// the connection open while the rows are read.
        /// </summary>
        protected override IEnumerable<JObject> GetSage100Objects()
        {
            using (var connection = _systemConfig.GetOpenConnection())
            {
                foreach (var c in EquipmentDataAccess.QueryAll(connection))
                {
                    yield return c;
                }
            }
        }
    }
}
