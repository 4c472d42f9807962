using Velrilin.Attachments.Vista.shared.data_reader;

namespace Velrilin.Attachments.Vista.ap.v2.invoices
{
    /// <summary>
    /// Settings for the invoice reader: the lookback period first, else the oldest Mth to read.
    /// </summary>
    public class DataReaderConfig : DataReaderLookbackPeriodConfig
    {
        public string MthFilter { get; set; }
    }
}
