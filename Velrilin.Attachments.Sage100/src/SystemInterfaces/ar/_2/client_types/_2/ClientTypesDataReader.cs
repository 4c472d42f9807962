/*
 * Streams every row of the clntyp table as a JObject for DataReaderBase through GetSage100Objects.
 * Columns are renamed by the aliases in SQL, and the objects are built by
 * QueryForJObjectWithCustomFields.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Sage100.ConfigModels;
using Velrilin.Attachments.Sage100.Extensions;

namespace Velrilin.Attachments.Sage100.SystemInterfaces.ar._2.client_types._2
{
    public class ClientTypesDataReader : DataReaderBase
    {
        private readonly Sage100SystemConfig _systemConfig;

        public ClientTypesDataReader(Sage100SystemConfig systemConfig, ILogger logger)
        {
            _systemConfig = systemConfig;
        }

        protected override IEnumerable<JObject> GetSage100Objects()
        {
            
            // Because the method is an iterator, this connection stays open while the caller
            // enumerates, and it closes when enumeration ends or the enumerator is disposed.
            using (SqlConnection conn = _systemConfig.GetOpenConnection())
            {
                var objs = conn.QueryForJObjectWithCustomFields(SQL);

                foreach (var obj in objs)
                {                    
                    yield return obj;
                }
            }
        }       

        /// <summary>
        /// NOLOCK reads without shared locks, so rows from uncommitted transactions can appear.
        /// </summary>
        private const string SQL = @"SELECT
                [_idnum][idnum],
                [recnum] [client_type_id],
                [typnme] [type_name],
                [ntetxt] [notes],
                [insdte] [insdte],
                [insusr] [insusr],
                [upddte] [upddte],
                [updusr] [updusr]
                FROM [clntyp] WITH (NOLOCK)";
    }
}
