/*
 * Describes a general ledger account from bGLAC for the companies bound to @Companies. Its data
 * annotations mark the required fields and the single-character char columns. QueryString builds
 * the select, turning the Y flags into bits and optionally adding one more expression for
 * UploadFromConcur.
 */
using PriviNia.Partners.Selrotix.Models.RecordBases;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.Selrotix.Models
{
    public class GeneralLedgerAccount : ViewpointBaseWithCompany
    {
        [Required]
        public string GLAcct { get; set; }
        public string Description { get; set; }
        [MaxLength(1)]
        [Column(TypeName = "char")]
        [Required]
        public string AcctType { get; set; }
        [MaxLength(1)]
        [Column(TypeName = "char")]
        public string SubType { get; set; }
        [MaxLength(1)]
        [Column(TypeName = "char")]
        public string NormBal { get; set; }
        /// <summary>
        /// Filled by CASE on 'Y', so 'N', NULL or any other value gives false; IsActive is derived
        /// the same way from Active.
        /// </summary>
        [Required]
        public bool InterfaceDetail { get; set; }
        [Required]
        public bool IsActive { get; set; }
        [Required]
        public string SummaryAcct { get; set; }
        [MaxLength(1)]
        [Column(TypeName = "char")]
        [Required]
        public string CashAccrual { get; set; }
        public string CashOffAcct { get; set; }
        public string Notes { get; set; }
        public string Part1 { get; set; }
        public string Part2 { get; set; }
        public string Part3 { get; set; }
        public string Part4 { get; set; }
        public string Part5 { get; set; }
        public string Part6 { get; set; }
        public string AllParts { get; set; }
        public string CrossRefMemAcct { get; set; }
        public string UniqueAttchID { get; set; }
        public string ReviewerGroup { get; set; }

        public bool UploadFromConcur { get; set; }

        /// <summary>
        /// The statement is assembled in this order: the fixed column list, the optional
        /// UploadFromConcur expression, FROM, then WHERE. The extra column has to come before FROM
        /// to stay in the select list.
        /// </summary>
        public static string QueryString(string udConcur = null)
        {
            string s = @"SELECT g.GLCo [Company], 
g.GLAcct [GLAcct], 
g.Description [Description], 
g.AcctType [AcctType], 
g.SubType [SubType], 
g.NormBal [NormBal], 
CASE WHEN g.InterfaceDetail = 'Y' THEN 1 ELSE 0 END  [InterfaceDetail], 
CASE WHEN g.Active = 'Y' THEN 1 ELSE 0 END  [IsActive], 
g.SummaryAcct [SummaryAcct], 
g.CashAccrual [CashAccrual], 
g.CashOffAcct [CashOffAcct], 
g.Notes [Notes], 
g.Part1 [Part1], 
g.Part2 [Part2], 
g.Part3 [Part3], 
g.Part4 [Part4], 
g.Part5 [Part5], 
g.Part6 [Part6], 
g.AllParts [AllParts], 
g.CrossRefMemAcct [CrossRefMemAcct], 
CAST(g.UniqueAttchID as nvarchar(max)) [UniqueAttchID], 
g.ReviewerGroup [ReviewerGroup], 
g.KeyID [KeyId]";
            // udConcur is inserted verbatim as SQL text, so it must be a valid SQL expression;
            // passing "1" yields ", 1 [UploadFromConcur]" and sets the flag on every row. With
            // null, no column of that name is returned.
            if (udConcur != null)
            {
                s += $", {udConcur} [UploadFromConcur]";
            }
            s += @" FROM bGLAC g";
            // The += appends to s, and the assignment's value is returned, so the result is the
            // full statement.
            return s += @" WHERE g.GLCo IN @Companies ";
        }
    }
}
