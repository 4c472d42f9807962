/*
 * Lists named SQL actions to run over one connection string, each with a kind, SQL text and an
 * optional timeout.
 */
using System.Collections.Generic;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace PriviNia.Core.ConfigModels.DataDirect
{
    public class DataDirectConfig
    {
        public string ConnectionString { get; set; }

        public RemoteDatabaseQueryConnection ConnectionType { get; set; }
        public List<Action> Actions { get; set; }
    }

    public class Action
    {
        public string Code { get; set; }
        public ActionKind Kind { get; set; }
        public string SqlText { get; set; }
        /// <summary>
        /// Nullable, so an action may leave the timeout unset.
        /// </summary>
        public int? SqlTimeout { get; set; }
    }
}
