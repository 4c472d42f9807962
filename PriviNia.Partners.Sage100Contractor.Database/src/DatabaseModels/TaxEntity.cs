/*
 * Maps one row of the taxent table, holding a tax entity's name, remittance address, rate and
 * billing limit. The rate and the limit are nullable, so either may be absent, and LimitType is a
 * raw string that this class does not interpret.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.Sage100Contractor.Database.DatabaseModels
{
    [Table("taxent")]
    public class TaxEntity
    {
        [Column("[_idnum]")]
        public System.Guid? Id { get; set; }


        [Column("[recnum]")]
        public System.Int32? TaxEntityNum { get; set; }


        [Column("[entnme]")]
        public string EntityName { get; set; }
        [Column("[paynme]")]
        public string RemitTo { get; set; }
        [Column("[addrs1]")]
        public string Address1 { get; set; }
        [Column("[addrs2]")]
        public string Address2 { get; set; }
        [Column("[ctynme]")]
        public string City { get; set; }
        [Column("[state_]")]
        public string State { get; set; }
        [Column("[zipcde]")]
        public string Zip { get; set; }
        [Column("[taxrt1]")]
        public System.Nullable<System.Decimal> TaxRate { get; set; }
        /// <summary>
        /// Only the first rate and limit columns, taxrt1 and limit1, are mapped here, along with
        /// lmtyp1.
        /// </summary>
        [Column("[limit1]")]
        public System.Nullable<System.Decimal> BillingLimit { get; set; }
        [Column("[lmtyp1]")]
        public string LimitType { get; set; }


        [Column("[ntetxt]")]
        public string Notes { get; set; }




    }
}
