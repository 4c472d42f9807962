/*
 * Maps one row of the cstdiv table to a nullable id, a nullable record number and a description
 * from divnme.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.Sage100Contractor.Database.DatabaseModels
{
    [Table("cstdiv")]
    public class Division
    {
        [Column("[_idnum]")]
        public Guid? IdNum { get; set; }
        [Column("[recnum]")]
        public int? Recnum { get; set; }
        [Column("divnme")]
        public string Desc { get; set; }
    }
}
