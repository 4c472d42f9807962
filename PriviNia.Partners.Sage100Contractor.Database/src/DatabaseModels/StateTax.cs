/*
 * Maps a row of the stetax table, pairing the state column with a tax identification string for
 * that state.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.Sage100Contractor.Database.DatabaseModels
{
    [Table("stetax")]
    public class StateTax
    {
        [Column("[_idnum]")]
        public System.Guid? Id { get; set; }

        [Column("[state_]")]
        public string State { get; set; }
        [Column("[stetax]")]
        public string StateTaxIdNum { get; set; }
    }
}
