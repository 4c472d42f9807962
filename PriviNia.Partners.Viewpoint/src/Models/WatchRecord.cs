using System;

namespace PriviNia.Partners.Viewpoint.Models
{
    /// <summary>
    ///     The shared "WatchRecord" Table, which is the CHANGELOG table of all documents
    ///     inserted and updated.
    /// </summary>
    public class WatchRecord
    {
        /// <summary>
        /// Together with SourceTable and Company, identifies which source row changed.
        /// </summary>
        public long KeyId { get; set; }
        public string SourceTable { get; set; }
        /// <summary>
        /// Stored in UTC.
        /// </summary>
        public DateTime CreatedUtc { get; set; }
        public int Company { get; set; }
    }
}
