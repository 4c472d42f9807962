/*
 * Maps one general ledger transaction row for Entity Framework 6 through data annotations, with no
 * behavior of its own. Its identity is a nine-part composite key ordered by Column Order 0 to 8,
 * so a lookup by key such as DbSet.Find must pass the nine values in that order. The other strings
 * are required and length-capped, so DataAnnotations validation rejects a null, blank or over-long
 * value.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using PriviNia.Core.RecordProcessor;

namespace PriviNia.Partners.SeltaZa.RemoteDatabase
{
    public class GL_TEMP_TRANSACTION_MC
    {
        //Primary Key:
        [Key]
        [Column(Order = 0)]
        [StringLength(3)]
        public string Company_Code { get; set; }

        [Key]
        [Column(Order = 1)]
        [StringLength(12)]
        public string Terminal_ID { get; set; }

        [Key]
        [Column(Order = 2)]
        [StringLength(2)]
        public string GL_Year { get; set; }

        [Key]
        [Column(Order = 3)]
        [StringLength(3)]
        public string GL_Period { get; set; }

        [Key]
        [Column(Order = 4)]
        [StringLength(12)]
        public string GL_Account { get; set; }

        [Key]
        [Column(Order = 5)]
        [StringLength(2)]
        public string Tran_Ref_Days { get; set; }

        [Key]
        [Column(Order = 6)]
        [StringLength(10)]
        public string Tran_Number { get; set; }

        [Key]
        [Column(Order = 7)]
        [StringLength(8)]
        public string Conv_Tran_Data { get; set; }

        /// <summary>
        /// Reference_1 is the last key part and holds one character. Reference_2 to Reference_4
        /// below are required but outside the key, so two rows that differ only in those three
        /// fields share the same key. Unlike the keys of the other classes here, these nine key
        /// parts carry no UniqueIdentifier attribute.
        /// </summary>
        [Key]
        [Column(Order = 8)]
        [StringLength(1)]
        public string Reference_1 { get; set; }

        //Business Key:
        [Required]
        [StringLength(15)]
        public string Reference_2 { get; set; }

        [Required]
        [StringLength(20)]
        public string Reference_3 { get; set; }

        [Required]
        [StringLength(25)]
        public string Reference_4 { get; set; }

        //Data:
        public DateTime Tran_Date { get; set; }

        public Decimal Amount { get; set; }

        [Required]
        [StringLength(10)]
        public string Cost_Center { get; set; }

        [Required]
        [StringLength(30)]
        public string Cost_Center_Description { get; set; }
    }
}
