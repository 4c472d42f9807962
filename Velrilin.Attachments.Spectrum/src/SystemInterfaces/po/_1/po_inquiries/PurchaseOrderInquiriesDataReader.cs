/*
 * Reads purchase order inquiry totals for one company directly from the PO_INQUIRY_V_MC view with
 * inline SQL, returning Ordered, Received and Outstanding values for each PO.
 */
using System.Collections.Generic;
using System.Data;
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.ConfigModels;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.po._1.po_inquiries
{
    public class PurchaseOrderInquiriesDataReader: SpectrumDataReaderBase
    {
        public PurchaseOrderInquiriesDataReader(SpectrumSystemConfig systemConfig, ILogger logger) 
            : base(systemConfig, logger)
        {
        }

        protected override IEnumerable<JToken> GetSpectrumObjects(SpectrumCompanyConfig systemConfigSpectrumCompanyConfig, 
            IDbConnection connection)
        {
            // Line_Extension_List1 and Received_Extension are aliased as Ordered and Received in
            // the output. WITH (NOLOCK) reads without shared locks, so rows from uncommitted
            // transactions can appear.
            const string query =
                "SELECT [Company_Code],\r\n" +
                "                               [PO_Number], \r\n" +
                "                               [Line_Extension_List1] AS Ordered, \r\n" +
                "                               [Received_Extension] AS Received, \r\n" +
                "                               [Outstanding]\r\n" +
                "              FROM [PO_INQUIRY_V_MC] WITH (NOLOCK)\r\n" +
                "              WHERE Company_Code = @CompanyCode";
            // The CompanyCode property of the anonymous object binds the @CompanyCode parameter by
            // name.
            return QueryToJObjectEnumerable(query, new {CompanyCode = systemConfigSpectrumCompanyConfig.CompanyCode}, connection);
        }
    }
}
