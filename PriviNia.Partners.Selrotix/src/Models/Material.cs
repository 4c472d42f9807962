using System.Linq;
using PriviNia.Partners.Selrotix.Models.RecordBases;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.Selrotix.Models
{
    /// <summary>
    /// Material SDB
    /// </summary>
    public class Material : ViewpointBaseWithGroup
    {
        /// <summary>
        /// HQ Material Group
        /// </summary>
        public int Group { get; set; }
        /// <summary>
        /// Material Number
        /// </summary>
        public string MaterialNumber { get; set; }
        /// <summary>
        /// Material belongs to a material group; MaterialCategoryNumber and Group together identify
        /// its category.
        /// </summary>
        public string Description { get; set; }
        public string UnitOfMeasure { get; set; }
        /// <summary>
        /// Cost of material
        /// </summary>
        public decimal Cost { get; set; }
        /// <summary>
        /// Material Category from other column
        /// </summary>
        public string MaterialCategoryNumber { get; set; }

        /// <summary>
        /// Foreign Key-like column to material category table
        /// </summary>
        public int? MaterialCategoryId { get; set; }
        /// <summary>
        /// Material Category SDB (materialCategoryNumber + matlGroup is unique composite for each record)
        /// </summary>
        [ForeignKey("MaterialCategoryId")]
        public virtual MaterialCategory MaterialCategory { get; set; }
    }
}
