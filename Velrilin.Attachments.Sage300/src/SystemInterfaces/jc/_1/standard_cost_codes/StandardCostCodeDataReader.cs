/*
 * Reads standard cost codes with a raw SQL query over an ODBC connection, using Dapper instead of
 * ISageData. All 40 columns of JCM_MASTER__STANDARD_COST_CODE are selected, with underscore-free
 * aliases. GetSqlString adds a single-placeholder WHERE clause only when a cost code is given.
 * Each mapped StandardCostCode is then serialized and re-parsed into a JToken.
 */
using System.Collections.Generic;
using System.Data.Odbc;
using Dapper;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Sage300.CacheWriters;
using Velrilin.Attachments.Sage300.ConfigModels;
using Velrilin.Attachments.Sage300.SystemInterfaces.jc._1._Models;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.jc._1.standard_cost_codes
{
	public class StandardCostCodeDataReader : Sage300DataReaderBase
	{
		/// <summary>
		/// Stays null when the one-argument constructor is used, which makes the query return every
		/// cost code.
		/// </summary>
		private readonly string _costCode;

		public StandardCostCodeDataReader(Sage300SystemConfig systemConfig)
			: base(systemConfig)
		{
		}

		public StandardCostCodeDataReader(Sage300SystemConfig systemConfig, string costCode)
			: base(systemConfig)
		{
			_costCode = costCode;
		}

		protected override IEnumerable<string> UniqueProperties => new[] { "Cost_Code" };

		protected override IEnumerable<JToken> GetSage300Objects()
		{
			// This is an iterator, so the connection opens only when enumeration starts. The using
			// block closes it when enumeration ends or the enumerator is disposed.
			using (var conn = GetOpenConnection())
			{
				// Dapper's Query buffers by default, so every row is loaded before the first
				// yield. The cost code value is bound as a parameter, not placed in the SQL text.
				// ODBC binds parameters by position, so it fills the single "?" in the WHERE
				// clause.
				var data = conn.Query<StandardCostCode>(GetSqlString(_costCode), new { CostCode = _costCode });

				foreach (var obj in data)
				{
					// Round-trips through a JSON string to turn the typed object into the JToken
					// shape the base class consumes.
					var json = JToken.Parse(JsonConvert.SerializeObject(obj));
					yield return json;
				}
			}
		}

		/// <summary>
		/// The argument only decides whether a placeholder is added; its value never enters the
		/// SQL. For example, GetSqlString("100") returns SqlString followed by a line break and
		/// "WHERE Cost_Code=?", while null, "" or "  " returns SqlString with only trailing
		/// whitespace.
		/// </summary>
		public static string GetSqlString(string costcodes = "")
		{
			return $"{SqlString} \r\n                {(string.IsNullOrWhiteSpace(costcodes) ? string.Empty : $"WHERE Cost_Code=?")}";
		}

		public static string SqlString
		{
			get
			{
				// Each alias removes the underscores, for example Send_Cost_to_Billings becomes
				// SendCosttoBillings. Dapper maps result columns to StandardCostCode properties by
				// name.
				return @"SELECT [Cost_Code] [CostCode],
	                                        [Description] [Description],
	                                        [Group_Cost_Code] [GroupCostCode],
	                                        [Accumulate_As] [AccumulateAs],
	                                        [Cost_Account_A] [CostAccountA],
	                                        [Cost_Account_B] [CostAccountB],
	                                        [Cost_Account_C] [CostAccountC],
	                                        [Overhead_Table] [OverheadTable],
	                                        [Production_Unit_Desc] [ProductionUnitDesc],
	                                        [Cost_Unit_Description] [CostUnitDescription],
	                                        [Send_Cost_to_Billings] [SendCosttoBillings],
	                                        [Use_Employee_Work_State] [UseEmployeeWorkState],
	                                        [Exempt_Status] [ExemptStatus],
	                                        [Category_1] [Category1],
	                                        [Unit_Description_1] [UnitDescription1],
	                                        [Category_2] [Category2],
	                                        [Unit_Description_2] [UnitDescription2],
	                                        [Category_3] [Category3],
	                                        [Unit_Description_3] [UnitDescription3],
	                                        [Category_4] [Category4],
	                                        [Unit_Description_4] [UnitDescription4],
	                                        [Category_5] [Category5],
	                                        [Unit_Description_5] [UnitDescription5],
	                                        [Category_6] [Category6],
	                                        [Unit_Description_6] [UnitDescription6],
	                                        [Category_7] [Category7],
	                                        [Unit_Description_7] [UnitDescription7],
	                                        [Category_8] [Category8],
	                                        [Unit_Description_8] [UnitDescription8],
	                                        [Category_9] [Category9],
	                                        [Unit_Description_9] [UnitDescription9],
	                                        [Category_10] [Category10],
	                                        [Unit_Description_10] [UnitDescription10],
	                                        [Category_11] [Category11],
	                                        [Unit_Description_11] [UnitDescription11],
	                                        [Category_12] [Category12],
	                                        [Unit_Description_12] [UnitDescription12],
	                                        [Operator_Stamp] [OperatorStamp],
	                                        [Date_Stamp] [DateStamp],
	                                        [Time_Stamp] [TimeStamp]
	                                        FROM [JCM_MASTER__STANDARD_COST_CODE]";
			}
		}
	}
}
