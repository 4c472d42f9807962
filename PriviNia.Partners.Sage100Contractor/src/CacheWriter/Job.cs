/*
 * Record shape that the cache filter turns into JSON and hashes across all of its properties, so
 * an edit to any address, name or status field causes an upload.
 */
using PriviNia.Core.RecordProcessor;
using System;

namespace PriviNia.Partners.Sage100Contractor.CacheWriter
{
    class Job
    {
        /// <summary>
        /// This is the only property with UniqueIdentifier, so the filter keys the stored hash on
        /// this Guid's string form.
        /// </summary>
        [UniqueIdentifier]
        public Guid _idnum { get; set; }
        
        public long recnum { get; set; }

        public short jobtyp { get; set; }

        public string addrs1 { get; set; }

        public string addrs2 { get; set; }

        public string ctynme { get; set; }

        public string state_ { get; set; }

        public string zipcde { get; set; }

        public byte clntyp { get; set; }

        public string jobnme { get; set; }

        public string typnme { get; set; }
        
        public byte status { get; set; }

        public long clientNumber { get; set; }
    }
}
