/*
 * Holds one record as public read-write auto-properties with no behavior. It carries addrs1,
 * addrs2, ctynme, state_ and zipcde under the same names and types as AccountPayable, and several
 * long record numbers, with strings null and numbers zero until set.
 */
using System;

namespace PriviNia.Partners.Sage100Contractor.Database.TransactionScripts.Models
{
    public class LedgerTransaction
    {
        public System.Guid _idnum { get; set; }
        public long recnum { get; set; }
        public string trnnum { get; set; }
        public Nullable<System.DateTime> trndte { get; set; }
        public string pchord { get; set; }
        public string dscrpt { get; set; }
        public byte status { get; set; }
        public byte srcnum { get; set; }
        public byte actprd { get; set; }
        public Nullable<System.DateTime> entdte { get; set; }
        /// <summary>
        /// Nullable&lt;long&gt; here, while ApInvoice.vndnum is a non-nullable long, so a value
        /// copied the other way needs a fallback for no value.
        /// </summary>
        public Nullable<long> vndnum { get; set; }
        public string payee1 { get; set; }
        public string payee2 { get; set; }
        public string addrs1 { get; set; }
        public string addrs2 { get; set; }
        public string ctynme { get; set; }
        public string state_ { get; set; }
        public string usrdf1 { get; set; }
        public string usrdf2 { get; set; }
        /// <summary>
        /// arcrec, lgrrec and vodrec are non-nullable longs, so an unset one reads as 0 rather than
        /// as missing.
        /// </summary>
        public long arcrec { get; set; }
        public string usrnme { get; set; }
        public long lgrrec { get; set; }
        public string ntetxt { get; set; }
        public string zipcde { get; set; }
        public decimal chkamt { get; set; }
        public byte active { get; set; }
        /// <summary>
        /// jobvar, eqpvar, wipvar and amt199 are independent decimals, and none is computed from
        /// chkamt or from another in this class.
        /// </summary>
        public decimal jobvar { get; set; }
        public decimal eqpvar { get; set; }
        public decimal wipvar { get; set; }
        public byte ccrclr { get; set; }
        public byte ccract { get; set; }
        public long vodrec { get; set; }
        public short postyr { get; set; }
        public decimal amt199 { get; set; }
        public Nullable<System.DateTime> insdte { get; set; }
        public string insusr { get; set; }
        public Nullable<System.DateTime> upddte { get; set; }
        public string updusr { get; set; }
    }
}
