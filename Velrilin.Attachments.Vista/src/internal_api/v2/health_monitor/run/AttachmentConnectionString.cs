/*
 * Runs a group of attachment-configuration health checks against a database connection and records
 * their results on a shared Output object. Run replaces Output.AttachmentConnectionStringTests
 * with a new instance and then runs, in a fixed order, each check that the JSON input asks for:
 * two checks are switched on by a true flag, and the rest run whenever their key is present and
 * take that key's value as their list of items. The configuration and file-system checks read
 * directory and database settings from the first bHQAO row. The group check asks SQL Server's
 * IS_MEMBER about each group, and the four table checks compare rows from Service.GetPermissions
 * with the permission they request. Each check writes only its own result property.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Dapper;
using Velrilin.Attachments.Vista.internal_api.v2.health_monitor.Models;
using Velrilin.Attachments.Vista.ConfigModels;

namespace Velrilin.Attachments.Vista.internal_api.v2.health_monitor.run
{
    /// <summary>
    /// A health monitor that decides which checks to run from the JSON token and reads the
    /// attachment database override from the system config.
    /// </summary>
    public class AttachmentConnectionString : IHealthMonitor
    {
        #region Fields
        /// <summary>
        /// Boolean keys are read with ToObject&lt;bool&gt;; the other keys hold the collections
        /// that the check methods iterate.
        /// </summary>
        private readonly Newtonsoft.Json.Linq.JToken _input;
        private readonly ViewpointSystemConfig _systemConfig;
        #endregion

        #region Constructors
        public AttachmentConnectionString(Newtonsoft.Json.Linq.JToken input, ViewpointSystemConfig systemConfig)
        {
            _input = input;
            _systemConfig = systemConfig;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Checking for null before ToObject lets a missing key mean "skip" without an exception.
        /// Because a fresh results object is assigned first, any results from an earlier call are
        /// replaced.
        /// </summary>
        public void Run(IDbConnection connection, ref Output output)
        {
            output.AttachmentConnectionStringTests = new AttachmentConnectionStringTests();

            if (_input["SystemConfigCorrectForVistaConfigTest"] != null && _input["SystemConfigCorrectForVistaConfigTest"].ToObject<bool>())
            {
                SystemConfigCorrectForVistaConfigTest(connection, output);
            }

            if (_input["FileSystemAccessLevelTestIfNeeded"] != null && _input["FileSystemAccessLevelTestIfNeeded"].ToObject<bool>())
            {
                FileSystemAccessLevelTestIfNeeded(connection, output);
            }

            if (_input["GroupMembershipTests"] != null)
            {
                GroupMembershipTests(_input["GroupMembershipTests"], connection, output);
            }

            if (_input["SelectTableViewTests"] != null)
            {
                SelectTableViewTests(_input["SelectTableViewTests"], connection, output);
            }

            if (_input["InsertTableViewTests"] != null)
            {
                InsertTableViewTests(_input["InsertTableViewTests"], connection, output);
            }

            if (_input["UpdateTableViewTests"] != null)
            {
                UpdateTableViewTests(_input["UpdateTableViewTests"], connection, output);
            }

            if (_input["DeleteTableViewTests"] != null)
            {
                DeleteTableViewTests(_input["DeleteTableViewTests"], connection, output);
            }
        }

        private void SystemConfigCorrectForVistaConfigTest(IDbConnection connection, Output output)
        {
            // Only the first row of bHQAO is used.
            var attachmentLocationConfigTests = connection.Query("SELECT [TempDirectory], [PermanentDirectory], [SaveToDatabase], [AttachmentDatabaseServer], [AttachmentDatabaseName] FROM [Viewpoint].[dbo].[bHQAO] WITH(NOLOCK)").FirstOrDefault();

            bool result = true;

            // Only two combinations are examined: an override string with SaveToDatabase "Y", or
            // no override with SaveToDatabase "N". Every other combination leaves the result true.
            if (!String.IsNullOrEmpty(_systemConfig.AttachmentDatabaseOverrideConnectionString) && attachmentLocationConfigTests.SaveToDatabase == "Y")
            {
                foreach (var item in _systemConfig.AttachmentDatabaseOverrideConnectionString.Split(';'))
                {
                    // The key text must be exactly "Server" or "Database", case included, so other
                    // spellings of these keys are never compared. Example:
                    // "Server=SQL1;Database=Att" against a stored server SQL1 and name AttDB sets
                    // the result false because of the Database pair. An empty item from a trailing
                    // semicolon matches neither key.
                    if (item.Split('=')[0] == "Server" && item.Split('=')[1] != attachmentLocationConfigTests.AttachmentDatabaseServer)
                    {
                        result = false;
                    }

                    if (item.Split('=')[0] == "Database" && item.Split('=')[1] != attachmentLocationConfigTests.AttachmentDatabaseName)
                    {
                        result = false;
                    }
                }
            }
            else if (String.IsNullOrEmpty(_systemConfig.AttachmentDatabaseOverrideConnectionString) && attachmentLocationConfigTests.SaveToDatabase == "N")
            {
                // Accepts a drive root such as C: or a UNC \\server\share, then a backslash, any
                // number of "segment\" folders, and a last segment of at least two word characters
                // or dots. For example, C:\Attachments\Temp matches. C:\a fails because the last
                // segment is too short, and a trailing backslash or a space also fails because \w
                // excludes spaces.
                string pattern = @"^(?:[a-zA-Z]\:|\\\\[\w\.]+\\[\w.$]+)\\(?:[\w]+\\)*\w([\w.])+$";

                // The check fails when either directory does not match the path pattern. Both
                // directories must be well formed to pass.
                if (!Regex.IsMatch(attachmentLocationConfigTests.TempDirectory, pattern) || !Regex.IsMatch(attachmentLocationConfigTests.PermanentDirectory, pattern))
                {
                    result = false;
                }
            }

            output.AttachmentConnectionStringTests.SystemConfigCorrectForVistaConfigTest = result;
        }

        private void FileSystemAccessLevelTestIfNeeded(IDbConnection connection, Output output)
        {
            // Stays false unless both write-and-delete round trips finish.
            bool result = false;

            var attachmentLocationConfigTests = connection.Query("SELECT [TempDirectory], [PermanentDirectory] FROM [Viewpoint].[dbo].[bHQAO] WITH(NOLOCK)").FirstOrDefault();

            // Try to create a file in the temporary and the permanent directories
            try 
            {
                // The temporary directory is tried first; if it throws, the permanent directory is
                // never tried.
                string tempFile = Path.Combine(attachmentLocationConfigTests.TempDirectory, "FileSystemAccessLevelTest.txt");

                // File.Create overwrites an existing file with this name, and the Delete below
                // then removes it.
                using (FileStream fs = System.IO.File.Create(tempFile))
                {
                    using (StreamWriter sw = new StreamWriter(fs))
                    {
                        sw.WriteLine("FileSystemAccessLevelTest");
                    }
                }

                // The file is deleted before the next directory is tried. If the delete throws,
                // the result is false and the file is left in place.
                System.IO.File.Delete(tempFile);

                string permanentFile = Path.Combine(attachmentLocationConfigTests.PermanentDirectory, "FileSystemAccessLevelTest.txt");

                using (FileStream fs = System.IO.File.Create(permanentFile))
                {
                    using (StreamWriter sw = new StreamWriter(fs))
                    {
                        sw.WriteLine("FileSystemAccessLevelTest");
                    }
                }

                System.IO.File.Delete(permanentFile);

                result = true;
            }
            catch
            {
                result = false;
            }

            output.AttachmentConnectionStringTests.FileSystemAccessLevelTestIfNeeded = result;
        }
        /// <summary>
        /// Asks IS_MEMBER about each element of the token, one query per group. IS_MEMBER returns
        /// 1, 0 or NULL, and ExecuteScalar&lt;string&gt; hands back their text or null. An empty
        /// list gives an overall true with no individual results.
        /// </summary>
        private void GroupMembershipTests(Newtonsoft.Json.Linq.JToken queryResult, IDbConnection connection, Output output)
        { 
            bool result = true;

            output.AttachmentConnectionStringTests.GroupMembershipTests = new GroupMembershipTests();
            output.AttachmentConnectionStringTests.GroupMembershipTests.IndividualResults = new List<GroupMembershipTests.IndividualResult>();

            foreach (var item in queryResult)
            {
                // Each element's text is sent as the @Group parameter, so group names are never
                // spliced into the SQL.
                var membership = connection.ExecuteScalar<string>("SELECT IS_MEMBER(@Group)", new { Group = item.ToString() });

                // A group passes only when the scalar is exactly "1"; NULL, which IS_MEMBER
                // returns when it cannot evaluate the group, counts as not a member.
                output.AttachmentConnectionStringTests.GroupMembershipTests.IndividualResults.Add(new GroupMembershipTests.IndividualResult()
                {
                    Group = item.ToString(),
                    Result = (!string.IsNullOrEmpty(membership) && membership.Equals("1") ? 1 : 0) == 1 ? true : false
                });

                // One failing group makes the overall result false, but the loop goes on so that
                // every group gets its own entry.
                if (string.IsNullOrEmpty(membership) || membership.Equals("0"))
                {
                    result = false;
                }
            }

            output.AttachmentConnectionStringTests.GroupMembershipTests.OverallResult = result;
        }
        /// <summary>
        /// Individual results follow the rows returned by GetPermissions, not the input list, so
        /// their count and order come from that service. A row passes only if its Permission text
        /// equals "SELECT" exactly. With no rows, the overall result stays true.
        /// </summary>
        private void SelectTableViewTests(Newtonsoft.Json.Linq.JToken queryResult, IDbConnection connection, Output output)
        {
            bool result = true;

            output.AttachmentConnectionStringTests.SelectTableViewTests = new SelectTableViewTests();
            output.AttachmentConnectionStringTests.SelectTableViewTests.IndividualResults = new List<SelectTableViewTests.IndividualResult>();

            var tablePermissions = Velrilin.Attachments.Vista.internal_api.v2.health_monitor.Services.Service.GetPermissions(queryResult, "SELECT", connection);

            foreach (var item in tablePermissions)
            {
                output.AttachmentConnectionStringTests.SelectTableViewTests.IndividualResults.Add(new SelectTableViewTests.IndividualResult()
                {
                    TableView = item.TableName,
                    Result = (item.Permission == "SELECT" ? 1 : 0) == 1 ? true : false
                });

                if (item.Permission != "SELECT")
                {
                    result = false;
                }
            }

            output.AttachmentConnectionStringTests.SelectTableViewTests.OverallResult = result;
        }
        /// <summary>
        /// Follows the same pattern as the SELECT check, but requests "INSERT" and requires each
        /// returned row's Permission to equal it.
        /// </summary>
        private void InsertTableViewTests(Newtonsoft.Json.Linq.JToken queryResult, IDbConnection connection, Output output)
        {
            bool result = true;

            output.AttachmentConnectionStringTests.InsertTableViewTests = new InsertTableViewTests();
            output.AttachmentConnectionStringTests.InsertTableViewTests.IndividualResults = new List<InsertTableViewTests.IndividualResult>();

            var tablePermissions = Velrilin.Attachments.Vista.internal_api.v2.health_monitor.Services.Service.GetPermissions(queryResult, "INSERT", connection);

            foreach (var item in tablePermissions)
            {
                output.AttachmentConnectionStringTests.InsertTableViewTests.IndividualResults.Add(new InsertTableViewTests.IndividualResult()
                {
                    TableView = item.TableName,
                    Result = (item.Permission == "INSERT" ? 1 : 0) == 1 ? true : false
                });

                if (item.Permission != "INSERT")
                {
                    result = false;
                }
            }

            output.AttachmentConnectionStringTests.InsertTableViewTests.OverallResult = result;
        }
        /// <summary>
        /// Follows the same pattern as the SELECT check, but requests and requires "UPDATE".
        /// </summary>
        private void UpdateTableViewTests(Newtonsoft.Json.Linq.JToken queryResult, IDbConnection connection, Output output)
        {
            bool result = true;

            output.AttachmentConnectionStringTests.UpdateTableViewTests = new UpdateTableViewTests();
            output.AttachmentConnectionStringTests.UpdateTableViewTests.IndividualResults = new List<UpdateTableViewTests.IndividualResult>();

            var tablePermissions = Velrilin.Attachments.Vista.internal_api.v2.health_monitor.Services.Service.GetPermissions(queryResult, "UPDATE", connection);
        
            foreach (var item in tablePermissions)
            {
                output.AttachmentConnectionStringTests.UpdateTableViewTests.IndividualResults.Add(new UpdateTableViewTests.IndividualResult()
                {
                    TableView = item.TableName,
                    Result = (item.Permission == "UPDATE" ? 1 : 0) == 1 ? true : false
                });

                if (item.Permission != "UPDATE")
                {
                    result = false;
                }
            }

            output.AttachmentConnectionStringTests.UpdateTableViewTests.OverallResult = result;
        }
        /// <summary>
        /// Follows the same pattern as the SELECT check, but requests and requires "DELETE". With
        /// no returned rows, the overall result stays true.
        /// </summary>
        private void DeleteTableViewTests(Newtonsoft.Json.Linq.JToken queryResult, IDbConnection connection, Output output)
        {
            bool result = true;

            output.AttachmentConnectionStringTests.DeleteTableViewTests = new DeleteTableViewTests();
            output.AttachmentConnectionStringTests.DeleteTableViewTests.IndividualResults = new List<DeleteTableViewTests.IndividualResult>();

            var tablePermissions = Velrilin.Attachments.Vista.internal_api.v2.health_monitor.Services.Service.GetPermissions(queryResult, "DELETE", connection);

            foreach (var item in tablePermissions)
            {
                output.AttachmentConnectionStringTests.DeleteTableViewTests.IndividualResults.Add(new DeleteTableViewTests.IndividualResult()
                {
                    TableView = item.TableName,
                    Result = (item.Permission == "DELETE" ? 1 : 0) == 1 ? true : false
                });

                if (item.Permission != "DELETE")
                {
                    result = false;
                }
            }

            output.AttachmentConnectionStringTests.DeleteTableViewTests.OverallResult = result;
        }
        #endregion
    }
}
