/*
 * A named compliance record with a description and a note; SubcontractVendorCompliance points to
 * it through its nullable VendorComplianceSdbId.
 */
using System.ComponentModel.DataAnnotations.Schema;
using PriviNia.Partners.Sage300Cre.Models.Timberline;

namespace PriviNia.Partners.Sage300Cre.Models.Insurance
{
    public class VendorCompliance : Sage300CreBase
    {
        public string Name { get; set; }

        public string Description { get; set; }

        public string Note { get; set; }
    }
}
