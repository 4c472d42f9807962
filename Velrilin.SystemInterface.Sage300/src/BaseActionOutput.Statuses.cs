/*
 * Status sets for queued actions and their outputs, plus an interface for objects that carry a
 * workflow id. The EnumMember values give the lowercase wire names, and numbering starts at 1, so
 * 0 names no status.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Velrilin.SystemInterface.Sage300 {
    public enum ActionStatus {
        [EnumMember( Value = "queued" )]
        Queued = 1,

        [EnumMember( Value = "failed" )]
        Failed = 2,

        [EnumMember( Value = "successful" )]
        Successful = 3
    }

    public enum ActionOutputStatus {
        [EnumMember( Value = "successful" )]
        Successful = 1,

        [EnumMember( Value = "failed" )]
        Failed = 2
    }

    public interface IWorkflowObject {
        string WorkflowId { get; set; }
    }
}
