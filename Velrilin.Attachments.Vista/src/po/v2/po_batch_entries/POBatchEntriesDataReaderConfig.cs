/*
 * Settings for a data reader over PO batch entries: the base lookback-period settings plus an
 * order date filter kept as text.
 */
using Dapper;
using GnetLogger;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.shared;
using System.Data.SqlClient;
using Velrilin.Attachments.Vista.shared.data_reader;

namespace Velrilin.Attachments.Vista.po.v2.po_batch_entries
{
    public class POBatchEntriesDataReaderConfig : DataReaderLookbackPeriodConfig
    {
        public string OrderDateFilter { get; set; }
    }
}
