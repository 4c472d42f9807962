/*
 * Models a user-reported notice with a type, subject, message and timestamps. Replies are also
 * notices, and each reply points to its parent through ParentNoticeId.
 */
using PriviNia.Core.RecordProcessor;
using PriviNia.Core.ServiceConfigSchema.Attributes;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Core.ApiSystemModels
{
    [NotASystemObject]
    public class Notice
    {
        public int Id { get; set; }
        public NoticeTypes NoticeType { get; set; }
        public string Message { get; set; }
        public string Subject { get; set; }
        /// <summary>
        /// CreatedUtc is not database-generated here, so code that creates a notice has to set it
        /// or it stays DateTime.MinValue.
        /// </summary>
        public DateTime CreatedUtc { get; set; }
        public DateTime? RespondedUtc { get; set; }
        public bool Archived { get; set; }

        [ForeignKey(nameof(ReportingUserId))]
        public virtual ApplicationUser ReportingUser { get; set; }
        public string ReportingUserId { get; set; }

        /// <summary>
        /// JsonIgnore on the parent keeps serialization of Responses from looping back to the
        /// parent.
        /// </summary>
        [ForeignKey(nameof(ParentNoticeId))][JsonIgnore]
        public Notice ParentNotice { get; set; }
        public int? ParentNoticeId { get; set; }
        public virtual ICollection<Notice> Responses { get; set; }

    }
}
