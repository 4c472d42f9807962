/*
 * Describes one row of the budget table, holding lock, user, edit-date and notes columns. Recnum
 * and LockEdit are plain ints, so an instance built with the empty constructor holds zero for
 * both.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.Sage100Contractor.Database.DatabaseModels
{
    [Table("budget")]
    public class Budget
    {
        [Column("_idnum")]
        public Nullable<Guid> Id { get; set; }
        [Column("recnum")]
        public int Recnum { get; set; }
        [Column("lckedt")]
        public int LockEdit { get; set; }
        [Column("usrnme")]
        public string Username { get; set; }
        [Column("edtdte")]
        public DateTime? EditDate { get; set; }
        [Column("ntetxt")]
        public string Notes { get; set; }

        public Budget()
        {
        }
    }
}
