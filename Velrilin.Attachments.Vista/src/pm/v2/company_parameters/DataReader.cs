/*
 * Streams the PMCO rows for each company listed in the squashed company config as JSON objects,
 * running one parameterized query per company and handing rows to the caller one at a time.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using GnetLogger;
using PriviNia.Core.Partners;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using static System.String;

namespace Velrilin.Attachments.Vista.pm.v2.company_parameters
{
	public class DataReader : DataReaderBase
	{
		public DataReader(ViewpointSystemConfig systemConfig, ILogger logger) : base(systemConfig, logger)
		{ }

		protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
		{
			foreach (int company in companyConfigSquashed.Companies)
			{
				// Each company gets its own connection, which stays open while that company's rows
				// are yielded. Because the iterator is lazy, the connection closes only when the
				// caller moves on to the next company or disposes the enumerator.
				using (SqlConnection conn = GetOpenConnection())
				{
					IEnumerable<JObject> companyParamsRecord = conn.QueryForJObjectWithCustomFields($@"
                            SELECT *
                            FROM PMCO WITH (NOLOCK)
                            WHERE PMCo = @PMCo
                            ORDER BY PMCo
                        ", new Dictionary<string, object> { { "@PMCo", company } });
					

					foreach (JObject jObject in companyParamsRecord)
					{
						yield return jObject;
					}
				}
			}
		}
	}
}
