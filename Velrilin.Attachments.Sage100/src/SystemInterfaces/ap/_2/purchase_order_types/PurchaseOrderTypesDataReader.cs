
/*
 * Reads every purchase order type row from pchtyp and yields each one as a JObject keyed by the
 * query's column aliases. Because the method is an iterator, the connection opens only when
 * enumeration starts and is disposed when enumeration ends or the enumerator is disposed.
 */
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Sage100.ConfigModels;
using Velrilin.Attachments.Sage100.Extensions;
using System.Collections.Generic;

namespace Velrilin.Attachments.Sage100.SystemInterfaces.ap._2.purchase_order_types
{
    public class PurchaseOrderTypesDataReader : DataReaderBase
    {
        private readonly Sage100SystemConfig _systemConfig;

        /// <summary>
        /// NOLOCK lets the read see uncommitted rows, and ORDER BY [_idnum] keeps the output order
        /// stable between runs.
        /// </summary>
        private const string PurchaseOrderTypeSelectSql =
@"SELECT
  [_idnum] [idnum],
  [recnum] [purchase_order_type_id],
  [typnme] [type_name],
  [ntetxt] [notes],
  [insdte] [insdte],
  [insusr] [insusr],
  [upddte] [upddte],
  [updusr] [updusr]
FROM [pchtyp] WITH (NOLOCK)
ORDER BY [_idnum]";

        public PurchaseOrderTypesDataReader(Sage100SystemConfig systemConfig, ILogger logger)
        {
            _systemConfig = systemConfig;
        }

        protected override IEnumerable<JObject> GetSage100Objects()
        {
            using (var conn = _systemConfig.GetOpenConnection())
            {
               
                var purchaseOrderTypes = conn.QueryForJObjectWithCustomFields(PurchaseOrderTypeSelectSql);

                foreach (var item in purchaseOrderTypes)
                {
                    yield return item;
                }
            }
        }
    }
}
