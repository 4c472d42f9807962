/*
 * Reads rejected invoice headers for one company through InvoicesDataReaderBase. Neither child
 * hook is overridden, so the base skips the join and yields each row of the view as it is, with
 * every column that SELECT * returns.
 */
using GnetLogger;
using Velrilin.Attachments.Spectrum.ConfigModels;
using Velrilin.Attachments.Spectrum.Connections;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ap._1.rejected_invoices
{
    public class RejectedInvoicesDataReader : InvoicesDataReaderBase
    {
        public RejectedInvoicesDataReader(SpectrumSystemConfig systemConfig, ILogger logger) : base(systemConfig, logger) { }

        protected override string GetHeaderSQL()
        {
            return @"SELECT * FROM VN_REJECTED_INVOICES_MC with(NOLOCK)
                     WHERE Company_Code = @CompanyCode
                     ORDER BY Company_Code, Vendor_Code, Invoice_Number, Invoice_Type_Code";
        }
    }
}
