/*
 * Reads job records from the actrec table through Dapper and hands each one to the base class as a
 * JSON token built from the Job model. GetSage100Objects asks GetSqlString for the query. That
 * query appends a WHERE _idnum filter to SqlString only when Idnum holds a non-blank value, and
 * the value is bound as a parameter rather than written into the text. The second constructor
 * supplies that value to read a single job; with the first, every job is read.
 */
using GnetLogger;
using PriviNia.Core;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using Velrilin.Attachments.Sage100.ConfigModels;
using Dapper;
using Velrilin.Attachments.Sage100.CacheWriters.Models.AR;
using Velrilin.Attachments.Sage100.Extensions;

namespace Velrilin.Attachments.Sage100.CacheWriters.DataReaders.AR
{
    public class JobDataReader : Sage100DataReaderBase
    {

        /// <summary>
        /// Source of the database connection that GetSage100Objects opens; both constructors set
        /// it.
        /// </summary>
        private readonly Sage100SystemConfig _systemConfig;

        /// <summary>
        /// Does not assign Idnum. When Idnum is null, empty or whitespace, GetSqlString adds no
        /// filter and every job row is read.
        /// </summary>
        public JobDataReader(Sage100CacheWriterConfig config, Sage100SystemConfig systemConfig, IOrganizationContext organizationContext, ILogger logger) : base(config, systemConfig, organizationContext, logger)
        {
            _systemConfig = systemConfig;
        }

        /// <summary>
        /// Narrows the read to the one job whose _idnum equals idnum, by storing the value in Idnum
        /// for GetSage100Objects.
        /// </summary>
        public JobDataReader(Sage100CacheWriterConfig config, Sage100SystemConfig systemConfig, IOrganizationContext organizationContext, ILogger logger, string idnum) : base(config, systemConfig, organizationContext, logger)
        {
            _systemConfig = systemConfig;
            Idnum = idnum;
        }

        public override string DataObjectCacheEndpoint => "sage100/ar/1/jobs";

        protected override IEnumerable<string> UniqueProperties => new[]
        {
            "_idnum"
        };

        /// <summary>
        /// Runs lazily: no connection opens until the caller first enumerates. Dapper's Query
        /// buffers by default, so all matching rows are loaded before the first token is yielded.
        /// The connection stays open until enumeration finishes or the enumerator is disposed.
        /// </summary>
        protected override IEnumerable<JToken> GetSage100Objects()
        {
            using (var conn = _systemConfig.GetOpenConnection())
            {
                // The anonymous member must be named idnum to bind the @idnum placeholder that
                // GetSqlString writes. It is still passed when no filter is added.
                var jobs = conn.Query<Job>(GetSqlString(Idnum), new { idnum = Idnum });
                foreach (var job in jobs)
                {
                    // Each row becomes its own token, in the order the query returns the rows.
                    yield return JToken.FromObject(job);
                }
            }
        }

        public static string GetSqlString(string idnum = "") => SqlString + @" 
                " + (string.IsNullOrWhiteSpace(idnum) ? string.Empty : $"WHERE _idnum = @{nameof(idnum)}");

        /// <summary>
        /// Each alias is the name Dapper uses to find the matching Job property for that actrec
        /// column, so changing an alias alone leaves that property at its default. WITH (NOLOCK)
        /// reads without shared locks, so rows of uncommitted transactions can appear. The trailing
        /// space keeps the appended filter apart from the hint.
        /// </summary>
        public static string SqlString =>
              @"SELECT [_idnum] [Idnum],
                                                    [recnum] [JobId],
                                                    [jobnme] [Job_Name],
                                                    [shtnme] [Short_Name],
                                                    [clnnum] [Client],
                                                    [contct] [Contact],
                                                    [addrs1] [Address_1],
                                                    [addrs2] [Address_2],
                                                    [ctynme] [City],
                                                    [state_] [State],
                                                    [zipcde] [Zip],
                                                    [phnnum] [PhoneId],
                                                    [faxnum] [FaxId],
                                                    [achtct] [Architect],
                                                    [lender] [Lender],
                                                    [sprvsr] [Supervisor],
                                                    [slsemp] [Salesperson],
                                                    [estemp] [Estimator],
                                                    [usrdf1] [User_Def1],
                                                    [usrdf2] [User_Def2],
                                                    [lcltax] [Payroll_Locale],
                                                    [slstax] [Sales_Tax_District],
                                                    [lgract] [Income_Account],
                                                    [dptmnt] [Department],
                                                    [dscdte] [Discount_Terms],
                                                    [duedte] [Due_Terms],
                                                    [dsccnt] [Discount_Rate],
                                                    [finchg] [Finance_Rate],
                                                    [retain] [Retainage_Rate],
                                                    [cntrct] [Contract_Amount],
                                                    [begbal] [Beginning_Balance],
                                                    [endbal] [Current_Balance],
                                                    [biddte] [Bid_Opening],
                                                    [plnrcv] [Plans_Received],
                                                    [actbid] [Bid_Completed],
                                                    [ctcdte] [Contract_Signed],
                                                    [prelen] [Pre_Lien_Filed],
                                                    [sttdte] [Project_Started],
                                                    [cmpdte] [Project_Completed],
                                                    [lenfld] [Lenfld],
                                                    [lenrls] [Lien_Released],
                                                    [jobtyp] [Job_Type],
                                                    [status] [Job_Status],
                                                    [pstwip] [Post_To_Wip],
                                                    [crtfid] [Certified_Payroll],
                                                    [connum] [ContractId],
                                                    [pchord] [Client_PoId],
                                                    [imgfle] [Image_File],
                                                    [csttym] [Material],
                                                    [csttyl] [Labor],
                                                    [csttye] [Equipment],
                                                    [csttys] [Subcontract],
                                                    [csttyo] [Other],
                                                    [usrcs6] [User_Def_Type_6],
                                                    [usrcs7] [User_Def_Type_7],
                                                    [usrcs8] [User_Def_Type_8],
                                                    [usrcs9] [User_Def_Type_9],
                                                    [ntetxt] [Notes],
                                                    [export] [Export_Data],
                                                    [lotclr] [Color_Scheme],
                                                    [lotprm] [Lot_Premium],
                                                    [plnprc] [Est_Sale_Price],
                                                    [actprc] [Actual_Sale_Price],
                                                    [estdte] [Estimated_Closing],
                                                    [actdte] [Actual_Closing],
                                                    [lotnum] [Lot_Number],
                                                    [modnme] [Model_Name],
                                                    [sqarft] [Square_Feet],
                                                    [usrlst] [Job_Access_List],
                                                    [catxex] [GstHst_Exempt],
                                                    [pstexm] [Pst_Exempt],
                                                    [insdte] [Insdte],
                                                    [insusr] [Insusr],
                                                    [upddte] [Upddte],
                                                    [updusr] [Updusr]
                                               FROM [actrec] WITH (NOLOCK) ";

    }
}
