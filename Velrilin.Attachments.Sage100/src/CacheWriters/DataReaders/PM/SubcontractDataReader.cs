/*
 * Reads Sage 100 subcontract records from subcon with a single Dapper query and yields each as a
 * JSON token, with no child rows attached. The id given to the second constructor is held in _id.
 * That id decides whether GetSqlString returns every subcontract ordered by _idnum or only the
 * rows matching it.
 */
using Dapper;
using GnetLogger;
using Velrilin.Attachments.Sage100.CacheWriters.Models.PM;
using Velrilin.Attachments.Sage100.ConfigModels;
using PriviNia.Core;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using Velrilin.Attachments.Sage100.Extensions;

namespace Velrilin.Attachments.Sage100.CacheWriters.DataReaders.PM
{
    public class SubcontractDataReader : Sage100DataReaderBase
    {
        private readonly Sage100SystemConfig _systemConfig;
        /// <summary>
        /// Set only by the second constructor; otherwise it stays null, which selects the
        /// unfiltered, ordered query.
        /// </summary>
        private readonly string _id;

        public SubcontractDataReader(Sage100CacheWriterConfig config, Sage100SystemConfig systemConfig, IOrganizationContext organizationContext, ILogger logger) : base(config, systemConfig, organizationContext, logger)
        {
            _systemConfig = systemConfig;
        }
        public SubcontractDataReader(Sage100CacheWriterConfig config, Sage100SystemConfig systemConfig, IOrganizationContext organizationContext, ILogger logger, string idnum) : base(config, systemConfig, organizationContext, logger)
        {
            _systemConfig = systemConfig;
            _id = idnum;
        }

        public override string DataObjectCacheEndpoint => "sage100/pm/1/subcontract";

        public static readonly string SqlString = @"SELECT [_idnum] [Idnum],
          [recnum] [RecordId],
          [ctcnum] [SubcontractId],
          [divnum] [Cost_Division],
          [vndnum] [Vendor],
          [jobnum] [Job],
          [phsnum] [Phase],
          [dscrpt] [Description],
          [taxdst] [Tax_District],
          [usrdf1] [User_Def1],
          [usrdf2] [User_Def2],
          [status] [Status],
          [contyp] [Type],
          [rtnrte] [Retention],
          [pmtbnd] [Bid_Bond],
          [prfbnd] [Perf_Bond],
          [appdte] [Approved],
          [condte] [Subcontract_Date],
          [orgstr] [Scheduled_Start],
          [orgfin] [Scheduled_Finish],
          [strdte] [Actual_Start],
          [subcmp] [Subst_Complete],
          [findte] [Actual_Finish],
          [hotlst] [Hot_List],
          [paysts] [Hold_Pay],
          [lckedt] [Lock_Edit],
          [entdte] [Entered],
          [usrnme] [usrnme],
          [cntttl] [Original_Subcontract],
          [chgttl] [Changes],
          [ctcttl] [New_Subcontract],
          [taxttl] [Sales_Tax_Total],
          [invttl] [Invoiced],
          [balttl] [Remaining_Total],
          [ntetxt] [Notes],
          [gstamt] [GST],
          [pstamt] [PST],
          [hstamt] [HST],
          [insdte] [insdte],
          [insusr] [insusr],
          [upddte] [upddte],
          [updusr] [updusr]
          FROM [subcon] WITH (NOLOCK) ";

        public static string GetSqlString(string idnum = null)
        {
            if (idnum == null)
            {
                return SqlString + @"
                        order by _idnum";
            } else
            {
                return SqlString + @"
                        WHERE _idnum = @idnum ";

            }
        }
        protected override IEnumerable<string> UniqueProperties => new[] { "_idnum" };
        protected override IEnumerable<JToken> GetSage100Objects()
        {
            using (var conn = _systemConfig.GetOpenConnection())
            {
                // Dapper's Query buffers by default, so all rows are loaded before the first token
                // is yielded. The connection is still held until enumeration ends.
                var subcontracts = conn.Query<Velrilin.Attachments.Sage100.CacheWriters.Models.PM.Subcontract>(GetSqlString(_id), new { idnum = _id });
                foreach (var subcontract in subcontracts)
                {
                    yield return JToken.FromObject(subcontract);
                }
            }
        }

    }
}
