/*
 * Maps rows of the paygrp table to a pay group with its name, work classification, level and
 * percent, three optional pay rates, a piece rate, a union number and notes.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.Sage100Contractor.Database.DatabaseModels
{
    [Table("paygrp")]
    public class PayGroup
    {
        /// <summary>
        /// Id maps to recnum here, and unlike the other models in this folder this one has no Guid
        /// key property.
        /// </summary>
        [Column("recnum")]
        public int Id { get; set; }
        [Column("grpnme")]
        public string GroupName { get; set; }
        [Column("wrkcls")]
        public string Classification { get; set; }
        [Column("clslvl")]
        public int ClassLevel { get; set; }
        [Column("clsprc")]
        public decimal? ClassPercent { get; set; }
        [Column("clscde")]
        public string WorkClassificationCode { get; set; }
        [Column("ovrrde")]
        public string Override { get; set; }
        [Column("payrt1")]
        public decimal? PayRate1 { get; set; }
        [Column("payrt2")]
        public decimal? PayRate2 { get; set; }
        [Column("payrt3")]
        public decimal? PayRate3 { get; set; }
        [Column("pcerte")]
        public decimal? PieceRate { get; set; }
        [Column("uninum")]
        public int Union { get; set; }
        [Column("ntetxt")]
        public string Notes { get; set; }
    }
}
