/*
 * Pairs a state with its tax ID number, on top of the shared base fields.
 */
using System.ComponentModel.DataAnnotations;
using PriviNia.Core.ServiceDatabase;

namespace PriviNia.Partners.Sage100Contractor.Models
{
    public class StateTax : Sage100ContractorBase
    {
        public string State { get; set; }
        public string StateTaxIdNum { get; set; }
    }
}
