/*
 * Record shape that the cache filter serializes to JSON and hashes, so a change to any public
 * property here makes the record count as changed and be uploaded again.
 */
using PriviNia.Core.RecordProcessor;
using System;

namespace PriviNia.Partners.Sage100Contractor.CacheWriter.CacheModel
{
    class ApInvoice
    {
        /// <summary>
        /// This is the only marked property, so the Guid's string form alone is the record's key in
        /// the hash table.
        /// </summary>
        [UniqueIdentifier]
        public Guid _idnum { get; set; }

        public string invnum { get; set; }

        public long jobnum { get; set; }

        public DateTime invdte { get; set; }
        
        public decimal invbal { get; set; }

        public byte status { get; set; }

        public decimal invttl { get; set; }

        public DateTime duedte { get; set; }

        public long recnum { get; set; }

        public decimal cntrct { get; set; }

        public byte invtyp { get; set; }

        public long vendorNumber { get; set; }
    }
}
