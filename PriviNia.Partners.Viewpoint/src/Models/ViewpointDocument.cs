/*
 * Describes an attachment that links a report to a Viewpoint record, built from an AP invoice, an
 * AR invoice or a tracking record. Each constructor copies the conformed ids and the batch
 * position (company, month, batch, import sequence) and sets both ConformedTrackingType and the
 * Viewpoint RecordType. AP invoices use APUI, AR invoices use ARBH, and tracking records get the
 * type through RecordTypeConverter. ReportPath is passed in, while FileAttachment and KeyId are
 * set by none of the constructors.
 */
using PriviNia.Partners.Viewpoint.DatabaseAccessors.VPClasses;
using System.Collections.Generic;
using PriviNia.Partners.Viewpoint.DatabaseAccessors;
using PriviNia.Partners.Viewpoint.Extensions;

using System;
using LibFileSystem;

namespace PriviNia.Partners.Viewpoint.Models
{
    public class ViewpointDocument : VpRecord {

        public int TrackingId { get; set; }
        public string Description { get; set; } //Header Description
        public string ConformedNumber { get; set; } //Number from conformedDb record

        public ConformedTrackingType ConformedTrackingType { get; set; }

        public long KeyId { get; set; }
        public SystemFile FileAttachment { get; set; }
        public string ReportPath { get; set; }

        public ViewpointDocument(ViewpointApInvoice invoice, string reportPath) {
            this.Id = invoice.Id;
            // The AP constructor takes TrackingId from the invoice but does not assign
            // BatchNumber.
            this.TrackingId = invoice.trackingId;
            this.Description = invoice.Description;
            this.OriginalSourceServiceId = invoice.OriginalSourceServiceId;
            this.ConformedNumber = invoice.Number;
            this.ConformedTrackingType = ConformedTrackingType.ApInvoice;

            this.Company = invoice.company;
            this.RecordType = ViewpointBillType.APUI;
            this.BatchMonth = invoice.batchMonth;
            this.ImportSequenceNumber = invoice.importSequenceNumber;
            this.Description = invoice.Description;
            this.ReportPath = reportPath;
        }

        public ViewpointDocument(ViewpointArInvoice invoice, string reportPath) {
            // ViewpointArInvoice carries no tracking id, so TrackingId stays at 0 for AR
            // documents.
            this.Id = invoice.Id;
            this.Description = invoice.Description;
            this.OriginalSourceServiceId = invoice.OriginalSourceServiceId;
            this.ConformedNumber = invoice.Number;
            this.ConformedTrackingType = ConformedTrackingType.ArInvoice;

            this.Company = invoice.company;
            this.RecordType = ViewpointBillType.ARBH;
            this.BatchNumber = invoice.batchNumber;
            this.BatchMonth = invoice.batchMonth;
            this.ImportSequenceNumber = invoice.importSequenceNumber;
            this.Description = invoice.Description;
            this.ReportPath = reportPath;
        }

        public ViewpointDocument(Core.ConformedDbModels.Tracking tracking, int company, string reportPath = null) {
            if (tracking == null) {
                throw new ArgumentNullException("Error creating Viewpoint attachment from Tracking: tracking object is null");
            }
            // Company values below 1, such as 0 or -1, are rejected before any field is set.
            if (company < 1) {
                throw new ArgumentOutOfRangeException("Error creating Viewpoint attachment from Tracking: company cannot be zero");
            }
            this.Id = tracking.ConformedRecordId;
            this.TrackingId = tracking.Id;
            this.ConformedNumber = tracking.ImportedRecordId;
            // Value throws InvalidOperationException when the tracking record has no source
            // service id.
            this.OriginalSourceServiceId = tracking.ConformedSourceServiceId.Value;
            this.BatchMonth = tracking.ImportedMonth;
            // A missing batch number or record sequence becomes 0.
            this.BatchNumber = tracking.ImportedBatchNumber.GetValueOrDefault();
            this.Company = company;
            this.ImportSequenceNumber = tracking.ImportedRecordSeq.GetValueOrDefault();
            this.ConformedTrackingType = RecordTypeConverter.ConvertStringToConformedTrackingType(tracking.ConformedRecordType);
            // RecordType is derived from ConformedTrackingType, so ConformedTrackingType must be
            // assigned first.
            this.RecordType = RecordTypeConverter.GetViewpointBillingType(this.ConformedTrackingType);
            this.ReportPath = reportPath;
        }
    }
}
