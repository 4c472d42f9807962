/*
 * Reads ARTH transaction headers company by company, trims trailing whitespace from selected text
 * columns, and attaches each header's ARMD rows under a MiscDistributions property before
 * streaming the combined JObjects to DataReaderBase.
 */
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.ExtensionMethods;
using GnetLogger;
using Newtonsoft.Json.Linq;
using PriviNia.Core.SystemInterface;
using System.Collections.Generic;
using static Velrilin.Attachments.Vista.ExtensionMethods.JPropertyExtensions;

namespace Velrilin.Attachments.Vista.ar.v2.transactions
{
    public class DataReader : DataReaderBase
    {
        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config) : base(systemConfig, logger) { }

        /// <summary>
        /// Deferred iterator: no query runs until the caller enumerates, and companies are
        /// processed strictly one after another in the order Companies supplies.
        /// </summary>
        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            // Unlike the other readers, each company gets its own connection and its own pair of
            // queries instead of one IN-list query.
            foreach (int ARCo in companyConfigSquashed.Companies)
            {
                // The connection for a company is disposed only after all of that company's
                // combined objects have been yielded, so it stays open while the caller handles
                // them.
                using (var conn = GetOpenConnection())
                {
                    // The listed columns pass through TrimTrailingWhiteSpace as they are read, so
                    // a value stored as "ABC   " comes out as "ABC"; columns not listed keep their
                    // padding.
                    var ARTHObjects = conn.QueryForJObjectWithCustomFields(@"SELECT * 
                                FROM ARTH WITH (NOLOCK) 
                                WHERE ARCo = @ARCo
                                ORDER BY ARCo, Mth, ARTrans", new Dictionary<string, object> { { "@ARCo", ARCo } }
                                , propertyOperations: new Dictionary<string, System.Func<JProperty, JProperty>>
                                {
                                    { "CustRef", (prop) => prop.TrimTrailingWhiteSpace() },
                                    { "CustPO", (prop) => prop.TrimTrailingWhiteSpace() },
                                    { "Contract", (prop) => prop.TrimTrailingWhiteSpace() },
                                    { "Invoice", (prop) => prop.TrimTrailingWhiteSpace() },
                                    { "CheckNo", (prop) => prop.TrimTrailingWhiteSpace() },
                                    { "CMDeposit", (prop) => prop.TrimTrailingWhiteSpace() },
                                    { "PayTerms", (prop) => prop.TrimTrailingWhiteSpace() },
                                    { "ReasonCode", (prop) => prop.TrimTrailingWhiteSpace() }
                                });

                    // Both queries sort first on ARCo, Mth and ARTrans, so parents and children
                    // share the same key order; a child joins a parent only when all three values
                    // are DeepEquals, which compares type as well as value, and those three keys
                    // are then removed from the child.
                    var combinedObjects = JoinParentAndChildren(ARTHObjects, new ChildForJoin
                    {
                        ParentPropertyNameToCreate = "MiscDistributions",
                        Child = conn.QueryForJObjectWithCustomFields(@"SELECT * 
                                    FROM ARMD WITH (NOLOCK) 
                                    WHERE ARCo = @ARCo
                                    ORDER BY ARCo, Mth, ARTrans, CustGroup, MiscDistCode", new Dictionary<string, object> { { "@ARCo", ARCo } })
                        ,
                        Match = (p, c) => JToken.DeepEquals(p["ARCo"], c["ARCo"]) && JToken.DeepEquals(p["Mth"], c["Mth"]) && JToken.DeepEquals(p["ARTrans"], c["ARTrans"]),
                        ChildPropertiesToRemove = new List<string> { "ARCo", "Mth", "ARTrans" }
                    });

                    // Yielding inside the using block keeps this company's connection alive until
                    // the last combined object has been consumed.
                    foreach (var obj in combinedObjects)
                    {
                        yield return obj;
                    }
                }
            }
        }
    }
}
