namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents an Attachment in your source ERP.
    /// </summary>
    public class Attachment : ConformedBase
    {
        /// <summary>
        /// The Id of the record in your ERP that this Attachment is associated with.
        /// </summary>
        public int RelatedRecordId { get; set; }


        /// <summary>
        /// The name of the table that this attachment is associated with.
        /// </summary>
        public AttachmentTableReference ConformedRecordTableName { get; set; }

        /// <summary>
        /// An Id this file has been uploaded to storage. 
        /// </summary>
        public int? UploadedFileId { get; set; }


        /// <summary>
        /// The name of the attachment
        /// </summary>
        public string Description { get; set; }



        /// <summary>
        /// The Physical file name
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// The Type of the file 
        /// </summary>
        public string FileType { get; set; }

        /// <summary>
        /// The URL to view this file when uploaded to the ERP. 
        /// </summary>
        public string FileUrl { get; set; }
    }
}
