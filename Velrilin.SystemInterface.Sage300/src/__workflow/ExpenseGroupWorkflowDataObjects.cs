/*
 * Status sets for an expense-export workflow. An export file can be new, failed or
 * invoices_generated, a single item pending, failed or posted, and the whole workflow new,
 * invoicing, complete or canceled. The EnumMember values are the wire names, and every enum starts
 * at 1, so a zero default is not a valid status.
 */
using System.Xml.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Velrilin.SystemInterface.Sage300.__workflow {
    public enum ExpenseExportFileStatus {
        [System.Runtime.Serialization.EnumMember( Value = "new" )]
        New = 1,

        [System.Runtime.Serialization.EnumMember( Value = "failed" )]
        Failed = 2,

        [System.Runtime.Serialization.EnumMember( Value = "invoices_generated" )]
        InvoicesGenerated = 3,
    }

    public enum WorkflowItemStatus {
        [System.Runtime.Serialization.EnumMember( Value = "pending" )]
        Pending = 1,

        [System.Runtime.Serialization.EnumMember( Value = "failed" )]
        Failed = 2,

        [System.Runtime.Serialization.EnumMember( Value = "posted" )]
        Posted = 3
    }
}

namespace Velrilin.SystemInterface.Sage300 {
    /// <summary>
    /// WorkflowStatus sits in the parent namespace rather than __workflow, so it is reachable
    /// without importing __workflow.
    /// </summary>
    public enum WorkflowStatus {
        [System.Runtime.Serialization.EnumMember( Value = "new" )]
        New = 1,

        [System.Runtime.Serialization.EnumMember( Value = "invoicing" )]
        Invoicing = 2,

        [System.Runtime.Serialization.EnumMember( Value = "complete" )]
        Complete = 3,

        [System.Runtime.Serialization.EnumMember( Value = "canceled" )]
        Canceled = 4
    }
}
