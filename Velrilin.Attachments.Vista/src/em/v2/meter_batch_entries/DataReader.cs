/*
 * Supplies cache rows for meter batch entries: GetViewpointObjects runs one query for the squashed
 * company list and yields each row as a JObject. The excluded-property list is sent with the
 * query. Because the method is an iterator, the connection opened in its using block stays open
 * until the caller finishes enumerating or disposes the enumerator.
 */
using System.Collections.Generic;
using System.Linq;
using Dapper;
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json;

namespace Velrilin.Attachments.Vista.em.v2.meter_batch_entries
{
    /// <summary>
    /// Reads meter-reading batch entries of the configured companies from EMBF for the cache, one
    /// JObject per row; only rows whose Source is 'EMMeter' are returned.
    /// </summary>
    public class DataReader : DataReaderBase
    {
        /// <summary>
        /// Cache endpoint constant for meter batch entries, taken from the shared Constants class.
        /// </summary>
        public const string Pointer = Constants.meter_batch_entries.ObjectCacheEndpoint;

        private const string SqlString = @"SELECT * FROM [EMBF] WITH (NOLOCK) WHERE Co in (@Co_List) AND Source = 'EMMeter'";
        /// <summary>
        /// Column names handed to QueryForJObjectWithCustomFields as its exclusion list. It mostly
        /// holds cost, AP, PR, IN, JC and tax columns, their "Old" counterparts, and a few others
        /// such as UniqueAttchID and AutoUsage. Adding a name here keeps that column out of what
        /// the query returns for every meter entry.
        /// </summary>
        private readonly List<string> _excludedProperties = new List<string>
        {
            "RevCode",
            "ComponentTypeCode",
            "Component",
            "Asset",
            "CostCode",
            "EMCostType",
            "Description",
            "GLTransAcct",
            "GLOffsetAcct",
            "ReversalStatus",
            "OrigMth",
            "OrigEMTrans",
            "PRCo",
            "PREmployee",
            "APCo",
            "APTrans",
            "APLine",
            "VendorGrp",
            "APVendor",
            "APRef",
            "WorkOrder",
            "WOItem",
            "MatlGroup",
            "INCo",
            "INLocation",
            "Material",
            "INStkUnitCost",
            "INStkECM",
            "INStkUM",
            "SerialNo",
            "UM",
            "Units",
            "Dollars",
            "UnitPrice",
            "Hours",
            "PerECM",
            "TotalCost",
            "JCCo",
            "Job",
            "PhaseGrp",
            "JCPhase",
            "JCCostType",
            "RevRate",
            "RevWorkUnits",
            "RevTimeUnits",
            "RevDollars",
            "OffsetGLCo",
            "RevUsedOnEquipCo",
            "RevUsedOnEquipGroup",
            "RevUsedOnEquip",
            "PartsStatusCode",
            "TaxType",
            "TaxCode",
            "TaxGroup",
            "TaxBasis",
            "TaxRate",
            "TaxAmount",
            "TimeUM",
            "AllocCode",
            "OldSource",
            "OldEquipment",
            "OldRevCode",
            "OldEMTrans",
            "OldComponentTypeCode",
            "OldComponent",
            "OldAsset",
            "OldCostCode",
            "OldEMCostType",
            "OldDescription",
            "OldGLTransAcct",
            "OldGLOffsetAcct",
            "OldReversalStatus",
            "OldOrigMth",
            "OldOrigEMTrans",
            "OldPRCo",
            "OldPREmployee",
            "OldAPCo",
            "OldAPTrans",
            "OldAPLine",
            "OldVendorGrp",
            "OldAPVendor",
            "OldAPRef",
            "OldWorkOrder",
            "OldWOItem",
            "OldMatlGroup",
            "OldINCo",
            "OldINLocation",
            "OldMaterial",
            "OldINStkUnitCost",
            "OldINStkECM",
            "OldINStkUM",
            "OldSerialNo",
            "OldUM",
            "OldUnits",
            "OldDollars",
            "OldUnitPrice",
            "OldHours",
            "OldPerECM",
            "OldTotalCost",
            "OldRevTransType",
            "OldJCCo",
            "OldJob",
            "OldPhaseGrp",
            "OldJCPhase",
            "OldJCCostType",
            "OldRevRate",
            "OldRevWorkUnits",
            "OldRevTimeUnits",
            "OldRevDollars",
            "OldOffsetGLCo",
            "OldRevUsedOnEquipCo",
            "OldRevUsedOnEquipGroup",
            "OldRevUsedOnEquip",
            "OldPartsStatusCode",
            "OldTaxType",
            "OldTaxCode",
            "OldTaxGroup",
            "OldTaxBasis",
            "OldTaxRate",
            "OldTaxAmount",
            "OldTimeUM",
            "OldAllocCode",
            "UniqueAttchID",
            "AutoUsage",
            "PRCrew",
            "OldPRCrew",
            "WOPartSeq"
        };

        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger)
            : base(systemConfig, logger)
        {
        }

        /// <summary>
        /// Runs once per squashed company configuration. Nothing is read until the caller starts
        /// enumerating the result.
        /// </summary>
        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            using (var conn = GetOpenConnection())
            {
                // Each company becomes an InClauseValue, so a list of three companies yields three
                // entries for the IN clause. An empty company list still passes an empty list.
                var results = conn.QueryForJObjectWithCustomFields(SqlString, new Dictionary<string, object> { { "@Co_List", companyConfigSquashed.Companies.Select(c => new DbConnectionExtensions.InClauseValue { Value = c }).ToList() } }, _excludedProperties);

                foreach (var obj in results)
                {
                    // JObject.FromObject converts each result into a JObject before it is yielded.
                    yield return JObject.FromObject(obj);
                }
            }
        }
    }
}
