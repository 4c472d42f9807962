/*
 * Record shape that the cache filter serializes and hashes as a whole, so a change to any field
 * below triggers an upload.
 */
using PriviNia.Core.RecordProcessor;
using System;

namespace PriviNia.Partners.Sage100Contractor.CacheWriter.CacheModel
{
    class ArInvoice
    {
        /// <summary>
        /// This is the only marked property, so _idnum alone keys this record's stored hash.
        /// </summary>
        [UniqueIdentifier]
        public Guid _idnum { get; set; }

        public long recnum { get; set; }

        public string invnum { get; set; }

        public long jobnum { get; set; }

        public DateTime invdte { get; set; }

        public decimal invbal { get; set; }

        public byte status { get; set; }

        public decimal invttl { get; set; }        
        
        public byte invtyp { get; set; }
    }
}
