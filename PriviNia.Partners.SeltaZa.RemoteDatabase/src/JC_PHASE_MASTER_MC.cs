/*
 * Maps a job phase row for Entity Framework 6 under a four-part key ordered 0 to 3: company, job,
 * phase code and a one-character cost type. Company_Code and Job_Number use the same lengths as
 * the key of JC_JOB_MASTER_MC, but no navigation property links the two classes.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using System.Web;
using PriviNia.Core.RecordProcessor;

namespace PriviNia.Partners.SeltaZa.RemoteDatabase
{
    public class JC_PHASE_MASTER_MC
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

        [Key]
        [Column(Order = 2)]
        [StringLength(20)]
        [UniqueIdentifier]
        public string Phase_Code { get; set; }

        [Key]
        [Column(Order = 3)]
        [StringLength(1)]
        [UniqueIdentifier]
        public string Cost_Type { get; set; }

        [Required]
        [StringLength(25)]
        public string Description { get; set; }
        [StringLength(3)]
        public string Unit_of_Measure { get; set; }

        /// <summary>
        /// Required never fails on these decimals because a decimal always has a value, so an
        /// estimate that is never set is stored as zero.
        /// </summary>
        [Required]
        public decimal Original_Est_Quantity { get; set; }
        [Required]
        public decimal Original_Est_Cost { get; set; }
        [Required]
        public decimal Original_Est_Hours { get; set; }
        [Required]
        public string Status_Code { get; set; }
    }
}
