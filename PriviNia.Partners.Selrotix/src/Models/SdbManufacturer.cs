using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PriviNia.Partners.Selrotix.Models.RecordBases;

namespace PriviNia.Partners.Selrotix.Models
{
    /// <summary>
    /// Equipment Make view
    /// vSDBEquipmentMake to access the manufacturer records
    /// </summary>
    public class SdbManufacturer : ViewpointRecordBase
    {
        /// <summary>
        /// Make name read from the equipment make view.
        /// </summary>
        public string Name { get; set; }
    }
}
