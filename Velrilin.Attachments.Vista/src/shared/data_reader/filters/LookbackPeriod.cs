/*
 * Lookback choices whose numeric value equals the month count; None is 0, the enum default.
 */
using System.Runtime.Serialization;

namespace Velrilin.Attachments.Vista.shared.data_reader.filters
{
    public enum LookbackPeriod
    {
        [EnumMember(Value = "3 Months")]
        ThreeMonths = 3,
        [EnumMember(Value = "12 Months")]
        TwelveMonths = 12,
        None = 0
    }

}
