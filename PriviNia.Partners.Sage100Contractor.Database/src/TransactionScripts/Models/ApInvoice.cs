/*
 * Two row models, a header and its lines, both plain public read-write auto-properties with no
 * behavior. ApInvoiceLineItem adds _idref and invrec next to its own _idnum and recnum. The
 * purchase-order and subcontract scripts below fill the matching line fields by setting _idref to
 * the parent's _idnum and recnum to the parent's recnum, and these types offer the same fields.
 * Amounts are non-nullable decimals, so an unset amount reads as zero rather than missing.
 */
using System;

namespace PriviNia.Partners.Sage100Contractor.Database.TransactionScripts.Models
{
    public class ApInvoice
    {
        public System.Guid _idnum { get; set; }
        public long recnum { get; set; }
        public string invnum { get; set; }
        public string pchord { get; set; }
        public string ctcnum { get; set; }
        /// <summary>
        /// Non-nullable, unlike jobnum and phsnum below, so an instance always carries some vndnum
        /// value, zero if never set.
        /// </summary>
        public long vndnum { get; set; }
        public Nullable<long> jobnum { get; set; }
        public Nullable<long> phsnum { get; set; }
        public string dscrpt { get; set; }
        /// <summary>
        /// Dates here are Nullable&lt;DateTime&gt;, whereas AccountPayable stores same-named dscdte
        /// and duedte as strings.
        /// </summary>
        public Nullable<System.DateTime> invdte { get; set; }
        public Nullable<System.DateTime> duedte { get; set; }
        public string refnum { get; set; }
        public Nullable<System.DateTime> dscdte { get; set; }
        public byte invtyp { get; set; }
        public byte status { get; set; }
        public string payee2 { get; set; }
        public string usrdf1 { get; set; }
        public string usrdf2 { get; set; }
        /// <summary>
        /// This run of decimals and the tax amounts further down default to 0m. No member relates
        /// them, so totals such as invttl or invbal are not derived from the others in this class.
        /// </summary>
        public decimal dscavl { get; set; }
        public decimal retain { get; set; }
        public decimal setpay { get; set; }
        public decimal amtpad { get; set; }
        public decimal dsctkn { get; set; }
        public decimal invttl { get; set; }
        public decimal adjust { get; set; }
        public decimal freigh { get; set; }
        public decimal ttlpad { get; set; }
        public decimal invbal { get; set; }
        public decimal invnet { get; set; }
        public byte actper { get; set; }
        public Nullable<System.DateTime> entdte { get; set; }
        public long lgrrec { get; set; }
        public string usrnme { get; set; }
        public int btcnum { get; set; }
        public byte hotlst { get; set; }
        public string shpnum { get; set; }
        public decimal cmpamt { get; set; }
        public decimal usetax { get; set; }
        public string ntetxt { get; set; }
        public long vodrec { get; set; }
        public decimal subttl { get; set; }
        public decimal hldamt { get; set; }
        public decimal hldbll { get; set; }
        public decimal hldrem { get; set; }
        public decimal pstamt { get; set; }
        public decimal qstamt { get; set; }
        public decimal gstamt { get; set; }
        public decimal hstamt { get; set; }
        public decimal invamt { get; set; }
        public decimal slstax { get; set; }
        /// <summary>
        /// Stored as a short while actper is a byte, and neither is range-checked here.
        /// </summary>
        public short postyr { get; set; }
        public Nullable<short> taxcde { get; set; }
        public decimal rcpamt { get; set; }
        public Nullable<System.DateTime> insdte { get; set; }
        public string insusr { get; set; }
        public Nullable<System.DateTime> upddte { get; set; }
        public string updusr { get; set; }
    }

    /// <summary>
    /// In the scripts below, lines share their parent's recnum and are told apart by linnum, as in
    /// the "recnum-linnum" ids they return. This class has the same recnum and linnum pair plus
    /// _idref and invrec.
    /// </summary>
    public class ApInvoiceLineItem
    {
        public System.Guid _idnum { get; set; }
        public System.Guid _idref { get; set; }
        public long recnum { get; set; }
        public int linnum { get; set; }
        public Nullable<long> prtnum { get; set; }
        public string prtdsc { get; set; }
        public string alpnum { get; set; }
        public string untdsc { get; set; }
        public decimal linqty { get; set; }
        public decimal linprc { get; set; }
        public decimal extttl { get; set; }
        public decimal hldamt { get; set; }
        public decimal invamt { get; set; }
        public Nullable<short> taxcde { get; set; }
        public decimal gstamt { get; set; }
        public decimal pstamt { get; set; }
        public decimal hstamt { get; set; }
        /// <summary>
        /// Nullable&lt;long&gt; here, while LedgerAccount.subact is a byte, so the same name does
        /// not imply the same type across models.
        /// </summary>
        public Nullable<long> actnum { get; set; }
        public Nullable<long> subact { get; set; }
        public Nullable<int> invloc { get; set; }
        public string sernum { get; set; }
        public string usrdf1 { get; set; }
        public string gstsbj { get; set; }
        public string gstovr { get; set; }
        public string pstsbj { get; set; }
        public string pstovr { get; set; }
        public string hstsbj { get; set; }
        public string hstovr { get; set; }
        public string hldovr { get; set; }
        public string linref { get; set; }
        public long invrec { get; set; }
        public Nullable<System.DateTime> insdte { get; set; }
        public string insusr { get; set; }
        public Nullable<System.DateTime> upddte { get; set; }
        public string updusr { get; set; }
    }
}
