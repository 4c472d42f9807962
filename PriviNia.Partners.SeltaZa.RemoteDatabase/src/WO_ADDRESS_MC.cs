/*
 * Holds a work-order ship-to address as plain strings, with Company_Code and Ship_To_ID marked by
 * UniqueIdentifier. The class declares no Key, Required or StringLength attributes, so
 * DataAnnotations validation puts no presence or length limit on any field.
 */
using System.ComponentModel.DataAnnotations;
using System.Web;
using PriviNia.Core.RecordProcessor;

namespace PriviNia.Partners.SeltaZa.RemoteDatabase
{
    public class WO_ADDRESS_MC
    {
        [UniqueIdentifier]
        public string Company_Code { get; set; }
        [UniqueIdentifier]
        public string Ship_To_ID { get; set; }
        public string Ship_To_Name { get; set; }
        public string Ship_To_Customer_Code { get; set; }
        public string Ship_To_Address1 { get; set; }
        public string Ship_To_Address2 { get; set; }
        public string Ship_To_City { get; set; }
        public string Ship_To_State { get; set; }
        public string Ship_To_Zip_Code { get; set; }
        public string Ship_To_Phone1 { get; set; }
        public string Ship_To_Phone2 { get; set; }
        public string Status { get; set; }
    }
}
