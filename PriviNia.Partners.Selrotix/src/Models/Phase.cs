using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using PriviNia.Partners.Selrotix.Models.RecordBases;

namespace PriviNia.Partners.Selrotix.Models
{
    /// <summary>Generic Viewpoint Phase Code and Description Viewpoint entity.</summary>
    public class Phase : ViewpointBaseWithGroup
    {
        /// <summary>
        /// [Phase from bJCPM] for writing back phase codes
        /// </summary>
        public string PhaseCode { get; set; }
        /// <summary>
        /// [Phase from bJCPM] for writing back phase codes
        /// </summary>
        [ViewpointTrimCode(nameof(PhaseCode))] public string CleanPhaseCode { get; set; }
        /// <summary>
        /// Description of the Vp Phase Code [Description from bJCPM].
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// [ProjMinPct from bJCPM] data will be loaded in this field.
        /// </summary>
        public decimal ProjectedMinimumPercentage { get; set; }

        /// <summary>
        /// [Notes from bJCPM] data will be loaded in this field.
        /// </summary>
        public string PhaseCodeNotes { get; set; }

        /// <summary>
        /// Maps the relationship on the SDB side
        /// </summary>
        [ForeignKey(nameof(SdbPhaseDivisionId))] public PhaseDivision PhaseDivision { get; set; }
        /// <summary>
        /// [There is a hard link on KeyId and and defaults to null] GUID stored directly in VP
        /// </summary>
        public int? SdbPhaseDivisionId { get; set; }


        /// <summary>
        /// [Will hold the KeyId for the related PhaseDivision] used for pivoting in all other entities on create
        /// </summary>
        [ViewpointWeakForeignEntity(typeof(PhaseDivision))] [NotMapped]
        public int? PhaseDivisionKeyId { get; set; }
        /// <summary>
        /// Cost types valid for this phase; the query below never fills this collection.
        /// </summary>
        public virtual ICollection<PhaseCostType> ValidCostTypes { get; set; }
        public static string QueryString()
        {
            // PhaseDivisionKeyId is not selected here, so it stays null after this load.
            return $"SELECT PhaseGroup [Group],\r\nPhase [PhaseCode],\r\nDescription [Description],\r\nProjMinPct [ProjectedMinimumPercentage],\r\nNotes [PhaseCodeNotes],\r\nKeyID [KeyId] FROM bJCPM \r\nWHERE PhaseGroup IN @PhaseGroups";
        }



    }
}
