using PriviNia.Partners.Selrotix.Models.RecordBases;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.Selrotix.Models
{
    /// <summary>
    /// Material Category SDB (materialCategoryNumber + matlGroup is unique)
    /// </summary>
    public class MaterialCategory : ViewpointBaseWithGroup
    {
        /// <summary>
        /// Category record; its number and material group together are unique.
        /// </summary>
        public string Description { get; set; }
        public string MaterialNumber { get; set; }
    }
}
