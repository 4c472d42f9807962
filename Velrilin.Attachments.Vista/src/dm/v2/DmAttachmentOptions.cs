/*
 * Builds the permanent file path for a document management attachment from the HQAO options and
 * checks that the result stays inside the permanent directory. SetUpTargetPath first picks a
 * folder template: either the custom format, or one assembled from the ByCompany, ByModule, ByForm
 * and ByMonth flags. It then replaces the template's tokens with values from the attachment and
 * combines the result with the permanent directory and the original file name. DmAttachmentOptions
 * holds one HQAO row, and SqlQuery turns the table's Y/N columns into bits named after the
 * properties.
 */
using Velrilin.Attachments.Vista.dm.v2.attachments.add;

namespace Velrilin.Attachments.Vista.dm.v2
{
    public static class DmAttachmentExtensions
    {
        public static string SetUpTargetPath(this DmAttachmentOptions attachmentDocManagementOptions, DmAttachment attachment)
        {
            // The month is not zero padded, so an entry date in March 2024 gives "3-2024".
            var entryDateTime = $"{attachment.EntryDate.Month}-{attachment.EntryDate.Year}";
            string tempDir;
            if(attachmentDocManagementOptions.Custom)
            {
                tempDir = attachmentDocManagementOptions.CustomFormat;
            }
            else
            {
                // The flags are applied in a fixed order (company, module, form, month), each
                // adding a token and a backslash; with only ByCompany and ByMonth set, the
                // template is "%C\%D\".
                tempDir = attachmentDocManagementOptions.ByCompany ? "%C\\" : "";
                tempDir += attachmentDocManagementOptions.ByModule ? "%M\\" : "";
                tempDir += attachmentDocManagementOptions.ByForm ? "%F\\" : "";
                tempDir += attachmentDocManagementOptions.ByMonth ? "%D\\" : "";
            }

            // Continuing that example with HQCo 1 and a March 2024 entry date, the template
            // becomes "Company1\3-2024\".
            var dirStruct = tempDir.Replace("%C", $"Company{attachment.HQCo}")
                .Replace("%M", attachment.ModuleName)
                .Replace("%F", attachment.FormName)
                .Replace("%D", entryDateTime);

            // With permanent directory D:\Att and file a.pdf, this gives
            // D:\Att\Company1\3-2024\a.pdf. If dirStruct is rooted, Path.Combine drops the
            // directory, and the check that follows then rejects the result.
            var targetPath = System.IO.Path.Combine(attachmentDocManagementOptions.PermanentDirectory, dirStruct, attachment.OrigFileName);
            EnsureWithinDirectory(attachmentDocManagementOptions.PermanentDirectory, targetPath);
            return targetPath;
        }

        private static void EnsureWithinDirectory(string baseDirectory, string targetPath)
        {
            // An empty directory is resolved against the process working directory.
            var basePath = System.IO.Path.GetFullPath(string.IsNullOrEmpty(baseDirectory) ? "." : baseDirectory);
            // The trailing separator stops a sibling folder such as D:\Attic from matching a base
            // of D:\Att.
            if (!basePath.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
            {
                basePath += System.IO.Path.DirectorySeparatorChar;
            }

            var fullTargetPath = System.IO.Path.GetFullPath(targetPath);
            // The comparison ignores case. Any ".." segments in the module, form or file names are
            // resolved by GetFullPath first, so a path that climbs above the base throws here.
            if (!fullTargetPath.StartsWith(basePath, System.StringComparison.OrdinalIgnoreCase))
            {
                throw new System.ArgumentException("The attachment path must be located within the permanent directory.");
            }
        }
    }

    public class DmAttachmentOptions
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

        /// <summary>
        /// Each flag column becomes 1 unless it is exactly 'N', so NULL and any other value read as
        /// true; the aliases match the property names so the columns can be mapped by name.
        /// </summary>
        public static string SqlQuery => $@"SELECT [TempDirectory]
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
                                    FROM [HQAO]";
    }
}
