/*
 * Reads cost codes from JCM_MASTER__COST_CODE, ordered by Job, Cost_Code and Extra and limited to
 * a fixed set of columns. Each record is yielded after an empty Extra is replaced with "-" and
 * after the record has passed through ConcatenatedKeyBuilder with the three key columns.
 */
using Velrilin.Attachments.Sage300.ConfigModels;
using Velrilin.Attachments.Sage300.DataApi;
using Velrilin.Attachments.Sage300.SystemInterfaces.jc._1._Models;
using System;
using System.Collections.Generic;
using System.Linq;
using static Velrilin.Attachments.Sage300.CacheWriterExtensions;
using Velrilin.Attachments.Sage300.CacheWriters;
using Newtonsoft.Json.Linq;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.jc._1.cost_codes_basic
{
    public class CostCodesBasicDataReader : Sage300DataReaderBase
    {
        /// <summary>
        /// The order of the key columns sets both the sort order and the column order given to the
        /// key builder.
        /// </summary>
        public static readonly string[] PRIMARY_KEY_COLUMNS = new[] { "Job", "Cost_Code", "Extra" };
        private readonly ISageData<CostCodesBasicDto> _sageData;

        /// <summary>
        /// Only columns whose DefaultName exactly matches one of these names, case included, are
        /// read.
        /// </summary>
        private readonly string[] includeColumns = new[] { "Accumulate_As", "Billing_Item_Memo", "Bought_Out", "Contract", "Cost_Account", "Cost_Code", "Cost_Unit_Description", "Description", "Exempt_Status", "Extra", "Group_Cost_Code", "Item", "Job", "Orig_Production_Units_Est", "Orig_Scheduled_Value", "Original_Commitment", "Original_Estimate", "Original_Estimate_Units", "Send_Cost_to_Billings", "Status", "Stored_Material", "Use_Empl_Work_StateLocal", "Verbal_Okay_Schdld_Value_Chgs" };

        public CostCodesBasicDataReader(Sage300SystemConfig systemConfig, ISageData<CostCodesBasicDto> sageData)
            : base(systemConfig)
        {
            _sageData = sageData;
        }

        protected override IEnumerable<string> UniqueProperties => PRIMARY_KEY_COLUMNS;

        protected override IEnumerable<JToken> GetSage300Objects()
        {
            return GetCostCode();
        }

        private IEnumerable<JObject> GetCostCode()
        {
            var parameters = new SageDataReadParameters
            {
                TableName = "JCM_MASTER__COST_CODE",
                OrderByFields = PRIMARY_KEY_COLUMNS,
                ColumnFilterExpression = column => includeColumns.Contains(column.DefaultName)
            };

            // ReadJObject is called without a connection argument, so connection handling is left
            // to the data API.
            var costCodes = _sageData.ReadJObject(parameters);

            foreach (var item in costCodes)
            {
                // A JSON null Extra also turns into an empty string through ToString, so both
                // cases become "-" before the key is built.
                if(item != null && item["Extra"].ToString() == string.Empty)
                {
                    item["Extra"] = "-";
                }
                yield return item.ConcatenatedKeyBuilder(PRIMARY_KEY_COLUMNS);
            }
        }
    }
}
