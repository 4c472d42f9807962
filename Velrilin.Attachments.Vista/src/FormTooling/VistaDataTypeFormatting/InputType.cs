/*
 * Lists input kinds with implicit values, from Text = 0 through StringToNumeric = 6.
 */
namespace Velrilin.Attachments.Vista.FormTooling.VistaDataTypeFormatting
{
    public enum InputType
    {
        Text,
        Numeric,
        DateType,
        Period,
        Time,
        MultiPart,
        StringToNumeric
    }
}
