/*
 * Data shapes for cached attachment records, with JSON names matching what is sent to and read
 * from the cache. CacheAttachmentObjectSchema copies keys, file id and hash out of a
 * CacheAttachmentReturnObjectWithHash and serializes them under "__file_id" and
 * "__MD5_file_byte_hash". The CacheAttachmentReturnObject copy constructor takes the same kind of
 * object but keeps its errors and drops the hash.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Velrilin.Attachments.Vista.dm.v2.attachment_files.cache_file._Models
{
    public class AttachmentKeys
    {
        public Guid? UniqueAttchID { get; set; }
        public long? KeyID { get; set; }
        public long AttachmentID { get; set; }
    }

    public class CacheAttachmentObjectSchema
    {
        /// <summary>
        /// Errors are not copied, so the schema holds only identifying fields, the file id and the
        /// hash.
        /// </summary>
        public CacheAttachmentObjectSchema(CacheAttachmentReturnObjectWithHash objectToCache)
        {
            KeyID = objectToCache.KeyID;
            UniqueAttchID = objectToCache.UniqueAttchID;
            AttachmentID = objectToCache.AttachmentID;
            VelrilinFileId = objectToCache.VelrilinFileId;
            Md5Hash = objectToCache.Md5Hash;
        }
        [JsonProperty("KeyID")] public long? KeyID { get; set; }

        [JsonProperty("AttachmentID")] public long AttachmentID { get; set; }

        [JsonProperty("UniqueAttchID")]
        public Guid? UniqueAttchID { get; set; }
        
        [JsonProperty("__file_id")]
        public string VelrilinFileId { get; set; }
        [JsonProperty("__MD5_file_byte_hash")]
        public string Md5Hash { get; set; }
    }

    public class SuccessfulActionResult
    {
        [JsonProperty("Attachments")] public IEnumerable<CacheAttachmentReturnObject> Attachments { get; set; }
    }

    public class CacheAttachmentReturnObjectWithHash : CacheAttachmentReturnObject
    {
        public string Md5Hash { get; set; }
    }

    public class CacheAttachmentReturnObject
    {
        public CacheAttachmentReturnObject()
        {
        }

        /// <summary>
        /// Builds the hash-free form from the derived type; Md5Hash is not copied.
        /// </summary>
        public CacheAttachmentReturnObject(CacheAttachmentReturnObjectWithHash child)
        {
            Errors = child.Errors;
            KeyID = child.KeyID;
            AttachmentID = child.AttachmentID;
            UniqueAttchID = child.UniqueAttchID;
            VelrilinFileId = child.VelrilinFileId;
        }
        /// <summary>
        /// Starts as an empty list so a new object has no errors rather than null; the copy
        /// constructor replaces it with the child's list reference.
        /// </summary>
        [JsonProperty("errors")]
        public IList<AttachmentError> Errors { get; set; } = new List<AttachmentError>();

        [JsonProperty("KeyID")] 
        public long? KeyID { get; set; }

        [JsonProperty("AttachmentID")]
        public long AttachmentID { get; set; }

        [JsonProperty("UniqueAttchID")]
        public Guid? UniqueAttchID { get; set; }
        
        [JsonProperty("__file_id")]
        public string VelrilinFileId { get; set; }
    }

    public class AttachmentError
    {
        [JsonProperty("text")] public string Text { get; set; }

        [JsonProperty("source")] public IList<string> Source { get; set; }

        [JsonProperty("details")] public object Details { get; set; }
    }
}
