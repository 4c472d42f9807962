/*
 * Looks up a single meter history row by its Meter_Transaction value and returns it as a JObject.
 * The add handler uses this to reread the row the service just created.
 */
using System.Data;
using Dapper;
using Newtonsoft.Json.Linq;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ec._1.meter_histories._DataAccess
{
    public static class MeterHistoryDataAccess
    {
        public static JObject GetMeterHistoryByTransactionReference(string transactionReference, IDbConnection connection)
        {
            const string sql = @"SELECT * 
                          FROM EC_METER_HISTORY_MC WITH (NOLOCK) 
                          WHERE 
                              Meter_Transaction = @transactionReference;";

            return JObject.FromObject(connection.QueryFirstOrDefault<dynamic>(sql, new { transactionReference = transactionReference }));
        }
    }
}
