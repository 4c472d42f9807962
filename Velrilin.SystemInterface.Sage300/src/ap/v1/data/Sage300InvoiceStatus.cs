/*
 * Per-invoice outcome read from create-and-post results; the wire names are capitalized "Failed"
 * and "Succeeded".
 */
using System.Runtime.Serialization;

namespace Velrilin.SystemInterface.Sage300.ap.v1.data {
    public enum Sage300InvoiceStatus {
        [EnumMember( Value = "Failed" )]
        Failed = 1,

        [EnumMember( Value = "Succeeded" )]
        Succeeded = 2
    }
}
