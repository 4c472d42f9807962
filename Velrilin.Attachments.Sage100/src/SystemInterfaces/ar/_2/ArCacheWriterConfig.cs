/*
 * Configuration for the AR version 2 cache writer: one Enable switch per source table, grouped
 * under ApiConfig, with each Description naming the table and the target it feeds. The constructor
 * fills in all four groups, so each switch is present and stays false until set.
 */
using PriviNia.Core.ConfigModels;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace Velrilin.Attachments.Sage100.SystemInterfaces.ar._2
{
    public class ArCacheWriterConfig : ConfigBase
    {
        public ArCacheWriterConfig()
        {
            ApiConfig = new Api() { Jobs = new Jobs(), JobTypes = new JobTypes(), Clients = new Clients(), ClientTypes = new ClientTypes() };
        }
        [Title("sage100/ar/2")]
        public Api ApiConfig { get; set; }
    }
    /// <summary>
    /// These classes sit at namespace level, so code elsewhere in this namespace gets these types,
    /// while ArActionProcessorConfig sees only its own nested ones with the same names.
    /// </summary>
    public class Api
    {
        [Title("3-5 Jobs (Accounts Receivable)")]
        public Jobs Jobs { get; set; }
        [Title("Job Types")]
        public JobTypes JobTypes { get; set; }
        [Title("Receivable Clients")]
        public Clients Clients { get; set; }
        [Title("Client Types")]
        public ClientTypes ClientTypes { get; set; }
    }
    public class Jobs
    {
        [Description("actrec -> sage100/ar/2/jobs")]
        public bool Enable { get; set; }
    }
    public class Clients
    {
        [Description("reccln -> sage100/ar/2/clients")]
        public bool Enable { get; set; }
    }
    public class JobTypes
    {
        [Description("jobtyp -> sage100/ar/2/job_types")]
        public bool Enable { get; set; }
    }
    public class ClientTypes
    {
        [Description("clntyp -> sage100/ar/2/client_types")]
        public bool Enable { get; set; }
    }
}
