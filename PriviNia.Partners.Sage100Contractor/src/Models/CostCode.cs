using System.ComponentModel.DataAnnotations.Schema;
using PriviNia.Core.ObjectRepository;

namespace PriviNia.Partners.Sage100Contractor.Models
{
    /// <summary>
    /// A cost code; ObjectRef holds the code (for example "1.000"), by which the repository finds
    /// it.
    /// </summary>
    public class CostCode : Sage100ContractorBase, IObjectRef
    {
        [PrimaryIdentifier]
        public string ObjectRef { get; set; }

        public string Desc { get; set; }
        public string Memo { get; set; }
        public string WorkersCompCode1Ref { get; set; }

        /// <summary>
        /// The division's Id; the upload processor resolves it to the division's service key.
        /// </summary>
        public string CostDivisionRef { get; set; }

        [ForeignKey("CostDivision")]
        public int? CostDivisionRef_ServiceId { get; set; }
        public Division CostDivision { get; set; }
    }
}
