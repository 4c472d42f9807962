/*
 * Adds a month filter string to the lookback period settings.
 */
using Velrilin.Attachments.Vista.shared.data_reader;

namespace Velrilin.Attachments.Vista.jc.v2.cost_detail
{
    public class DataReaderConfig : DataReaderLookbackPeriodConfig
    {
        public string MthFilter { get; set; }
    }
}
