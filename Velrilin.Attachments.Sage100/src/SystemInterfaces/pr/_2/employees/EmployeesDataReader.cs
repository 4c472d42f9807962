/*
 * Reads every employee row from the Sage 100 employ table and hands each one to the data reader
 * base as a JSON object with readable column names. The constructor fills a fixed map from table
 * column names to output names. On each enumeration a catalog query lists the columns that
 * currently exist in dbo.employ, and a SELECT is built from only those that have a mapping, each
 * aliased to its output name. The rows of that SELECT are then yielded one at a time.
 */
using PriviNia.Core;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;

using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Net.Http;
using Dapper;
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Sage100.ConfigModels;
using Velrilin.Attachments.Sage100.Extensions;
using Velrilin.Attachments.Sage100.Mbxml;
using Velrilin.Attachments.Sage100.Mbxml.Requests;
using Velrilin.Attachments.Sage100.Mbxml.Responses;
using Velrilin.Attachments.Sage100.VelrilinPlatform;
using AutoMapper;

namespace Velrilin.Attachments.Sage100.SystemInterfaces.pr._2.employees
{
    public class EmployeesDataReader : DataReaderBase
    {
        /// <summary>
        /// Keys must match column names exactly as sys.columns reports them; the dictionary uses
        /// the default case-sensitive comparer, so a key that differs only in case finds no column
        /// and that column is left out.
        /// </summary>
        private Dictionary<string, string> _columnMapping;

        private readonly Sage100SystemConfig _systemConfig;

        /// <summary>
        /// The mapping is filled once, here, and both the catalog filter and the alias lookup in
        /// GetTemplateQuery depend on it being complete before any read.
        /// </summary>
        public EmployeesDataReader(Sage100SystemConfig systemConfig, ILogger logger)
        {
            _systemConfig = systemConfig;
            _columnMapping = new Dictionary<string, string>();
            MapColumnNames();
        }

        /// <summary>
        /// Dictionary.Add throws on a duplicate key, so listing a column twice makes the
        /// constructor fail. A column that exists in the table but has no entry here is silently
        /// left out of every read.
        /// </summary>
        private void MapColumnNames()
        {
            _columnMapping.Add("_idnum", "idnum");
            _columnMapping.Add("recnum", "employee_id");
            _columnMapping.Add("lstnme", "last_name");
            _columnMapping.Add("fstnme", "first_name");
            _columnMapping.Add("midini", "mi");
            _columnMapping.Add("status", "status");
            _columnMapping.Add("addrs1", "address_1");
            _columnMapping.Add("addrs2", "address_2");
            _columnMapping.Add("ctynme", "city");
            _columnMapping.Add("state_", "state");
            _columnMapping.Add("zipcde", "zip");
            _columnMapping.Add("phnnum", "phone_num");
            _columnMapping.Add("pagnum", "pager_num");
            _columnMapping.Add("faxnum", "fax_num");
            _columnMapping.Add("cllphn", "cell_num");
            _columnMapping.Add("homnum", "home_num");
            _columnMapping.Add("e_mail", "email");
            _columnMapping.Add("socsec", "social_security_num");
            _columnMapping.Add("eqpnum", "equipment");
            _columnMapping.Add("dtebth", "birth_date");
            _columnMapping.Add("dtehre", "hire_date");
            _columnMapping.Add("dteina", "hire_inactive");
            _columnMapping.Add("lstrse", "last_raise");
            _columnMapping.Add("gender", "gender");
            _columnMapping.Add("mrtsts", "benefit_status");
            _columnMapping.Add("hertge", "heritage");
            _columnMapping.Add("paypst", "position");
            _columnMapping.Add("wrkcmp", "comp_code");
            _columnMapping.Add("empcmp", "always_use_employee_comp_code");
            _columnMapping.Add("crtrpt", "exempt_from_certified_reporting");
            _columnMapping.Add("taxste", "tax_state");
            _columnMapping.Add("payprd", "pay_period");
            _columnMapping.Add("paygrp", "paygroup");
            // The three numbered rate columns map in order to the regular, overtime and premium
            // hourly rates.
            _columnMapping.Add("payrt1", "regular_hourly_rate");
            _columnMapping.Add("payrt2", "overtime_hourly_rate");
            _columnMapping.Add("payrt3", "premium_hourly_rate");
            _columnMapping.Add("salary", "salary");
            _columnMapping.Add("advdue", "advances_due");
            _columnMapping.Add("accsck", "sick_available");
            _columnMapping.Add("sckrte", "sick_rate");
            _columnMapping.Add("sckmth", "sick_method");
            _columnMapping.Add("accvac", "vacation_available");
            _columnMapping.Add("vacrte", "vacation_rate");
            _columnMapping.Add("vacmth", "vacation_method");
            _columnMapping.Add("usrdf1", "user_def1");
            _columnMapping.Add("usrdf2", "user_def2");
            _columnMapping.Add("loctax", "residence_locale");
            _columnMapping.Add("uninum", "union");
            _columnMapping.Add("ntetxt", "notes");
            // The quarterly figures follow one pattern: the digit in each key is the quarter, and
            // it is repeated in the output name for the gross, FICA wage and Medicare wage
            // columns.
            _columnMapping.Add("qt1grs", "qtr1_gross");
            _columnMapping.Add("qt2grs", "qtr2_gross");
            _columnMapping.Add("qt3grs", "qtr3_gross");
            _columnMapping.Add("qt4grs", "qtr4_gross");
            _columnMapping.Add("qt1fic", "qtr1_fica_wage");
            _columnMapping.Add("qt2fic", "qtr2_fica_wage");
            _columnMapping.Add("qt3fic", "qtr3_fica_wage");
            _columnMapping.Add("qt4fic", "qtr4_fica_wage");
            _columnMapping.Add("qt1med", "qtr1_med_wage");
            _columnMapping.Add("qt2med", "qtr2_med_wage");
            _columnMapping.Add("qt3med", "qtr3_med_wage");
            _columnMapping.Add("qt4med", "qtr4_med_wage");
            _columnMapping.Add("imgfle", "image_file");
            _columnMapping.Add("i9verf", "i_9_verified");
            _columnMapping.Add("exmovr", "exempt_from_overtime_pay");
            _columnMapping.Add("emptyp", "employment_type");
            _columnMapping.Add("comisn", "commission");
            // There are four direct-deposit slots, each made of account, routing, prenote, type
            // and amount fields. The first slot's output names carry no suffix and slots 2 to 4
            // carry the slot number, so adding a slot means adding all five entries.
            _columnMapping.Add("actnum", "account_number");
            _columnMapping.Add("rtnmbr", "routing_num");
            _columnMapping.Add("prente", "prenote_status");
            _columnMapping.Add("acttyp", "account_type");
            _columnMapping.Add("depamt", "deposit_amount");
            _columnMapping.Add("actnm2", "account_number_2");
            _columnMapping.Add("rtnmb2", "routing_num_2");
            _columnMapping.Add("prent2", "prenote_status_2");
            _columnMapping.Add("acttp2", "account_type_2");
            _columnMapping.Add("dp2amt", "deposit_amount_2");
            _columnMapping.Add("actnm3", "account_number_3");
            _columnMapping.Add("rtnmb3", "routing_num_3");
            _columnMapping.Add("prent3", "prenote_status_3");
            _columnMapping.Add("acttp3", "account_type_3");
            _columnMapping.Add("dp3amt", "deposit_amount_3");
            _columnMapping.Add("actnm4", "account_number_4");
            _columnMapping.Add("rtnmb4", "routing_num_4");
            _columnMapping.Add("prent4", "prenote_status_4");
            _columnMapping.Add("acttp4", "account_type_4");
            _columnMapping.Add("dp4amt", "deposit_amount_4");
            _columnMapping.Add("dirdep", "enable_direct_deposit");
            _columnMapping.Add("retchk", "mark_retirement_plan_on_w_2");
            // Output names containing commas still work, because the generated SQL wraps every
            // alias in brackets.
            _columnMapping.Add("fullst", "last,_first,_mi");
            _columnMapping.Add("fulfst", "first,_mi,_last");
            _columnMapping.Add("rtetyp", "direct_dep_rate_type");
            _columnMapping.Add("rtetp2", "direct_dep_rate_type_2");
            _columnMapping.Add("rtetp3", "direct_dep_rate_type_3");
            _columnMapping.Add("rtetp4", "direct_dep_rate_type_4");
            _columnMapping.Add("sckchk", "mark_3rd_party_sick_pay_on_w_2");
            _columnMapping.Add("htglst", "heritage_list_updated_flag");
            _columnMapping.Add("hiract", "eligible_under_hire_act_of_2010");
            _columnMapping.Add("pyreml", "direct_deposit_email");
            _columnMapping.Add("locwrk", "work_locale");
            _columnMapping.Add("othded", "other_authorized_deductions");
            _columnMapping.Add("nthzne", "deduction_for_prescribed_zone");
            _columnMapping.Add("lbspfn", "labour_sponsored_funds");
            _columnMapping.Add("addtax", "additional_tax_to_withhold");
            // The institution fields use the same four-slot pattern as direct deposit, with the
            // first slot unsuffixed.
            _columnMapping.Add("eftsts", "institution_account_status");
            _columnMapping.Add("eftiid", "institution_id_num");
            _columnMapping.Add("eftrtn", "institution_routing_num");
            _columnMapping.Add("eftact", "institution_account_num");
            _columnMapping.Add("eftst2", "institution_account_status_2");
            _columnMapping.Add("eftid2", "institution_id_num_2");
            _columnMapping.Add("eftrt2", "institution_routing_num_2");
            _columnMapping.Add("eftac2", "institution_account_num_2");
            _columnMapping.Add("eftst3", "institution_account_status_3");
            _columnMapping.Add("eftid3", "institution_id_num_3");
            _columnMapping.Add("eftrt3", "institution_routing_num_3");
            _columnMapping.Add("eftac3", "institution_account_num_3");
            _columnMapping.Add("eftst4", "institution_account_status_4");
            _columnMapping.Add("eftid4", "institution_id_num_4");
            _columnMapping.Add("eftrt4", "institution_routing_num_4");
            _columnMapping.Add("eftac4", "institution_account_num_4");
            _columnMapping.Add("fstwrk", "first_worked");
            _columnMapping.Add("lstroe", "last_roe");
            _columnMapping.Add("vacdue", "accrued_vacation_due");
            // The four audit columns keep their own names as output names.
            _columnMapping.Add("insdte", "insdte");
            _columnMapping.Add("insusr", "insusr");
            _columnMapping.Add("upddte", "upddte");
            _columnMapping.Add("updusr", "updusr");
            _columnMapping.Add("w_2elc", "aatrix_electronic_w_2_consent");
            _columnMapping.Add("acaelc", "aatrix_electronic_aca_consent");
            // Outputs prefixed a_ come from the sck columns and those prefixed b_ from the vac
            // columns; the sick_ and vacation_ names above come from other columns in the same
            // families.
            _columnMapping.Add("sckmax", "a_maximum");
            _columnMapping.Add("sckbeg", "a_carry_forward");
            _columnMapping.Add("paycls", "pay_classification");
            _columnMapping.Add("inactv", "inactive");
            _columnMapping.Add("vacmax", "b_maximum");
            _columnMapping.Add("vacbeg", "b_carry_forward");
            _columnMapping.Add("scklmt", "a_annual_limit");
            _columnMapping.Add("sckytd", "a_accrued_ytd");
            _columnMapping.Add("fdskrt", "federal_rate");
            _columnMapping.Add("fdsklm", "federal_limit");
            _columnMapping.Add("fdsktd", "federal_ytd");
            _columnMapping.Add("vaclmt", "b_annual_limit");
            _columnMapping.Add("vacytd", "b_accrued_ytd");
        }

        /// <summary>
        /// Builds the employee SELECT from the live schema, so each read adapts to the columns
        /// present at that moment. It opens its own connection for the catalog lookup and closes it
        /// before returning.
        /// </summary>
        private string GetTemplateQuery()
        {
            // Lists every column name of dbo.employ from the system catalog, sorted by name; that
            // order is also the column order of the generated SELECT.
            string templateQuery =
                "select col.name as column_name " +
                "from sys.tables as tab " +
                "inner join sys.columns as col " +
                "on tab.object_id = col.object_id " +
                "left join sys.types as t " +
                "on col.user_type_id = t.user_type_id " +
                "where tab.name = 'employ' and schema_name(tab.schema_id) = 'dbo' " +
                "order by column_name";

            using (SqlConnection conn = _systemConfig.GetOpenConnection())
            {
                var columns = conn.QueryForJObjectWithCustomFields(templateQuery);
                var selectSegments = new List<string>();

                foreach (var column in columns)
                {
                    // if we find a newly added column the the underlying Sage DB database, and we haven't mapped
                    // it to an Velrilin name yet, we'll skip it for now.
                    if (_columnMapping.ContainsKey(column.GetValue("column_name").Value<string>()))
                    {
                        // Each kept column becomes a bracketed name with a bracketed alias; for
                        // example, lstnme becomes [lstnme] AS [last_name].
                        selectSegments.Add($"[{column.GetValue("column_name").Value<string>()}] AS [{_columnMapping[column.GetValue("column_name").Value<string>()]}]");
                    }
                }

                // If no mapped column exists in the table, the list is empty and the statement has
                // no select list. WITH (NOLOCK) reads without taking shared locks, so rows may
                // reflect uncommitted changes.
                return "SELECT " + string.Join(",", selectSegments) + " FROM employ WITH (NOLOCK)";
            }

        }

        /// <summary>
        /// Deferred like any iterator, this opens the outer connection only on first enumeration.
        /// GetTemplateQuery then opens a second connection for the catalog lookup while the outer
        /// one is still open.
        /// </summary>
        protected override IEnumerable<JObject> GetSage100Objects()
        {
            using (var conn = _systemConfig.GetOpenConnection())
            {
                // The SELECT is rebuilt on every enumeration, so a column added to or removed from
                // the table is reflected on the next read without a restart.
                var rows = conn.QueryForJObjectWithCustomFields(GetTemplateQuery());

                foreach (var row in rows)
                {                
                    yield return row;
                }
            }
        }
    }
}
