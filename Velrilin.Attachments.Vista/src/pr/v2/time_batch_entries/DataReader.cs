/*
 * Holds a set of integer sequence constants and a reader configuration that adds a string
 * PREndDateFilter setting to the lookback-period settings it inherits.
 */
using System.Data.SqlClient;
using GnetLogger;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.ExtensionMethods;
using Newtonsoft.Json.Linq;
using Velrilin.Core;
using Velrilin.Attachments.Vista.shared.data_reader;

namespace Velrilin.Attachments.Vista.pr.v2.time_batch_entries
{
    /// <summary>
    /// The members are const, so their values are compiled into each caller, and changing one
    /// requires rebuilding the code that uses it.
    /// </summary>
    public class FormSequenceConstants
    {
        public const int JOB_SEQ = 20;
        public const int JOB_STATE_SEQ = 124;
        public const int JOB_TAX_STATE_SEQ = 123;
        public const int EMP_INS_STATE_SEQ = 103;
        public const int EMP_TAX_STATE_SEQ = 104;
        public const int SM_WORK_ORDER_SEQ = 52;
        public const int PR_STATE_SEQ = 58;
        public const int EMP_UNEMP_STATE_SEQ = 107;

    }
    public class DataReaderConfig : DataReaderLookbackPeriodConfig
    {
        public string PREndDateFilter { get; set; }
    }
}
