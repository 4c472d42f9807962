/*
 * Reads every JCCB row for the companies in the squashed company config and yields each row as a
 * JObject, as this class's override of the base class's GetViewpointObjects. The company values
 * become one IN-clause parameter. The query runs on a single connection taken from the base class
 * and receives the column list below as properties to exclude. Rows come back ordered by company,
 * month, batch id and batch sequence.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using GnetLogger;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;

namespace Velrilin.Attachments.Vista.jc.v2.mat_use_bat_entries {
    public class DataReader : DataReaderBase {
        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config) : base(systemConfig, logger) {
        }

        /// <summary>
        /// Column names passed to the query helper as propertiesToExclude on every call from this
        /// instance. Most appear twice, once as a plain name and once with an Old prefix.
        /// </summary>
        private readonly List<string> _excludedProperties = new List<string>
            {
                "Hours",
                "AllocCode",
                "PRCo",
                "Employee",
                "Craft",
                "Class",
                "Crew",
                "EarnFactor",
                "EarnType",
                "Shift",
                "LiabilityType",
                "VendorGroup",
                "Vendor",
                "APCo",
                "APTrans",
                "APLine",
                "APRef",
                "PO",
                "POItem",
                "SL",
                "SLItem",
                "MO",
                "MOItem",
                "MSTrans",
                "MSTicket",
                "JBBillStatus",
                "JBBillMonth",
                "JBBillNumber",
                "EMCo",
                "EMEquip",
                "EMRevCode",
                "EMGroup",
                "OldPRCo",
                "OldEmployee",
                "OldCraft",
                "OldClass",
                "OldCrew",
                "OldEarnFactor",
                "OldEarnType",
                "OldShift",
                "OldLiabilityType",
                "OldVendorGroup",
                "OldVendor",
                "OldAPCo",
                "OldAPTrans",
                "OldAPLine",
                "OldAPRef",
                "OldPO",
                "OldPOItem",
                "OldSL",
                "OldSLItem",
                "OldMO",
                "OldMOItem",
                "OldMSTrans",
                "OldMSTicket",
                "OldJBBillStatus",
                "OldJBBillMonth",
                "OldJBBillNumber",
                "OldEMCo",
                "OldEMEquip",
                "OldEMRevCode",
                "OldEMGroup",
                "TaxPhase",
                "TaxCostType",
                "ToJCCo",
                "OldToJCCo",
                "TaxGLTransAcct",
                "OldPOItemLine",
                "POItemLine"
            };

        /// <summary>
        /// Because this is a C# iterator, neither the connection nor the query starts until the
        /// caller begins enumerating. The connection stays open until enumeration finishes or the
        /// enumerator is disposed.
        /// </summary>
        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed) {
            // Each company value is wrapped in an InClauseValue so the whole list binds to the
            // single @Co_List placeholder. For example, companies 1 and 5 give two wrapped values
            // under one parameter.
            var executeRequestValues = companyConfigSquashed.Companies
                .Select((a) => new DbConnectionExtensions.InClauseValue { Value = a }).ToList();

            using (var conn = GetOpenConnection()) {
                var materialUseByBatchEntries = conn.QueryForJObjectWithCustomFields(@"
                SELECT * 
                FROM JCCB WITH (NOLOCK) 
                WHERE Co in (@Co_List)
                ORDER BY Co, Mth, BatchId, BatchSeq",
                    new Dictionary<string, object>
                    {
                        {"@Co_List", executeRequestValues}
                    }, propertiesToExclude: _excludedProperties);

                // Yielding each row here, inside the using block, ties the connection's lifetime
                // to the caller's enumeration instead of to this method's first return.
                foreach (var materialUseByBatchEntry in materialUseByBatchEntries) {
                    yield return materialUseByBatchEntry;
                }
            }
        }
    }
}
