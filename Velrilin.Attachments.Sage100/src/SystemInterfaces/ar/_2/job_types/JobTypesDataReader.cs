/*
 * Reads every row from the jobtyp table, renaming columns to the output field names, and yields
 * them in _idnum order as one JSON object per row.
 */
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Sage100.ConfigModels;
using Velrilin.Attachments.Sage100.Extensions;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace Velrilin.Attachments.Sage100.SystemInterfaces.ar._2.job_types
{
    public class JobTypesDataReader : DataReaderBase
    {
        private readonly Sage100SystemConfig _systemConfig;

        public JobTypesDataReader(Sage100SystemConfig systemConfig, ILogger logger)
        {
            _systemConfig = systemConfig;
        }
        protected override IEnumerable<JObject> GetSage100Objects()
        {
            const string commandText = @"SELECT
                            [_idnum] [idnum],
                            [recnum] [job_type_id],
                            [typnme] [type_name],
                            [ntetxt] [notes],
                            [insdte] [insdte],
                            [insusr] [insusr],
                            [upddte] [upddte],
                            [updusr] [updusr]
                        FROM 
                            [jobtyp] WITH (NOLOCK)
                        ORDER BY [_idnum]";
            // Because the method is an iterator, the connection is opened only when enumeration
            // starts and stays open until the caller finishes or disposes the enumerator. A caller
            // that stops early still closes it through the using block.
            using (var conn = _systemConfig.GetOpenConnection())
            {
                var jobs = conn.QueryForJObjectWithCustomFields(commandText);
                foreach (var job in jobs)
                {
                    yield return job;
                }
            }
        }
    }
}
