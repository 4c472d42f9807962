/*
 * Loads reviewers from bHQRV and their user assignments from bHQRP in one two-statement batch,
 * attaches each reviewer's users, and yields the reviewer as a JSON object. The reviewer statement
 * is either filtered by _keyId or ordered by KeyID. The user statement is never filtered, so users
 * are matched to reviewers in memory on the Reviewer value.
 */
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter.Models.HQ;
using System;
using System.Net.Http;
using System.Runtime.Remoting.Messaging;
using Dapper;
using PriviNia.Core.ApiClient;
using Velrilin.Attachments.JsonUtilities;
using Velrilin.Attachments.Vista.ConfigModels;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Linq.Expressions;
using Autofac;
using PriviNia.Core;
using Newtonsoft.Json;

namespace Velrilin.Attachments.Vista.CacheWriter.DataReaders.HQ
{
    public class HQReviewerDataReader : ViewpointDataReaderBase
    {
        private int? _keyId;

        protected override string DataObjectCacheEndpoint => "Viewpoint/hq/1/reviewer";
        protected override IEnumerable<string> UniqueProperties => new[] { "KeyID" };

        public static string GetSqlString(int? keyId = null)
        {
            return $@"{HQReviewerSqlString}
                {(!keyId.HasValue ? "ORDER BY reviewer.KeyID" : "WHERE reviewer.KeyID = @KeyID")};
                {HQReviewerUserSqlString};";
        }

        protected override bool AuditCheck()
        {
            return false;
        }

        protected override CompanyConfigSquashed FindChangedRecordParametersViaAudit()
        {
            throw new NotImplementedException();
        }

        protected override IEnumerable<JToken> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            using (var conn = GetOpenConnection())
            {
                // The yield sits inside both using blocks, so the connection and grid reader stay
                // open until the caller finishes enumerating.
                using (var multi = conn.QueryMultiple(GetSqlString(_keyId), new { KeyId = _keyId }))
                {
                    // The reads follow the statement order: reviewers first, users second.
                    var objs = multi.Read<HQReviewer>();
                    var reviewerUsers = multi.Read<HQReviewerUser>();
                    foreach (var obj in objs)
                    {
                        // Each reviewer scans the whole user list and keeps the rows whose
                        // Reviewer equals its own. ToArray gives a fresh array, so a reviewer with
                        // no users gets an empty array rather than null.
                        obj.Users = reviewerUsers.Where(x => x.Reviewer == obj.Reviewer).ToArray();
                        yield return JObject.FromObject(obj);
                    }
                }
            }
        }

        private static string HQReviewerSqlString =>
            @"SELECT reviewer.Reviewer Reviewer,
                                                               reviewer.Name Name,
                                                               reviewer.UniqueAttchID UniqueAttchId,
                                                               reviewer.RevEmail RevEmail,
                                                               reviewer.KeyID KeyId,
                                                               reviewer.Active Active
                                                        FROM bHQRV reviewer WITH (NOLOCK) ";

        /// <summary>
        /// Selects the Reviewer column so user rows can be matched to their reviewer after loading.
        /// </summary>
        private static string HQReviewerUserSqlString =>
            @"SELECT hquser.VPUserName VPUserName,
                                                                   hquser.UniqueAttchID UniqueAttachId,
                                                                   hquser.KeyID KeyId,
                                                                   hquser.Reviewer Reviewer
                                                           FROM bHQRP hquser WITH (NOLOCK) ";

        /// <summary>
        /// Passes all dependencies to the base reader unchanged.
        /// </summary>
        public HQReviewerDataReader(ViewpointSystemConfig systemConfig, IOrganizationContext organizationContext, ILogger logger, IHttpClientFactory httpClientFactory, ILifetimeScope autofac)
            : base(systemConfig, organizationContext, logger, httpClientFactory, autofac)
        {
        }
    }
}
