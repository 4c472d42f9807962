/*
 * Reads every row of the vndtyp table and returns each row as a JObject whose columns are renamed
 * to the field names used for sage100/ap/2/vendor_types. DataReaderBase obtains the rows through
 * the GetSage100Objects override, which streams them lazily from an open connection.
 */
using Dapper;
using GnetLogger;
using PriviNia.Core.ConfigModels;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Sage100.ConfigModels;
using Velrilin.Attachments.Sage100.DataAccess;
using Velrilin.Attachments.Sage100.Extensions;
using System.Collections.Generic;

namespace Velrilin.Attachments.Sage100.SystemInterfaces.ap._2.vendor_types
{
    public class VendorTypesDataReader : DataReaderBase
    {
        private readonly Sage100SystemConfig _systemConfig;

        public VendorTypesDataReader(Sage100SystemConfig systemConfig, ILogger logger)
        {
            _systemConfig = systemConfig;
        }

        /// <summary>
        /// This is an iterator, so the connection opens only when enumeration starts. It is
        /// disposed when enumeration finishes or the enumerator is disposed, so a caller that stops
        /// early still releases it.
        /// </summary>
        protected override IEnumerable<JObject> GetSage100Objects()
        {
            using (var conn = _systemConfig.GetOpenConnection())
            {
                var result = conn.QueryForJObjectWithCustomFields(VendorTypeSelectSql);
                foreach (var item in result)
                {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// _idnum becomes idnum and recnum becomes vendor_type_id. NOLOCK reads without taking
        /// shared locks and can return uncommitted rows. Ordering by _idnum keeps the output order
        /// the same from one run to the next.
        /// </summary>
        private static string VendorTypeSelectSql = @"SELECT
  [_idnum] [idnum],
  [recnum] [vendor_type_id],
  [typnme] [type_name],
  [ntetxt] [notes],
  [insdte] [insdte],
  [insusr] [insusr],
  [upddte] [upddte],
  [updusr] [updusr]
FROM [vndtyp] WITH (NOLOCK)
ORDER BY [_idnum]";
    }
}
