/*
 * Reads class template records for every configured company in one pass: a PRTC parent query and
 * five child queries all filter by the same company list and run on one open connection. Each
 * child spec is handed to JoinParentAndChildren together with the name of the property it creates
 * on the parent. Because the method is an iterator, neither the connection nor any query is opened
 * until enumeration starts. The connection stays open until enumeration ends or the enumerator is
 * disposed.
 */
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

namespace Velrilin.Attachments.Vista.pr.v2.class_templates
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
                // Each company value is wrapped in InClauseValue so @PRCo_List can be bound for
                // the IN clause, and the same list object is shared by the parent query and all
                // child queries.
                var companyInList = companyConfigSquashed.Companies.Select(x => new DbConnectionExtensions.InClauseValue() { Value = x }).ToList();

                // The local function captures conn and companyInList, so each call issues its
                // child query on the shared connection at the moment it is called. Match requires
                // PRCo, Craft, Class and Template to be JToken.DeepEquals-equal, so any exact
                // difference, such as trailing whitespace, stops a child from pairing with a
                // parent. The same four keys are listed for removal from child rows.
                ChildForJoin CreateChild(string propName, string query)
                {
                    return new ChildForJoin()
                    {
                        ParentPropertyNameToCreate = propName,
                        Child = conn.QueryForJObjectWithCustomFields(
                            query, new Dictionary<string, object>
                            {
                                { "@PRCo_List", companyInList }
                            }),
                        Match =
                            (p, c) =>
                                JToken.DeepEquals(p["PRCo"], c["PRCo"])
                                && JToken.DeepEquals(p["Craft"], c["Craft"])
                                && JToken.DeepEquals(p["Class"], c["Class"])
                                && JToken.DeepEquals(p["Template"], c["Template"]),
                        ChildPropertiesToRemove = new List<string>() { "PRCo", "Craft", "Class", "Template" }
                    };
                }

                // The parent and every child query sort by PRCo, Craft, Class and Template first,
                // and only then by their own extra columns. Rows from every query therefore arrive
                // grouped by the same four-part key.
                var items = JoinParentAndChildren(
                    conn.QueryForJObjectWithCustomFields(
                        "select * from PRTC where PRCo in (@PRCo_List) order by PRCo, Craft, Class, Template", new Dictionary<string, object>
                        {
                            { "@PRCo_List", companyInList }
                        }),
                    CreateChild("PayRates",
                        "select * from PRTP where PRCo in (@PRCo_List) order by PRCo, Craft, Class, Template, Shift"),
                    CreateChild("VariableEarnings",
                        "select * from PRTE where PRCo in (@PRCo_List) order by PRCo, Craft, Class, Template, Shift, EarnCode"),
                    CreateChild("AddonEarnings",
                        "select * from PRTF where PRCo in (@PRCo_List) order by PRCo, Craft, Class, Template, EarnCode, Factor"),
                    CreateChild("DednLiabs",
                        "select * from PRTD where PRCo in (@PRCo_List) order by PRCo, Craft, Class, Template, DLCode, Factor"),
                    CreateChild("AllowanceEarnings",
                        "select * from PRCraftClassTemplateAllowance where PRCo in (@PRCo_List) order by PRCo, Craft, Class, Template, AllowanceTypeName"));


                foreach (var item in items)
                {
                    yield return item;
                }
            }

        }
    }
}
