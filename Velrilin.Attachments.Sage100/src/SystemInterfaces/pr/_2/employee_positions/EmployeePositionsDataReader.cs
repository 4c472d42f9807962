/*
 * Reads every employee position row from paypst and streams each row to the DataReaderBase
 * pipeline as a JSON object. The column aliases in the query become the property names.
 */
using System.Collections.Generic;
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.JsonUtilities;
using Velrilin.Attachments.Sage100.ConfigModels;
using Velrilin.Attachments.Sage100.Extensions;
using System.Data.SqlClient;

namespace Velrilin.Attachments.Sage100.SystemInterfaces.pr._2.employee_positions
{
    public class EmployeePositionsDataReader : DataReaderBase
    {
        /// <summary>
        /// The query has no ORDER BY, so positions arrive in whatever order the database returns
        /// them.
        /// </summary>
        private const string Query = @"
            SELECT  
                [_idnum] [idnum]
                ,[recnum] [position_id]
                ,[pstnme] [description]
                ,[jobact] [job_wages]
                ,[eqpact] [equip_shop_wages]
                ,[othact] [other_wages]
                ,[dptmnt] [department]
                ,[ntetxt] [notes]
                ,[insdte] [insdte]
                ,[insusr] [insusr]
                ,[upddte] [upddte]
                ,[updusr] [updusr]
                ,[eeocat] [eeoc_job_category]
            FROM 
            [paypst] WITH (NOLOCK)";

        private readonly Sage100SystemConfig _systemConfig;

        public EmployeePositionsDataReader(
            Sage100SystemConfig systemConfig,
            ILogger logger)
        {
            _systemConfig = systemConfig;
        }

        protected override IEnumerable<JObject> GetSage100Objects()
        {
            // Because the method yields, the connection opens only when enumeration starts. It is
            // closed when enumeration ends or the enumerator is disposed.
            using (var conn = _systemConfig.GetOpenConnection())
            {
                var objects = conn.QueryForJObjectWithCustomFields(Query);

                foreach (var obj in objects)
                {
                    yield return obj;
                }
            }
        }
    }
}
