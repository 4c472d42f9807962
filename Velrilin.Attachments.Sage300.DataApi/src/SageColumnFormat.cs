/*
 * Holds a column's anchored validation regex and its '#'-placeholder display mask.
 */
namespace Velrilin.Attachments.Sage300.DataApi
{
    public struct SageColumnFormat
    {
        public string Regex { get; set; }
        public string Format { get; set; }
    }
}
