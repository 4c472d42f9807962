/*
 * Reads craft template records for all configured companies over one connection. PRCT rows are the
 * parents, and five child queries over four views are attached by JoinParentAndChildren as
 * AddonEarnings, DednLiabs, CappedBasis, JobCraftItems and AllowanceEarnings. A child pairs with a
 * parent when PRCo, Craft and Template are DeepEquals-equal, and those three keys are removed from
 * child rows. Each child query is prefixed with a view existence check, so the batch returns
 * before running its select when the view is absent.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using GnetLogger;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.ExtensionMethods;

namespace Velrilin.Attachments.Vista.pr.v2.craft_templates
{
    public class DataReader : DataReaderBase
    {
        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config) : base(systemConfig, logger)
        {
        }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            using (var conn = GetOpenConnection())
            {
                var companyInList = companyConfigSquashed.Companies.Select(x => new DbConnectionExtensions.InClauseValue() { Value = x }).ToList();

                // The view name is passed separately from the query text so the existence guard
                // can be built from it. Each call runs its query on the shared connection with the
                // shared company list.
                ChildForJoin CreateChild(string propName, string tableName, string query)
                {
                    return new ChildForJoin()
                    {
                        ParentPropertyNameToCreate = propName,
                        Child = conn.QueryForJObjectWithCustomFields(
                            GetViewExistsCheck(tableName) + query, new Dictionary<string, object>
                            {
                                { "@PRCo_List", companyInList }
                            }),
                        Match =
                            (p, c) =>
                                JToken.DeepEquals(p["PRCo"], c["PRCo"])
                                && JToken.DeepEquals(p["Craft"], c["Craft"])
                                && JToken.DeepEquals(p["Template"], c["Template"]),
                        ChildPropertiesToRemove = new List<string>() { "PRCo", "Craft", "Template" }
                    };
                }

                // PRTI is queried twice and split by EDLType: rows equal to 'E' go to
                // AddonEarnings and all others go to DednLiabs. Under SQL comparison rules, a NULL
                // EDLType satisfies neither condition and lands in neither list.
                var items = JoinParentAndChildren(
                    conn.QueryForJObjectWithCustomFields(
                        "select * from PRCT \r\n" +
                        "where PRCo in (@PRCo_List) \r\n" +
                        "order by PRCo, Craft, Template", new Dictionary<string, object>
                        {
                            { "@PRCo_List", companyInList }
                        }),
                    CreateChild("AddonEarnings", "PRTI",
                        "select * from PRTI where PRCo in (@PRCo_List) and PRTI.EDLType = 'E' order by PRCo, Craft, Template, EDLType, EDLCode, Factor"),
                    CreateChild("DednLiabs", "PRTI",
                        "select * from PRTI where PRCo in (@PRCo_List) and PRTI.EDLType <> 'E' order by PRCo, Craft, Template, EDLType, EDLCode, Factor"),
                    CreateChild("CappedBasis", "PRCraftTemplateCappedBasis",
                        "select * from PRCraftTemplateCappedBasis where PRCo in (@PRCo_List) order by PRCo, Craft, Template, ELType, ELCode"),
                    CreateChild("JobCraftItems", "PRTR",
                        "select * from PRTR where PRCo in (@PRCo_List) order by PRCo, Craft, Template, DLCode"),
                    CreateChild("AllowanceEarnings", "PRCraftTemplateAllowance",
                        "select * from PRCraftTemplateAllowance where PRCo in (@PRCo_List) order by PRCo, Craft, Template, AllowanceTypeName"));


                foreach (var item in items)
                {
                    yield return item;
                }
            }

        }
        /// <summary>
        /// Builds a T-SQL guard that ends the batch with RETURN when INFORMATION_SCHEMA.VIEWS has
        /// no view of that name. Single quotes are doubled so the name stays inside the string
        /// literal, for example a'b becomes a''b.
        /// </summary>
        internal static string GetViewExistsCheck(string viewName)
        {
            return "IF NOT EXISTS (SELECT * FROM INFORMATION_SCHEMA.VIEWS WHERE TABLE_NAME = '" + viewName?.Replace("'", "''") + "') return;";
        }
    }
}
