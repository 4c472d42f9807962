/*
 * Reads equipment master rows, minus a fixed list of cost and revenue columns, and nests each
 * row's custom-field record under __custom_fields, matched on Equipment. GetSage300Objects does
 * this for the whole table. GetCachedChanges repeats it for one Equipment value and returns the
 * first joined row or null. Both paths build their master query from GetEquipmentParameters. Both
 * then hand the joined rows and the custom-field table's non-key column names to
 * FillEmptyCustomFields.
 */
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Sage300.DataApi;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Velrilin.Attachments.Sage300.ConfigModels;
using Velrilin.Attachments.Sage300.CacheWriters;
using Velrilin.Attachments.Sage300.SystemInterfaces.eq._1._Models;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.eq._1.equipments
{
    public class EquipmentDataReader: Sage300DataReaderBase
    {
        private readonly ISageData<EquipmentDto> _sageDataEmployee;
        private readonly ISageData<object> _sageDataEmployeeCustomFields;
        protected override IEnumerable<string> UniqueProperties => new[] { "Equipment" };

        /// <summary>
        /// Columns left out of every master read. Each column's DefaultName is checked against this
        /// set with its default comparer, which is case-sensitive, so an entry must match the
        /// column name's exact casing.
        /// </summary>
        readonly HashSet<string> _blacklist = new HashSet<string>
        {
            "Not_Used",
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

        /// <summary>
        /// The join key: passed as the key column to GetMasterCustomFields and removed from each
        /// custom-field child, so Equipment is not repeated inside __custom_fields.
        /// </summary>
        private readonly string[] _equipment = { "Equipment" };

        public EquipmentDataReader(Sage300SystemConfig systemConfig, ISageData<EquipmentDto> sageDataEmployee, ISageData<object> sageDataEmployeeCustomFields) : base(systemConfig)
        {
            _sageDataEmployee = sageDataEmployee;
            _sageDataEmployeeCustomFields = sageDataEmployeeCustomFields;
        }

        protected override IEnumerable<JToken> GetSage300Objects()
        {
            var masterEquipments = GetMasterEquipment();
            var equipmentCustomFields = GetMasterCustomFields("EQM_MASTER__EQUIPMENT_CUSTOM_FIELDS", "EQM_MASTER__EQUIPMENT", _equipment);
            var joinedEq = JoinParentAndChildren(masterEquipments, GetChildForJoin(equipmentCustomFields));

            // The non-key column list is fetched again on every call.
            var nonKeyColumns = _sageDataEmployeeCustomFields.GetNonKeyColumns("EQM_MASTER__EQUIPMENT_CUSTOM_FIELDS");

            return joinedEq.FillEmptyCustomFields(nonKeyColumns);
        }

        public JObject GetCachedChanges(string equipment)
        {
            var masterEquipments = GetMasterEquipment(equipment);
            // The custom-field read is limited to the same single Equipment value as the master
            // read.
            var equipmentCustomFields = GetMasterCustomFields("EQM_MASTER__EQUIPMENT_CUSTOM_FIELDS", "EQM_MASTER__EQUIPMENT", _equipment, new[] { equipment });
            var joinedEq = JoinParentAndChildren(masterEquipments, GetChildForJoin(equipmentCustomFields));

            var nonKeyColumns = _sageDataEmployeeCustomFields.GetNonKeyColumns("EQM_MASTER__EQUIPMENT_CUSTOM_FIELDS");

            // Null when no master row has that Equipment.
            return joinedEq.FillEmptyCustomFields(nonKeyColumns).FirstOrDefault();
        }

        private ChildForJoin GetChildForJoin(IEnumerable<JObject> data)
        {
            // Each child is matched to its parent by equal Equipment values and attached under the
            // new __custom_fields property.
            return new ChildForJoin
            {
                Child = data,
                ParentPropertyNameToCreate = "__custom_fields",
                ChildPropertiesToRemove = _equipment,
                Match = CacheWriterExtensions.GetJoinEqualityFunction(new[] { "Equipment" })
            };
        }

        private SageDataReadParameters GetEquipmentParameters()
        {
            // No where clause is set here, so callers get the full table unless they add one.
            var request = new SageDataReadParameters
            {
                ColumnFilterExpression = c => !_blacklist.Contains(c.DefaultName),
                TableName = "EQM_MASTER__EQUIPMENT",
                OrderByFields = new HashSet<string> { "Equipment" }
            };
            return request;
        }

        private IEnumerable<JObject> GetMasterEquipment()
        {
            var request = GetEquipmentParameters();
            return _sageDataEmployee.ReadJObject(request, true);
        }

        private IEnumerable<JObject> GetMasterEquipment(string equipment)
        {
            var request = GetEquipmentParameters();
            // Doubled single quotes keep the value inside the SQL literal, so A'B is sent as
            // 'A''B'; a null equipment becomes ''.
            request.WhereClause = $"Equipment = '{equipment?.Replace("'", "''")}'";
            return _sageDataEmployee.ReadJObject(request, true);
        }
    }
}
