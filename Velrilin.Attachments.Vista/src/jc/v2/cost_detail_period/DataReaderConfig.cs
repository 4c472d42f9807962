/*
 * Adds the month filter string that DataReader reads when no lookback period is set.
 */
using Velrilin.Attachments.Vista.shared.data_reader;

namespace Velrilin.Attachments.Vista.jc.v2.cost_detail_period
{
    public class DataReaderConfig: DataReaderLookbackPeriodConfig
    {
        public string MthFilter { get; set; }
    }
}
