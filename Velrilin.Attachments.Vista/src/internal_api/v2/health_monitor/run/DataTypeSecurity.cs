/*
 * Runs data type security checks for a health monitor against a database through Dapper, in one of
 * two modes chosen by the SecurityType given to the constructor. In test mode, each test in the
 * input JSON names a datatype and its secured tables. Tables that DDSLShared confirms unlock
 * optional group-membership checks, whose results are ANDed into a per-datatype verdict and then
 * into an overall one. In setup mode, it reports every secure datatype with its default group and
 * in-use tables, plus every security group and whether the configured user belongs to it. All
 * results go into the Output object handed to Run.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Newtonsoft.Json.Linq;
using Dapper;
using Velrilin.Attachments.Vista.internal_api.v2.health_monitor.Models;
using Velrilin.Attachments.Vista.internal_api.v2.health_monitor.Services;

namespace Velrilin.Attachments.Vista.internal_api.v2.health_monitor.run
{
    public class DataTypeSecurity : IHealthMonitor
    {
        private readonly JToken _input;
        public SecurityType _secType;
        public ConfigModels.ViewpointSystemConfig _systemConfig;

        public DataTypeSecurity(JToken input, SecurityType securityType, ConfigModels.ViewpointSystemConfig systemConfig)
        {
            _input = input;
            _secType = securityType;
            _systemConfig = systemConfig;
        }

        /// <summary>
        /// Dispatches on _secType, so one branch runs per instance. The helpers only set properties
        /// on output and never replace it.
        /// </summary>
        public void Run(IDbConnection connection, ref Output output)
        {
            if (_secType == SecurityType._data)
            {
                RunDataTypeSecurityTests(connection, output);
            }

            if (_secType == SecurityType._return)
            {
                RunReturnDataSecuritySetup(connection, output);
            }
        }

        private void RunReturnDataSecuritySetup(IDbConnection connection, Output output)
        {
            // Here _input is read as a single boolean; when it is false, ReturnDataSecuritySetup
            // is left unset on the output.
            if (_input.ToObject<bool>() == true)
            {
                output.ReturnDataSecuritySetup = new ReturnDataSecuritySetup();
                output.ReturnDataSecuritySetup.DataTypes = new List<ReturnDataSecuritySetup._DataType>();
                output.ReturnDataSecuritySetup.SecurityGroups = new List<ReturnDataSecuritySetup._SecurityGroup>();

                // Rows are dynamic, so the column names Datatype and DfltSecurityGroup become the
                // member names read below. Renaming them in the SQL breaks the mapping at run
                // time, not at compile time.
                var getDataType = connection.Query("SELECT Datatype, DfltSecurityGroup FROM DDDTSecurable WITH(NOLOCK) WHERE Secure = 'Y'");
                foreach (var item in getDataType)
                {
                    var dataType = new ReturnDataSecuritySetup._DataType
                    {
                        DataType = item.Datatype,
                        DefaultSecurityGroup = item.DfltSecurityGroup?.ToString()
                    };
                    // One extra query per secure datatype lists its in-use shared tables.
                    var getSecuredTables = connection.Query<string>(@"
                        SELECT TableName FROM DDSLShared WITH(NOLOCK) WHERE Datatype = @Datatype AND InUse = 'Y'", new { Datatype = item.Datatype });
                    dataType.SecuredTables = getSecuredTables.ToList();
                    output.ReturnDataSecuritySetup.DataTypes.Add(dataType);
                }

                // The user whose memberships are reported comes from the configured connection
                // string, while GetUserGroups reads it from the open connection.
                var getUser = Service.GetConnectionStringProps(_systemConfig.ConnectionString, Service.PropertyName.User);

                // Lists every group in vDDSG, with IsMember set to 1 when vDDSU pairs that group
                // with the user and 0 otherwise.
                var getSecurityGroups = connection.Query(@"
                    SELECT
                        g.SecurityGroup,
                        CASE
                            WHEN EXISTS(SELECT 1 FROM vDDSU AS u WHERE u.SecurityGroup = g.SecurityGroup AND u.VPUserName = @User) THEN 1
                            ELSE 0
                        END AS IsMember
                    FROM
                        vDDSG AS g WITH(NOLOCK)", new { User = getUser });
                foreach (var item in getSecurityGroups)
                {
                    // Comparing IsMember to 1 turns the 0/1 flag into the Member boolean.
                    var securityGroup = new ReturnDataSecuritySetup._SecurityGroup
                    {
                        SecurityGroup = item.SecurityGroup.ToString(),
                        Member = item.IsMember == 1
                    };
                    output.ReturnDataSecuritySetup.SecurityGroups.Add(securityGroup);
                }
            }
        }

        /// <summary>
        /// Builds one result per entry in the Tests array; each entry carries Name, SecuredTables
        /// and optional pass flags.
        /// </summary>
        private void RunDataTypeSecurityTests(IDbConnection connection, Output output)
        {
            output.DataTypeSecurityTests = new DataTypeSecurityTests();
            output.DataTypeSecurityTests.IndividualResults = new List<DataTypeSecurityTests._DataType>();
            
            foreach (var item in _input["Tests"])
            {
                var dataType = new DataTypeSecurityTests._DataType
                {
                    Name = item["Name"].ToString()
                };
                dataType.IndividualResults = new List<DataTypeSecurityTests._SecuredTable>();
                // Starts as failing, so a test without SecuredTables stays false.
                dataType.OverallResult = false;

                if (item["SecuredTables"] != null)
                {
                    // Keeps only the listed table names that DDSLShared marks in use for this
                    // datatype.
                    var securedTables = SecuredTables(item["SecuredTables"].ToList(), item["Name"].ToString(), connection);

                    if (securedTables.Count() > 0)
                    {
                        // Starts true and is ANDed with each enabled check, so with no flags set a
                        // datatype passes once any listed table is confirmed. For example, with
                        // tables A and B listed, only A confirmed and the default-group check
                        // true, OverallResult is true.
                        var passes = true;
                        // The flag must be present and true; false or absent skips this check.
                        if (item["PassIfMemberOfTheDataTypeDefaultSecurityGroup"] != null && item["PassIfMemberOfTheDataTypeDefaultSecurityGroup"].ToObject<bool>())
                        {
                            passes &= PassIfMemberOfTheDataTypeDefaultSecurityGroup(item["PassIfMemberOfTheDataTypeDefaultSecurityGroup"], item["Name"].ToString(), connection);
                        }
                        if (item["PassIfMemberOfAnyGroupThatCanSeeAtLeastOneRow"] != null && item["PassIfMemberOfAnyGroupThatCanSeeAtLeastOneRow"].ToObject<bool>())
                        {
                            passes &= PassIfMemberOfAnyGroupThatCanSeeAtLeastOneRow(item["SecuredTables"], connection);
                        }
                        // Presence alone enables this check, and its value is the list of required
                        // groups.
                        if (item["PassIfMemberOfTheseSecurityGroups"] != null)
                        {
                            passes &= PassIfMemberOfTheseSecurityGroups(item["PassIfMemberOfTheseSecurityGroups"], connection);
                        }

                        dataType.OverallResult = passes;
                    }
                    else
                    {
                        // Reached when no listed table was confirmed, so every listed name is
                        // recorded with Result false. IndividualResults is filled only on this
                        // path.
                        foreach (var securedTable in item["SecuredTables"])
                        {
                            var iResults = new DataTypeSecurityTests._SecuredTable
                            {
                                SecuredTable = securedTable.ToString(),
                                Result = securedTables.Any(x => x == securedTable.ToString())
                            };
                            dataType.IndividualResults.Add(iResults);
                        }
                        dataType.OverallResult = false;
                    }
                }
                output.DataTypeSecurityTests.IndividualResults.Add(dataType);
            }
            // The suite passes only when no datatype failed; an empty Tests array yields true.
            output.DataTypeSecurityTests.OverallResult = output.DataTypeSecurityTests.IndividualResults.Any(x => x.OverallResult == false) ? false : true;
        }

        private IEnumerable<string> SecuredTables(List<JToken> queryResult, string dataType, IDbConnection connection)
        {
            // Dapper expands the IN @TableNames sequence into one parameter per name.
            return connection.Query<string>("SELECT TableName FROM DDSLShared WITH(NOLOCK) WHERE Datatype = @Datatype AND TableName IN @TableNames AND InUse = 'Y'", new { Datatype = dataType, TableNames = queryResult.Select(o => o.ToString()) });
        }

        /// <summary>
        /// Passes only when the connection's user belongs to the datatype's default group. A
        /// missing default group, or a user with no groups, fails.
        /// </summary>
        private bool PassIfMemberOfTheDataTypeDefaultSecurityGroup(JToken queryResult, string dataType, IDbConnection connection)
        {
            var dfltSecurityGroup = connection.Query<string>(@"SELECT DfltSecurityGroup FROM DDDTSecurable WITH(NOLOCK) WHERE DfltSecurityGroup is not null AND Datatype = @Datatype AND Secure = 'Y'", new { Datatype = dataType }).FirstOrDefault();
            var userGroups = GetUserGroups(connection);

            if (string.IsNullOrEmpty(dfltSecurityGroup) || userGroups.Count() == 0)
            {
                return false;
            }
            // Uses an exact, case-sensitive string match against each of the user's groups.
            if (userGroups.Where(x => x.ToString() == dfltSecurityGroup.ToString()).Count() <= 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Passes only if at least one named table that exists returns rows for this connection;
        /// names absent from INFORMATION_SCHEMA are skipped.
        /// </summary>
        private bool PassIfMemberOfAnyGroupThatCanSeeAtLeastOneRow(JToken securedTables, IDbConnection connection)
        {
            var pass = false;

            foreach (var securedTable in securedTables)
            {
                // COUNT(*) is read as bool, so any nonzero count means a table with that name
                // exists.
                if (connection.Query<bool>(@"SELECT TOP 1 COUNT(*) FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = @TableName", new { TableName = securedTable.Value<string>() }).FirstOrDefault())
                {
                    // The name is wrapped in brackets with closing brackets doubled, so it is
                    // parsed as one identifier. Once a nonzero row count sets pass, later tables
                    // cannot clear it.
                    if (connection.Query<bool>(string.Format(@"SELECT TOP 1 COUNT(*) FROM {0} WITH(NOLOCK)", "[" + securedTable.Value<string>().Replace("]", "]]") + "]")).FirstOrDefault())
                    {
                        pass = true;
                    }
                }
            }

            return pass;
        }

        /// <summary>
        /// Every group in the list must appear among the user's groups. The loop stops at the first
        /// missing one, and an empty list passes.
        /// </summary>
        private bool PassIfMemberOfTheseSecurityGroups(JToken queryResult, IDbConnection connection)
        {
            var pass = true;
            var userGroups = GetUserGroups(connection);
            foreach (var securityGroup in queryResult)
            {
                if (userGroups.Where(x => x.ToString() == securityGroup.ToString()).Count() == 0)
                {
                    pass = false;
                    break;
                }
            }
            return pass;
        }

        /// <summary>
        /// Each call reruns the query, so every check reads current memberships.
        /// </summary>
        private IEnumerable<string> GetUserGroups(IDbConnection connection)
        {
            // The user is read from the open connection's connection string.
            var user = Service.GetConnectionStringProps(connection.ConnectionString, Service.PropertyName.User);
            return connection.Query<string>("SELECT SecurityGroup FROM vDDSU WITH(NOLOCK) WHERE VPUserName = @User", new { User = user });
        }
    }
}
