/*
 * Writes a fixed set of default projection options into JCUO for one company and form, keyed to
 * the database login the connection runs as through SUSER_NAME(). Seed builds the parameter
 * dictionary once, and then Exists uses it to count matching rows. If a row is found, Seed resets
 * it to the defaults; otherwise it inserts one. The count and the write both run on
 * transaction.Connection with the caller's transaction, so they belong to that transaction and
 * commit or roll back with it.
 */
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using Dapper;

namespace Velrilin.Attachments.Vista.jc.v2
{
    public static class ProjectionUserOptions
    {
        /// <summary>
        /// The VALUES list carries the same defaults that UpdateUserOptionSql sets, in column
        /// order. Change both statements together, or a seeded row will differ depending on whether
        /// it already existed.
        /// </summary>
        private const string AddUserOptionSql = @"INSERT INTO [dbo].[JCUO] ([JCCo], [Form], [UserName], [ChangedOnly], [ItemUnitsOnly], [PhaseUnitsOnly], [ShowLinkedCT], [ShowFutureCO], [RemainUnits], [RemainHours], [RemainCosts], [OpenForm], [PhaseOption], [BegPhase], [EndPhase], [CostTypeOption], [ThruPriorMonth], [NoLinkedCT], [ProjMethod], [Production], [ProjInitOption], [ProjWriteOverPlug], [ProjInactivePhases], [OrderBy], [CycleMode], [OverUnderParenthesis], [OverUnderColor], [LoadLastOpenProj])
VALUES (@JCCo, @Form,SUSER_NAME(),'N','N','N','Y','N','N','N','N','N',0,NULL, NULL,0,'N','N',2,0,1,0,'N','P','N','N','N','N');";

        private const string UpdateUserOptionSql = @"UPDATE JCUO
                  SET [ChangedOnly] = 'N',
                      [ItemUnitsOnly] = 'N',
                      [PhaseUnitsOnly] = 'N',
                      [ShowLinkedCT] = 'Y',
                      [ShowFutureCO]= 'N',
                      [RemainUnits]= 'N',
                      [RemainHours]= 'N',
                      [RemainCosts]= 'N',
                      [OpenForm]= 'N',
                      [PhaseOption]= 0,
                      [BegPhase] = NULL,
                      [EndPhase] = NULL,
                      [CostTypeOption] = 0,
                      [ThruPriorMonth] = 'N',
                      [NoLinkedCT] = 'N',
                      [ProjMethod] = 2,
                      [Production] = 0,
                      [ProjInitOption] = 1,
                      [ProjWriteOverPlug] = 0,
                      [ProjInactivePhases] = 'N',
                      [OrderBy] = 'P',
                      [CycleMode] = 'N',
                      [OverUnderParenthesis] = 'N',
                      [OverUnderColor] = 'N',
                      [LoadLastOpenProj] = 'N'
                  WHERE [JCCo] = @JCCo
                    AND [Form] = @Form
                    AND [UserName] = SUSER_NAME()";

        public static async Task Seed(IDbTransaction transaction, int jcco, string form)
        {
            var optionsParams = GetParams(jcco, form);

            // Exists reports true for any count above zero, so a login that already has a row for
            // this company and form gets the UPDATE. A login with no row gets the INSERT.
            var sql = await Exists(transaction, optionsParams) ? UpdateUserOptionSql : AddUserOptionSql;

            await transaction.Connection.ExecuteAsync(sql, optionsParams, transaction);
        }

        private static Dictionary<string, object> GetParams(int jcco, string form)
        {
            return new Dictionary<string, object>
            {
                { "JCCo", jcco },
                { "Form", form }
            };
        }

        private static async Task<bool> Exists(IDbTransaction transaction,
            Dictionary<string, object> optionsParams)
        {
            var countSql = "SELECT COUNT(*) FROM JCUO WHERE JCCo = @JCCo AND UserName = SUSER_NAME() AND Form = @Form";
            // The UPDATE's WHERE uses the same three keys as this count, so when duplicates exist,
            // every counted row is reset.
            var count = await transaction.Connection.ExecuteScalarAsync<int>(countSql, optionsParams, transaction);
            return count > 0;
        }
    }
}
