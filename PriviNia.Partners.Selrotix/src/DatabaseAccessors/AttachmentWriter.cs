/*
 * Stores a file attachment for a record, either as a file on disk or as bytes in a separate
 * attachments database, and in both cases adds a header row through the vspHQATInsert stored
 * procedure on the main database. Each storage mode has two public overloads: one opens a
 * connection and transaction on ConnectionString and commits or rolls back itself, and the other
 * runs inside a transaction the caller supplies and leaves commit or rollback to that caller.
 * InsertAttachment checks its inputs, looks up the login name on a separate connection, runs the
 * procedure and returns a KeyIdWrapper whose KeyId is the new header id. Database storage then
 * passes that id to AttachmentDbBytesInsert, which writes the bytes on the attachments database.
 * Failures reported by the procedures are logged and returned as Status false rather than thrown.
 */
#region

using System;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using Dapper;
using GnetLogger;
using PriviNia.Partners.Selrotix.Models;

#endregion

namespace PriviNia.Partners.Selrotix.DatabaseAccessors
{
    public class AttachmentWriter
    {
        public AttachmentWriter(ILogger logger, string connectionString)
        {
            ConnectionString = connectionString;
            Log = logger;
        }

        /// <summary>
        /// Connection string for the main database; every header insert and login lookup opens a
        /// new connection from it.
        /// </summary>
        private string ConnectionString { get; }
        private ILogger Log { get; }


        /// <summary>
        /// Opens a new connection to the main database on each call; the caller owns it and must
        /// dispose it.
        /// </summary>
        protected SqlConnection CreateOpenConnection()
        {
            var conn = new SqlConnection(this.ConnectionString);
            conn.Open();
            return conn;
        }

        /// <summary>
        /// Same as CreateOpenConnection, but for the attachments database, whose connection string
        /// comes with each call instead of being stored.
        /// </summary>
        protected SqlConnection CreateOpenAttachmentConnection(string connectionString)
        {
            var conn = new SqlConnection(connectionString);
            conn.Open();
            return conn;
        }



        /// <summary>
        /// The bytes are committed in their own transaction on the attachments database before this
        /// header transaction commits, so the two commits are separate.
        /// </summary>
        public KeyIdWrapper WriteAttachmentToDatabase(HQAttachment attachment, string attachmentConnectionString)
        {
            using (var conn = this.CreateOpenConnection())
            using (var trans = conn.BeginTransaction())
            {
                //First create or update attachment header record.

                var addAttachmentResult = this.InsertAttachment(attachment.FormName, attachment.TableName, attachment.ServiceDbId.ToString(),
                    attachment.Company, "Database", attachment.Description, attachment.RelatedTableKeyId.ToString(), true, attachment.OrigFileName, trans);

                // The literal "Database" goes in the file path slot because no disk path exists
                // for this mode, and it also passes InsertAttachment's non-blank file path check.
                if (!addAttachmentResult.Status)
                {
                    trans.Rollback();
                    return addAttachmentResult;
                }

                //Now insert the actual file into the attachments database.
                var isInserted =
                    this.AttachmentDbBytesInsert(addAttachmentResult.KeyId, attachment.FileExtension, attachment.File, attachmentConnectionString);

                if (isInserted)
                {
                    trans.Commit();
                    return addAttachmentResult;
                }
                else
                {
                    // Rolling back removes the header row so that no header refers to bytes that
                    // were never stored; the returned wrapper leaves KeyId at its default.
                    trans.Rollback();

                    return new KeyIdWrapper
                    {
                        Status = false
                    };
                }


            }
        }

        /// <summary>
        /// Runs the same two steps inside the caller's transaction, whose Connection must be open
        /// on the main database because InsertAttachment executes on it. Nothing is committed or
        /// rolled back here, so when Status is false after the header succeeded but the bytes
        /// failed, the header is still pending in trans until the caller rolls back.
        /// </summary>
        public KeyIdWrapper WriteAttachmentToDatabase(HQAttachment attachment, IDbTransaction trans, string attachmentConnectionString)
        {
         
                //First create or update attachment header record.

                var addAttachmentResult = this.InsertAttachment(attachment.FormName, attachment.TableName, attachment.ServiceDbId.ToString(),
                    attachment.Company, "Database", attachment.Description, attachment.RelatedTableKeyId.ToString(), true, attachment.OrigFileName, trans);

                if (!addAttachmentResult.Status)
                {
                    return addAttachmentResult;
                }

                //Now insert the actual file into the attachments database.
                var isInserted =
                    this.AttachmentDbBytesInsert(addAttachmentResult.KeyId, attachment.FileExtension, attachment.File, attachmentConnectionString);

                if (isInserted)
                {
                    return addAttachmentResult;
                }
                else
                {
                    return new KeyIdWrapper
                    {
                        Status = false
                    };
                }


            
        }


        /// <summary>
        ///     Writes the file to the given path and creates an attachment record which points to that path.
        /// </summary>
        /// <param name="attachment">The attachment to write.</param>
        /// <param name="path">The file path to write the attachment to.</param>
        /// <returns>The result of the attachment record insert.</returns>
        public KeyIdWrapper WriteAttachmentToFileSystem(HQAttachment attachment, string path)
        {
            // Delegates to the overload that takes a transaction and commits only when that call
            // reports Status true.
            using (var conn = this.CreateOpenConnection())
            using (var trans = conn.BeginTransaction())
            {
                var addAttachmentResult = this.WriteAttachmentToFileSystem(attachment, path, trans);

                if (!addAttachmentResult.Status)
                {
                    trans.Rollback();
                    return addAttachmentResult;
                }

                trans.Commit();
                return addAttachmentResult;
            }
        }


        /// <summary>
        /// The file is written before the header row, and the header stores path exactly as given.
        /// If the write throws, the header is never inserted.
        /// </summary>
        public KeyIdWrapper WriteAttachmentToFileSystem(HQAttachment attachment, string path, IDbTransaction trans)
        {
            try
            {
                File.WriteAllBytes(path, attachment.File);
            }
            catch (Exception ex)
            {
                // The log message names the form and related key, so the failed file can be
                // identified and attached by hand.
                this.Log.Error(
                    string.Format("Attachment for object {0} KeyID {1} failed. You may need to attach the file manually.",
                        attachment.FormName, attachment.RelatedTableKeyId), ex);

                // Removes any partial file. Cleanup failure is ignored because the false result
                // already reports the attachment as failed.
                try
                {
                    File.Delete(path);
                }
                catch (Exception)
                {
                }

                return new KeyIdWrapper {Status = false};
            }

            var attachmentResult = this.InsertAttachment(attachment.FormName, attachment.TableName, attachment.ServiceDbId.ToString(),
                attachment.Company, path, attachment.Description, attachment.RelatedTableKeyId.ToString(), true, attachment.OrigFileName, trans);

            if (attachmentResult.Status)
            {
                return attachmentResult;
            }


            // The header insert failed, so the file that was just written is removed. A cleanup
            // error is ignored for the same reason as above.
            try
            {
                File.Delete(path);
            }
            catch (Exception)
            {
            }

            return new KeyIdWrapper {Status = false};
        }

        /// <summary>
        /// Runs its checks in order: keyId, filePath, company of at least 1, then user name. The
        /// first check that fails logs an error and returns Status false before the procedure is
        /// called.
        /// </summary>
        private KeyIdWrapper InsertAttachment(string formName, string tableName, string id, int company, string filePath, string description,
            string keyId, bool usedInPmModule, string origFileName, IDbTransaction trans)
        {
            if (string.IsNullOrWhiteSpace(keyId))
            {
                Log.Error("Error inserting attachment:  Missing KeyId");
                return new KeyIdWrapper {Status = false};
            }

            if (string.IsNullOrWhiteSpace(filePath))
            {
                Log.Error("Error inserting attachment:  Missing FilePath");
                return new KeyIdWrapper {Status = false};
            }

            if (company < 1)
            {
                Log.Error("Error inserting attachment:  Company number must be greater than 0");
                return new KeyIdWrapper {Status = false};
            }

            // The user name comes from a fresh connection on ConnectionString, not from
            // trans.Connection. A null returned by a failed lookup also stops the insert here.
            var userName = this.GetConnectionStringUser();
            if (string.IsNullOrWhiteSpace(userName))
            {
                Log.Error("Error inserting attachment:  Attachment must be attached by a user, and no userName was found in connection string.");
                return new KeyIdWrapper {Status = false};
            }

            // A null description is sent as an empty string. Whitespace is passed through
            // unchanged.
            if (description == null)
            {
                description = "";
            }

            Log.Debug("Inserting Attachment for object " + id);


            try
            {
                // keyId is sent with a prefix, so a related key of 42 becomes "KeyID=42". attDate
                // is today's local date formatted as a US short date (month/day/year) whatever the
                // server culture is. usedInPmModule is sent as "Y" or "N".
                var p = new DynamicParameters(new
                {
                    co = company,
                    formName = formName,
                    keyId = "KeyID=" + keyId,
                    description = description,
                    userName = userName,
                    attDate = DateTime.Now.ToString("d", CultureInfo.CreateSpecificCulture("en-US")),
                    file = filePath,
                    table = tableName,
                    origFileName = origFileName,
                    usedInPmModule = usedInPmModule ? "Y" : "N"
                });

                // @attid receives the new header id, @msg receives up to 255 characters of error
                // text, and @rcode receives the procedure's return value.
                p.Add("@attid", dbType: DbType.Int32, direction: ParameterDirection.Output);
                p.Add("@msg", dbType: DbType.String, direction: ParameterDirection.Output, size: 255);
                p.Add("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);

                trans.Connection.Execute("vspHQATInsert",
                    p,
                    commandType: CommandType.StoredProcedure, transaction: trans);


                // Any nonzero return code is treated as failure and @msg is logged. No id is read
                // in that case.
                if (p.Get<int>("@rcode") != 0)
                {
                    var getError = p.Get<string>("@msg");
                    Log.Error("Error inserting attachment:  Id: " + id + " Stored Procedure Error: " + getError);
                    return new KeyIdWrapper { Status = false };
                }

                // The Int32 id is widened to long through its text. Parsing an int's own string
                // always succeeds, so returnValue equals ro.
                var ro = p.Get<int>("@attid");
                long returnValue;
                long.TryParse(ro.ToString(), out returnValue);

                return new KeyIdWrapper {Status = true, KeyId = returnValue};
            }
            catch (SqlException ex)
            {
                // Only SqlException is caught here. Other exception types propagate to the caller.
                Log.Error("Error inserting attachment: Id: " + id + " error: " + ex.Message, ex);
                return new KeyIdWrapper {Status = false};
            }
        }

        /// <summary>
        /// Makes sure the extension starts with a dot: "pdf" becomes ".pdf" and ".pdf" stays as it
        /// is. The bytes are sent as embeddedfile together with the header id that links them to
        /// the header row.
        /// </summary>
        private bool AttachmentDbBytesInsert(long attachmentid, string filetype, byte[] fileBytes, string attachmentConnectionString)
        {
            filetype = filetype.StartsWith(".") ? filetype : "." + filetype;

            // Uses its own connection and transaction on the attachments database and commits them
            // here, independently of any transaction on the main database.
            using (var conn = this.CreateOpenAttachmentConnection(attachmentConnectionString))
            using (var trans = conn.BeginTransaction())
            {
                var p = new DynamicParameters(new
                {
                    attachmentID = attachmentid,
                    fileType = filetype,
                    system = "N",
                    r = "N",
                    embeddedfile = fileBytes
                });
                p.Add("@msg", dbType: DbType.String, direction: ParameterDirection.Output, size: 255);
                p.Add("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);

                conn.Execute("vspHQAFInsert", p,
                    commandType: CommandType.StoredProcedure, transaction: trans);

                // A return code of 0 commits and returns true. Any other code logs @msg, rolls
                // back and falls through to return false.
                if (p.Get<int>("@rcode") == 0)
                {
                    trans.Commit();
                    return true;
                }

                var getError = p.Get<string>("@msg");
                var message = "Error inserting Attachment File into Attachment Database. Error: " + getError;
                this.Log.Error(message);
                trans.Rollback();
            }

            return false;
        }


        /// <summary>
        /// SUSER_SNAME() returns the login name of the connection's security context, which for a
        /// trusted connection is the Windows account. It opens one more connection per call, and
        /// any exception is logged and turned into null.
        /// </summary>
        private string GetConnectionStringUser()
        {
            try
            {
                using (var conn = this.CreateOpenConnection())
                using (var cmd = new SqlCommand("Select SUSER_SNAME()", conn))
                {
                    var result = cmd.ExecuteScalar();
                    // A null result is logged and returned as null. The cast expects the query to
                    // return a string whenever it returns anything.
                    if (result != null)
                    {
                        return (string) result;
                    }
                    else
                    {
                        this.Log.Error("Error retrieving username from connection string using trusted connection: No result retured by query.");
                        return null;
                    }
                }
            }
            catch (Exception ex)
            {
                this.Log.Error("Error retrieving username from connection string using trusted connection.", ex);
                return null;
            }
        }
    }
}
