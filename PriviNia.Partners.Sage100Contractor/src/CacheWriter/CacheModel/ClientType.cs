/*
 * Small record that is hashed as a whole and keyed only by its marked _idnum.
 */
using PriviNia.Core.RecordProcessor;
using System;

namespace PriviNia.Partners.Sage100Contractor.CacheWriter.CacheModel
{
    class ClientType
    {
        [UniqueIdentifier]
        public Guid _idnum { get; set; }

        public long recnum { get; set; }

        public string typnme { get; set; }
    }
}
