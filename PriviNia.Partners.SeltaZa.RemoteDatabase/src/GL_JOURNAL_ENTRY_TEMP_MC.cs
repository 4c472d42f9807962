/*
 * Models a temporary journal entry row whose five-part ordered key inserts a 12-character Terminal
 * after Company_Code, ahead of year, period and journal number.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.SeltaZa.RemoteDatabase
{
    public class GL_JOURNAL_ENTRY_TEMP_MC
    {
        [Key]
        [Column(Order = 0)]    
        [StringLength(3)]
        public string Company_Code { get; set; }
        /// <summary>
        /// Placing Terminal at Order 1 shifts year, period and journal number to Orders 2 to 4, so
        /// the same journal number can appear once per terminal.
        /// </summary>
        [Key]
        [Column(Order = 1)]      
        [StringLength(12)]
        public string Terminal { get; set; }

        [Key]
        [Column(Order = 2)]      
        [StringLength(4)] 
        public string Year { get; set; }

        [Key]
        [Column(Order = 3)]
        [StringLength(2)]
        public string Gl_Period { get; set; }

        [Key]
        [Column(Order = 4)]
        [StringLength(4)]
        public string Journal_Number { get; set; }

        [Required]
        [StringLength(30)]
        public string Transaction_Description { get; set; }

        public DateTime? Transaction_Date { get; set; }

        [Required]
        [StringLength(1)]
        public string Reverse_Flag { get; set; }

        public DateTime? Date_Reversed { get; set; }

        [Required]
        [StringLength(1)]
        public string Status { get; set; }

        /// <summary>
        /// Frequency_Code allows up to 13 characters.
        /// </summary>
        [Required]
        [StringLength(13)]
        public string Frequency_Code { get; set; }

        /// <summary>
        /// Displayed_Year holds only two characters, unlike the four-character Year key.
        /// </summary>
        [Required]
        [StringLength(2)]
        public string Displayed_Year { get; set; }

        [Required]
        [StringLength(10)]
        public string Cost_Center { get; set; }

        /// <summary>
        /// Cost_Center_Description is stored alongside Cost_Center, with the same 30-character cap
        /// that EM_COST_CENTERS_MC uses for that field.
        /// </summary>
        [Required]
        [StringLength(30)]
        public string Cost_Center_Description { get; set; }

    }
}
