/*
 * Builds category-discount documents by reading POVC rows for the configured vendor groups. It
 * also reads POJC rows for those vendor groups and the configured job cost companies. Each POJC
 * row is nested under its matching POVC row as JobDiscounts, and the results are yielded one at a
 * time.
 */
using System;
using Dapper;
using GnetLogger;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace Velrilin.Attachments.Vista.po.v2.category_discounts
{
    public class DataReader : DataReaderBase
    {
        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config) : base(systemConfig, logger)
        {
        }

        /// <summary>
        /// Because the yields sit inside the using block, the connection stays open until the
        /// caller finishes or disposes the enumeration.
        /// </summary>
        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            using (SqlConnection conn = GetOpenConnection())
            {
                // Each configured value is wrapped as an InClauseValue so it can be passed as a
                // list parameter such as @VendorGroup_List; vendorGroups is reused by both
                // queries.
                var vendorGroups = companyConfigSquashed.VendorGroups.Select(a => new DbConnectionExtensions.InClauseValue { Value = a }).ToList();
                var companies = companyConfigSquashed.Companies.Select(a => new DbConnectionExtensions.InClauseValue { Value = a }).ToList();

                // Only Category on the POVC side goes through TrimRightIfString, before it is
                // compared in the join below.
                var povc = conn.QueryForJObjectWithCustomFields(
                    @"SELECT *
                        FROM POVC WITH (NOLOCK)
                        WHERE VendorGroup IN (@VendorGroup_List)
                        ORDER BY VendorGroup, Vendor, MatlGroup, Category",
                    new Dictionary<string, object>()
                    {
                        { "@VendorGroup_List", vendorGroups },
                    },
                    propertyOperations: new Dictionary<string, Func<JProperty, JProperty>>()
                    {
                        {"Category",DbConnectionExtensions.TrimRightIfString},
                    });

                // A POJC row joins a POVC row only when VendorGroup, Vendor, MatlGroup and
                // Category all compare equal with JToken.DeepEquals. For example, a child with
                // VendorGroup 1, Vendor 100, MatlGroup 1 and Category A lands in JobDiscounts of
                // the parent with those same four values. Those four fields are stripped from the
                // child because the parent already holds them.
                var povc_pojc = JoinParentAndChildren(povc, new ChildForJoin
                {
                    ParentPropertyNameToCreate = "JobDiscounts",
                    Child = conn.QueryForJObjectWithCustomFields(
                        @"SELECT *
                                FROM POJC WITH (NOLOCK)
                                WHERE VendorGroup IN (@VendorGroup_List)
                                AND JCCo IN (@JCCo_List)
                                ORDER BY VendorGroup, Vendor, MatlGroup, Category, JCCo, Job",
                        new Dictionary<string, object>()
                        {
                            {"@VendorGroup_List", vendorGroups },
                            {"@JCCo_List", companies },
                        }),
                    Match = (p, c) =>
                        JToken.DeepEquals(p["VendorGroup"], c["VendorGroup"])
                        && JToken.DeepEquals(p["Vendor"], c["Vendor"])
                        && JToken.DeepEquals(p["MatlGroup"], c["MatlGroup"])
                        && JToken.DeepEquals(p["Category"], c["Category"]),
                    ChildPropertiesToRemove = new List<string>()
                    {
                        "VendorGroup",
                        "Vendor",
                        "MatlGroup",
                        "Category"
                    }
                });

                // Documents from the join are passed on one per iteration.
                foreach (JObject myObject in povc_pojc)
                {
                    yield return myObject;
                }
            }
        }
    }
}
