/*
 * Reads and updates rows of the eqpmnt equipment table through Dapper on an open connection
 * supplied by the caller. One aliased SELECT serves both the full listing and the by-id lookup,
 * which appends a WHERE clause to it. Partial updates are built from the properties present in a
 * JObject: one map turns each allowed property name into its SET fragment, and another converts
 * each property into a parameter value, so only names in those maps can be written. The connection
 * is never opened or disposed here; callers own it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Dapper;
using Newtonsoft.Json.Linq;

namespace Velrilin.Attachments.Sage100.SystemInterfaces.em._2.DataAccess
{
    public static class EquipmentDataAccess
    {
        /// <summary>
        /// The column aliases set the names callers see: AddEquipmentActionHandler reads idnum and
        /// equip_id, and UpdateById's maps use the same alias names as keys. WITH (NOLOCK) lets the
        /// read run without shared locks, so it can see uncommitted rows. The text ends without a
        /// WHERE clause so that QueryById can append one.
        /// </summary>
        private const string _select = @"
            SELECT 
                [_idnum] [idnum],
                [recnum] [equip_id],
                [eqpnme] [description],
                [shtnme] [short_name],
                [srlnum] [serial_num],
                [licnum] [license_num],
                [pucnum] [puc_num],
                [lonnum] [loan_num],
                [lender] [lender],
                [pchdte] [purchased],
                [nxtpay] [pay_date],
                [lontyp] [loan_type],
                [intrte] [interest_rate],
                [paymnt] [payment_amount],
                [deprte] [monthly_depreciation],
                [depact] [depreciation_expense],
                [intact] [interest_expense],
                [depmnt] [department],
                [usrdf1] [user_def1],
                [usrdf2] [user_def2],
                [lstloc] [last_location],
                [oprbll] [operated_bill],
                [oprcst] [operated_cost],
                [stbbll] [standby_bill],
                [stbcst] [standby_cost],
                [idlbll] [idle_bill],
                [idlcst] [idle_cost],
                [ttlhrs] [total_hours],
                [ttlmls] [total_miles],
                [begcap] [beginning_capitalization],
                [capend] [current_capitalization],
                [begdep] [beginning_depreciation],
                [depend] [current_depreciation],
                [beglon] [beginning_loan],
                [lonend] [current_loan],
                [eqptyp] [type],
                [strdte] [start_date],
                [enddte] [end_date],
                [strval] [start_value],
                [endval] [ending_value],
                [insrnc] [insurance],
                [financ] [financing],
                [taxlic] [tax_and_license],
                [inspct] [inspection],
                [ovrhed] [overhaul],
                [storag] [storage],
                [cstcap] [cost_of_capital],
                [othcst] [other_cost],
                [unttyp] [unit],
                [estuse] [estimated_use],
                [fuloil] [fuel_and_oil],
                [csttir] [tires],
                [mntcst] [maintenance],
                [othopr] [other_operated],
                [lstpst] [last_posted],
                [ntetxt] [notes],
                [imgfle] [image_file],
                [fluchg] [fluid_change],
                [minrpr] [minor_repair],
                [oilchg] [oil_change],
                [moblbl] [mobilization_billing_amount],
                [dyopbl] [daily_operated_billing],
                [dystbl] [daily_standby_billing],
                [dyidbl] [daily_idle_billing],
                [wkopbl] [weekly_operated_billing],
                [wkstbl] [weekly_standby_billing],
                [wkidbl] [weekly_idle_billing],
                [mtopbl] [monthly_operated_billing],
                [mtstbl] [monthly_standby_billing],
                [mtidbl] [monthly_idle_billing],
                [entdte] [entered],
                [usrnme] [user],
                [status] [status],
                [lstprd] [last_period],
                [orghrs] [original_hours],
                [orgmls] [original_miles],
                [insdte] [insdte],
                [insusr] [insusr],
                [upddte] [upddte],
                [updusr] [updusr],
                [slddte] [sold_date],
                [inactv] [inactive]
            FROM 
                [eqpmnt] WITH (NOLOCK)
        ";

        public static IEnumerable<JObject> QueryAll(IDbConnection connection)
        {
            return connection.QueryForJObjectWithCustomFields(_select);
        }

        public static JObject QueryById(int equipId, IDbConnection connection)
        {
            const string whereClause = " WHERE recnum = @equipId";

            var parameters = new Dictionary<string, object>
            {
                { nameof(equipId), equipId }
            };
            return connection.QueryForJObjectWithCustomFields(_select + whereClause, parameters).Single();
        }


        /// <summary>
        /// Maps each property that may be updated to its SET fragment, and the parameter in each
        /// fragment has the same name as the property. Any other property, such as notes, makes
        /// UpdateById throw KeyNotFoundException at lookup.
        /// </summary>
        private static readonly IDictionary<string, string> _updateStatements = new Dictionary<string, string>
        {
            { "description", $"[eqpnme] = @description" },
            { "short_name", $"[shtnme] = @short_name" },
            { "serial_num", $"[srlnum] = @serial_num" },
            { "license_num", $"[licnum] = @license_num" },
            { "puc_num", $"[pucnum] = @puc_num" },
            { "purchased", $"[pchdte] = @purchased" },
            { "sold_date", $"[slddte] = @sold_date" },
            { "user_def1", $"[usrdf1] = @user_def1" },
            { "user_def2", $"[usrdf2] = @user_def2" },
            { "last_location", $"[lstloc] = @last_location" },
            { "total_hours", $"[ttlhrs] = @total_hours" },
            { "total_miles", $"[ttlmls] = @total_miles" },
            { "type", $"[eqptyp] = @type" },
            { "status", $"[status] = @status" },
            { "original_hours", $"[orghrs] = @original_hours" },
            { "original_miles", $"[orgmls] = @original_miles" },
        };


        /// <summary>
        /// Converts each JSON property to the CLR type bound for its column. It also holds
        /// equip_id, because equip_id supplies the WHERE parameter but never a SET fragment. A
        /// value that cannot be converted to the target type throws while the parameters are built.
        /// </summary>
        private static readonly IDictionary<string, Func<JProperty, object>> _updateValues = new Dictionary<string, Func<JProperty, object>>
        {
            { "equip_id", (JProperty p) => (int)p},
            { "description", (JProperty p) => (string)p},
            { "short_name", (JProperty p) => (string)p},
            { "serial_num", (JProperty p) => (string)p},
            { "license_num", (JProperty p) => (string)p},
            { "puc_num", (JProperty p) => (string)p},
            { "purchased", (JProperty p) => (string)p},
            { "sold_date", (JProperty p) => (string)p},
            { "user_def1", (JProperty p) => (string)p},
            { "user_def2", (JProperty p) => (string)p},
            { "last_location", (JProperty p) => (string)p},
            { "total_hours", (JProperty p) => (int)p},
            { "total_miles", (JProperty p) => (decimal)p},
            { "type", (JProperty p) => (int)p},
            { "status", (JProperty p) => (int)p},
            { "original_hours", (JProperty p) => (int)p},
            { "original_miles", (JProperty p) => (int)p},
        };


        public static void UpdateById(JObject equipment, IDbConnection connection)
        {
            var props = equipment.Properties().Where(p => p.Name != "equip_id");

            // An object that carries only equip_id, or nothing at all, would give an empty SET
            // list, so it is rejected before any SQL is built.
            if (!props.Any())
            {
                throw new Exception("No property provided to update.");
            }

            var updateStatements = props.Select(p => _updateStatements[p.Name]);
            var updateClause = string.Join(",", updateStatements);

            // Parameters are built from every property including equip_id, so the WHERE
            // placeholder gets its value; each property name becomes a parameter name.
            var parameters = equipment.Properties().ToDictionary(p => p.Name, p => _updateValues[p.Name](p));

            var sql = $"UPDATE [eqpmnt] SET {updateClause} WHERE [recnum] = @equip_id";

            connection.Execute(sql, parameters);
        }
    }
}
