/*
 * A Flags enum whose powers of two can be combined, so J | S has the value 5 and HasFlag can test
 * each member separately.
 */
namespace Velrilin.Attachments.Vista.IntTests.ActionProcessorTests.pr.v2.time_batch_entries
{
    using Velrilin.Attachments.Vista.FormToolingV2;

    using System;
    using FormToolingV2;

    [Flags]
    public enum TimeBatchEntryType
    {
        J = 1,
        M = 2,
        S = 4
    }
}
