/*
 * Internal kinds of data-object input, numbered implicitly from String as 0 up to StringToNumeric
 * as 6.
 */
namespace Velrilin.Attachments.Vista
{
    internal enum DataObjectInputType
    {
        String,
        Numeric,
        Date,
        Month,
        Time,
        Multipart,
        StringToNumeric,
    };
}
