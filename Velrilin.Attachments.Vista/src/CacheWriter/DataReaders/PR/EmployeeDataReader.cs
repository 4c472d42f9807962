/*
 * Reads payroll employees from bPREH for the configured companies, together with each employee's
 * direct-deposit rows from bPRDD, and yields every employee as a JSON token. GetViewpointObjects
 * gets a two-statement batch from GetSqlString and runs it in one round trip on a connection from
 * the base class. It reads the employee result set first and the deposit result set second.
 * Deposits are grouped by their employee's KeyID and attached to the matching employee before that
 * employee is serialized. The select list is built while the query runs, because one column is
 * checked in the schema and replaced by a literal when it is absent.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Dapper;
using GnetLogger;
using PriviNia.Core;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter.Models.PR;
using Velrilin.Attachments.Vista.ConfigModels;

namespace Velrilin.Attachments.Vista.CacheWriter.DataReaders.PR
{
    /// <summary>
    /// Payroll employee reader whose records are identified by KeyID; all SQL text comes from the
    /// static members below, so other code can build the same batch with its own connection and
    /// transaction.
    /// </summary>
    public class EmployeeDataReader : ViewpointDataReaderBase
    {
        /// <summary>
        /// Chooses the query form: null gives the company-wide batch, and a value limits both
        /// statements to the employee with that KeyID.
        /// </summary>
        private readonly int? _keyId;

        /// <summary>
        /// All dependencies are passed unchanged to ViewpointDataReaderBase; this class adds no
        /// setup of its own.
        /// </summary>
        public EmployeeDataReader(ViewpointSystemConfig systemConfig,
            IOrganizationContext organizationContext, 
            ILogger logger,
            System.Net.Http.IHttpClientFactory httpClientFactory, Autofac.ILifetimeScope autofac) 
            : base(systemConfig, organizationContext, logger, httpClientFactory, autofac)
        {
        }

        /// <summary>
        /// Relative cache endpoint for employee records; the other payroll readers use the same
        /// Viewpoint/pr/1 prefix with their own suffix.
        /// </summary>
        protected override string DataObjectCacheEndpoint => "Viewpoint/pr/1/employee";
        /// <summary>
        /// KeyID is the record key; the query returns it under the alias KeyId, and the deposit
        /// statement returns the same value as EmployeeKeyId to link deposits to their employee.
        /// </summary>
        protected override IEnumerable<string> UniqueProperties => new []{"KeyID"};
        protected override bool AuditCheck()
        {
            return false;
        }

        protected override CompanyConfigSquashed FindChangedRecordParametersViaAudit()
        {
            throw new NotImplementedException();
        }

        protected override IEnumerable<JToken> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            // The connection is declared inside an iterator, so it stays open until the caller
            // finishes enumerating or disposes the enumerator, not merely until the first yield.
            using var conn = GetOpenConnection();
            // The connection is passed to GetSqlString because building the column list queries
            // the schema; no transaction is used. Companies binds to @Companies, which Dapper
            // expands into a parameter list for the IN clause, and KeyID binds to @KeyID.
            using var multi = conn.QueryMultiple(GetSqlString(conn, null, _keyId), new { companyConfigSquashed.Companies, KeyID = _keyId});
            // Result sets must be read in the order the batch emits them, employees first and
            // deposits second. Dapper's Read buffers by default, so the deposit set can be read
            // before any employee is enumerated.
            var employees = multi.Read<Employee>();
            // Grouping by EmployeeKeyId puts all deposit rows of one employee into one group, so
            // each employee needs a single group lookup rather than a scan of individual rows.
            var employeeDirectDeposits = multi
                .Read<DirectDeposit>()
                .GroupBy(x => x.EmployeeKeyId);

            foreach (var employee in employees)
            {
                // Group keys are distinct, so SingleOrDefault finds at most one group, and an
                // employee with no bPRDD rows gets null. Example: deposit rows with EmployeeKeyId
                // 42, 42 and 57 form a two-row group 42 and a one-row group 57, and employee 42
                // receives the two-row group.
                employee.AdditionalDirectDeposits = employeeDirectDeposits.SingleOrDefault(x => x.Key == employee.KeyId);
                // Serializing only after the deposits are attached makes them part of the emitted
                // JSON.
                yield return JToken.FromObject(employee);
            }
        }

        /// <summary>
        /// Builds the two-statement batch: the employee SELECT, then the deposit SELECT that joins
        /// bPREH to bPRDD on company and employee number. Both statements get the same filter, so
        /// the deposit set belongs to exactly the employees returned by the first statement. conn
        /// and trans are needed only for the schema check inside GetEmployeeColumns, so the
        /// connection must already be open.
        /// </summary>
        public static string GetSqlString(SqlConnection conn, SqlTransaction trans, 
            int? keyId = null)
        {
            var columnNames = GetEmployeeColumns(conn, trans);
            // With no key, both statements filter on the company list and sort by employee KeyID.
            if(keyId == null)
                return $@"SELECT {columnNames}
                        FROM bPREH emp
                        WHERE emp.PRCo IN @Companies
                        ORDER BY emp.KeyID;

                        {DirectDepositSqlString} 
                        INNER JOIN bPRDD deposit WITH (NOLOCK) ON deposit.PRCo = emp.PRCo AND deposit.Employee = emp.Employee
                        WHERE emp.PRCo IN @Companies
                        ORDER BY emp.KeyID;";

            // With a key, both statements match emp.KeyID = @KeyID and drop the company filter, so
            // only that employee and its deposits are read, whatever its company.
            return $@"SELECT {columnNames}
                    FROM bPREH emp
                    WHERE emp.KeyID = @KeyID
                    ORDER BY emp.KeyID;

                    {DirectDepositSqlString} 
                    INNER JOIN bPRDD deposit WITH (NOLOCK) ON deposit.PRCo = emp.PRCo AND deposit.Employee = emp.Employee
                    WHERE emp.KeyID = @KeyID
                    ORDER BY emp.KeyID;";
        }

        /// <summary>
        /// Returns the employee select list, with each column aliased to the Employee property name
        /// Dapper binds it to. Only SeparationRedundancyRetirement depends on the database. It is
        /// selected when IsColumnExists finds it in bPREH; otherwise the literal 'N' is returned
        /// under the same alias, so the result shape and mapping stay the same. Both branches end
        /// in a comma because more columns follow.
        /// </summary>
        private static string GetEmployeeColumns(SqlConnection conn, SqlTransaction trans)
        {
            return $@"emp.PRCo PrCo,
                                    emp.Employee EmployeeEmployee,
                                    emp.LastName LastName,
                                    emp.FirstName FirstName,
                                    emp.MidName MidName,
                                    emp.SortName SortName,
                                    emp.Address Address,
                                    emp.City City,
                                    emp.State State,
                                    emp.Zip Zip,
                                    emp.Address2 Address2,
                                    emp.Phone Phone,
                                    emp.SSN Ssn,
                                    emp.Race Race,
                                    emp.Sex Sex,
                                    emp.BirthDate BirthDate,
                                    emp.HireDate HireDate,
                                    emp.TermDate TermDate,
                                    emp.PRGroup PrGroup,
                                    emp.PRDept PrDept,
                                    emp.Craft Craft,
                                    emp.Class Class,
                                    emp.InsCode InsCode,
                                    emp.TaxState TaxState,
                                    emp.UnempState UnempState,
                                    emp.InsState InsState,
                                    emp.LocalCode LocalCode,
                                    emp.GLCo GlCo,
                                    emp.UseState UseState,
                                    emp.UseLocal UseLocal,
                                    emp.UseIns UseIns,
                                    emp.JCCo JcCo,
                                    emp.Job Job,
                                    emp.Crew Crew,
                                    emp.LastUpdated LastUpdated,
                                    emp.EarnCode EarnCode,
                                    emp.HrlyRate HrlyRate,
                                    emp.SalaryAmt SalaryAmt,
                                    emp.OTOpt OtOpt,
                                    emp.OTSched OtSched,
                                    emp.JCFixedRate JcFixedRate,
                                    emp.EMFixedRate EmFixedRate,
                                    emp.YTDSUI Ytdsui,
                                    emp.OccupCat OccupCat,
                                    emp.CatStatus CatStatus,
                                    emp.DirDeposit DirDeposit,
                                    emp.RoutingId RoutingId,
                                    emp.BankAcct BankAcct,
                                    emp.AcctType AcctType,
                                    emp.ActiveYN ActiveYn,
                                    emp.PensionYN PensionYn,
                                    emp.PostToAll PostToAll,
                                    emp.CertYN CertYn,
                                    emp.ChkSort ChkSort,
                                    emp.AuditYN AuditYn,
                                    emp.Notes Notes,
                                    emp.[UniqueAttchID] UniqueAttchId,
                                    emp.Email Email,
                                    emp.DefaultPaySeq DefaultPaySeq,
                                    emp.DDPaySeq DdPaySeq,
                                    emp.Suffix Suffix,
                                    emp.TradeSeq TradeSeq,
                                    emp.CSLimit CsLimit,
                                    emp.CSGarnGroup CsGarnGroup,
                                    emp.CSAllocMethod CsAllocMethod,
                                    emp.Shift Shift,
                                    emp.NonResAlienYN NonResAlienYn,
                                    emp.KeyID KeyId,
                                    emp.Country Country,
                                    emp.HDAmt HdAmt,
                                    emp.F1Amt F1Amt,
                                    emp.LCFStock LcfStock,
                                    emp.LCPStock LcpStock,
                                    emp.NAICS Naics,
                                    emp.EMCo EmCo,
                                    emp.Equipment Equipment,
                                    emp.EMGroup EmGroup,
                                    emp.PayMethodDelivery PayMethodDelivery,
                                    emp.AUEFTYN Aueftyn,
                                    emp.AUAccountNumber AuAccountNumber,
                                    emp.AUBSB Aubsb,
                                    emp.AUReference AuReference,
                                    emp.CPPQPPExempt CppqppExempt,
                                    emp.EIExempt EiExempt,
                                    emp.PPIPExempt PpipExempt,
                                    emp.TimesheetRevGroup TimesheetRevGroup,
                                    emp.UpdatePRAEYN UpdatePraeyn,
                                    emp.WOTaxState WoTaxState,
                                    emp.WOLocalCode WoLocalCode,
                                    emp.UseUnempState UseUnempState,
                                    emp.UseInsState UseInsState,
                                    emp.NewHireActStartDate NewHireActStartDate,
                                    emp.NewHireActEndDate NewHireActEndDate,
                                    emp.CellPhone CellPhone,
                                    emp.ArrearsActiveYN ArrearsActiveYn,
                                    emp.RecentRehireDate RecentRehireDate,
                                    emp.RecentSeparationDate RecentSeparationDate,
                                    {(IsColumnExists("bPREH", "SeparationRedundancyRetirement", conn, trans) ? "emp.SeparationRedundancyRetirement SeparationRedundancyRetirement," : "'N' SeparationRedundancyRetirement,")}
                                    emp.SeparationReason SeparationReason,
                                    emp.SeparationReasonExplanation SeparationReasonExplanation,
                                    emp.SMFixedRate SmFixedRate,
                                    emp.WeeklyHours WeeklyHours,
                                    emp.ETPPostedYN EtpPostedYn,
                                    emp.CAProgramAccount CaProgramAccount,
                                    emp.AdditionalSourceDedns AdditionalSourceDedns,
                                    emp.AuthorizedSourceDedns AuthorizedSourceDedns,
                                    emp.ExemptHealthContribution ExemptHealthContribution,
                                    emp.AlwaysCalcQPIP AlwaysCalcQpip,
                                    emp.PrintInFrench PrintInFrench,
                                    emp.QCFileNumber QcFileNumber";

        }

        /// <summary>
        /// Select list and FROM clause of the deposit statement; GetSqlString appends the bPRDD
        /// join and the WHERE clause. UniqueAttchID is cast to nvarchar so it arrives as text.
        /// emp.KeyID is returned as EmployeeKeyId so each deposit can be grouped under its
        /// employee. NOLOCK reads without taking shared locks, so uncommitted rows can appear.
        /// </summary>
        private static string DirectDepositSqlString => @"SELECT deposit.Seq Seq,
                                                                  deposit.RoutingId RoutingId,
                                                                  deposit.BankAcct BankAcct,
                                                                  deposit.Type Type,
                                                                  deposit.Status Status,
                                                                  deposit.Frequency Frequency,
                                                                  deposit.Method Method,
                                                                  deposit.Pct Pct,
                                                                  deposit.Amount Amount,
                                                                  CAST(deposit.[UniqueAttchID] as nvarchar(250)) UniqueAttchId,
                                                                  deposit.KeyID KeyId,
                                                                  emp.KeyID EmployeeKeyId
                                                            FROM bPREH emp WITH (NOLOCK) ";
    }
}
