/*
 * Models a journal entry log row keyed in order by company, fiscal year, current period and
 * journal entry number. Beside a description and cost center, it stores create, delete and update
 * dates, each with a paired operator code.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.SeltaZa.RemoteDatabase
{   
    public class GL_JOURNAL_ENTRY_LOG_MC
    {
        [Key]
        [Column(Order = 0)]
        [StringLength(3)]
        public string Company_Code { get; set; }
        /// <summary>
        /// The key widths match the journal header (3, 4, 2 and 4 characters), although the names
        /// differ.
        /// </summary>
        [Key]
        [Column(Order = 1)]      
        [StringLength(4)] 
        public string Fiscal_Year { get; set; }

        [Key]
        [Column(Order = 2)]
        [StringLength(2)]
        public string Current_Period { get; set; }

        [Key]
        [Column(Order = 3)]
        [StringLength(4)]
        public string Journal_Entry_Number { get; set; }

        [Required]
        [StringLength(80)]
        public string Log_Description { get; set; }
        
        [Required]
        [StringLength(10)]
        public string Cost_Center { get; set; }
        /// <summary>
        /// Each of the three dates is nullable while its paired operator field is a required
        /// three-character string, so a row can carry an operator value with no date.
        /// </summary>
        public DateTime? Create_Date { get; set; }

        [Required]
        [StringLength(3)]
        public string Create_Operator { get; set; }

        public DateTime? Delete_Date { get; set; }

        [Required]
        [StringLength(3)]
        public string Delete_Operator { get; set; }

        public DateTime? Update_Date { get; set; }

        [Required]
        [StringLength(3)]
        public string Update_Operator { get; set; }

        /// <summary>
        /// Log_Status_Flag holds one character.
        /// </summary>
        [Required]
        [StringLength(1)]
        public string Log_Status_Flag { get; set; }
    }
}
