/*
 * Writes attachment records into the Sage 100 atchmt and attdtl tables and checks that the records
 * an attachment points at exist. WriteAttachmentAndDetailRecord inserts a header row and one
 * detail row in a single transaction. It then reads both back and returns them as JSON, with the
 * detail rows under a details key. ObjectAndParentExist counts matching rows in two caller-named
 * tables, using QuoteTableName to bracket those names before they are spliced into the SQL text.
 */
using Dapper;
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Sage100.ConfigModels;
using Velrilin.Attachments.Sage100.Extensions;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace Velrilin.Attachments.Sage100.dm.v2.attachments.ActionHandlers
{
    public class AttachmentsDataWriter : DataWriterBase, IAttachmentsDataWriter
    {
        private readonly Sage100SystemConfig _systemConfig;
        private readonly ILogger _logger;

        private String VerifyObjectExistsSql = @"SELECT COUNT(*) FROM @tableName WHERE recnum = @recordId";
        /// <summary>
        /// The trailing SELECT finds the new row by the _idnum just inserted and returns its
        /// recnum, which ExecuteScalar reads as a long.
        /// </summary>
        private String AttachmentInsertSql = @"Insert Into atchmt 
        (_idnum,tblnme,tblrec,prntbl,prnrec) 
    values
        (@_idnum,@tblnme,@tblrec,@prntbl,@prnrec); 
    SELECT CAST([recnum] as bigint) FROM [atchmt] WHERE [_idnum] = @_idnum";

        private String DetailInsertSql = @"Insert Into attdtl 
        (_idnum,_idref,recnum,target,dscrpt,attusr,attdte) 
    values
        (@_idnum,@_idref,@recnum,@target,@dscrpt,@attusr,@attdte)";

        /// <summary>
        /// Column aliases become the property names of the returned JSON.
        /// </summary>
        private String AttachmentSingleSelectSql = @"SELECT
  [_idnum] [idnum],
  [recnum] [attachment_id],
  [tblnme] [attachment_owners_table],
  [tblrec] [attachment_owners_record_id],
  [prntbl] [owners_parent_table],
  [prnrec] [owners_parent_record_id],
  [insdte] [insdte],
  [insusr] [insusr],
  [upddte] [upddte],
  [updusr] [updusr]
FROM [atchmt] WITH (NOLOCK)
     WHERE [_idnum] = @_idnum";

        private String DetailSingleSelectSql = @"SELECT
  [_idnum] [idnum],
  [_idref] [attachment_idnum],
  [recnum] [attachment_id],
  [target] [attachment_file_link],
  [dscrpt] [description_of_attachment],
  [attusr] [user_who_added_attachment],
  [attdte] [date_attachment_was_added],
  [insdte] [insdte],
  [insusr] [insusr],
  [upddte] [upddte],
  [updusr] [updusr]
FROM [attdtl] WITH (NOLOCK)
     WHERE [_idref] = @_idref";

        public AttachmentsDataWriter(Sage100SystemConfig systemConfig, ILogger logger) : base(systemConfig, logger)
        {
            _systemConfig = systemConfig;
            _logger = logger;
        }

        public JObject WriteAttachmentAndDetailRecord(LinkDocumentDetail documentDetail)
        {
            using var connection = _systemConfig.GetOpenConnection();
            using var tx = connection.BeginTransaction();
            try
            {
                // New ids come from the base class on the same connection and transaction as the
                // inserts.
                string attachmentId = GetNewIdNum(connection, tx);

                long recordId = connection.ExecuteScalar<long>(
                    AttachmentInsertSql,
                    new
                    {
                        _idnum = attachmentId,
                        tblnme = documentDetail.OwnersTable,
                        tblrec = documentDetail.OwnersRecordId,
                        prntbl = documentDetail.OwnersParentTable,
                        prnrec = documentDetail.OwnersParentRecordId
                    },
                    tx
                );

                string detailIdnum = GetNewIdNum(connection, tx);

                // The detail row links back through _idref to the header's _idnum and copies its
                // recnum. A missing description becomes empty, a missing credential user id
                // becomes VelrilinAgent, and a missing date becomes today's local date as
                // yyyy-MM-dd.
                connection.Execute(
                    DetailInsertSql,
                    new
                    {
                        _idnum = detailIdnum,
                        _idref = attachmentId,
                        recnum = recordId,
                        target = documentDetail.AttachmentTarget,
                        dscrpt = documentDetail.AttachmentDescription ?? String.Empty,
                        attusr = connection.Credential?.UserId ?? "VelrilinAgent",
                        attdte = documentDetail.AttachmentDate ?? DateTime.Now.ToString("yyyy-MM-dd")
                    },
                    tx
                );

                // If anything throws before this line, disposing the uncommitted transaction rolls
                // back both inserts.
                tx.Commit();

                // Final read outside of transaction. We have already committed.
                dynamic attachment = JObject.FromObject(connection.QuerySingle(
                    AttachmentSingleSelectSql,
                    new
                    {
                        _idnum = attachmentId,
                    }
                ));

                JArray details = JArray.FromObject(
                    connection.Query(
                        DetailSingleSelectSql,
                        new
                        {
                            _idref = attachmentId
                        }
                    )
                );

                attachment["details"] = details;

                return attachment;
            }
            catch (Exception ex)
            {
                _logger.Error("Error Writing Attachment and Detail to Sage 100", ex);
                throw;
            }
            
        }

        public bool ObjectAndParentExist(string ownerTable, string ownerId, string parentTable, string parentId)
        {
            using var connection = _systemConfig.GetOpenConnection();
            int ownerCount = connection.ExecuteScalar<int>(
                VerifyObjectExistsSql.Replace("@tableName", QuoteTableName(ownerTable)),
                new { recordId = ownerId }
            );

            int parentCount = connection.ExecuteScalar<int>(
                VerifyObjectExistsSql.Replace("@tableName", QuoteTableName(parentTable)),
                new { recordId = parentId }
            );
            // True only when each table holds exactly one row with that recnum; no match or
            // duplicate matches give false.
            return ownerCount == 1 && parentCount == 1;
        }

        private static string QuoteTableName(string tableName)
        {
            // Brackets each dot-separated part and doubles any closing bracket, e.g. dbo.atchmt
            // becomes [dbo].[atchmt] and a]b becomes [a]]b]; null yields [].
            return string.Join(".", (tableName ?? String.Empty).Split('.').Select(part => "[" + part.Replace("]", "]]") + "]"));
        }
        
    }
}
