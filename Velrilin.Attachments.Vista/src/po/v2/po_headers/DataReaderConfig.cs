/*
 * Adds a free-text order-date cutoff to the lookback period settings for header reads.
 */
using Velrilin.Attachments.Vista.shared.data_reader;
using System.Web;

namespace Velrilin.Attachments.Vista.po.v2.po_headers
{
    public class DataReaderConfig : DataReaderLookbackPeriodConfig
    {
        public string OrderDateFilter { get; set; }
    }
}
