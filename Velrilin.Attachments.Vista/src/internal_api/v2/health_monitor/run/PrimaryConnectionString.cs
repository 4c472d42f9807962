/*
 * Runs the primary connection string health checks on an open connection, driven by JSON input
 * that names the checks to run. Run replaces output.PrimaryConnectionStringTests with a new
 * object. It then calls, in a fixed order, each check whose key is present, and each check fills
 * its own section and overall flag. Group membership and the Vista user check query the server
 * directly. The four table permission checks go through Service.GetPermissions and compare each
 * returned permission with the one requested.
 */
using System.Collections.Generic;
using System.Data;
using Dapper;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.internal_api.v2.health_monitor.Models;
using Velrilin.Attachments.Vista.internal_api.v2.health_monitor.Services;
namespace Velrilin.Attachments.Vista.internal_api.v2.health_monitor.run
{
    public class PrimaryConnectionString : IHealthMonitor
    {
        /// <summary>
        /// Input JSON for the whole run; each top-level key that is present selects one check.
        /// </summary>
        private readonly JToken _input;

        public PrimaryConnectionString(JToken input)
        {
            _input = input;
        }
        
        /// <summary>
        /// A check whose key is missing is skipped and leaves its property null, because JToken's
        /// string indexer returns null for an absent key on a JObject. Output is a class, so the
        /// helpers change the same instance the caller holds.
        /// </summary>
        public void Run(IDbConnection connection, ref Output output)
        {
            output.PrimaryConnectionStringTests = new PrimaryConnectionStringTests();

            //run group membership check tests
            if(_input["GroupMembershipTests"] != null)
                GroupMembershipTests(_input["GroupMembershipTests"], connection, output);
            
            // run Vista User Setup Correctly Test
            if(_input["VistaUserSetupCorrectly"] != null)
                VistaUserSetupCorrectly(_input["VistaUserSetupCorrectly"], connection, output);

            // run select Table/View Tests
            if (_input["SelectTableViewTests"] != null)
                SelectTableViewTests(_input["SelectTableViewTests"], connection, output);
            
            // run Insert Table/View Tests
            if (_input["InsertTableViewTests"] != null)
                InsertTableViewTests(_input["InsertTableViewTests"], connection, output);

            // run Update Table/View Tests
            if (_input["UpdateTableViewTests"] != null)
                UpdateTableViewTests(_input["UpdateTableViewTests"], connection, output);

            // run Delete Table/View Tests
            if (_input["DeleteTableViewTests"] != null)
                DeleteTableViewTests(_input["DeleteTableViewTests"], connection, output);
        }
        
        /// <summary>
        /// Expects queryResult to be a JSON array of group or role names. IS_MEMBER yields 1, 0 or
        /// NULL, which arrive here as "1", "0" or null. For ["a","b"] returning "1" and NULL, the
        /// list gets a=true and b=false, and OverallResult is false. An empty array leaves the list
        /// empty and OverallResult true.
        /// </summary>
        private void GroupMembershipTests(JToken queryResult, IDbConnection connection, Output output)
        {
            bool overall = true;
            
            output.PrimaryConnectionStringTests.GroupMembershipTests = new GroupMembershipTests();
            output.PrimaryConnectionStringTests.GroupMembershipTests.IndividualResults = new  List<GroupMembershipTests.IndividualResult>();

            // test query output and get is member for each group
            foreach (var group in queryResult)
            {
                // The name is passed as a query parameter, not spliced into the SQL text.
                var isMember = connection.ExecuteScalar<string>("SELECT IS_MEMBER(@Group) AS IsMember", new { Group = group.Value<string>() });
                
                output.PrimaryConnectionStringTests.GroupMembershipTests.IndividualResults.Add(new GroupMembershipTests.IndividualResult()
                {
                    Group = group.ToString(),
                    Result = !string.IsNullOrEmpty(isMember) && isMember.Equals("1")
                });

                // A null or "0" answer clears the overall flag; the entry itself was already
                // recorded as false above.
                if (string.IsNullOrEmpty(isMember) || isMember.Equals("0"))
                {
                    overall = false;
                }
            }

            output.PrimaryConnectionStringTests.GroupMembershipTests.OverallResult = overall;
        }

        /// <summary>
        /// Counts the DDUPExtended rows whose VPUserName matches the current login from
        /// SUSER_NAME(). The check passes only when the count is exactly one, so a missing user and
        /// duplicate rows both fail.
        /// </summary>
        private void VistaUserSetupCorrectly(JToken queryResult, IDbConnection connection, Output output)
        {
            var test = false;
            // NOLOCK reads without taking shared locks and may see uncommitted rows. COUNT(*)
            // always returns one value, so VistaUser is not null here.
            var VistaUser = connection.ExecuteScalar<string>("SELECT COUNT(*) FROM DDUPExtended WITH(NOLOCK) WHERE VPUserName = CONVERT(VARCHAR(128),SUSER_NAME())");

            output.PrimaryConnectionStringTests.VistaUserSetupCorrectly = new VistaUserSetupCorrectly();
            
            if (VistaUser.Equals("1"))
                test = true;

            output.PrimaryConnectionStringTests.VistaUserSetupCorrectly.OverallResult = test;
        }
        
        /// <summary>
        /// Asks Service.GetPermissions for SELECT on the tables described by queryResult, and
        /// records one entry per returned item. An entry passes only when Permission is exactly
        /// "SELECT", compared ordinally and case-sensitively; null or any other value fails it and
        /// clears the overall flag. For Jobs="SELECT" and Notes=null, the results are true and
        /// false, and OverallResult is false. No items leaves OverallResult true.
        /// </summary>
        private void SelectTableViewTests(JToken queryResult, IDbConnection connection, Output output)
        {
            bool overall = true;
            
            output.PrimaryConnectionStringTests.SelectTableViewTests = new SelectTableViewTests();
            output.PrimaryConnectionStringTests.SelectTableViewTests.IndividualResults = new List<SelectTableViewTests.IndividualResult>();
            
            var permissions = Service.GetPermissions(queryResult, "SELECT", connection);

            foreach (var permission in permissions)
            {
                // The ternary-and-compare expression reduces to Permission == "SELECT".
                output.PrimaryConnectionStringTests.SelectTableViewTests.IndividualResults.Add(new SelectTableViewTests.IndividualResult()
                {
                    TableView = permission.TableName,
                    Result = (permission.Permission == "SELECT" ? 1 : 0) != 0
                });

                if (permission.Permission != "SELECT")
                {
                    overall = false;
                }
            }

            output.PrimaryConnectionStringTests.SelectTableViewTests.OverallResult = overall;
        }

        /// <summary>
        /// Same pattern as the SELECT check, with "INSERT" as both the requested and the required
        /// permission string.
        /// </summary>
        private void InsertTableViewTests(JToken queryResult, IDbConnection connection, Output output)
        {
            bool overall = true;
            
            output.PrimaryConnectionStringTests.InsertTableViewTests = new InsertTableViewTests();
            output.PrimaryConnectionStringTests.InsertTableViewTests.IndividualResults = new List<InsertTableViewTests.IndividualResult>();
            
            var permissions = Service.GetPermissions(queryResult, "INSERT", connection);

            foreach (var permission in permissions)
            {
                output.PrimaryConnectionStringTests.InsertTableViewTests.IndividualResults.Add(new InsertTableViewTests.IndividualResult()
                {
                    TableView = permission.TableName,
                    Result = (permission.Permission == "INSERT" ? 1 : 0) != 0
                });

                if (permission.Permission != "INSERT")
                {
                    overall = false;
                }
            }
            
            output.PrimaryConnectionStringTests.InsertTableViewTests.OverallResult = overall;
        }

        /// <summary>
        /// Same pattern as the SELECT check, requesting and requiring "UPDATE".
        /// </summary>
        private void UpdateTableViewTests(JToken queryResult, IDbConnection connection, Output output)
        {
            bool overall = true;
            
            output.PrimaryConnectionStringTests.UpdateTableViewTests = new UpdateTableViewTests();
            output.PrimaryConnectionStringTests.UpdateTableViewTests.IndividualResults = new List<UpdateTableViewTests.IndividualResult>();
            
            var permissions = Service.GetPermissions(queryResult, "UPDATE", connection);

            foreach (var permission in permissions)
            {
                output.PrimaryConnectionStringTests.UpdateTableViewTests.IndividualResults.Add(new UpdateTableViewTests.IndividualResult()
                {
                    TableView = permission.TableName,
                    Result = (permission.Permission == "UPDATE" ? 1 : 0) != 0
                });

                if (permission.Permission != "UPDATE")
                {
                    overall = false;
                }
            }
            
            output.PrimaryConnectionStringTests.UpdateTableViewTests.OverallResult = overall;
        }

        /// <summary>
        /// Same pattern as the SELECT check, requesting and requiring "DELETE"; the four permission
        /// methods differ only in that string and in the result section they fill.
        /// </summary>
        private void DeleteTableViewTests(JToken queryResult, IDbConnection connection, Output output)
        {
            bool overall = true;
            
            output.PrimaryConnectionStringTests.DeleteTableViewTests = new DeleteTableViewTests();
            output.PrimaryConnectionStringTests.DeleteTableViewTests.IndividualResults = new List<DeleteTableViewTests.IndividualResult>();
            
            var permissions = Service.GetPermissions(queryResult, "DELETE", connection);

            foreach (var permission in permissions)
            {
                output.PrimaryConnectionStringTests.DeleteTableViewTests.IndividualResults.Add(new DeleteTableViewTests.IndividualResult()
                {
                    TableView = permission.TableName,
                    Result = (permission.Permission == "DELETE" ? 1 : 0) != 0
                });

                if (permission.Permission != "DELETE")
                {
                    overall = false;
                }
            }
            
            output.PrimaryConnectionStringTests.DeleteTableViewTests.OverallResult = overall;
        }
    }
}
