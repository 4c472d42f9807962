/*
 * Holds one record as public read-write auto-properties with no behavior. Strings start null,
 * numbers start at zero and Nullable<> members start without a value.
 */
using System;

namespace PriviNia.Partners.Sage100Contractor.Database.TransactionScripts.Models
{
    public class JobCost
    {
        public System.Guid _idnum { get; set; }
        public long recnum { get; set; }
        public string wrkord { get; set; }
        /// <summary>
        /// jobnum and phsnum are non-nullable longs here, whereas ApInvoice declares both as
        /// Nullable&lt;long&gt;. A missing value from there must be mapped to some number before
        /// assignment.
        /// </summary>
        public long jobnum { get; set; }
        public string trnnum { get; set; }
        public string dscrpt { get; set; }
        public Nullable<System.DateTime> trndte { get; set; }
        public Nullable<System.DateTime> entdte { get; set; }
        public byte actprd { get; set; }
        public byte srcnum { get; set; }
        public byte status { get; set; }
        public byte bllsts { get; set; }
        public long phsnum { get; set; }
        public decimal cstcde { get; set; }
        public byte csttyp { get; set; }
        /// <summary>
        /// vndnum, eqpnum, empnum and payrec are Nullable&lt;long&gt;, so each can be left without
        /// a value independently of the others.
        /// </summary>
        public Nullable<long> vndnum { get; set; }
        public Nullable<long> eqpnum { get; set; }
        public Nullable<long> empnum { get; set; }
        public Nullable<long> payrec { get; set; }
        public byte paytyp { get; set; }
        /// <summary>
        /// The decimals from csthrs to pieces are non-nullable and default to 0m. None is computed
        /// from another here, so any totals must be kept consistent by whoever sets them.
        /// </summary>
        public decimal csthrs { get; set; }
        public decimal cstamt { get; set; }
        public decimal blgqty { get; set; }
        public decimal blgamt { get; set; }
        public decimal pieces { get; set; }
        public long lgrrec { get; set; }
        public byte blgunt { get; set; }
        public byte eqptyp { get; set; }
        public byte eqpunt { get; set; }
        public decimal eqpqty { get; set; }
        public decimal grswge { get; set; }
        public byte ovrrde { get; set; }
        public decimal blgttl { get; set; }
        public byte active { get; set; }
        public long acrinv { get; set; }
        public decimal shwamt { get; set; }
        public decimal ovhamt { get; set; }
        public decimal pftamt { get; set; }
        public byte taxabl { get; set; }
        public string usrnme { get; set; }
        public string ntetxt { get; set; }
        public short postyr { get; set; }
        public Nullable<System.DateTime> insdte { get; set; }
        public string insusr { get; set; }
        public Nullable<System.DateTime> upddte { get; set; }
        public string updusr { get; set; }
    }
}
