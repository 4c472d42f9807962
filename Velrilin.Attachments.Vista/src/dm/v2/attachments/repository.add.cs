/*
 * Stores one attachment either as bytes in the attachment database or as a file on disk, and in
 * both cases records it through the vspHQATInsert stored procedure on the caller's transaction.
 * WriteAttachment loads the options once per repository instance, picks the route, and returns an
 * AttachmentRepoReturnObject whose Status and ErrorMessage report validation and stored procedure
 * failures. On success the result carries the new AttachmentID plus the KeyID and UniqueAttchID
 * read back from HQAT.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using Dapper;
using System.IO;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.dm.v2.attachments.add;
using GnetLogger;
using GnetLogger.Models;

namespace Velrilin.Attachments.Vista.dm.v2.attachments
{
    public class DataReaderConfig : CacheWriterObjectConfig
    {
        public string AddDate { get; set; }   //  Attachment Database
        public string TableName { get; set; } //  Attachment Database

    }
    public class AttachmentRepository
    {
        private ILogger Log { get; }
        public DmAttachmentOptions DmAttachmentOptions { get; private set; }
        public AttachmentRepository(ILogger logger)
        {
            Log = logger;
        }
        protected SqlConnection CreateOpenConnection(string connectionString)
        {
            var connection = new SqlConnection(connectionString);
            connection.Open();
            return connection;
        }
        /// <summary>
        /// Options are queried on the caller's transaction only on the first call and reused for
        /// every later attachment this instance writes. A blank original file name is rejected
        /// before anything is written.
        /// </summary>
        public AttachmentRepoReturnObject WriteAttachment(DmAttachment attachment, IDbTransaction trans, string attachmentConnectionString)
        {
            if (DmAttachmentOptions == null)
                DmAttachmentOptions = trans.Connection.QuerySingle<DmAttachmentOptions>(
                    DmAttachmentOptions.SqlQuery, transaction: trans);
            if (string.IsNullOrWhiteSpace(attachment.OrigFileName))
                return new AttachmentRepoReturnObject { Status = false, ErrorMessage = "Original File Name missing from Attachment." };
            // In database mode any given FilePath is replaced, so the path setup below applies
            // only to file system mode.
            if (DmAttachmentOptions.SaveToDatabase)
            {
                return WriteAttachmentToDatabase(attachment, trans, attachmentConnectionString);
            }
            // A caller-supplied FilePath is used as is; only a blank one gets a generated target
            // path and its directory created.
            if (string.IsNullOrWhiteSpace(attachment.FilePath))
            {
                var tempName = DmAttachmentExtensions.SetUpTargetPath(DmAttachmentOptions, attachment);
                attachment.FilePath = tempName;
                CreateDirectoryIfNotExists(attachment.FilePath);
            }
            return WriteAttachmentToFileSystem(attachment, trans);
        }

        /// <summary>
        /// The HQAT record is inserted on the caller's transaction, but the bytes go in through a
        /// separate connection and transaction that commit on their own; if the bytes fail, the
        /// record insert is left for the caller to roll back.
        /// </summary>
        private AttachmentRepoReturnObject WriteAttachmentToDatabase(DmAttachment attachment, IDbTransaction trans, string attachmentConnectionString)
        {
            // Setting this marker value first lets InsertAttachment pass its FilePath check.
            attachment.FilePath = "Database";
            var insertAttachmentResult = InsertAttachment(attachment, trans);
            if (!insertAttachmentResult.Status)
            {
                return insertAttachmentResult;
            }

            // The extension of the original name becomes the file type, e.g. "report.pdf" gives
            // ".pdf".
            var insertBytesResult = AttachmentDbBytesInsert(insertAttachmentResult.AttachmentID, Path.GetExtension(attachment.OrigFileName), attachment.FileContent, attachmentConnectionString);
            if (!insertBytesResult.Status)
            {
                return insertBytesResult;
            }

            return insertAttachmentResult;

        }

        /// <summary>
        /// The file is written before the database record, so no record is inserted for a file that
        /// failed to write.
        /// </summary>
        private AttachmentRepoReturnObject WriteAttachmentToFileSystem(DmAttachment attachment, IDbTransaction trans)
        {
            try
            {
                File.WriteAllBytes(attachment.FilePath, attachment.FileContent);
            }
            catch (Exception e)
            {
                var errorMessage = $"Attachment for object {attachment.FormName} failed, to write file to path : {attachment.FilePath}.";
                Log.Error(errorMessage, e);
                // Removes any partly written file before reporting the failure.
                File.Delete(attachment.FilePath);
                return new AttachmentRepoReturnObject { Status = false, ErrorMessage = errorMessage };
            }
            var result = InsertAttachment(attachment, trans);
            // If the record insert fails the file is removed; errors from that delete are
            // swallowed so the insert error is what gets returned.
            if (!result.Status)
                try
                {
                    File.Delete(attachment.FilePath);
                }
                catch (Exception)
                {
                }
            return result;
        }
        /// <summary>
        /// Validation runs before any database call; a blank Description becomes an empty string
        /// instead of failing.
        /// </summary>
        private AttachmentRepoReturnObject InsertAttachment(DmAttachment attachment, IDbTransaction trans)
        {
            if (string.IsNullOrWhiteSpace(attachment.KeyField))
                return new AttachmentRepoReturnObject { Status = false, ErrorMessage = "Error inserting attachment:  Missing KeyField" };
            if (string.IsNullOrWhiteSpace(attachment.FilePath))
                return new AttachmentRepoReturnObject { Status = false, ErrorMessage = "Error inserting attachment:  Missing FilePath" };
            if (attachment.HQCo < 1)
                return new AttachmentRepoReturnObject { Status = false, ErrorMessage = "Error inserting attachment:  Company number must be greater than 0" };
            if (string.IsNullOrWhiteSpace(attachment.Description))
                attachment.Description = "";
            // The attaching user is the SQL login of the transaction's connection, not a value
            // from the attachment.
            var userName = GetConnectionStringUser(trans);
            if (string.IsNullOrWhiteSpace(userName))
                return new AttachmentRepoReturnObject { Status = false, ErrorMessage = "Error inserting attachment:  Attachment must be attached by a user, and no userName was found in connection string." };

            try
            {
                // Defaults when blank or missing: IsEmail "N", DocAttchYN "Y", AttachmentTypeID 0.
                // The date is today with no time part.
                var parameters = new DynamicParameters(
                    new
                    {
                        Co = attachment.HQCo,
                        Form = attachment.FormName,
                        FormKeyValue = attachment.KeyField,
                        AttachmentDescription = attachment.Description,
                        UserName = userName,
                        AttachmentDate = DateTime.Today,
                        FullPathName = attachment.FilePath,
                        TableName = attachment.TableName,
                        OrigFileName = attachment.OrigFileName,
                        IsEmail = string.IsNullOrWhiteSpace(attachment.IsEmail) ? "N" : attachment.IsEmail,
                        AttachmentTypeID = attachment.AttachmentTypeID ?? 0,
                        DocAttchYN = string.IsNullOrWhiteSpace(attachment.DocAttchYN) ? "Y" : attachment.DocAttchYN
                    }
                );

                // The procedure returns the new id and a message through output parameters and
                // signals failure through its return code.
                parameters.Add("@attid", null, DbType.Int32, ParameterDirection.Output);
                parameters.Add("@msg", null, DbType.String, ParameterDirection.Output, 255);
                parameters.Add("@rcode", null, DbType.Int32, ParameterDirection.ReturnValue);

                trans.Connection.Execute("vspHQATInsert", parameters, transaction: trans, commandType: CommandType.StoredProcedure);

                // Any nonzero return code is a failure, and the procedure's message is passed on.
                if (parameters.Get<int>("@rcode") != 0)
                {
                    var msg = parameters.Get<string>("@msg");
                    return new AttachmentRepoReturnObject
                    {
                        Status = false,
                        ErrorMessage = "Error inserting attachment:  " + msg
                    };
                }
                var attachmentId = parameters.Get<int>("@attid");
                long attachmentIdLong;
                // The int id is widened to long through its text form, e.g. 42 becomes 42L.
                long.TryParse(attachmentId.ToString(), out attachmentIdLong);
                // QuerySingle needs exactly one HQAT row for the new id; its Guid is returned as
                // text.
                var keyRecord = GetAttachmentKeyIdFromAttachmentId(attachmentIdLong, trans);
                return new AttachmentRepoReturnObject
                {
                    Status = true,
                    AttachmentID = attachmentIdLong,
                    KeyID = keyRecord.Item1,
                    UniqueAttchID = keyRecord.Item2.ToString()
                };
            }
            catch (SqlException ex)
            {
                Log.Error($"Error inserting attachment: {ex.Message}", ex);
                return new AttachmentRepoReturnObject
                {
                    Status = false,
                    ErrorMessage = "Error inserting attachment: " + ex.Message
                };
            }
        }
        /// <summary>
        /// Runs the bytes insert in its own transaction, rolling back when the return code is
        /// nonzero and committing otherwise. A name with no extension gives an empty type, which
        /// becomes just ".".
        /// </summary>
        private AttachmentRepoReturnObject AttachmentDbBytesInsert(long attachmentid, string filetype, byte[] fileBytes, string attachmentConnectionString)
        {
            filetype = filetype.StartsWith(".") ? filetype : "." + filetype;    // for adding the file bytes, keep the "notepad.exe" with the ".exe" in the filetype

            var retObj = new AttachmentRepoReturnObject { Status = true };

            using (var conn = CreateOpenConnection(attachmentConnectionString))
            {
                using (var trans = conn.BeginTransaction())
                {
                    //   make parameters for and call sp
                    var parameters = new DynamicParameters(new { AttachmentID = attachmentid, FileType = filetype, DontRetry = "N", OverwriteCurrent = "N", FileBytes = fileBytes });
                    // DontRetry and OverwriteCurrent are fixed at "N".
                    parameters.Add("@msg", null, DbType.String, ParameterDirection.Output, 255);
                    parameters.Add("@rcode", null, DbType.Int32, ParameterDirection.ReturnValue);
                    conn.Execute("vspHQAFInsert", parameters, transaction: trans, commandType: CommandType.StoredProcedure);

                    if (parameters.Get<int>("@rcode") != 0)
                    {
                        var errormsg = parameters.Get<string>("@msg");
                        retObj.Status = false;
                        retObj.ErrorMessage = "Error inserting Attachment File into Attachment Database. Error: " + errormsg;
                        trans.Rollback();
                        return retObj;
                    }
                    trans.Commit();
                    return retObj;
                }
            }
        }
        /// <summary>
        /// The column aliases Item1 and Item2 let Dapper map the row onto the tuple's elements; it
        /// runs on the caller's transaction so it sees the row just inserted.
        /// </summary>
        private (long, Guid) GetAttachmentKeyIdFromAttachmentId(long attachmentId, IDbTransaction transaction)
        {
            return transaction.Connection.QuerySingle<(long, Guid)>(@"Select KeyID Item1, UniqueAttchID Item2 FROM HQAT (NOLOCK) WHERE AttachmentID = @attachmentId", new { attachmentId }, transaction: transaction);
        }
        /// <summary>
        /// Asks SQL Server for the login name of the connection inside the caller's transaction; a
        /// null result or any exception is logged and returns null, which InsertAttachment reports
        /// as a missing user.
        /// </summary>
        private string GetConnectionStringUser(IDbTransaction transaction)
        {

            try
            {
                using (var sqlCommand = new SqlCommand("Select SUSER_SNAME()", transaction.Connection as SqlConnection, transaction as SqlTransaction))
                {
                    var result = sqlCommand.ExecuteScalar();
                    if (result != null)
                        return (string)result;

                    Log.Error($"Error retrieving username from connection string using trusted connection: No result retured by query.");
                    return null;
                }
            }
            catch (Exception ex)
            {
                Log.Error($"Error retrieving username from connection string using trusted connection.", ex);
                return null;
            }
        }
        private void CreateDirectoryIfNotExists(string path)
        {
            // A path with an extension is treated as a file and its folder is used, e.g. att\a.pdf
            // gives att; a path without one is treated as the folder itself.
            path = Path.HasExtension(path) ? Path.GetDirectoryName(path) : path;
            // CreateDirectory also creates any missing parent folders.
            if (!Directory.Exists(path))
                Directory.CreateDirectory(path);
        }
    }
}
