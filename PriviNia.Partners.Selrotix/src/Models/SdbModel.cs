using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PriviNia.Partners.Selrotix.Models.RecordBases;

namespace PriviNia.Partners.Selrotix.Models
{
    /// <summary>
    /// Model of an Equipment and Make
    /// bSDBEquipmentModel is a SDB table that includes equipment and make
    /// </summary>
    public class SdbModel : ViewpointRecordBase
    {
        /// <summary>
        /// Year is kept as text, as in SdbModelView.
        /// </summary>
        public string Year { get; set; }
        /// <summary>
        /// Equipment model
        /// </summary>
        public string EquipmentModel { get; set; }
        /// <summary>
        /// Equipment make
        /// </summary>
        public string EquipmentMake { get; set; }
        public string EquipmentDescription { get; set; }
        public int Company { get; set; }

        /// <summary>
        /// Key of the category record; the same field appears on SdbModelView.
        /// </summary>
        public int CategoryKeyId { get; set; }
    }
}
