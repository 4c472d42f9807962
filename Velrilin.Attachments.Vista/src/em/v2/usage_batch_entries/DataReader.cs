/*
 * Reads rows from the EMBF table for each configured company and yields them one at a time as JSON
 * objects. One connection serves every company, the same parameterized query runs once per company
 * with a fixed column list passed alongside, and each result goes through JObject.FromObject. As
 * an iterator, it opens no connection until the caller starts enumerating.
 */
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using System.Collections.Generic;

namespace Velrilin.Attachments.Vista.em.v2.usage_batch_entries
{
  public class DataReader : DataReaderBase
  {
      public const string Pointer = Constants.usage_batch_entries.ObjectCacheEndpoint;

    #region SQL Definitions

    /// <summary>
    /// NOLOCK lets the read proceed without waiting on writers, so uncommitted rows can appear.
    /// Only rows whose Source is 'EMRev' are selected, and the ORDER BY keeps each company's rows
    /// in month, batch and sequence order.
    /// </summary>
    private const string EntrySql = @"SELECT * FROM [EMBF] WITH (NOLOCK) 
                                          WHERE Co = @co AND Source = 'EMRev'
                                          ORDER BY Co, Mth, BatchId, BatchSeq";
    #endregion

    public DataReader(ViewpointSystemConfig systemConfig, GnetLogger.ILogger logger) : base(systemConfig, logger)
    {
    }

    /// <summary>
    /// The same list goes to the query helper for every company's query.
    /// </summary>
    private readonly List<string> exclusions = new List<string> { "AllocCode", "APCo", "APLine", "APRef", "APTrans", "APVendor",
    "Asset", "AutoUsage", "CurrentTotalHourMeter", "CurrentTotalOdometer", "Dollars", "GLTransAcct", "Hours", "INCo",
    "INLocation", "INStkECM", "INStkUM", "INStkUnitCost", "Material", "MatlGroup", "MeterHrs", "MeterMiles",
    "MeterReadDate", "MeterTrans", "OldAllocCode", "OldAPCo", "OldAPLine", "OldAPRef", "OldAPTrans", "OldAPVendor"
    , "OldAsset", "OldCurrentTotalHourMeter", "OldCurrentTotalOdometer", "OldDollars", "OldGLTransAcct", "OldHours"
    , "OldINCo", "OldINLocation", "OldINStkECM", "OldINStkUM", "OldINStkUnitCost", "OldMaterial", "OldMatlGroup"
    , "OldMeterHrs", "OldMeterMiles", "OldMeterReadDate", "OldMeterTrans", "OldOrigEMTrans", "OldOrigMth"
    , "OldPartsStatusCode", "OldPerECM", "OldPRCrew", "OldPreviousTotalHourMeter", "OldPreviousTotalOdometer"
    , "OldReplacedHourReading", "OldReplacedOdoReading", "OldReversalStatus", "OldRevTransType", "OldSerialNo"
    , "OldTaxAmount", "OldTaxBasis", "OldTaxCode", "OldTaxGroup", "OldTaxRate", "OldTaxType", "OldTotalCost"
    , "OldUnitPrice", "OldUnits", "OldVendorGrp", "OrigEMTrans", "OrigMth", "PartsStatusCode", "PerECM", "PRCrew"
    , "PreviousTotalHourMeter", "PreviousTotalOdometer", "ReplacedHourReading", "ReplacedOdoReading"
    , "ReversalStatus", "SerialNo", "TaxAmount", "TaxBasis", "TaxCode", "TaxGroup", "TaxRate", "TaxType", "TotalCost"
    , "UnitPrice", "Units", "VendorGrp", "WOPartSeq" };
    protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
    {
      // The using block disposes the connection when enumeration ends or when the caller disposes
      // the enumerator early.
      using (var connection = GetOpenConnection())
      {
        foreach (var co in companyConfigSquashed.Companies)
        {
          // The @co parameter is rebound for each company, and an empty Companies list yields
          // nothing.
          var emReveraalEntries = connection.QueryForJObjectWithCustomFields(EntrySql, new Dictionary<string, object> { { "@co", co } }, exclusions);
          foreach (var arapEntry in emReveraalEntries)
          {
            yield return JObject.FromObject(arapEntry);
          }
        }
      }
    }
  }
}
