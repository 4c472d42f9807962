/*
 * Reads AR jobs from actrec together with their contacts (jobcnt) and phases (jobphs), and nests
 * each job's children under it as contacts and phases. The bulk read loads all three tables on one
 * connection and joins them in memory. The single-job read reuses the same queries with a recnum
 * filter spliced in. The class also offers one-row existence checks for bid items, pay groups,
 * lien waivers, phases and contacts, each keyed by job recnum plus a line or group number.
 */
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Sage100.ConfigModels;
using Velrilin.Attachments.Sage100.Extensions;
using Velrilin.Attachments.JsonUtilities;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Dapper;

namespace Velrilin.Attachments.Sage100.SystemInterfaces.ar._2.jobs
{
    public class JobsDataReader : DataReaderBase
    {
        private readonly Sage100SystemConfig _systemConfig;
        const string JobMasterQuery = @"
            SELECT  
                [_idnum] [idnum],
                [recnum] [job_id],
                [jobnme] [job_name],
                [shtnme] [short_name],
                [clnnum] [client],
                [contct] [contact],
                [addrs1] [address_1],
                [addrs2] [address_2],
                [ctynme] [city],
                [state_] [state],
                [zipcde] [zip],
                [phnnum] [phone_num],
                [faxnum] [fax_num],
                [achtct] [architect],
                [lender] [lender],
                [sprvsr] [supervisor],
                [slsemp] [salesperson],
                [estemp] [estimator],
                [usrdf1] [user_def1],
                [usrdf2] [user_def2],
                [lcltax] [payroll_locale],
                [slstax] [sales_tax_district],
                [lgract] [income_account],
                [dptmnt] [department],
                [dscdte] [discount_terms],
                [duedte] [due_terms],
                [dsccnt] [discount_rate],
                [finchg] [finance_rate],
                [retain] [retainage_rate],
                [cntrct] [contract_amount],
                [begbal] [beginning_balance],
                [endbal] [current_balance],
                [biddte] [bid_opening],
                [plnrcv] [plans_received],
                [actbid] [bid_completed],
                [ctcdte] [contract_signed],
                [prelen] [pre_lien_filed],
                [sttdte] [project_started],
                [cmpdte] [project_completed],
                [lenfld] [lien_filed],
                [lenrls] [lien_released],
                [jobtyp] [job_type],
                [status] [job_status],
                [pstwip] [post_to_wip],
                [crtfid] [certified_payroll],
                [connum] [contract_num],
                [pchord] [client_po_num],
                [imgfle] [image_file],
                [csttym] [material],
                [csttyl] [labor],
                [csttye] [equipment],
                [csttys] [subcontract],
                [csttyo] [other],
                [usrcs6] [user_def_type_6],
                [usrcs7] [user_def_type_7],
                [usrcs8] [user_def_type_8],
                [usrcs9] [user_def_type_9],
                [ntetxt] [notes],
                [export] [export_data],
                [lotclr] [color_scheme],
                [lotprm] [lot_premium],
                [plnprc] [est_sale_price],
                [actprc] [actual_sale_price],
                [estdte] [estimated_closing],
                [actdte] [actual_closing],
                [lotnum] [lot_number],
                [modnme] [model_name],
                [sqarft] [square_feet],
                [usrlst] [job_access_list],
                [catxex] [gst_hst_exempt],
                [pstexm] [pst_exempt],
                [insdte] [insdte],
                [insusr] [insusr],
                [upddte] [upddte],
                [updusr] [updusr],
                [inactv] [inactive],
                [fedsck] [requires_federal_paid_sick_leave],
                [stmeml] [statement_email],
                [ncrtck] [skip_missing_vendor_certs_check]
            FROM 
                [actrec] WITH (NOLOCK)
            /*where*/
            ORDER BY [_idnum]";

        /// <summary>
        /// Child rows carry both the parent's _idnum (as job_idnum, used for the join) and its
        /// recnum (as job_id, used by the single-job filter). Sorting by _idref first keeps each
        /// job's rows together.
        /// </summary>
        const string JobPhaseQuery = @"
            SELECT
                [_idnum] [idnum],
                [_idref] [job_idnum],
                [recnum] [job_id],
                [phsnum] [phase_num],
                [phsnme] [description],
                [bllamt] [billing_amount],
                [retain] [retention],
                [mdldsc] [model],
                [untdsc] [unit],
                [untqty] [quantity],
                [ntetxt] [notes],
                [insdte] [insdte],
                [insusr] [insusr],
                [upddte] [upddte],
                [updusr] [updusr]
            FROM 
                [jobphs] WITH (NOLOCK)
            /*where*/
            ORDER BY [_idref], [_idnum]";

        const string JobContactQuery = @"
            SELECT
                [_idnum] [idnum],
                [_idref] [job_idnum],
                [recnum] [job_id],
                [linnum] [line_num],
                [cntnme] [contact_name],
                [jobttl] [job_title],
                [phnnum] [phone_num],
                [phnext] [extension],
                [e_mail] [email],
                [cllphn] [cell_phone_num],
                [faxnum] [fax_num],
                [othphn] [other_num],
                [othdsc] [other_description],
                [ntetxt] [notes],
                [linref] [line_reference],
                [msolid] [outlook_id],
                [unqcnt] [unique_contact_for_outlook],
                [insdte] [insdte],
                [insusr] [insusr],
                [upddte] [upddte],
                [updusr] [updusr]
            FROM 
                [jobcnt] WITH (NOLOCK)
            /*where*/
            ORDER BY [_idref], [_idnum]";

        public JobsDataReader(Sage100SystemConfig systemConfig, ILogger logger)
        {
            _systemConfig = systemConfig;
        }

        protected override IEnumerable<JObject> GetSage100Objects()
        {
            using (var conn = _systemConfig.GetOpenConnection())
            {
                // The three reads share one connection. With NOLOCK they do not wait on other
                // writers' locks and can see uncommitted rows.
                var jobs = conn.QueryForJObjectWithCustomFields(JobMasterQuery);
                var contacts = conn.QueryForJObjectWithCustomFields(JobContactQuery);
                var phases = conn.QueryForJObjectWithCustomFields(JobPhaseQuery);
                // ToList runs the join before the using block disposes the connection, so the
                // caller receives finished objects rather than a sequence that would still need
                // the connection.
                return JoinParentAndChildren(jobs, contacts, phases).ToList();
            }
        }
        /// <summary>
        /// Single throws when the filter finds no job or more than one, so a missing jobId surfaces
        /// as an InvalidOperationException rather than null. The connection belongs to the caller
        /// and is not disposed here.
        /// </summary>
        public static JObject GetSage100Object(int jobId, IDbConnection connection)
        {
            // The same filter and @jobId parameter go into every query, so only the job's own row
            // and its children are fetched. Children are filtered by recnum, not by the _idref
            // used to join them.
            var jobs = connection.QueryForJObjectWithCustomFields(JobMasterQuery.Replace("/*where*/", " WHERE recnum = @jobId "), new Dictionary<string, object> { { "@jobId", jobId } });
            var contacts = connection.QueryForJObjectWithCustomFields(JobContactQuery.Replace("/*where*/", " WHERE recnum = @jobId "), new Dictionary<string, object> { { "@jobId", jobId } });
            var phases = connection.QueryForJObjectWithCustomFields(JobPhaseQuery.Replace("/*where*/", " WHERE recnum = @jobId "), new Dictionary<string, object> { { "@jobId", jobId } });
            return JoinParentAndChildren(jobs, contacts, phases).Single();
        }

        /// <summary>
        /// A child matches a parent when the parent's idnum token equals the child's job_idnum
        /// token, that is, when jobphs._idref or jobcnt._idref equals actrec._idnum. For a job with
        /// _idnum 7, each phase and contact row with _idref 7 is joined to it.
        /// </summary>
        private static IEnumerable<JObject> JoinParentAndChildren(IEnumerable<JObject> jobData, IEnumerable<JObject> contactsData, IEnumerable<JObject> jobPhaseData)
        {
            // DeepEquals compares the JSON tokens by value, so two separate integer tokens that
            // both hold 7 match.
            var phasesForJoin = new ChildForJoin
            {
                ParentPropertyNameToCreate = "phases",
                Child = jobPhaseData,
                Match = (p, c) => JToken.DeepEquals(p["idnum"], c["job_idnum"])
            };
            var contactsForJoin = new ChildForJoin()
            {
                ParentPropertyNameToCreate = "contacts",
                Child = contactsData,
                Match = (p, c) => JToken.DeepEquals(p["idnum"], c["job_idnum"])
            };
            return PreviousAPICompatibility.JoinParentAndChildren(jobData, phasesForJoin, contactsForJoin);
        }
        /// <summary>
        /// Each Exists check selects the constant 1. QuerySingleOrDefault returns null when no row
        /// matches, so the test against 1 yields false, and it throws if the key matches more than
        /// one row. For recnum 5 and itmnum 3, the result is true only if biditm holds that pair.
        /// </summary>
        public static bool BidItemExists(int recnum, int itmnum, IDbConnection connection)
        {
            return connection.QuerySingleOrDefault<int?>("Select 1 from biditm with (nolock) Where recnum = @recnum and itmnum = @itmnum", new { recnum, itmnum }) == 1;
        }
        /// <summary>
        /// Pay groups are keyed by three values: the job recnum, reggrp and paygrp must all match.
        /// </summary>
        public static bool JobPaygroupExists(int recnum, int reggrp, int paygrp, IDbConnection connection)
        {
            return connection.QuerySingleOrDefault<int?>(@"SELECT 1
                FROM jobpgp with (nolock) 
                WHERE recnum = @recnum AND
                reggrp = @reggrp AND
                paygrp = @paygrp", new { recnum, reggrp, paygrp }) == 1;
        }
        /// <summary>
        /// Lien waivers are looked up in scdlen by job recnum and line number.
        /// </summary>
        public static bool LienWaverExists(int recnum, int linnum, IDbConnection connection)
        {
            return connection.QuerySingleOrDefault<int?>("Select 1 from scdlen with (nolock) Where recnum = @recnum and linnum = @linnum", new { recnum, linnum }) == 1;
        }
        /// <summary>
        /// Phases are matched here by job recnum and phase number, unlike the join above, which
        /// links phases through _idref.
        /// </summary>
        public static bool PhaseExists(int recnum, int phsnum, IDbConnection connection)
        {
            return connection.QuerySingleOrDefault<int?>("Select 1 from jobphs with (nolock) Where recnum = @recnum And phsnum = @phsnum", new { recnum, phsnum }) == 1;
        }
        /// <summary>
        /// Contacts are matched by job recnum and line number in jobcnt, the same table that
        /// JobContactQuery reads.
        /// </summary>
        public static bool JobContactExists(int recnum, int linnum, IDbConnection connection)
        {
            return connection.QuerySingleOrDefault<int?>("Select 1 from jobcnt with (nolock) Where recnum = @recnum and linnum = @linnum", new { recnum, linnum }) == 1;
        }
    }
}
