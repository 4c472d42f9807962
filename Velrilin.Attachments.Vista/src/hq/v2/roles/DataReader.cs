/*
 * Reads roles from HQRoles and gives each role two nested arrays: SpendingLimits from HQRoleLimit
 * and Users from HQRoleMember. All three queries share one connection, which opens on first
 * enumeration and is disposed when enumeration ends.
 */
using GnetLogger;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace Velrilin.Attachments.Vista.hq.v2.roles
{
    public class DataReader : DataReaderBase
    {
        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config)
            : base(systemConfig, logger)
        {
        }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            using (var conn = this.GetOpenConnection())
            {
                // Parent rows are sorted by Role, and no default columns are added.
                var roles = conn.QueryForJObjectWithCustomFields(@"
                            SELECT * 
                            FROM HQRoles WITH (NOLOCK) 
                            ORDER BY Role",
                            timeout: 60);

                // Both child sets join on the same key: a child row goes to the role whose Role
                // token is DeepEquals-equal to its own. Role is removed from every child, since
                // the parent already holds it. Limits are ordered by Role, Type, SubType, and
                // members by Role, UserName. A role with no rows in either table is still passed
                // with no matching children for that array.
                var viewpointObjects = this.JoinParentAndChildren(roles, new ChildForJoin
                {
                    ParentPropertyNameToCreate = "SpendingLimits",
                    Child = conn.QueryForJObjectWithCustomFields(@"
                                    SELECT * 
                                    FROM HQRoleLimit WITH (NOLOCK) 
                                    ORDER BY Role, Type, SubType",
                                    timeout: 60),
                    Match = (p, c) => JToken.DeepEquals(p["Role"], c["Role"]),
                    ChildPropertiesToRemove = new List<string> { "Role"}
                }, new ChildForJoin
                {
                    ParentPropertyNameToCreate = "Users",
                    Child = conn.QueryForJObjectWithCustomFields(@"
                                    SELECT * 
                                    FROM HQRoleMember WITH (NOLOCK) 
                                    ORDER BY Role, UserName",
                                    timeout: 60),
                    Match = (p, c) => JToken.DeepEquals(p["Role"], c["Role"]),
                    ChildPropertiesToRemove = new List<string> { "Role" }
                });

                foreach (var viewpointObject in viewpointObjects)
                {
                    yield return viewpointObject;
                }
            }
        }
    }
}
