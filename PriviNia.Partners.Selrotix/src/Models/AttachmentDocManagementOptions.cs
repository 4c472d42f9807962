/*
 * Holds the attachment storage settings read from bHQAO. These cover temporary and permanent
 * directories, flags for how folders are organised, file format, auditing and archiving options,
 * the viewer choice, and the attachment database location. SqlQuery converts each single-character
 * flag column to 0 or 1 so it can bind to a bool property.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.Selrotix.Models
{
    public class AttachmentDocManagementOptions
    {
        public string TempDirectory { get; set; }
        public string PermanentDirectory { get; set; }
        public bool ByCompany { get; set; }
        public bool ByModule { get; set; }
        public bool ByForm { get; set; }
        public bool ByMonth { get; set; }
        public bool Custom { get; set; }
        public string CustomFormat { get; set; }
        public bool UseJpg { get; set; }
        /// <summary>
        /// The nullable bools never receive null from SqlQuery, because each of their CASE
        /// expressions always yields 0 or 1.
        /// </summary>
        public bool? UseStructForAttachment { get; set; }
        public bool SaveToDatabase { get; set; }
        public string ScanningFileFormat { get; set; }
        public bool? CreateStandAloneOnDelete { get; set; }
        public bool? UseAuditing { get; set; }
        public bool? ArchiveDeletedAttachments { get; set; }
        public string PdfResolution { get; set; }
        public bool? UseViewpointViewer { get; set; }
        public string AttachmentDatabaseServer { get; set; }
        public string AttachmentDatabaseName { get; set; }

        public static string SqlQuery
        {
            get
            {
                // Each CASE maps only 'N' to 0. Any other value becomes 1, and so does NULL,
                // because NULL = 'N' is not true. For example, 'Y' gives 1, NULL gives 1 and 'N'
                // gives 0. UseStructForAttYN is renamed to UseStructForAttachment. The query has
                // no WHERE clause, so every bHQAO row is returned.
                return @"SELECT [TempDirectory]
                                    ,[PermanentDirectory]
                                    ,CASE WHEN [ByCompany] = 'N' THEN 0 ELSE 1 END ByCompany
                                    ,CASE WHEN [ByModule] = 'N' THEN 0 ELSE 1 END ByModule
                                    ,CASE WHEN [ByForm] = 'N' THEN 0 ELSE 1 END ByForm
                                    ,CASE WHEN [ByMonth] = 'N' THEN 0 ELSE 1 END ByMonth
                                    ,CASE WHEN [Custom] = 'N' THEN 0 ELSE 1 END Custom
                                    ,[CustomFormat]
                                    ,CASE WHEN [UseJPG] = 'N' THEN 0 ELSE 1 END UseJpg
                                    ,CASE WHEN [UseStructForAttYN] = 'N' THEN 0 ELSE 1 END UseStructForAttachment
                                    ,CASE WHEN [SaveToDatabase] = 'N' THEN 0 ELSE 1 END SaveToDatabase
                                    ,[ScanningFileFormat]
                                    ,CASE WHEN [CreateStandAloneOnDelete] = 'N' THEN 0 ELSE 1 END CreateStandAloneOnDelete
                                    ,CASE WHEN [UseAuditing] = 'N' THEN 0 ELSE 1 END UseAuditing
                                    ,CASE WHEN [ArchiveDeletedAttachments] = 'N' THEN 0 ELSE 1 END ArchiveDeletedAttachments
                                    ,[PdfResolution]
                                    ,CASE WHEN [UseViewpointViewer] = 'N' THEN 0 ELSE 1 END UseViewpointViewer
                                    ,[AttachmentDatabaseServer]
                                    ,[AttachmentDatabaseName]
                                    FROM [bHQAO]";
            }
        }
    }
}
