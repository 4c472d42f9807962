/*
 * Location entity with an object id and name, optionally linked to an employee through
 * EmployeeSdbId and the Exployee navigation.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.Sage100Contractor.Models
{
    public class Location : Sage100ContractorBase
    {
        public string ObjectID { get; set; }

        public string LocationName { get; set; }

        [ForeignKey("EmployeeSdbId")]
        public PriviNia.Partners.Sage100Contractor.Models.Employee Exployee { get; set; }
        public int? EmployeeSdbId { get; set; }

    }
}
