/*
 * Holds one record as public read-write auto-properties with no logic, checks or defaults of its
 * own. A new instance has null strings, zero in each value-typed member and no value in each
 * Nullable<> member until something sets them. Members use the same lowercase column-style names,
 * such as _idnum and recnum, that the transaction scripts below use as insert keys.
 */
using System;

namespace PriviNia.Partners.Sage100Contractor.Database.TransactionScripts.Models
{
    public class AccountPayable
    {
        /// <summary>
        /// A Guid identity kept next to the long recnum. Nothing here generates it, whereas the
        /// scripts below assign Guid.NewGuid() to the equivalent Id before inserting.
        /// </summary>
        public System.Guid _idnum { get; set; }
        public long recnum { get; set; }
        public string vndnme { get; set; }
        public string shtnme { get; set; }
        public string ownnme { get; set; }
        public string addrs1 { get; set; }
        public string addrs2 { get; set; }
        public string ctynme { get; set; }
        public string state_ { get; set; }
        public string zipcde { get; set; }
        public string fedidn { get; set; }
        public string steidn { get; set; }
        public string resnum { get; set; }
        public string actnum { get; set; }
        public string licnum { get; set; }
        public string usrdf1 { get; set; }
        public string usrdf2 { get; set; }
        public string phnnum { get; set; }
        public string pagnum { get; set; }
        public string faxnum { get; set; }
        public string cllphn { get; set; }
        public string homphn { get; set; }
        public string e_mail { get; set; }
        public decimal dscrte { get; set; }
        /// <summary>
        /// Held as a string, while ApInvoice declares dscdte and duedte as
        /// Nullable&lt;DateTime&gt;, so copying between the two types needs explicit parsing or
        /// formatting.
        /// </summary>
        public string dscdte { get; set; }
        public string duedte { get; set; }
        /// <summary>
        /// Nullable members like this one can hold no value, which is distinct from zero.
        /// Non-nullable neighbours such as stsdft cannot, and they default to zero.
        /// </summary>
        public Nullable<long> lgrdft { get; set; }
        public Nullable<decimal> cdedft { get; set; }
        public Nullable<byte> typdft { get; set; }
        public byte stsdft { get; set; }
        public byte wrndft { get; set; }
        public decimal begbal { get; set; }
        public decimal endbal { get; set; }
        public Nullable<short> vndtyp { get; set; }
        public byte prt199 { get; set; }
        public byte minsts { get; set; }
        public Nullable<int> taxdst { get; set; }
        public byte intrnl { get; set; }
        public decimal cmprte { get; set; }
        public decimal utxrte { get; set; }
        public byte hotlst { get; set; }
        public Nullable<byte> ordtyp { get; set; }
        public string orddsc { get; set; }
        public Nullable<byte> contyp { get; set; }
        public string condsc { get; set; }
        public string ntetxt { get; set; }
        public string imgfle { get; set; }
        public byte dupchk { get; set; }
        public Nullable<byte> rfptyp { get; set; }
        public string rfpdsc { get; set; }
        public byte sepchk { get; set; }
        public string contct { get; set; }
        public byte pomesg { get; set; }
        public byte toltyp { get; set; }
        public decimal tolamt { get; set; }
        public decimal tolprc { get; set; }
        public decimal tolexc { get; set; }
        public byte dirdep { get; set; }
        public byte prente { get; set; }
        public byte acttyp { get; set; }
        public string rtnmbr { get; set; }
        public string bnkact { get; set; }
        public string acheml { get; set; }
        public byte eftpay { get; set; }
        public string eftiid { get; set; }
        public string eftrtn { get; set; }
        public string eftact { get; set; }
        public string eftcde { get; set; }
        public string efteml { get; set; }
        public Nullable<short> taxcde { get; set; }
        /// <summary>
        /// The insdte/insusr and upddte/updusr pairs appear in every row model here except
        /// BalanceChange, DbAttachment and AncillaryData, each as a Nullable&lt;DateTime&gt;
        /// followed by a string.
        /// </summary>
        public Nullable<System.DateTime> insdte { get; set; }
        public string insusr { get; set; }
        public Nullable<System.DateTime> upddte { get; set; }
        public string updusr { get; set; }
        public byte elc199 { get; set; }
        public string eml199 { get; set; }
    }
}
