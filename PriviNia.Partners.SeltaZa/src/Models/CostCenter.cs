/*
 * Flat cost center record holding contact details, a second shipping address block, five free user
 * slots and two bank account codes; every field is a string with no length cap in this class.
 */
using System.ComponentModel.DataAnnotations;

namespace PriviNia.Partners.SeltaZa.Models
{
    /// <summary>
    /// Cost center record; it inherits its identity and sync flags from SeltaZaBase.
    /// </summary>
    public class CostCenter : SeltaZaBase
    {
        public string CostCenterDescription { get; set; }

        public string Status { get; set; }

        /// <summary>
        /// Main address block; ShipAddress1 through ShipPhone hold a separate address, so changing
        /// one block leaves the other as it was.
        /// </summary>
        public string Address1 { get; set; }

        public string Address2 { get; set; }

        public string City { get; set; }

        public string State { get; set; }

        /// <summary>
        /// Zip and phone values are strings, so leading zeros and dashes are kept as given.
        /// </summary>
        public string Zip { get; set; }

        public string Phone { get; set; }

        public string Contact { get; set; }

        public string Fax { get; set; }

        public string CostCenterID { get; set; }

        public string WebAddress { get; set; }

        public string Email { get; set; }

        public string ShipAddress1 { get; set; }

        public string ShipAddress2 { get; set; }

        public string ShipCity { get; set; }

        public string ShipState { get; set; }

        public string ShipZip { get; set; }

        public string ShipPhone { get; set; }

        /// <summary>
        /// Five generic slots with no fixed meaning in this class.
        /// </summary>
        public string UserDefined1 { get; set; }
        public string UserDefined2 { get; set; }
        public string UserDefined3 { get; set; }
        public string UserDefined4 { get; set; }
        public string UserDefined5 { get; set; }
        public string APBankAccount { get; set; }
        public string PRBankAccount { get; set; }
        public string EntityCode { get; set; }
    }
}
