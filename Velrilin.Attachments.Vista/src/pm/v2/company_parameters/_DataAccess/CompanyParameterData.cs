/*
 * Reads the single PMCO row for one company through the caller's open transaction and returns it
 * as a JSON object.
 */
using System.Data;
using System.Data.SqlClient;
using PriviNia.Core;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormTooling;
using Newtonsoft.Json.Linq;
using Dapper;

#pragma warning disable 1591

namespace Velrilin.Attachments.Vista.pm.v2.company_parameters._DataAccess
{
	public class CompanyParameterData
	{
		public JObject GetPMCoPropertiesByCompany(int pmco, IDbTransaction transaction)
		{
			// Dapper's QuerySingleOrDefault throws when more than one row matches and gives null
			// when none does. The transaction must be passed because its connection already has a
			// transaction open.
			var parameterRecord = transaction.Connection.QuerySingleOrDefault<object>("SELECT * FROM PMCO WITH(NOLOCK) WHERE PMCo = @PMCo", new {PMCo = pmco}, transaction);
			return JObject.FromObject(parameterRecord);
		}
	}
}
#pragma warning restore 1591
