/*
 * Holds one record as public read-write auto-properties with no behavior. subact is a byte while
 * sumact is Nullable<long>, and begbal, endbal and strbal are independent decimals that nothing
 * here keeps consistent.
 */
using System;

namespace PriviNia.Partners.Sage100Contractor.Database.TransactionScripts.Models
{
    public class LedgerAccount
    {
        public System.Guid _idnum { get; set; }
        public long recnum { get; set; }
        public string shtnme { get; set; }
        public string lngnme { get; set; }
        public byte subact { get; set; }
        public Nullable<long> sumact { get; set; }
        public Nullable<byte> csttyp { get; set; }
        public decimal begbal { get; set; }
        public decimal endbal { get; set; }
        /// <summary>
        /// nxtchk and nxtdep are plain longs, and nothing in this class advances them.
        /// </summary>
        public long nxtchk { get; set; }
        public long nxtdep { get; set; }
        public decimal strbal { get; set; }
        public byte acttyp { get; set; }
        public byte dbtcrd { get; set; }
        public string ntetxt { get; set; }
        public byte jobsub { get; set; }
        public byte iscrcd { get; set; }
        public Nullable<System.DateTime> insdte { get; set; }
        public string insusr { get; set; }
        public Nullable<System.DateTime> upddte { get; set; }
        public string updusr { get; set; }
    }
}
