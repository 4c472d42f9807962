/*
 * Reads change-request subcontract header rows for one company and nests each header's detail rows
 * under a "__details" property. Two queries run, one for headers and one for details. Both filter
 * by company code and sort on the six columns that link a detail to its header. The joined
 * documents are handed out lazily, one at a time.
 */
using System.Collections.Generic;
using System.Data;
using Velrilin.Attachments.Spectrum.ConfigModels;
using GnetLogger;
using Newtonsoft.Json.Linq;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ap._1.sc_change_orders
{
    public class ScChangeOrdersDataReader : SpectrumDataReaderBase
    {
        /// <summary>
        /// NOLOCK reads without taking shared locks, so uncommitted rows can appear. The ORDER BY
        /// uses the six columns the child query joins on.
        /// </summary>
        private string primaryQuery = @"SELECT * FROM VN_CHNG_REQ_SUB_HDR_MC WITH (NOLOCK)
                                WHERE Company_Code = @CompanyCode 
                                ORDER BY Company_Code, Customer_Code, Job_Number, Change_Request_Number, Subcontractor_Code, Subcontract_Number";

        /// <summary>
        /// The inner join keeps only details that have a header. Ordering by the header key and
        /// then by phase, cost type and bid item keeps each header's details together and sorted.
        /// </summary>
        private string childQuery = @"SELECT det.* 
                                FROM VN_CHNG_REQ_SUB_HDR_MC hdr WITH (NOLOCK)
                                INNER JOIN VN_CHNG_REQ_SUB_DET_MC det WITH (NOLOCK)
                                ON hdr.Company_Code = det.Company_Code
                                AND hdr.Customer_Code = det.Customer_Code
                                AND hdr.Job_Number = det.Job_Number
                                AND hdr.Change_Request_Number = det.Change_Request_Number
                                AND hdr.Subcontractor_Code = det.Subcontractor_Code
                                AND hdr.Subcontract_Number = det.Subcontract_Number
                                WHERE det.Company_Code = @CompanyCode
                                ORDER BY det.Company_Code, det.Customer_Code, det.Job_Number, det.Change_Request_Number, det.Subcontractor_Code, det.Subcontract_Number, det.Phase_Code, det.Cost_Type, det.Bid_Item_Code";
        public ScChangeOrdersDataReader(SpectrumSystemConfig systemConfig, ILogger logger) : base(systemConfig, logger, null)
        {
        }

        protected override IEnumerable<JToken> GetSpectrumObjects(SpectrumCompanyConfig systemConfigSpectrumCompanyConfig, IDbConnection connection)
        {
            var result = QueryToJObjectEnumerable(primaryQuery, systemConfigSpectrumCompanyConfig, connection);

            // A header and a detail match only when all six key columns are equal under
            // JToken.DeepEquals, which compares token type as well as value; for example, a string
            // "100" and an integer 100 do not match. The key columns are removed from each nested
            // detail because the parent already holds them.
            var sccorder = JoinParentAndChildren(
            result,
            new ChildForJoin
            {
                Child = QueryToJObjectEnumerable(childQuery, new { CompanyCode = systemConfigSpectrumCompanyConfig.CompanyCode}, connection),
                ParentPropertyNameToCreate = "__details",
                ChildPropertiesToRemove = new[] { "Company_Code", "Customer_Code", "Job_Number", "Change_Request_Number", "Subcontractor_Code", "Subcontract_Number" },
                Match = (p, c) => JToken.DeepEquals(p["Company_Code"], c["Company_Code"]) && 
                                  JToken.DeepEquals(p["Customer_Code"], c["Customer_Code"]) &&
                                  JToken.DeepEquals(p["Job_Number"], c["Job_Number"]) &&
                                  JToken.DeepEquals(p["Change_Request_Number"], c["Change_Request_Number"]) &&
                                  JToken.DeepEquals(p["Subcontractor_Code"], c["Subcontractor_Code"]) && 
                                  JToken.DeepEquals(p["Subcontract_Number"], c["Subcontract_Number"])
            });

            // Because of the yield, this method is an iterator, so neither query runs until a
            // caller starts enumerating.
            foreach (var doc in sccorder)
            {
                yield return doc;
            }
        }
    }
}
