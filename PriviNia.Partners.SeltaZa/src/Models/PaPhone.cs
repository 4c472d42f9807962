/*
 * Phone entry with number, extension, country, type and remark, linked to an optional PaContact
 * through the nullable PaContactServiceDbId key.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.SeltaZa.Models
{
    public class PaPhone : SeltaZaBaseWithoutCompanyCode
    {
        /// <summary>
        /// Phone_Number is text, so formatting and leading zeros are kept as given.
        /// </summary>
        public string Phone_Number { get; set; }

        public string Phone_Ext { get; set; }

        public string Phone_Country { get; set; }

        public string Phone_Type { get; set; }

        public string Phone_Remark { get; set; }

        [ForeignKey("PaContactServiceDbId")]
        public virtual PaContact PaContact { get; set; }

        public int? PaContactServiceDbId { get; set; }
    }
}
