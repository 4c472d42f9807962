/*
 * Maps a table of log entries with level, logger, message and exception text, plus optional job,
 * organization and machine details.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Core.ApiSystemModels
{
    public class Log4Net
    {
        public long Id { get; set; }
        public DateTime Date { get; set; }
        public string Thread { get; set; }
        public string Level { get; set; }
        public string Logger { get; set; }
        public string Message { get; set; }
        public string Exception { get; set; }
        public int? MetadataId { get; set; }
        /// <summary>
        /// MaxLength keeps JobId a bounded column so it can be an index key for finding a job's log
        /// lines.
        /// </summary>
        [Index("IX_Log4Net_JobId")]
        [MaxLength(128)]
        public string JobId { get; set; }
        public int? OrganizationId { get; set; }
        /// <summary>
        /// Computed means the database fills CreatedUtc; EF reads it back after saving and never
        /// writes it.
        /// </summary>
        [DatabaseGenerated(DatabaseGeneratedOption.Computed)]
        public DateTime CreatedUtc { get; set; }
        public string IpAddress { get; set; }
        public string FromComputerName { get; set; }
    }
}
