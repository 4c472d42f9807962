/*
 * For each phase group in the squashed company config, reads that group's JCPM phases and the JCPC
 * cost types that belong to them. The cost types are joined onto their phases under a CostTypes
 * property, and the combined objects are yielded. Each group gets its own connection from the base
 * class, which is opened and disposed around that group's two queries. Phase values are
 * right-trimmed in both queries, so the DeepEquals match compares the same form of each value.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using GnetLogger;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;

namespace Velrilin.Attachments.Vista.jc.v2.phases {
    public class DataReader : DataReaderBase {
        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config) : base(systemConfig, logger) {
        }

        /// <summary>
        /// An empty PhaseGroups collection yields nothing and never opens a connection.
        /// </summary>
        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed) {
            foreach (var phaseGroup in companyConfigSquashed.PhaseGroups) {
                using (var conn = GetOpenConnection()) {
                    var phases = conn.QueryForJObjectWithCustomFields(@"
                            SELECT * 
                            FROM JCPM WITH (NOLOCK) 
                            WHERE PhaseGroup = @PhaseGroup
                            ORDER BY PhaseGroup, Phase",
                            new Dictionary<string, object>
                            {
                                {"@PhaseGroup", phaseGroup}
                            }, propertyOperations: new Dictionary<string, Func<JProperty, JProperty>>
                            {
                                {"Phase", property => property.Value.Value<string>() == null ? property : new JProperty(property.Name, property.Value.Value<string>().TrimEnd(' '))}
                            });

                    // JoinParentAndChildren receives the phases as parents and the cost-type rows
                    // as children, along with a Match predicate. CostTypes is the property name to
                    // create on each parent, and PhaseGroup and Phase are marked for removal from
                    // the children.
                    var phasesWithCostTypes = JoinParentAndChildren(phases, new ChildForJoin
                    {
                        ParentPropertyNameToCreate = "CostTypes",
                        Child = conn.QueryForJObjectWithCustomFields(@"
                                    SELECT JCPC.* 
                                    FROM JCPC WITH (NOLOCK) 
                                    INNER JOIN JCPM WITH (NOLOCK)
                                      ON JCPC.PhaseGroup = JCPM.PhaseGroup AND JCPC.Phase = JCPM.Phase
                                    WHERE JCPC.PhaseGroup = @PhaseGroup
                                    ORDER BY JCPC.PhaseGroup, JCPC.Phase, JCPC.CostType",
                                    new Dictionary<string, object>
                                    {
                                        {"@PhaseGroup", phaseGroup}
                                    }, propertyOperations: new Dictionary<string, Func<JProperty, JProperty>>
                                    {
                                        {"Phase", property => property.Value.Value<string>() == null ? property : new JProperty(property.Name, property.Value.Value<string>().TrimEnd(' '))},
                                        {"UM", property => property.Value.Value<string>() == null ? property : new JProperty(property.Name, property.Value.Value<string>().TrimEnd(' '))}
                                    }),
                        Match = (p, c) => JToken.DeepEquals(p["PhaseGroup"], c["PhaseGroup"]) && JToken.DeepEquals(p["Phase"], c["Phase"]),
                        ChildPropertiesToRemove = new List<string>{"PhaseGroup", "Phase"}
                    });

                    // Yielding inside the using block keeps this group's connection open until its
                    // joined results have been consumed.
                    foreach (var result in phasesWithCostTypes) {
                        yield return result;
                    }
                }
            }
        }
    }
}
