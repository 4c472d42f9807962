using System;
using System.ComponentModel.DataAnnotations;
using PriviNia.Core.ApiSystemModels;

// In the runners' own namespace, so it is the ProcessCache they mean beside PriviNia.Core.ApiSystemModels'.
namespace PriviNia.Partners.GenericConnector
{
    /// <summary>
    /// One uploaded file (in the cloud's upload file store) waiting for the Upload Processor: the
    /// object it holds, its schema as JSON, and the run (CorrelationId) that uploaded it.
    /// </summary>
    public class ProcessCache
    {
        public int Id { get; set; }
        public int OrganizationId { get; set; }
        [MaxLength(250)]
        public string ObjectName { get; set; }
        public string ObjectSchemaFieldsJson { get; set; }
        public int UploadFileId { get; set; }
        /// <summary>Null for files uploaded as they are, whose records were not counted.</summary>
        public int? Count { get; set; }
        public int SizeInBytes { get; set; }
        public DateTime UploadDateUtc { get; set; }
        public bool Processed { get; set; }
        public StreamUploadMode? StreamUploadMode { get; set; }
        public Guid? CorrelationId { get; set; }
        public string FileType { get; set; }
    }
}
