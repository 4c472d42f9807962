/*
 * Tracks one uploaded batch per organization and object name, with its field schema as JSON, a
 * count, a size in bytes, the upload time, the upload mode and whether the batch has been
 * processed.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PriviNia.Core.RecordProcessor;

namespace PriviNia.Core.ApiSystemModels
{
    [NotASystemObject]
    public class ProcessCache
    {

        public int Id { get; set; }

        public int OrganizationId { get; set; }

        public string ObjectName { get; set; }

        public string ObjectSchemaFieldsJson { get; set; }

        public int UploadFileId { get; set; }

        public int Count { get; set; }

        public int SizeInBytes { get; set; }

        public DateTime UploadDateUtc { get; set; }

        public bool Processed { get; set; }

        public StreamUploadMode? StreamUploadMode { get; set; }


    }
}
