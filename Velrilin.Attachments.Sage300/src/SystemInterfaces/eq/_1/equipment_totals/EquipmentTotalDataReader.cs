/*
 * Reads the EQM_MASTER__EQUIPMENT table for the base reader, keeping only Equipment plus the cost
 * and revenue total columns listed in _defaultPropertySet. Rows are ordered and identified by
 * Equipment. It has no single-row lookup; GetSage300Objects is its only read path.
 */
using System.Collections.Generic;
using Velrilin.Attachments.Sage300.CacheWriters;
using Velrilin.Attachments.Sage300.ConfigModels;
using Velrilin.Attachments.Sage300.DataApi;
using Velrilin.Attachments.Sage300.SystemInterfaces.eq._1._Models;
using Newtonsoft.Json.Linq;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.eq._1.equipment_totals
{
    public class EquipmentTotalDataReader : Sage300DataReaderBase
    {
        private readonly ISageData<EquipmentTotal> _sageDataEmployee;

        /// <summary>
        /// Equipment alone identifies a row for the base reader.
        /// </summary>
        protected override IEnumerable<string> UniqueProperties => new[] { "Equipment" };
        /// <summary>
        /// Column whitelist matched against each column's DefaultName with HashSet's default
        /// comparer, which is exact and case-sensitive. Every entry must be spelled just as the
        /// column's DefaultName is, and a column missing from the set is not read.
        /// </summary>
        private readonly HashSet<string> _defaultPropertySet = new HashSet<string>
        {
            "Equipment",
            "Week_To_Date_Cost",
            "Next_Week_Cost",
            "Month_To_Date_Cost",
            "Next_Month_Cost",
            "Year_To_Date_Cost",
            "Next_Year_Cost",
            "Life_To_Date_Cost",
            "Last_Cost_Update_Date",
            "Week_to_Date_Rev_Units",
            "Week_To_Date_Revenue",
            "Next_Week_Rev_Units",
            "Next_Week_Revenue",
            "Month_To_Date_Rev_Units",
            "Month_To_Date_Revenue",
            "Next_Month_Rev_Units",
            "Next_Month_Revenue",
            "Year_To_Date_Rev_Units",
            "Year_To_Date_Revenue",
            "Next_Year_Rev_Units",
            "Next_Year_Revenue",
            "Life_To_Date_Rev_Units",
            "Life_To_Date_Revenue",
            "Last_Revenue_Update_Date"
    };

        public EquipmentTotalDataReader(Sage300SystemConfig systemConfig, 
            ISageData<EquipmentTotal> sageDataEmployee,
            ISageData<object> sageDataEmployeeCustomFields)
        : base(systemConfig)
        {
            _sageDataEmployee = sageDataEmployee;
        }

        protected override IEnumerable<JToken> GetSage300Objects()
        {
            return GetMasterEquipment();
        }

        private IEnumerable<JObject> GetMasterEquipment()
        {
            var parameters = new SageDataReadParameters
            {
                ColumnFilterExpression = (c => _defaultPropertySet.Contains(c.DefaultName)),
                TableName = "EQM_MASTER__EQUIPMENT",

                OrderByFields = new HashSet<string>
                {
                    "Equipment"
                }
            };

            return _sageDataEmployee.ReadJObject(parameters);
        }
    }
}
