/*
 * Defines the config schema for the GL v2 action processor. ApiConfig groups the on/off switches
 * for each resource, and the Title and Description attributes label them with the resource paths.
 * ActionProcessor reads each switch and enables the handler when its section is missing.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;
using PriviNia.Core.SystemInterface;

namespace Velrilin.Attachments.Vista.gl.v2;

public class ActionProcessorConfig : QueuedActionHandlerServiceConfigV2
{
    /// <summary>
    /// ActionProcessor reads this property through null propagation, so leaving it out enables
    /// every handler.
    /// </summary>
    [Title("vista/gl/2")]
    public Api ApiConfig { get; set; }
    public class trans_batches
    {
        [Description("vista/gl/2/trans_batches/add")]
        public bool Enable_add { get; set; }
        [Description("vista/gl/2/trans_batches/upsert")]
        public bool Enable_upsert { get; set; }
    }

    public class trans_batch_entries
    {
        [Description("vista/gl/2/trans_batch_entries/add")]
        public bool Enable_add { get; set; }        
        
        /// <summary>
        /// Although the description marks it deprecated, ActionProcessor still reads this flag to
        /// gate the add_many registration.
        /// </summary>
        [Description("[Deprecated] vista/gl/2/trans_batch_entries/add_many")]
        public bool Enable_add_many { get; set; }

        [Description("vista/gl/2/trans_batch_entries/add_many_v2")]
        public bool Enable_add_many_v2 { get; set; }
    }

    public class transactions
    {
        [Description("vista/gl/2/transactions/refresh_cache")]
        public bool Enable_refresh_cache { get; set; }
    }

    /// <summary>
    /// Any of these sections may be null. ActionProcessor then treats every switch in that section
    /// as true.
    /// </summary>
    public class Api
    {
        [Title("Transaction Batches")]
        public trans_batches TransBatches { get; set; }

        [Title("Transaction Batch Entries")]
        public trans_batch_entries TransBatchEntries { get; set; }

        [Title("Transactions")]
        public transactions Transactions { get; set; }
    }
}
