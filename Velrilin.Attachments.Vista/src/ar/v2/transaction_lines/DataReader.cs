/*
 * Streams AR transaction lines from the ARTL table as JSON objects for every configured company.
 * When a month filter is configured, only lines from that month onward are read. The filter is
 * parsed once before any query runs, and an invalid value is logged and thrown. Each company gets
 * its own connection and query, and rows are yielded one at a time in ARCo, Mth, ARTrans, ARLine
 * order.
 */
using Dapper;
using GnetLogger;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.ExtensionMethods;

namespace Velrilin.Attachments.Vista.ar.v2.transaction_lines
{
	public class DataReader : DataReaderBase
	{
		private readonly ILogger _logger;
		/// <summary>
		/// The config supplies MthFilter, which is the only setting read here.
		/// </summary>
		private readonly DataReaderConfig _config;

		public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, DataReaderConfig config) : base(systemConfig, logger)
		{
			_logger = logger;
			_config = config;
		}

		protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
		{
			// An empty or whitespace MthFilter turns the date filter off.
			var isDateFilterActive = !string.IsNullOrWhiteSpace(_config.MthFilter);
			var dateParsed = DateTime.MinValue;
			// Because this is an iterator, the exception surfaces when enumeration starts, not
			// when the method is called.
			if (isDateFilterActive && !DateTime.TryParse(_config.MthFilter, out dateParsed))
			{
				_logger.Error($"The given Mth filter is not a valid DateTime: {_config.MthFilter}");
				throw new Exception($"The given Mth filter is not a valid DateTime: {_config.MthFilter}");
			}

			// Any day within a month becomes the first of that month, so the whole starting month
			// is included.
			var firstOfMonth = isDateFilterActive ? dateParsed.ToString("yyyy-MM-01") : string.Empty;
			// Only one of two fixed strings is placed in the SQL text, and the values themselves
			// travel as parameters.
			var filterConditional = isDateFilterActive ? "ARCo = @ARCo AND Mth >= @Mth" : "ARCo = @ARCo";

			foreach (var arco in companyConfigSquashed.Companies)
			{
				var parameters = new Dictionary<string, object>
				{
					{"@ARCo", arco}
				};

				if (isDateFilterActive)
					parameters.Add("@Mth", firstOfMonth);

				// Each company opens its own connection, which is closed once that company's rows
				// are enumerated or the enumeration is disposed.
				using (var conn = GetOpenConnection())
				{
					var artlAr = conn.QueryForJObjectWithCustomFields(
						$@"SELECT *
						FROM ARTL WITH (NOLOCK) 
						WHERE {filterConditional} 
						ORDER BY ARCo, Mth, ARTrans, ARLine"
					,
						parameters,
						propertyOperations: new Dictionary<string, Func<JProperty, JProperty>>
						{
							["TaxCode"] = JPropertyExtensions.TrimTrailingWhiteSpace,
							["Contact"] = JPropertyExtensions.TrimTrailingWhiteSpace,
							["Item"] = JPropertyExtensions.TrimTrailingWhiteSpace,
							["Job"] = JPropertyExtensions.TrimTrailingWhiteSpace,
							["Phase"] = JPropertyExtensions.TrimTrailingWhiteSpace,
							["GLAcct"] = JPropertyExtensions.TrimTrailingWhiteSpace,
							["UM"] = JPropertyExtensions.TrimTrailingWhiteSpace,
							["Loc"] = JPropertyExtensions.TrimTrailingWhiteSpace,
							["Material"] = JPropertyExtensions.TrimTrailingWhiteSpace,
							["CustJob"] = JPropertyExtensions.TrimTrailingWhiteSpace,
							["CustPO"] = JPropertyExtensions.TrimTrailingWhiteSpace,
							["Equipment"] = JPropertyExtensions.TrimTrailingWhiteSpace,
							["CostCode"] = JPropertyExtensions.TrimTrailingWhiteSpace,
							["CompType"] = JPropertyExtensions.TrimTrailingWhiteSpace,
							["Component"] = JPropertyExtensions.TrimTrailingWhiteSpace,

						},
						timeout: 60);

					foreach (var obj in artlAr)
					{
						yield return obj;
					}
				}
			}
		}
	}
}
