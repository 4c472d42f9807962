/*
 * Holds a job's descriptive, address and contract fields as plain strings plus optional start and
 * end dates; it has no navigation properties, so MasterJob, CustomerCode and Project_Manager are
 * stored only as text.
 */
using System;

namespace PriviNia.Partners.SeltaZa.Models
{
    public class Job : SeltaZaBase
    {
        public string MasterJob { get; set; }
        public string Division { get; set; }
        public string JobDescription { get; set; }
        public string Phone { get; set; }
        public string CustomerCode { get; set; }
        public string StatusCode { get; set; }
        public string CostCenter { get; set; }

        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string ZipCode { get; set; }
        public string ContractNum { get; set; }
        public string JobType { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public string Project_Manager { get; set; }
    }
}
