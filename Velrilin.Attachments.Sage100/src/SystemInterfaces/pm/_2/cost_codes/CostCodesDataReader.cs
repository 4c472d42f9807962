/*
 * Reads cost codes for the cache writer with one query against cstcde. The query renames columns
 * to readable fields and runs through QueryForJObjectWithCustomFields, and each row is yielded as
 * a JObject. The query has no ORDER BY, so rows come back in whatever order the server returns
 * them.
 */
using GnetLogger;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Sage100.ConfigModels;
using System.Collections.Generic;
using System.Data.SqlClient;
using Dapper;
using Velrilin.Attachments.Sage100.Extensions;
using Newtonsoft.Json;

namespace Velrilin.Attachments.Sage100.SystemInterfaces.pm._2.cost_codes
{
    public class CostCodesDataReader : DataReaderBase
    {
        private readonly Sage100SystemConfig _systemConfig;

        private const string Query = @"SELECT
                [_idnum] [idnum],
                [recnum] [cost_code_id],
                [cdenme] [description],
                [untdsc] [unit],
                [divnum] [division],
                [cmpcde] [comp_code1],
                [maxwge] [wage_max],
                [cmpcd2] [comp_code2],
                [dptnum] [department],
                [ntetxt] [notes],
                [insdte] [insdte],
                [insusr] [insusr],
                [inactv] [inactive]
            FROM
                [cstcde] WITH(NOLOCK)";



        public CostCodesDataReader(Sage100SystemConfig systemConfig, ILogger logger) 
        {
            _systemConfig = systemConfig;
        }

        // Gets the objects from sage100 and adds customized fields
        protected override IEnumerable<JObject> GetSage100Objects()
        {
         
            // Opening waits until the first enumeration step. Disposal happens when the caller
            // finishes or disposes the enumerator, so a caller that stops early still releases the
            // connection.
            using (var connection = _systemConfig.GetOpenConnection())
            {
                var objs = connection.QueryForJObjectWithCustomFields(Query);

                foreach (var obj in objs)
                {
                    yield return obj;
                }
            }
        }

 
 

    }
}
