/*
 * Holds a tax entity record: its number, name, remit-to address, rate, optional billing limit and
 * notes, on top of the shared base fields.
 */
using System.ComponentModel.DataAnnotations;
using PriviNia.Core.ServiceDatabase;

namespace PriviNia.Partners.Sage100Contractor.Models
{
    public class TaxEntity : Sage100ContractorBase
    {
        public int? TaxEntityNum { get; set; }

        public string EntityName { get; set; }

        public string RemitTo { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
        /// <summary>
        /// TaxRate, BillingLimit and LimitType are nullable, so a missing value stays null instead
        /// of becoming zero.
        /// </summary>
        public decimal? TaxRate { get; set; }
        public decimal? BillingLimit { get; set; }
        public int? LimitType { get; set; }
        public string Notes { get; set; }
    }
}
