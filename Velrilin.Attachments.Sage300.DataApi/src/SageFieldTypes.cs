namespace Velrilin.Attachments.Sage300.DataApi
{
    /// <summary>
    /// Kind of one section of a formatted Sage column (CTL_TS__SECTIONS.Type).
    /// </summary>
    internal enum SageFieldTypes
    {
        Alpha,
        Numeric
    }
}
