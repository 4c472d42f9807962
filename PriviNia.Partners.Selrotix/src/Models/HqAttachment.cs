/*
 * Holds two shapes of attachment data. HQAttachment extends the company-scoped record base with
 * form, key and file details, an in-memory byte payload, several DoNotUpdate tracking fields and
 * optional links to an AP invoice and an invoice line. HqAttachmentForStoredProc is a flat row
 * shape whose types differ: DocAttchYN is a string and AddDate is nullable, where HQAttachment
 * uses a bool and a non-nullable DateTime. Values copied between the two therefore need
 * converting.
 */
using PriviNia.Core.RecordProcessor;
using PriviNia.Partners.Selrotix.Models.RecordBases;
using System;
using System.ComponentModel.DataAnnotations.Schema;
using Dapper;
using System.Data.SqlClient;
using System.Linq;

namespace PriviNia.Partners.Selrotix.Models
{
    /// <summary>
    /// JobCode, PhaseCode and CostType sit here as plain values with no navigation to job, phase or
    /// cost type entities; only the invoice links below are navigations.
    /// </summary>
    public class HQAttachment: ViewpointBaseWithCompany
    {
        //Viewpoint properties
        public string FormName { get; set; }
        public string KeyField { get; set; }
        public string Description { get; set; }
        public string AddedBy { get; set; }
        public DateTime AddDate { get; set; }

        public string DocName { get; set; }
        public string TableName { get; set; }
        public string OrigFileName { get; set; }
        public bool DocAttchYN { get; set; }
        public string CurrentState { get; set; }
        public int? AttachmentTypeID { get; set; }
        public bool IsEmail { get; set; }
        /// <summary>
        /// NotMapped keeps the file bytes out of the Entity Framework table mapping, so they exist
        /// only on the object in memory.
        /// </summary>
        [NotMapped]
        public byte[] File { get; set; }


        //Custom properites
        [DoNotUpdate]
        public string FileExtension { get; set; }

        [DoNotUpdate]
        public long? RelatedTableKeyId { get; set; }

        [DoNotUpdate]
        public int? RelatedRecordServiceDbId { get; set; }

        [DoNotUpdate]
        public int? UploadedFileId { get; set; }

        [DoNotUpdate]
        public string LocalFilePath { get; set; }

        [DoNotUpdate]
        public bool FileMovedFromUploadedFiles { get; set; }

        
        public string JobCode { get; set; }
        public string PhaseCode { get; set; }
        public int? CostType { get; set; }

        /// <summary>
        /// The invoice and invoice line links each pair a navigation with a nullable key, so an
        /// attachment may point at either, both or neither.
        /// </summary>
        [ForeignKey(nameof(ApInvoice_ServiceDbId))]
        public virtual ApInvoiceVp ApInvoiceVp { get; set; }
        public int? ApInvoice_ServiceDbId { get; set; }

        [ForeignKey(nameof(ApInvoiceLine_ServiceDbId))]
        public virtual ApInvoiceLineVp ApInvoiceLineVp { get; set; }
        public int? ApInvoiceLine_ServiceDbId { get; set; }
    }

    /// <summary>
    /// The data model for the data returned from the getViewpointAttachments stored procedure.
    /// </summary>
    public class HqAttachmentForStoredProc
    {
        public int AttachmentID { get; set; }
        public string OrigFileName { get; set; }
        public string Description { get; set; }
        public string DocName { get; set; }
        public string AddedBy { get; set; }
        public DateTime? AddDate { get; set; }
        public int HQCo { get; set; }
        public string FormName { get; set; }
        public string KeyField { get; set; }
        public string TableName { get; set; }
        public Guid UniqueAttchID { get; set; }
        /// <summary>
        /// Kept as the raw string returned by the procedure, so mapping it onto
        /// HQAttachment.DocAttchYN means interpreting the text as a bool.
        /// </summary>
        public string DocAttchYN { get; set; }
        public string CurrentState { get; set; }
        public int? AttachmentTypeID { get; set; }
    }
}
