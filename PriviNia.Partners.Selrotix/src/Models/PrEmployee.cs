using System;
using System.ComponentModel.DataAnnotations.Schema;
using PriviNia.Partners.Selrotix.Models.RecordBases;

namespace PriviNia.Partners.Selrotix.Models
{
    /// <summary>
    /// One payroll employee from bPREH. The property names are those that
    /// ViewpointDatabaseMutator writes back to the bPREH columns (Employee, Notes, BirthDate,
    /// HireDate, TermDate, PRGroup, PRDept and ActiveYN are named differently here).
    /// </summary>
    public class PrEmployee : ViewpointBaseWithCompany
    {
        public int EmployeeCode { get; set; }
        public string LastName { get; set; }
        public string FirstName { get; set; }
        public string MidName { get; set; }
        public string Suffix { get; set; }
        public string SortName { get; set; }
        public string Address { get; set; }
        public string Address2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
        public string Country { get; set; }
        public string Phone { get; set; }
        public string CellPhone { get; set; }
        public string Email { get; set; }
        public string SSN { get; set; }
        public string Race { get; set; }
        public string Sex { get; set; }
        public DateTime? DateBirthed { get; set; }
        public DateTime? DateHired { get; set; }
        public DateTime? DateTerminated { get; set; }
        public bool IsActive { get; set; }
        public int? PayrollGroup { get; set; }
        public string PayrollDepartment { get; set; }
        public string EmployeeNotes { get; set; }
        public string Craft { get; set; }
        public string Class { get; set; }
        public string Crew { get; set; }
        public int? JCCo { get; set; }
        public string Job { get; set; }
        public int? GLCo { get; set; }
        public string InsCode { get; set; }
        public string LocalCode { get; set; }
        public string WOLocalCode { get; set; }
        public int? OTSched { get; set; }
        public string OccupCat { get; set; }
        public int? Shift { get; set; }
        public int? EarnCode { get; set; }
        public decimal? SalaryAmt { get; set; }
        public decimal? JCFixedRate { get; set; }
        public decimal? EMFixedRate { get; set; }
        public decimal? SMFixedRate { get; set; }
        public decimal? YTDSUI { get; set; }
        public decimal? WeeklyHours { get; set; }
        public string CAProgramAccount { get; set; }
        public string SeperationReason { get; set; }
        public string UnempState { get; set; }
        public string InsState { get; set; }
        public string DirDeposit { get; set; }
        public string DefaultPaySeq { get; set; }
        public string CSAllocMethod { get; set; }
        public string NonResAlienYN { get; set; }
        public string CPPQPPExempt { get; set; }
        public string EIExempt { get; set; }
        public string PPIPExempt { get; set; }
        public string UpdatePRAEYN { get; set; }
        public string UseUnempState { get; set; }
        public string ArrearsActiveYN { get; set; }
        public string ETPPostedYN { get; set; }
        public string ExemptHealthContribution { get; set; }
        public string AlwaysCalcQPIP { get; set; }
        public string PrintInFrench { get; set; }
        public string UseState { get; set; }
        public string UseIns { get; set; }
        public string OTOpt { get; set; }
        public string PensionYN { get; set; }
        public string PostToAll { get; set; }
        public string CertYN { get; set; }
        public string AuditYN { get; set; }
        /// <summary>
        /// A null value lets the employee be processed; only an explicit false blocks it.
        /// </summary>
        public bool? ProcessYN { get; set; }
        public string ProcessDescription { get; set; }
        /// <summary>
        /// Read from the custom expense approver column when one is configured.
        /// </summary>
        public bool ExpenseApprover { get; set; }
        /// <summary>
        /// Filled only when bPREH carries the vendor columns (see HasVendorInfoQuery).
        /// </summary>
        public int? ApVendorGroup { get; set; }
        public int? ApVendor { get; set; }
        /// <summary>
        /// Read from the custom employee filter column ('Y' selects the employee) when the filter is
        /// used; false otherwise.
        /// </summary>
        public bool IsSelectedForSync { get; set; }

        /// <summary>
        /// Returns the text "true" when bPREH has both the VendorGroup and Vendor columns, and
        /// "false" otherwise.
        /// </summary>
        public static string HasVendorInfoQuery()
        {
            return @"SELECT CASE WHEN COL_LENGTH('dbo.bPREH', 'VendorGroup') IS NOT NULL AND COL_LENGTH('dbo.bPREH', 'Vendor') IS NOT NULL THEN 'true' ELSE 'false' END";
        }

        /// <summary>
        /// Selects the payroll employees of the @companies payroll companies. Custom column names
        /// are bracketed with any ']' doubled, the way Job.QueryString does; a blank name leaves
        /// its property at its default (the email then comes from the Email column).
        /// </summary>
        public static string QueryString(bool includeWhereClause, bool useEmployeeFilter, string filterColumn,
            string approverColumn, string emailColumn, bool hasVendorInfo)
        {
            var queryString = @"SELECT e.PRCo [Company],
e.Employee [EmployeeCode],
e.LastName [LastName],
e.FirstName [FirstName],
e.MidName [MidName],
e.Suffix [Suffix],
e.SortName [SortName],
e.Address [Address],
e.Address2 [Address2],
e.City [City],
e.State [State],
e.Zip [Zip],
e.Country [Country],
e.Phone [Phone],
e.CellPhone [CellPhone],
e.SSN [SSN],
e.Race [Race],
e.Sex [Sex],
e.BirthDate [DateBirthed],
e.HireDate [DateHired],
e.TermDate [DateTerminated],
CAST(CASE WHEN e.ActiveYN = 'Y' THEN 1 ELSE 0 END AS bit) [IsActive],
e.PRGroup [PayrollGroup],
e.PRDept [PayrollDepartment],
e.Notes [EmployeeNotes],
e.Craft [Craft],
e.Class [Class],
e.Crew [Crew],
e.JCCo [JCCo],
e.Job [Job],
e.GLCo [GLCo],
e.InsCode [InsCode],
e.LocalCode [LocalCode],
e.WOLocalCode [WOLocalCode],
e.OTSched [OTSched],
e.OccupCat [OccupCat],
e.Shift [Shift],
e.EarnCode [EarnCode],
e.SalaryAmt [SalaryAmt],
e.JCFixedRate [JCFixedRate],
e.EMFixedRate [EMFixedRate],
e.YTDSUI [YTDSUI],
e.UnempState [UnempState],
e.InsState [InsState],
e.DirDeposit [DirDeposit],
e.DefaultPaySeq [DefaultPaySeq],
e.CSAllocMethod [CSAllocMethod],
e.NonResAlienYN [NonResAlienYN],
e.UseUnempState [UseUnempState],
e.UseState [UseState],
e.UseIns [UseIns],
e.OTOpt [OTOpt],
e.PensionYN [PensionYN],
e.PostToAll [PostToAll],
e.CertYN [CertYN],
e.AuditYN [AuditYN],
e.KeyID [KeyId]";

            queryString += string.IsNullOrWhiteSpace(emailColumn)
                ? ",\r\ne.Email [Email]"
                : $",\r\ne.[{emailColumn.Replace("]", "]]")}] [Email]";

            if (!string.IsNullOrWhiteSpace(approverColumn))
                queryString += $",\r\nCAST(CASE WHEN e.[{approverColumn.Replace("]", "]]")}] = 'Y' THEN 1 ELSE 0 END AS bit) [ExpenseApprover]";

            if (useEmployeeFilter && !string.IsNullOrWhiteSpace(filterColumn))
                queryString += $",\r\nCAST(CASE WHEN e.[{filterColumn.Replace("]", "]]")}] = 'Y' THEN 1 ELSE 0 END AS bit) [IsSelectedForSync]";

            if (hasVendorInfo)
                queryString += ",\r\ne.VendorGroup [ApVendorGroup],\r\ne.Vendor [ApVendor]";

            queryString += "\r\nFROM dbo.bPREH e WITH (NOLOCK)";

            if (includeWhereClause)
                queryString += "\r\nWHERE e.PRCo IN @companies";

            return queryString;
        }
    }
}
