/*
 * Per-record-type sync switches: whether records are shared, whether this system's records may
 * update others, and whether to match records by business key before inserting. It also holds the
 * key columns, an optional C# script over the SQL generator, and whether to insert, update or
 * both.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;
using Newtonsoft.Json;

namespace PriviNia.Core.ConfigModels.Synchronizer
{
    public class SyncOptions
    {
        [Title("Sync?")]
        [Description("If true, this type of record will be made available to other systems")]
        public virtual bool Sync { get; set; }

        [Title("Is this system the \"System of Record\" for this type of record?")]
        [Description("If false, records from this system will not be allowed to update data from other systems.")]
        public virtual bool IsSystemOfRecord { get; set; }

        [Title("Attempt to match records between systems using business keys")]
        [Description(
            "If true, the system will use business keys to attempt and create mappings between objects in different systems  before new records are inserted.")]
        public virtual bool MatchOnBusinessKeys { get; set; }

        /// <summary>
        /// Has no default, so it stays null until it is configured or read from JSON.
        /// </summary>
        [Title("Business key options")]
        public virtual BusinessKeyOptions[] BusinessKeyOptions { get; set; }

        [Title("Relationship script")]
        [Description(
            "A C# script that you can use to override the Sql Generator behaviors. The available globals are: Relationship (a reference to the SQL generator), ServiceRunner (the service runner that is currently executing the SQL generator) and Logger (a logger available for you to write messages to the logs.)")]
        public virtual string CSharpScript { get; set; }

        /// <summary>
        /// Nullable yet initialized to Both; Json.NET leaves the initializer in place when the key
        /// is missing, but an explicit null stores null.
        /// </summary>
        [Title("Insert/update toggle")]
        [Description("Set this variable to run inserts, updates, or both (defaults to both.)")]
        public SyncRunnerOptions? SyncRunnerOption { get; set; } = SyncRunnerOptions.Both;
    }
}
