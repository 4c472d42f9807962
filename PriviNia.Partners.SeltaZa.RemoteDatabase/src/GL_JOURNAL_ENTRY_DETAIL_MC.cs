/*
 * Models one journal entry line with a five-part ordered key: company, year, period, journal
 * number and line number. The first four key parts share their names and widths with the
 * GL_JOURNAL_ENTRY_HEADER_MC key. Each line carries a GL account with separate debit and credit
 * amounts. It also holds job, equipment, cost center and work order references as required
 * fixed-width strings.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.SeltaZa.RemoteDatabase
{
    public class GL_JOURNAL_ENTRY_DETAIL_MC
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

        /// <summary>
        /// Line_Number is a three-character string, so ordering is textual: "10" sorts before "9"
        /// unless the values are zero-padded.
        /// </summary>
        [Key]
        [Column(Order = 4)]
        [StringLength(3)]
        public string Line_Number { get; set; }

        [Required]
        [StringLength(15)]
        public string Reference_1 { get; set; }

        [Required]
        [StringLength(12)]
        public string GL_Account { get; set; }
        
        /// <summary>
        /// Debit and credit are separate non-nullable decimals, so an unset side reads as 0 rather
        /// than null.
        /// </summary>
        public decimal GL_Debit_Amount { get; set; }
        
        public decimal GL_Credit_Amount { get; set; }
        
        [Required]
        [StringLength(5)]
        public string Tran_Number { get; set; }

        [Required]
        [StringLength(10)]
        public string Job_Number { get; set; }

        [Required]
        [StringLength(20)]
        public string Phase_Code { get; set; }

        /// <summary>
        /// Cost_Type and Posted_Flag each hold one character.
        /// </summary>
        [Required]
        [StringLength(1)]
        public string Cost_Type { get; set; }

        [Required]
        [StringLength(1)]
        public string Posted_Flag { get; set; }

        [Required]
        [StringLength(10)]
        public string Equipment_Code { get; set; }
        
        [Required]
        [StringLength(4)]
        public string Equipment_Cost_Category { get; set; }

        [Required]
        [StringLength(10)]
        public string Maintenance_WO_Number { get; set; }

        [Required]
        [StringLength(10)]
        public string Cost_Center { get; set; }

        [Required]
        [StringLength(10)]
        public string WO_Number { get; set; }

        /// <summary>
        /// WO_Equipment allows 8 characters, while Equipment_Code above allows 10.
        /// </summary>
        [Required]
        [StringLength(8)]
        public string WO_Equipment { get; set; }

        [Required]
        [StringLength(2)]
        public string WO_Component { get; set; }

        [Required]
        [StringLength(10)]
        public string WO_Contract { get; set; }

        /// <summary>
        /// WO_Sellprice is a non-nullable decimal and defaults to 0.
        /// </summary>
        public decimal WO_Sellprice { get; set; }
    }
}
