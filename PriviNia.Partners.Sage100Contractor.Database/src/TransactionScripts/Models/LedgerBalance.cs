/*
 * Holds one record keyed by _idnum, with an _idref Guid and the lgract, postyr and actprd numbers.
 * balnce and budget are non-nullable decimals defaulting to 0m, and no member is validated or
 * derived.
 */
using System;

namespace PriviNia.Partners.Sage100Contractor.Database.TransactionScripts.Models
{
    public class LedgerBalance
    {
        public System.Guid _idnum { get; set; }
        public System.Guid _idref { get; set; }
        public long recnum { get; set; }
        public long lgract { get; set; }
        public short postyr { get; set; }
        public byte actprd { get; set; }
        public decimal balnce { get; set; }
        public decimal budget { get; set; }
        public Nullable<System.DateTime> insdte { get; set; }
        public string insusr { get; set; }
        public Nullable<System.DateTime> upddte { get; set; }
        public string updusr { get; set; }
    }
}
