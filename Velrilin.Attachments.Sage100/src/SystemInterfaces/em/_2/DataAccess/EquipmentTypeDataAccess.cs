/*
 * Lists every row of the eqptyp equipment type table on a connection supplied by the caller,
 * aliasing recnum to equipment_type_id and reading WITH(NOLOCK) so that no shared locks are taken.
 */
using Dapper;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Data;

namespace Velrilin.Attachments.Sage100.SystemInterfaces.em._2.DataAccess
{
    public static class EquipmentTypeDataAccess
    {
        private const string _select = @"
            SELECT
                [_idnum][idnum],
                [recnum] [equipment_type_id],
                [typnme] [type_name],
                [ntetxt] [notes],
                [insdte] [insdte],
                [insusr] [insusr],
                [upddte] [upddte],
                [updusr] [updusr]
            FROM
                [eqptyp] WITH(NOLOCK)
        ";

        /// <summary>
        /// There is no filter or paging, so each call returns the whole table.
        /// </summary>
        public static IEnumerable<JObject> QueryAll(IDbConnection connection)
        {
            return connection.QueryForJObjectWithCustomFields(_select);
        }
    }
}
