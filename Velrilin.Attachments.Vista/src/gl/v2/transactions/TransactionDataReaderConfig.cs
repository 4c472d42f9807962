using Velrilin.Attachments.Vista.shared.data_reader;

namespace Velrilin.Attachments.Vista.gl.v2.transactions
{
    /// <summary>
    /// Settings for the GL transaction reader: the oldest Mth to read and a comma-separated list
    /// of GL accounts.
    /// </summary>
    public class TransactionDataReaderConfig : DataReaderLookbackPeriodConfig
    {
        public string MthFilter { get; set; }
        public string GLAcctFilter { get; set; }
    }
}
