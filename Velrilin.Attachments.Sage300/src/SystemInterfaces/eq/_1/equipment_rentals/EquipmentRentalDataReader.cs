/*
 * Reads rows of the EQM_MASTER__EQUIPMENT_RENTAL table as JSON objects ordered by Equipment.
 * GetSage300Objects reads the whole table, and GetCachedChanges reads one row. Both paths share
 * GetEquipmentRentals, which builds the read parameters and hands them to the injected ISageData.
 */
using System.Collections.Generic;
using System.Linq;
using Velrilin.Attachments.Sage300.CacheWriters;
using Velrilin.Attachments.Sage300.ConfigModels;
using Velrilin.Attachments.Sage300.DataApi;
using Velrilin.Attachments.Sage300.SystemInterfaces.eq._1._Models;
using Newtonsoft.Json.Linq;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.eq._1.equipment_rentals
{
    public class EquipmentRentalDataReader : Sage300DataReaderBase
    {
        private readonly ISageData<EquipmentRental> _sageDataEquipmentRental;
        public EquipmentRentalDataReader(Sage300SystemConfig systemConfig,
            ISageData<EquipmentRental> sageDataEquipmentRental)
            : base(systemConfig)
        {
            _sageDataEquipmentRental = sageDataEquipmentRental;
        }

        protected override IEnumerable<string> UniqueProperties => new[] { "Equipment" };

        /// <summary>
        /// Returns the first row whose Equipment matches, or null when none does. An empty argument
        /// drops the filter, so it would return the first row of the whole table; the change
        /// handler rules out an empty key before calling.
        /// </summary>
        public JObject GetCachedChanges(string equipment)
        {
            return GetEquipmentRentals(equipment).FirstOrDefault();
        }

        protected override IEnumerable<JToken> GetSage300Objects()
        {
            return GetEquipmentRentals();
        }

        private IEnumerable<JObject> GetEquipmentRentals(string equipment = "")
        {
            // Single quotes in the value are doubled so it stays inside the SQL literal, e.g. AB'C
            // gives Equipment = 'AB''C'.
            var parameters = new SageDataReadParameters
            {
                TableName = "EQM_MASTER__EQUIPMENT_RENTAL",

                WhereClause = string.IsNullOrEmpty(equipment) ? string.Empty :
                $"Equipment = '{equipment.Replace("'", "''")}'",

                OrderByFields = new HashSet<string>
                {
                    "Equipment"
                }
            };

            return _sageDataEquipmentRental.ReadJObject(parameters);
        }
    }
}
