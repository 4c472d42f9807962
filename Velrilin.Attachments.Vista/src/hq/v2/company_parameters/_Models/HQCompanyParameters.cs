/*
 * Declares an internal model with a single integer vendor group property.
 */
namespace Velrilin.Attachments.Vista.hq.v2.company_parameters._Models
{
    class HQCompanyParameters
    {
        public int VendorGroup { get; set; }
    }
}
