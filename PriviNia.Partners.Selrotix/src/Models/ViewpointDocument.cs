/*
 * Turns a conformed Tracking row into a Viewpoint attachment record for one company, copying its
 * identifiers, batch data and record type.
 */
using PriviNia.Core;
using PriviNia.Partners.Selrotix.DatabaseAccessors;
using PriviNia.Partners.Selrotix.DatabaseAccessors.VPClasses;
using LibFileSystem;
using System;

namespace PriviNia.Partners.Selrotix.Models
{
    public class ViewpointDocument : VpRecord
    {
        public int TrackingId { get; set; }
        public string Description { get; set; }
        public string ConformedNumber { get; set; }
        public ConformedTrackingType ConformedTrackingType { get; set; }
        public long KeyId { get; set; }
        public SystemFile FileAttachment { get; set; }
        public string ReportPath { get; set; }

        /// <summary>
        /// KeyId, Description and FileAttachment stay at their defaults after construction.
        /// </summary>
        public ViewpointDocument(Core.ConformedDbModels.Tracking tracking, int company, string reportPath = null)
        {
            if (tracking == null)
            {
                throw new ArgumentNullException("Error creating Viewpoint attachment from Tracking: tracking object is null");
            }
            // Zero and negative company numbers are both rejected.
            if (company < 1)
            {
                throw new
                    ArgumentOutOfRangeException("Error creating Viewpoint attachment from Tracking: company cannot be zero");
            }
            Id = tracking.ConformedRecordId;
            TrackingId = tracking.Id;
            ConformedNumber = tracking.ImportedRecordId;
            // A Tracking row without a source service id makes .Value throw
            // InvalidOperationException.
            OriginalSourceServiceId = tracking.ConformedSourceServiceId.Value;
            BatchMonth = tracking.ImportedMonth;
            // A missing batch number or sequence becomes 0 instead of failing.
            BatchNumber = tracking.ImportedBatchNumber.GetValueOrDefault();
            Company = company;
            ImportSequenceNumber = tracking.ImportedRecordSeq.GetValueOrDefault();
            // The Viewpoint record type is derived from this conformed type, so this assignment
            // has to come first.
            ConformedTrackingType = RecordTypeConverter.ConvertStringToConformedTrackingType(tracking.ConformedRecordType);
            RecordType = RecordTypeConverter.GetViewpointBillingType(ConformedTrackingType);
        }
    }
}
