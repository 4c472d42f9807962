/*
 * Reads Sage 100 change orders together with their two kinds of detail lines and turns each change
 * order into a JSON token for the cache writer base class. GetSqlString builds one batch of three
 * SELECT statements, filtered to a single record when an id is given. GetSage100Objects runs that
 * batch with Dapper's QueryMultiple and reads the header, prime-change and budget/subcontract
 * result sets in that fixed order. It attaches to each header the lines whose Idref equals its
 * Idnum, then yields the result lazily. The Idnum value set by the second constructor decides
 * whether the read is filtered.
 */
using Dapper;
using GnetLogger;
using Velrilin.Attachments.Sage100.CacheWriters.Models.PM;
using Velrilin.Attachments.Sage100.ConfigModels;
using PriviNia.Core;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Velrilin.Attachments.Sage100.Extensions;

namespace Velrilin.Attachments.Sage100.CacheWriters.DataReaders.PM
{
    public class ChangeOrderDataReader : Sage100DataReaderBase
    {
        /// <summary>
        /// Kept so that GetSage100Objects can open its own connection through GetOpenConnection
        /// each time the sequence is enumerated.
        /// </summary>
        private readonly Sage100SystemConfig _systemConfig;
        /// <summary>
        /// Does not assign Idnum; while it stays null or blank, GetSqlString returns the unfiltered
        /// batch and every change order is read with all of its lines.
        /// </summary>
        public ChangeOrderDataReader(Sage100CacheWriterConfig config, Sage100SystemConfig systemConfig, IOrganizationContext organizationContext, ILogger logger) : base(config, systemConfig, organizationContext, logger)
        {
            _systemConfig = systemConfig;
        }

        /// <summary>
        /// Assigns idnum to Idnum to limit the read to one change order. A non-blank value such as
        /// "42" filters the header on _idnum and both detail tables on _idref, while a blank one
        /// still reads everything.
        /// </summary>
        public ChangeOrderDataReader(Sage100CacheWriterConfig config, Sage100SystemConfig systemConfig, IOrganizationContext organizationContext, ILogger logger, string idnum) : base(config, systemConfig, organizationContext, logger)
        {
            _systemConfig = systemConfig;
            Idnum = idnum;
        }
        /// <summary>
        /// Relative path that identifies this reader's data in the cache; each reader in this
        /// folder overrides it with its own value.
        /// </summary>
        public override string DataObjectCacheEndpoint => "sage100/pm/1/changeorder";
        /// <summary>
        /// Lists the one key property for change order records; a new array is returned on every
        /// access.
        /// </summary>
        protected override IEnumerable<string> UniqueProperties => new[] { "_idnum" };

        /// <summary>
        /// Because this is an iterator, no query runs until the caller starts enumerating. The
        /// connection and the multi-result reader stay open until enumeration finishes or the
        /// enumerator is disposed.
        /// </summary>
        protected override IEnumerable<JToken> GetSage100Objects()
        {
            using (var conn = _systemConfig.GetOpenConnection())
            {
                // The same Idnum value is passed as the @idnum parameter; the unfiltered batch
                // simply never references it.
                using (var multi = conn.QueryMultiple(GetSqlString(Idnum), new { idnum = Idnum }))
                {
                    // Read calls must follow the statement order in GetSqlString: header rows
                    // first, then prime change lines, then budget and subcontract change lines.
                    // Swapping them would map rows onto the wrong model type.
                    var changeOrders = multi.Read<ChangeOrder>();
                    // With Dapper's default buffering, each Read loads its whole result set into a
                    // list. Both detail sets are therefore in memory and can be scanned again for
                    // every header below.
                    var primeChangeDetails = multi.Read<PrimeChangeDetail>();
                    var budgetAndSubChangeDetails = multi.Read<BudgetAndSubChangeDetail>();

                    foreach (var changeOrder in changeOrders)
                    {
                        // Each change order scans both detail lists in full, so the work grows
                        // with headers times lines. For a header with Idnum 7, only lines whose
                        // Idref equals 7 are copied, and a header with no lines gets an empty
                        // array rather than null.
                        changeOrder.PrimeChangeDetails = primeChangeDetails.Where(x => x.Idref.Equals(changeOrder.Idnum)).ToArray();
                        changeOrder.BudgetAndSubChangeDetails = budgetAndSubChangeDetails.Where(x => x.Idref.Equals(changeOrder.Idnum)).ToArray();
                        // The token is built only after both arrays are assigned, so the
                        // serialized change order carries its lines.
                        yield return JToken.FromObject(changeOrder);
                    }
                }
            }
        }


        public static string GetSqlString(string idnum = "")
        {
            if (!string.IsNullOrWhiteSpace(idnum))
            {
                // Each base SELECT ends with a space, so the appended WHERE joins it directly; the
                // semicolons after the WHERE clauses separate the three statements.
                return $@"{SqlString}
                    WHERE _idnum = @idnum;
                    {PrimeChangeDetailSqlString}
                    WHERE _idref = @idnum;
                    {BudgetAndSubChangeDetailSqlString}
                    WHERE _idref = @idnum;";
            }
            else
            {
                return $@"{SqlString};
                    {PrimeChangeDetailSqlString};
                    {BudgetAndSubChangeDetailSqlString};";
            }
        }

        /// <summary>
        /// Aliases rename the prmchg columns to the ChangeOrder property names Dapper maps by.
        /// NOLOCK reads without taking shared locks, so rows still being written may be returned.
        /// The string carries no WHERE or semicolon, so GetSqlString can append either.
        /// </summary>
        public static string SqlString => @"SELECT [_idnum] [Idnum],
                                                    [recnum] [RecordId],
                                                    [chgnum] [ChangeId],
                                                    [chgdte] [Order_Date],
                                                    [jobnum] [Job],
                                                    [phsnum] [Phase],
                                                    [dscrpt] [Description],
                                                    [reason] [Reason],
                                                    [usrdf1] [User_Def1],
                                                    [usrdf2] [User_Def2],
                                                    [pchord] [Client_PoId],
                                                    [subdte] [Submitted],
                                                    [aprdte] [Approved],
                                                    [invdte] [Invoiced],
                                                    [delreq] [Delay_Requested],
                                                    [dysdly] [Delay_Approved],
                                                    [chgtyp] [Type],
                                                    [status] [Status],
                                                    [submto] [Submitted_To],
                                                    [submby] [Submitted_By],
                                                    [reqamt] [Requested],
                                                    [appamt] [Appamt],
                                                    [cstamt] [Budget],
                                                    [ovhamt] [Overhead],
                                                    [pftamt] [Approved_Profit],
                                                    [reqpft] [Requested_Profit],
                                                    [entdte] [Entered],
                                                    [usrnme] [User],
                                                    [chgscp] [Scope],
                                                    [hotlst] [Hot_List],
                                                    [lckedt] [Lock_Edit],
                                                    [actper] [Approved_Period],
                                                    [mrgamt] [Gross_Margin],
                                                    [reqmrg] [Req_Gross_Margin],
                                                    [estamt] [Estimate],
                                                    [estovh] [Estimated_Oh],
                                                    [upgrde] [Upgrade],
                                                    [ntetxt] [Notes],
                                                    [postyr] [Posting_Year],
                                                    [insdte] [Insdte],
                                                    [insusr] [Insusr],
                                                    [upddte] [Upddte],
                                                    [updusr] [Updusr]
                                               FROM [prmchg] WITH (NOLOCK) ";

        /// <summary>
        /// Prime change lines from pmcgln. _idref is aliased to Idref, the value GetSage100Objects
        /// compares with a header's Idnum to attach the line.
        /// </summary>
        public static string PrimeChangeDetailSqlString => @"SELECT [_idnum] [Idnum],
                                                                     [_idref] [Idref],
                                                                     [recnum] [RecordId],
                                                                     [linnum] [LineId],
                                                                     [dscrpt] [Description],
                                                                     [estamt] [Estimated],
                                                                     [ovhmrk] [Oh_Rate],
                                                                     [pftmrk] [Profit_Rate],
                                                                     [reqprc] [Requested],
                                                                     [aprprc] [Approved],
                                                                     [cstcde] [Cost_Code],
                                                                     [csttyp] [Cost_Type],
                                                                     [usrdf1] [User_Defined],
                                                                     [ntetxt] [Notes],
                                                                     [insdte] [Insdte],
                                                                     [insusr] [Insusr],
                                                                     [upddte] [Upddte],
                                                                     [updusr] [Updusr]
                                                                FROM [pmcgln] WITH (NOLOCK) ";

        /// <summary>
        /// Budget and subcontract change lines from sbcgln, linked to their change order through
        /// _idref in the same way as the prime lines.
        /// </summary>
        public static string BudgetAndSubChangeDetailSqlString => @"SELECT [_idnum] [Idnum],
                                                                            [_idref] [Idref],
                                                                            [recnum] [RecordId],
                                                                            [linnum] [LineId],
                                                                            [dscrpt] [Description],
                                                                            [chghrs] [Budget_Hours],
                                                                            [chgunt] [Budget_Units],
                                                                            [bdgprc] [Budget_Amount],
                                                                            [vndnum] [Vendor],
                                                                            [vndctc] [Subcontract],
                                                                            [ctclin] [Subcontract_Line],
                                                                            [chgnum] [ChangeId],
                                                                            [chgsts] [Status],
                                                                            [chgdte] [Date],
                                                                            [cstcde] [Cost_Code],
                                                                            [csttyp] [Cost_Type],
                                                                            [usrdf1] [User_Defined],
                                                                            [ntetxt] [Change_Order_Notes],
                                                                            [linref] [Subcontract_Line_Reference_Id],
                                                                            [insdte] [Insdte],
                                                                            [insusr] [Insusr],
                                                                            [upddte] [Upddte],
                                                                            [updusr] [Updusr]
                                                                       FROM [sbcgln] WITH (NOLOCK) ";

    }
}
