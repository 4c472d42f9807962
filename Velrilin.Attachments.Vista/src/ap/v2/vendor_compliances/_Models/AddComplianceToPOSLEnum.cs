/*
 * Has no access modifier, so it is internal to its assembly; its values are explicit and skip 66.
 */
namespace Velrilin.Attachments.Vista.ap.v2.vendor_compliances._Models
{
    enum AddComplianceToPOSLEnum
    {
        Add =65,
        Change=67,
        Delete=68
    }
}
