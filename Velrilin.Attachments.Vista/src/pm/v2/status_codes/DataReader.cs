/*
 * Streams every PMSC row, ordered by Status, as JSON objects for the base data reader. The company
 * config argument is ignored, so the result is the same for any config.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using GnetLogger;
using Newtonsoft.Json.Linq;
using static System.String;

namespace Velrilin.Attachments.Vista.pm.v2.status_codes
{
	public class DataReader : DataReaderBase
	{
		public DataReader(ViewpointSystemConfig systemConfig, ILogger logger) : base(systemConfig, logger) { }

		protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
		{
			// Because the method is an iterator, this connection opens on the first MoveNext and
			// closes only after the last row is yielded or the enumerator is disposed.
			using (SqlConnection conn = GetOpenConnection())
			{
				IEnumerable<JObject> jobject = conn.QueryForJObjectWithCustomFields(
				                                                                    $@"
                        SELECT *
                        FROM PMSC WITH (NOLOCK)
                        ORDER BY Status
                    ");

				foreach (var jObject in jobject)
				{
					yield return jObject;
				}
			}
		}
	}
}
