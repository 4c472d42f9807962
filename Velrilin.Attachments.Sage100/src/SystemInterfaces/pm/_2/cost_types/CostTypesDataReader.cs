/*
 * Reads cost types from csttyp, ordered by recnum and exposed as cost_type_id, and yields each row
 * as a JObject after QueryForJObjectWithCustomFields. There is no child table, so no join is done.
 */
using GnetLogger;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Sage100.ConfigModels;
using System.Collections.Generic;
using System.Data.SqlClient;
using Dapper;
using Newtonsoft.Json;
using System.IO.Compression;
using System.Net.Http;
using Velrilin.Attachments.Sage100.Extensions;

namespace Velrilin.Attachments.Sage100.SystemInterfaces.pm._2.cost_types
{
    public class CostTypesDataReader : DataReaderBase
    {
        private readonly Sage100SystemConfig _systemConfig;

        const string QUERY = @"SELECT 
	            [_idnum] [idnum],
	            [recnum] [cost_type_id],
	            [typnme] [type_name],
	            [insdte] [insdte],
	            [insusr] [insusr],
	            [upddte] [upddte],
	            [updusr] [updusr]
            FROM 
                [csttyp] WITH (NOLOCK)
            ORDER BY
                [recnum]";

        public CostTypesDataReader(Sage100SystemConfig systemConfig, ILogger logger)
        {
            _systemConfig = systemConfig;
        }

        protected override IEnumerable<JObject> GetSage100Objects()
        {
            // Because yielding happens inside the using block, the connection stays open for the
            // whole enumeration and closes when the caller finishes or disposes the enumerator.
            using (var connection = _systemConfig.GetOpenConnection())
            {
                IEnumerable<JObject> jObject = connection.QueryForJObjectWithCustomFields(QUERY);

                foreach (JObject jobj in jObject)
                {
                    yield return jobj;
                }
            }
        }
    }
}
