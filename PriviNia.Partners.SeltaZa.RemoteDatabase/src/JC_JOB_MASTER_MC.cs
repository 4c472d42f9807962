/*
 * Maps a job master row for Entity Framework 6, identified by Company_Code and Job_Number in that
 * Column Order. Most descriptive fields are required strings with a maximum length, so validation
 * rejects a null, empty or whitespace-only value and anything longer than the limit, for example a
 * three-letter State.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using PriviNia.Core.RecordProcessor;

namespace PriviNia.Partners.SeltaZa.RemoteDatabase
{
    public class JC_JOB_MASTER_MC
    {
        [Key]
        [Column(Order = 0)]
        [StringLength(3)]
        [UniqueIdentifier]
        public string Company_Code { get; set; }

        [Key]
        [Column(Order = 1)]
        [StringLength(10)]
        [UniqueIdentifier]
        public string Job_Number { get; set; }

        [Required]
        [StringLength(10)]
        public string Master_Job { get; set; }

        [Required]
        [StringLength(5)]
        public string Division { get; set; }

        [Required]
        [StringLength(25)]
        public string Job_Description { get; set; }

        [Required]
        [StringLength(30)]
        public string Address_1 { get; set; }

        [Required]
        [StringLength(30)]
        public string Address_2 { get; set; }

        [Required]
        [StringLength(25)]
        public string City { get; set; }
        [Required]
        [StringLength(2)]
        public string State { get; set; }

        [Required]
        [StringLength(10)]
        public string Zip_Code { get; set; }
        [Required]
        [StringLength(14)]
        public string Phone { get; set; }

        /// <summary>
        /// Both dates are nullable, so a job without a start or completion date stores null instead
        /// of a default date.
        /// </summary>
        public DateTime? Complete_Date { get; set; }

        public DateTime? Start_Date { get; set; }

        [Required]
        [StringLength(10)]
        public string Customer_Code { get; set; }

        [Required]
        [StringLength(30)]
        public string Contract_Number { get; set; }

        /// <summary>
        /// Status_Code and Project_Manager have no Required or StringLength attribute, so unlike
        /// the fields around them they accept null and have no declared length limit.
        /// </summary>
        public string Status_Code { get; set; }

        public string Project_Manager { get; set; }

        [Required]
        [StringLength(10)]
        public string Job_Type { get; set; }
        [Required]
        [StringLength(10)]
        public string Cost_Center { get; set; }
    }
}
