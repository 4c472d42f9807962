/*
 * Adds a PR end date filter string to the lookback settings. DataReader parses it only when no
 * lookback start applies.
 */
using Velrilin.Attachments.Vista.shared.data_reader;

namespace Velrilin.Attachments.Vista.pr.v2.time_batches
{
    public class DataReaderConfig : DataReaderLookbackPeriodConfig
    {
        public string PREndDateFilter { get; set; }
    }
}
