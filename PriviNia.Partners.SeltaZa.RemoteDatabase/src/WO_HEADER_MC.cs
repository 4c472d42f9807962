/*
 * Holds a work-order header as strings, with Company_Code and WO_Number marked by
 * UniqueIdentifier. Every field, status codes included, is a string without Key, Required or
 * length attributes.
 */
using System.ComponentModel.DataAnnotations;
using System.Web;
using PriviNia.Core.RecordProcessor;

namespace PriviNia.Partners.SeltaZa.RemoteDatabase
{
    public class WO_HEADER_MC
    {
        [UniqueIdentifier]
        public string Company_Code { get; set; }
        [UniqueIdentifier]
        public string WO_Number { get; set; }
        public string Contract_Number { get; set; }
        public string Hold_Status { get; set; }
        public string Bill_Customer_Code { get; set; }
        public string WO_Job_Number { get; set; }
        public string Summary_Description { get; set; }
        public string WO_Job_Division { get; set; }
        public string Dispatch_Status_Code { get; set; }
    }
}
