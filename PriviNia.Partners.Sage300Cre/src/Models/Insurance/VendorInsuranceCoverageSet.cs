/*
 * A named, numbered group of coverages; each VendorInsuranceCoverage may point to one through its
 * nullable VendorInsuranceCoverageSetSdbId.
 */
using System.ComponentModel.DataAnnotations.Schema;
using PriviNia.Partners.Sage300Cre.Models.Timberline;

namespace PriviNia.Partners.Sage300Cre.Models.Insurance
{
    public class VendorInsuranceCoverageSet : Sage300CreBase
    {
        public string Name { get; set; }

        public string Description { get; set; }

        public string Number { get; set; }
    }
}
