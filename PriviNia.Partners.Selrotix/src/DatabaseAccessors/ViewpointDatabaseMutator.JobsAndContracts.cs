/*
 * Maps database column names to functions that pull each column's value from a job-cost record,
 * for original estimates, jobs and master contracts, in separate insert and update sets. The
 * insert maps capture the caller's transaction, so the code formatting inside them runs on that
 * transaction whenever a lambda is invoked. The update maps carry KeyID to identify the row being
 * changed. The existence checks open and dispose their own connection, and the customer-number
 * helper reads through the caller's transaction.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Dapper;
using Dapper.Contrib.Extensions;
using PriviNia.Partners.Selrotix.Models;
using SqlGenerator;


namespace PriviNia.Partners.Selrotix.DatabaseAccessors
{
    public partial class ViewpointDatabaseMutator
    {

        /// <summary>
        /// Most columns here are fixed literals (lump-sum unit, zero original hours, units and
        /// cost, active), so only company, job, phase and cost type vary from one estimate to the
        /// next. The lambdas run later, so the transaction must still be open when they are
        /// invoked.
        /// </summary>
        public Dictionary<string, Func<JcOriginalEstimate, object>> GetJcOriginalEstimateParametersForInsert(SqlTransaction transaction)
		{
				return new Dictionary<string, Func<JcOriginalEstimate, object>> 
				{
				{ "JCCo", c=> c.Company },
                { "Job", c=> JobFormatter.GetFormattedValue( c.JobCode ?? c.Job.JobCode, transaction:transaction ) },
                { "Phase", c=>c.JobPhase?.Phase?.PhaseCode ?? PhaseFormatter.GetFormattedValue( c.PhaseCode ?? c.JobPhase.PhaseCode, transaction:transaction)},
                { "CostType", c=>c.CostType.CostTypeReferenceId },
                { "UM", c=>"LS"},
                { "BillFlag", c=>"C" },
                { "ItemUnitFlag", c=>"N" },
                { "PhaseUnitFlag", c=>"N" },
                { "BuyOutYN", c=>"N"},
                { "Plugged", c=>"N"},
                
                { "ActiveYN", c=>"Y"},
                { "OrigHours", c=> 0},
                { "OrigUnits", c=> 0 },
                { "OrigCost", c=> 0 },
                { "SourceStatus", c=>"J"}
            };
		}

        /// <summary>
        /// Finds the highest existing customer number in the group and adds one, so a group whose
        /// maximum is 57 yields 58.
        /// </summary>
        private int GetNextCustomerNumberForGroup(int customerGroup, SqlTransaction transaction)
        {
            // Using the transaction's connection lets the query see customers inserted earlier in
            // the same transaction.
            var command = new SqlCommand("SELECT ISNULL(MAX(Customer), 1) FROM bARCM WHERE CustGroup = @CustGroup", transaction.Connection, transaction);
            command.Parameters.AddWithValue("@CustGroup", customerGroup);
            // The cast expects the scalar to come back as an int.
            return 1 + (int)command.ExecuteScalar();
        }

        public bool MasterContractExists ( int company, string code ) {

            // The code is formatted the same way as in the insert maps, so the lookup compares
            // against the stored form.
            var formattedCode = JobFormatter.GetFormattedValue( code );

            using( var connection = GetOpenConnection() ) {

                // Dapper returns null when no row matches, so a missing contract gives false.
                var id = connection.ExecuteScalar<long?>( "SELECT KeyID from bJCCM WHERE [Contract] = @formattedCode AND JCCo = @company", new { company, formattedCode } );

                return id.HasValue;
            }
        }


        /// <summary>
        /// Works like MasterContractExists, but it checks the job table.
        /// </summary>
        public bool JobExists ( int company, string code ) {

            var formattedCode = JobFormatter.GetFormattedValue( code );

            using( var connection = GetOpenConnection() ) {

                var id = connection.ExecuteScalar<long?>( "SELECT KeyID from bJCJM WHERE [Job] = @formattedCode AND JCCo = @company", new { company, formattedCode } );

                return id.HasValue;
            }
        }

        /// <summary>
        /// Turns a boolean into the "Y"/"N" flag strings that the flag columns hold.
        /// </summary>
        protected string Yn ( bool yn ) {
            return yn ? "Y" : "N";
        }

        /// <summary>
        /// The contract code falls back to the linked MasterContract's number when ContractCode is
        /// null, and it goes through the same JobFormatter and transaction as the job code. Locked
        /// phases and certified are always written as "N".
        /// </summary>
        public Dictionary<string, Func<Job, object>> GetJobParametersForInsert(SqlTransaction transaction) {

            return
                new Dictionary<string, Func<Job, object>> {
                    ["JCCo"] = c=> c.Company,
                    ["Job"] = c=> JobFormatter.GetFormattedValue(c.JobCode, transaction:transaction),
                    ["Description"] = c => c.Description,
                    ["Contract"] = c=> JobFormatter.GetFormattedValue(c.ContractCode ?? c.MasterContract?.ContractNumber, transaction:transaction),
                    ["MarkUpDiscRate"] = c => c.MarkupDiscountRate,
                    ["ProjMinPct"] = c =>c.MinProjecectionPercent,
                    ["POCompGroup"] = c=> c.POComplianceGroup,
                    ["SLCompGroup"] = c=> c.SLComplianceGroup,
                    ["RevGrpInv"] = c=> c.InvoiceReveiwerGroup,
                    ["TimesheetRevGroup"] = c=> c.TimesheetReveiwerGroup,
                    ["ProjectMgr"] = c=> c.ProjectManagerEmployeeCode,
                    ["BidNumber"] = c=> c.BidNumber,
                    ["TaxCode"] = c=> c.TaxCode,
                    ["LiabTemplate"] = c=> c.LiabilityTemplate,
                    ["InsTemplate"] = c=> c.InsuranceTemplate,
                    ["PRStateCode"] = c=> c.PayrollStateCode,
                    ["JobStatus"] = c=> c.JobStatus,
                    ["LockPhases"] = c=> "N",
                    ["Certified"] = c=> "N",
                    ["Notes"] = c=> c.JobNotes,

                    ["MailAddress"] = c=> c.MailingAddress1,
                    ["MailAddress2"] = c=> c.MailingAddress2,
                    ["MailCity"] = c=> c.MailingCity,
                    ["MailState"] = c=> c.MailingState,
                    ["MailZip"] = c=> c.MailingZipCode,
                    ["MailCountry"] = c=> c.MailingCountry, 
                    ["JobPhone"] = c=> c.MailingPhone,
                    ["JobFax"] = c=> c.MailingFax,

                    ["ShipAddress"] = c=> c.ShippingAddress1,
                    ["ShipAddress2"] = c=> c.ShippingAddress2,
                    ["ShipCity"] = c=> c.ShippingCity,
                    ["ShipState"] = c=> c.ShippingState,
                    ["ShipZip"] = c=> c.ShippingZipCode,
                    ["ShipCountry"] = c=> c.ShippingCountry, 
                    ["JobPhone"] = c=> c.ShippingPhone,
                    ["JobFax"] = c=> c.ShippingFax,

                    ["InsTemplate"] = c=> c.InsuranceTemplate
                };
        }

        /// <summary>
        /// Boolean properties become flags through Yn. Several option columns get a default when
        /// their property is null: MaxRetgDistStyle becomes "C", MaxRetgOpt, JBLimitOpt and
        /// RoundOpt become "N", and DefaultBillType becomes "B". The contract number is formatted
        /// on the caller's transaction.
        /// </summary>
        public Dictionary<string, Func<MasterContract, object>> GetMasterContractParametersForInsert( SqlTransaction transaction) {

            return new Dictionary<string, Func<MasterContract, object>> {
				["JCCo"] = c=> c.Company,
                ["ContractStatus"] = c=> c.ContractStatus,
                ["Contract"] = c=> JobFormatter.GetFormattedValue(c.ContractNumber, transaction:transaction),
                ["Description"] = c=> c.Description,
                ["Department"] = c=> c.Department,
                ["StartMonth"] = c=> c.StartMonth,
                ["CustGroup"] = c=> c.CustomerGroup,
                ["Customer"] = c => c.Customer,
                ["TaxCode"] = c=> c.TaxCode,
                ["PayTerms"] = c=> c.PayTerms,
                ["OrigContractAmt"] = c=> c.OrigContractAmt,
                ["ContractAmt"] = c=> c.ContractAmt,
                ["BilledAmt"] = c=> c.BilledAmt,
                ["ReceivedAmt"] = c=> c.ReceivedAmt,
                ["CurrentRetainAmt"] = c=> c.CurrentRetainAmt,
                ["ProjCloseDate"] = c=> c.ProjCloseDate,
                ["ActualCloseDate"] = c=> c.ActualCloseDate,
                ["TaxInterface"] = c=> Yn(c.TaxInterface),
                ["RetainagePCT"] = c=> c.RetainagePercentage,
                ["MaxRetgDistStyle"] = c=> c.MaxRetgDistStyle ?? "C",
                ["InclACOinMaxYN"] = c=> Yn(c.IsInclACOinMax),
                ["JBFlatBillingAmt"] = c=> c.JBFlatBillingAmt,
                ["MaxRetgAmt"] = c=> c.MaxRetgAmt,
                ["MaxRetgOpt"] = c=> c.MaxRetgOpt ?? "N",
                ["DefaultBillType"] = c=> c.DefaultBillType ?? "B",
                ["JBLimitOpt"] = c=> c.JBLimitOpt ?? "N",
                ["UpdateJCCI"] = c=> Yn(c.UpdateJCCI),
                ["MaxRetgPct"] = c=> c.MaxRetgPct,
                ["OrigContractAmt"] = c=> c.OrigContractAmt,
                ["ReportRetgItemYN"] = c=> Yn ( c.IsReportRetgItem ),
                ["BillOnCompletionYN"] = c=> Yn ( c.IsBillOnCompletion ),
                ["RoundOpt"] = c=> c.RoundOpt ?? "N",
                 ["CompleteYN"] = c=> Yn ( c.IsComplete )
				};
        }
        /// <summary>
        /// Only the description is changed, and KeyID supplies the key of the contract row.
        /// </summary>
        public Dictionary<string, Func<MasterContract, object>> GetMasterContractParametersForUpdate() {
            return new Dictionary<string, Func<MasterContract, object>> {
                { "Description", c=> c.Description },
                { "KeyID", c=> c.KeyId }
            };
        }

        /// <summary>
        /// Blank or whitespace mailing state, zip and country are sent as null rather than as empty
        /// strings, while the shipping fields pass through unchanged. KeyID supplies the key of the
        /// job row.
        /// </summary>
        Dictionary<string, Func<Job, object>> GetJobParametersForUpdate() {

            return new Dictionary<string, Func<Job, object>> {
                ["Description"] = c => c.Description,
                ["JobStatus"] = c=> c.JobStatus,
                ["Notes"] = c=> c.JobNotes,

                ["MailAddress"] = c=> c.MailingAddress1,
                ["MailAddress2"] = c=> c.MailingAddress2,
                ["MailCity"] = c=> c.MailingCity,
                ["MailState"] = c=>  string.IsNullOrWhiteSpace(c.MailingState)  ? null :  c.MailingState,
                ["MailZip"] = c=> string.IsNullOrWhiteSpace(c.MailingZipCode) ? null : c.MailingZipCode,
                ["MailCountry"] = c=> string.IsNullOrWhiteSpace(c.MailingCountry) ? null : c.MailingCountry, 
                ["JobPhone"] = c=> c.MailingPhone,
                ["JobFax"] = c=> c.MailingFax,

                ["ShipAddress"] = c=> c.ShippingAddress1,
                ["ShipAddress2"] = c=> c.ShippingAddress2,
                ["ShipCity"] = c=> c.ShippingCity,
                ["ShipState"] = c=> c.ShippingState,
                ["ShipZip"] = c=> c.ShippingZipCode,
                ["ShipCountry"] = c=> c.ShippingCountry, 
                ["JobPhone"] = c=> c.ShippingPhone,
                ["JobFax"] = c=> c.ShippingFax,

                ["KeyID"] = c => c.KeyId
            };
        }
    }
}
