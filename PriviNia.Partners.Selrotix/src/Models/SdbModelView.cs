using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PriviNia.Partners.Selrotix.Models.RecordBases;

namespace PriviNia.Partners.Selrotix.Models
{
    /// <summary>
    /// Viewpoint EquipmentModel View
    /// vSDBEquipmentModel to access the SDB records.
    /// </summary>
    public class SdbModelView : ViewpointRecordBase
    {
        /// <summary>
        /// Year is kept as text, not a number.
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
        /// <summary>
        /// Only the view carries a replacement cost; SdbModel has none.
        /// </summary>
        public decimal ReplacementCost { get; set; }
        public int Company { get; set; }
        /// <summary>
        /// Key of the category record this model is grouped under.
        /// </summary>
        public int CategoryKeyId { get; set; }
    }
}
