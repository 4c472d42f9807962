/*
 * Builds inventory company parameter objects per configured company from INCO and joins that
 * company's IN-module rows from HQCompanyProcess under Components. Each company is queried on its
 * own connection. The connection is opened lazily as the caller enumerates and kept open while
 * that company's results are yielded. ReconcileGLCloseVal is passed in
 * propertiesToAddIfNotSelected with value N, and LastMO, DocType and Process go through the
 * trailing-whitespace trim.
 */
using System;
using System.Collections.Generic;
using Dapper;
using Velrilin.Attachments.Vista.CacheWriter;
using GnetLogger;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.ExtensionMethods;
using Newtonsoft.Json.Linq;
using System.Data.SqlClient;

namespace Velrilin.Attachments.Vista._in.v2.company_parameters
{
    public class DataReader : DataReaderBase
    {
        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config) : base(systemConfig, logger)
        {
        }
        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            foreach (var company in companyConfigSquashed.Companies)
            {
                using (var conn = GetOpenConnection())
                {
                    var inCompanyParametersResults = conn.QueryForJObjectWithCustomFields(@"SELECT *
                                FROM INCO (NOLOCK)
                                WHERE INCo = @Co
                                ORDER BY INCo", 
                        new Dictionary<string, object>
                        {
                            { "@Co", company },
                        },
                        propertiesToAddIfNotSelected: new List<JProperty>
                        {
                            //reconcile GL Close val = 'N' as we get errors when processing some transactions that were brought
                            //in during a prior migration with this config set to yes
                            new JProperty(nameof(InCompanyParameters.ReconcileGLCloseVal), "N"),
                        },
                        propertyOperations: new Dictionary<string, Func<JProperty,JProperty>>
                        {
                            { nameof(InCompanyParameters.LastMO), JPropertyExtensions.TrimTrailingWhiteSpace },
                        });
                    // Only rows with Mod = 'IN' for this company are read, ordered by DocType, so
                    // Components receives only this module's rows in that order.
                    var hqCompanyProcessResults = conn.QueryForJObjectWithCustomFields(@"SELECT *
                                    FROM HQCompanyProcess (NOLOCK)
                                    WHERE HQCo = @Co
                                    AND Mod = 'IN'
                                    ORDER BY HQCo, DocType", 
                        new Dictionary<string, object>
                        {
                            { "@Co", company },
                        },
                        propertyOperations: new Dictionary<string, Func<JProperty,JProperty>>
                        {
                            { nameof(HQCompanyProcess.DocType), JPropertyExtensions.TrimTrailingWhiteSpace },
                            { nameof(HQCompanyProcess.Process), JPropertyExtensions.TrimTrailingWhiteSpace },
                        });
                    // Both queries filter on the same company, so matching INCo against HQCo pairs
                    // every HQCompanyProcess row with each INCO row returned for that company.
                    // HQCo is dropped from each child because it repeats the parent's INCo. The
                    // parent key is read by the literal name INCo rather than through nameof, so
                    // renaming that model property does not change this lookup.
                    var results = JoinParentAndChildren(
                        inCompanyParametersResults,
                        new ChildForJoin 
                        {
                            ParentPropertyNameToCreate = nameof(InCompanyParameters.Components),
                            Child = hqCompanyProcessResults,
                            Match = (p, c) => JToken.DeepEquals(p["INCo"], c[nameof(HQCompanyProcess.HQCo)]),
                            ChildPropertiesToRemove = new List<string>
                            {
                                nameof(HQCompanyProcess.HQCo),
                            },
                        });

                    foreach (var result in results)
                    {
                        yield return result;
                    }
                }
            }
        }
    }
}
