/*
 * Reads tax codes from HQTX and nests each code's HQTL rows under SingleLevelMembers. Unlike most
 * HQ readers here, both queries are limited to the tax groups in the squashed company config, so
 * the output depends on which companies are configured. GLAcct values on the parent rows have
 * trailing whitespace trimmed.
 */
using GnetLogger;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Linq;
using Velrilin.Attachments.Vista.ExtensionMethods;

namespace Velrilin.Attachments.Vista.hq.v2.tax_codes
{
    public class DataReader : DataReaderBase
    {
        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config)
            : base(systemConfig, logger)
        {
        }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            // Both queries run on this single connection, which opens on first enumeration.
            using (var conn = this.GetOpenConnection())
            {
                // The configured TaxGroups are wrapped as InClauseValue items and bound to
                // @TaxGroup_List for the IN clause. Only GLAcct passes through
                // TrimTrailingWhiteSpace, so other padded columns keep their padding. Rows are
                // sorted by TaxGroup, then TaxCode.
                var taxCodes = conn.QueryForJObjectWithCustomFields(@"
                            SELECT * 
                            FROM HQTX WITH (NOLOCK) 
                            WHERE TaxGroup IN (@TaxGroup_List)
                            ORDER BY TaxGroup, TaxCode",
                            new Dictionary<string, object> { { "@TaxGroup_List", companyConfigSquashed.TaxGroups.Select(a => new DbConnectionExtensions.InClauseValue { Value = a }).ToList() } },
                            propertyOperations: new Dictionary<string, System.Func<JProperty, JProperty>>
                            {
                                { "GLAcct", JPropertyExtensions.TrimTrailingWhiteSpace }
                            },
                            timeout: 60);

                // A child needs both keys to match its parent. For example, parent TaxGroup 1 with
                // TaxCode "ST" takes a child row 1/"ST" but not 1/"CO" or 2/"ST". Both keys are
                // then removed from the child, leaving TaxLink and the other columns. The child
                // query uses the same tax group list, so children outside those groups are never
                // read.
                var viewpointObjects = this.JoinParentAndChildren(taxCodes, new ChildForJoin
                {
                    ParentPropertyNameToCreate = "SingleLevelMembers",
                    Child = conn.QueryForJObjectWithCustomFields(@"
                                    SELECT * 
                                    FROM HQTL WITH (NOLOCK) 
                                    WHERE TaxGroup IN (@TaxGroup_List)
                                    ORDER BY TaxGroup, TaxCode, TaxLink",
                                    new Dictionary<string, object> { { "@TaxGroup_List", companyConfigSquashed.TaxGroups.Select(a => new DbConnectionExtensions.InClauseValue { Value = a }).ToList() } },
                                    timeout: 60),
                    Match = (p, c) => JToken.DeepEquals(p["TaxGroup"], c["TaxGroup"]) && JToken.DeepEquals(p["TaxCode"], c["TaxCode"]),
                    ChildPropertiesToRemove = new List<string> { "TaxGroup", "TaxCode" }
                });

                foreach (var viewpointObject in viewpointObjects)
                {
                    yield return viewpointObject;
                }
            }
        }
    }
}
