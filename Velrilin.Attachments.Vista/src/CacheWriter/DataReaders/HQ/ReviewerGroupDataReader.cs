/*
 * Builds JSON tokens for reviewer groups from the vHQRG and vHQRD views, each group carrying its
 * list of reviewers. GetSqlString produces one batch with two SELECT statements, groups first and
 * reviewers second, both limited to the same group key when _keyId has a value.
 * GetViewpointObjects runs the batch with QueryMultiple and reads the two result sets in that same
 * order. It then buckets reviewers by the KeyID of their group and attaches each bucket to its
 * group before serializing it. The statement order in the SQL and the Read order in the code must
 * stay in step.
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
    public class ReviewerGroupDataReader : ViewpointDataReaderBase
    {
        private readonly int? _keyId;

        protected override string DataObjectCacheEndpoint { get; } = "Viewpoint/hq/1/reviewergroup";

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
                // QueryMultiple returns a reader over the batch's result sets, which can only be
                // consumed one after another, front to back.
                using (var multi = conn.QueryMultiple(GetSqlString(_keyId), new {KeyID = _keyId}))
                {
                    // Dapper's Read buffers by default, so the whole group result set is loaded
                    // before the reviewer set is read.
                    var reviewerGroups = multi.Read<ReviewerGroup>();
                    // Reviewers are keyed by ReviewerGroupKeyId, the group's KeyID brought in by
                    // the join, not by the ReviewerGroup code column.
                    var reviewers = multi.Read<HqReviewer>().GroupBy(x => x.ReviewerGroupKeyId);

                    foreach (var reviewerGroup in reviewerGroups)
                    {
                        // GroupBy yields at most one group per key, so SingleOrDefault finds that
                        // group or returns null for a group with no reviewers. For example, group
                        // KeyId 3 with two reviewer rows gets a two-item grouping, while KeyId 4
                        // with none gets null.
                        reviewerGroup.Reviewers = reviewers.SingleOrDefault(x => x.Key == reviewerGroup.KeyId);
                        var jToken = JToken.FromObject(reviewerGroup);
                        yield return jToken;
                    }
                }
            }
        }

        public static string GetSqlString(int? keyId = null)
        {
            if (!keyId.HasValue)
            {
                return $@"{ReviewerGroupSqlString}
                            ORDER BY rg.[KeyID];

                    {ReviewerSqlString}
                            INNER JOIN [vHQRD] reviewer WITH (NOLOCK) ON reviewer.[ReviewerGroup] = rg.[ReviewerGroup]
                            ORDER BY rg.[KeyID];";
            }

            return $@"{ReviewerGroupSqlString}
                            WHERE rg.[KeyID] = @KeyID
                            ORDER BY rg.[KeyID];

                    {ReviewerSqlString}
                            INNER JOIN [vHQRD] reviewer WITH (NOLOCK) ON reviewer.[ReviewerGroup] = rg.[ReviewerGroup]
                            WHERE rg.[KeyID] = @KeyID
                            ORDER BY rg.[KeyID];";
        }

        static private string ReviewerGroupSqlString =>
            @"SELECT rg.[ReviewerGroup] [ReviewerGroupId],
                                                                  rg.[Description] [Description],
                                                                  rg.[ResponsiblePerson] [ResponsiblePerson],
                                                                  rg.[ReviewerGroupType] [ReviewerGroupType],
                                                                  rg.[ActionOnChangedData] [ActionOnChangedData],
                                                                  rg.[AllowUpLevelApproval] [AllowUpLevelApproval],
                                                                  rg.[EmailOptOnRejOriginator] [EmailOptOnRejOriginator],
                                                                  rg.[EmailOptOnRejResponsiblePerson] [EmailOptOnRejResponsiblePerson],
                                                                  rg.[EmailOptOnRejReviewerApproved] [EmailOptOnRejReviewerApproved],
                                                                  rg.[Notes] [Notes],
                                                                  rg.[UniqueAttchID] [UniqueAttchId],
                                                                  rg.[KeyID] [KeyId],
                                                                  rg.[ApplyThreshToLineYN] [ApplyThreshToLineYn],
                                                                  rg.[Active] [Active]
                                                            FROM [vHQRG] rg WITH (NOLOCK) ";

        /// <summary>
        /// Selects from the group view so the INNER JOIN appended by GetSqlString can add reviewer
        /// columns and carry rg.[KeyID] out as ReviewerGroupKeyId. The inner join drops groups that
        /// have no reviewer rows from this set.
        /// </summary>
        static private string ReviewerSqlString =>
            @"SELECT reviewer.[ReviewerGroup] [ReviewerGroup],
                                                             reviewer.[Reviewer] [Reviewer],
                                                             reviewer.[ApprovalSeq] [ApprovalSeq],
                                                             reviewer.[ApproveWithoutData] [ApproveWithoutData],
                                                             reviewer.[ThresholdAmount] [ThresholdAmount],
                                                             reviewer.[Notes] [Notes],
                                                             reviewer.[Active] [Active],
                                                             rg.[KeyID] [ReviewerGroupKeyId]
                                                    FROM [vHQRG] rg WITH (NOLOCK) ";

        public ReviewerGroupDataReader(ViewpointSystemConfig systemConfig, IOrganizationContext organizationContext, ILogger logger, IHttpClientFactory httpClientFactory, ILifetimeScope autofac) : base(systemConfig, organizationContext, logger, httpClientFactory, autofac) { }

    }
}
