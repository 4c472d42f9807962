/*
 * Produces JSON tokens for roles from vHQRoles, each role carrying its limits from vHQRoleLimit
 * and its members from vHQRoleMember. GetSqlString emits one batch of three SELECT statements in
 * the order roles, limits, members. GetViewpointObjects reads the QueryMultiple result sets in
 * that exact order, so reordering either side mismatches the mapped types. Child rows are grouped
 * by the KeyID of their parent role, carried in as RoleKeyId, and each role gets its groups before
 * it is serialized. With _keyId set, all three statements are limited to that one role.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Autofac;
using Dapper;
using GnetLogger;
using PriviNia.Core;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter.Models.HQ;
using Velrilin.Attachments.Vista.ConfigModels;
using System.Net.Http;

namespace Velrilin.Attachments.Vista.CacheWriter.DataReaders.HQ
{
    public class RoleDataReader : ViewpointDataReaderBase
    {
        private readonly int? _keyId;

        protected override string DataObjectCacheEndpoint { get; } = "Viewpoint/hq/1/role";

        protected override IEnumerable<string> UniqueProperties { get; } = new[] {"KeyID"};

        protected override bool AuditCheck() => false;

        protected override CompanyConfigSquashed FindChangedRecordParametersViaAudit()
        {
            throw new System.NotImplementedException();
        }

        protected override IEnumerable<JToken> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            using (var conn = GetOpenConnection())
            {
                using (var multi = conn.QueryMultiple(GetSqlString(_keyId), new {KeyID = _keyId}))
                {
                    // Each Read buffers its set by default. The three calls must come in the
                    // batch's statement order because the grid reader only moves forward.
                    var roles = multi.Read<Role>();
                    // GroupBy is deferred, so each lookup below enumerates the buffered rows and
                    // groups them afresh.
                    var limits = multi.Read<RoleLimit>().GroupBy(x => x.RoleKeyId);
                    var members = multi.Read<RoleMember>().GroupBy(x => x.RoleKeyId);

                    foreach (var role in roles)
                    {
                        // Example: role KeyId 5 with two limit rows and no members gets a
                        // RoleLimits grouping of two and a RoleMembers of null. SingleOrDefault
                        // finds no member group with key 5, and the inner joins never emit empty
                        // groups.
                        role.RoleLimits = limits.SingleOrDefault(x => x.Key == role.KeyId);
                        role.RoleMembers = members.SingleOrDefault(x => x.Key == role.KeyId);

                        var jToken = JToken.FromObject(role);
                        yield return jToken;
                    }
                }
            }
        }

        public static string GetSqlString(int? keyId = null)
        {
            if (!keyId.HasValue)
            {
                return $@"{RoleSqlString}
                            ORDER BY role.[KeyID];

                    {RoleLimitSqlString}
                            INNER JOIN [vHQRoleLimit] limit WITH (NOLOCK) ON limit.[Role] = role.[Role]
                            ORDER BY role.[KeyID];

                    {RoleMemberSqlString}
                            INNER JOIN [vHQRoleMember] member WITH (NOLOCK) ON member.[Role] = role.[Role]
                            ORDER BY role.[KeyID];";
            }

            return $@"{RoleSqlString}
                            WHERE role.[KeyID] = @KeyID
                            ORDER BY role.[KeyID];

                    {RoleLimitSqlString}
                            INNER JOIN [vHQRoleLimit] limit WITH (NOLOCK) ON limit.[Role] = role.[Role]
                            WHERE role.[KeyID] = @KeyID
                            ORDER BY role.[KeyID];

                    {RoleMemberSqlString}
                            INNER JOIN [vHQRoleMember] member WITH (NOLOCK) ON member.[Role] = role.[Role]
                            WHERE role.[KeyID] = @KeyID
                            ORDER BY role.[KeyID];";
        }

        static private string RoleSqlString =>
            @"SELECT 
                                                  role.[KeyID] [KeyId],
                                                  role.[Role] [RoleId],
                                                  role.[Description] [Description],
                                                  role.[Active] [Active],
                                                  role.[Notes] [Notes],
                                                  role.[UniqueAttchID] [UniqueAttchId],
                                                  role.[UsableInPC] [UsableInPc],
                                                  role.[UsableInPM] [UsableInPm],
                                                  role.[UsableInSM] [UsableInSm]
                                                FROM [vHQRoles] role WITH (NOLOCK) ";

        /// <summary>
        /// Starts from the role view so that the join appended in GetSqlString can read limit rows
        /// and expose role.[KeyID] as RoleKeyId, the key the limits are grouped on.
        /// </summary>
        static private string RoleLimitSqlString =>
            @"SELECT 
                                                      limit.[Role] [Role],
                                                      limit.[Type] [Type],
                                                      limit.[SubType] [SubType],
                                                      limit.[Limit] [Limit],
                                                      limit.[Threshold] [Threshold],
                                                      limit.[Active] [Active],
                                                      limit.[Notes] [Notes],
                                                      limit.[UniqueAttchID] [UniqueAttchId],
                                                      limit.[KeyID] [KeyId],
                                                      role.[KeyID] [RoleKeyId]
                                                    FROM [vHQRoles] role WITH (NOLOCK) ";

        /// <summary>
        /// Same shape as the limit query: the member join supplies the row columns and role.[KeyID]
        /// becomes RoleKeyId. Roles without members contribute no rows here.
        /// </summary>
        static private string RoleMemberSqlString =>
            @"SELECT 
                                                      member.[Role] [Role],
                                                      member.[UserName] [UserName],
                                                      member.[Active] [Active],
                                                      member.[Notes] [Notes],
                                                      member.[UniqueAttchID] [UniqueAttchId],
                                                      member.[KeyID] [KeyId],
                                                      role.[KeyID] [RoleKeyId]
                                                    FROM [vHQRoles] role WITH (NOLOCK) ";

        public RoleDataReader(ViewpointSystemConfig systemConfig, IOrganizationContext organizationContext, ILogger logger, IHttpClientFactory httpClientFactory, ILifetimeScope autofac) : base(systemConfig, organizationContext, logger, httpClientFactory, autofac) { }

    }
}
