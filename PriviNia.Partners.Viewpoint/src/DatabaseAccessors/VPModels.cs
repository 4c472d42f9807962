/*
 * Enumerations for conformed tracking record kinds, Viewpoint bill and batch type codes, and batch
 * status values.
 */
namespace PriviNia.Partners.Viewpoint.DatabaseAccessors
{
    public enum ConformedTrackingType
    {
        ApInvoice,
        ArInvoice,
        EquipmentUsage,
        MaterialUsage,
        TimeEntry
    }

    public enum ViewpointBillType
    {
        APUI,

        APUL,

        APHB,

        ARBH,

        ARBL,

        JCCB,

        EMBF,

        PRTB,

        ARCM,

        POHB,

        POIB,

    }

    public enum BatchStatus
    {
        Open,
        ValidationInProgress,
        Errors,
        Validated,
        UpdateInProgress,
        Updated,
        Canceled,
        /// <summary>
        /// Open through Canceled take 0 to 6 implicitly, while this member is set to 25. Numeric
        /// statuses must match these exact values.
        /// </summary>
        ValidatedWithWarnings = 25,
    }
}
