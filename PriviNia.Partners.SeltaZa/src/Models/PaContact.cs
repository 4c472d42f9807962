/*
 * Contact person with name parts, a ConcatName, three email slots, a status and several contact
 * flags; PaAddress, PaPhone and CrContact each point to it by key.
 */
using System.Web;

namespace PriviNia.Partners.SeltaZa.Models
{
    public class PaContact : SeltaZaBaseWithoutCompanyCode
    {
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public string CSuffix { get; set; }
        public string ConcatName { get; set; }
        public string Title { get; set; }
        public string Remarks { get; set; }
        public string Email1 { get; set; }
        public string Email2 { get; set; }
        public string Email3 { get; set; }
        public string OperatorID { get; set; }
        /// <summary>
        /// AddrID and PhoneID are nullable ints with no navigation property here, so this class
        /// does not load the related rows itself.
        /// </summary>
        public int? AddrID { get; set; }
        public int? PhoneID { get; set; }
        public string Status { get; set; }
        public string EmployeeContact { get; set; }
        public string DefaultJobContact { get; set; }
        public string SampleContact { get; set; }

    }
}
