/*
 * Models a journal entry header keyed in order by company, a four-character year, a two-character
 * period and a four-character journal number. The remaining fields are required text, apart from
 * the two nullable dates.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.SeltaZa.RemoteDatabase
{
    public class GL_JOURNAL_ENTRY_HEADER_MC
    {
        [Key]
        [Column(Order = 0)]
        [StringLength(3)]
        public string Company_Code { get; set; }

        [Key]
        [Column(Order = 1)]      
        [StringLength(4)] 
        public string Year { get; set; }

        [Key]
        [Column(Order = 2)]
        [StringLength(2)]
        public string Gl_Period { get; set; }

        [Key]
        [Column(Order = 3)]
        [StringLength(4)]
        public string Journal_Number { get; set; }

        [Required]
        [StringLength(30)]
        public string Transaction_Description { get; set; }

        [Required]
        [StringLength(1)]
        public string Status { get; set; }

        /// <summary>
        /// Transaction_Date and Date_Reversed are nullable, so a header can exist without either
        /// date.
        /// </summary>
        public DateTime? Transaction_Date { get; set; }

        [Required]
        [StringLength(1)]
        public string Posted_Flag { get; set; }

        /// <summary>
        /// Reverse_Flag, Posted_Flag, Status and Allow_Unbalanced each hold a single character.
        /// </summary>
        [Required]
        [StringLength(1)]
        public string Reverse_Flag { get; set; }

        public DateTime? Date_Reversed { get; set; }

        [Required]
        [StringLength(10)]
        public string Cost_Center { get; set; }

        [Required]
        [StringLength(1)]
        public string Allow_Unbalanced { get; set; }

        /// <summary>
        /// Journal_Remarks allows up to 250 characters, the widest field on the header.
        /// </summary>
        [Required]
        [StringLength(250)]
        public string Journal_Remarks { get; set; }

    }
}
