/*
 * Abstract base for target-system records. It holds the id, original source service id, bill type,
 * company, import sequence, and batch number and month. The four-argument constructor chains to
 * the two-argument one, so company and type are set first.
 */
using System;

namespace PriviNia.Partners.Viewpoint.DatabaseAccessors.VPClasses
{
    public abstract class VpRecord
    {
        public int Id { get; set; }
        public int OriginalSourceServiceId { get; set; }

        public ViewpointBillType RecordType { get; set; }
        public int Company { get; set; }
        public int ImportSequenceNumber { get; set; }

        public int BatchNumber { get; set; }
        public DateTime? BatchMonth { get; set; }

        /// <summary>
        /// Leaves every field at its default.
        /// </summary>
        protected VpRecord() { }
        protected VpRecord(int company, ViewpointBillType recordType) {
            Company = company;
            RecordType = recordType;
        }

        protected VpRecord(int company, ViewpointBillType recordType, int id, int originalServiceId) : this(company, recordType)
        {
            Id = id;
            OriginalSourceServiceId = originalServiceId;
        }
    }
}
