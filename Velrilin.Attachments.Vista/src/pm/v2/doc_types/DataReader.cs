/*
 * Reads PMDT rows as JSON objects. The base-reader override streams every row ordered by DocType
 * regardless of the company config, and GetDocType fetches a single row by its DocType value.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using GnetLogger;
using PriviNia.Core.Partners;
using Newtonsoft.Json.Linq;
using static System.String;

namespace Velrilin.Attachments.Vista.pm.v2.doc_types
{
	public class DataReader : DataReaderBase, IDocTypesDataReader
	{
		public DataReader(ViewpointSystemConfig systemConfig, ILogger logger) : base(systemConfig, logger) { }

		protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
		{
			// The iterator keeps this connection open while the caller enumerates and disposes it
			// when enumeration ends or the enumerator is disposed.
			using (SqlConnection connection = GetOpenConnection())
			{
				IEnumerable<JObject> jobjects = connection.QueryForJObjectWithCustomFields(
				                                                                           @"SELECT *
                    FROM PMDT WITH (NOLOCK)
                    ORDER BY DocType");

				foreach (var jObject in jobjects)
				{
					yield return jObject;
				}
			}
		}

		/// <summary>
		/// Opens a short-lived connection and returns the first row whose DocType equals the
		/// argument, or null when none does.
		/// </summary>
		public JObject GetDocType(string docType)
		{
			using (SqlConnection conn = GetOpenConnection())
			{
				return conn.QueryForJObjectWithCustomFields("SELECT * FROM PMDT WITH (NOLOCK) WHERE DocType = @DocType", new Dictionary<string, object> { { "@DocType", docType } }).FirstOrDefault();
			}
		}
	}
}
