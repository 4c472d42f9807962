/*
 * Address row with two street lines, city, state, zip, country, type, display and remark text,
 * optionally owned by a PaContact.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.SeltaZa.Models
{
    public class PaAddress : SeltaZaBaseWithoutCompanyCode
    {
        public string Addr1 { get; set; }

        public string Addr2 { get; set; }

        public string AddrCity { get; set; }

        public string AddrState { get; set; }

        public string AddrZip { get; set; }

        public string AddrCountry { get; set; }

        public string AddrType { get; set; }

        public string AddrDisplay { get; set; }

        public string AddrRemark { get; set; }


        /// <summary>
        /// Nullable key, so an address can exist with no contact; the ForeignKey attribute ties it
        /// to the PaContact navigation.
        /// </summary>
        [ForeignKey("PaContactServiceDbId")]
        public virtual PaContact PaContact { get; set; }
        public int? PaContactServiceDbId { get; set; }
    }
}
