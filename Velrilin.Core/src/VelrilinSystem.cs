/*
 * Maps to the Systems table in the dbo schema, with an id and a name.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace Velrilin.Core
{
    [Table("Systems", Schema = "dbo")]
    public class VelrilinSystem
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
