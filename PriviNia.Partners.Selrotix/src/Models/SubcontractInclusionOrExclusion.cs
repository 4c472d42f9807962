/*
 * Represents one inclusion or exclusion line on a subcontract, with an optional phase. It builds
 * the SQL that loads these lines from vSLInExclusions together with the Viewpoint keys of their
 * subcontract and phase.
 */
using PriviNia.Partners.Selrotix.Models.RecordBases;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.Selrotix.Models
{
    public class SubcontractInclusionOrExclusion : ViewpointBaseWithCompany
    {
        public string SubcontractNumber { get; set; }
        public int Sequence { get; set; }
        public InclusionExclusion Type { get; set; }
        public int? PhaseGroup { get; set; }
        public string PhaseNumber { get; set; }
        public string Detail { get; set; }
        public DateTime? DateEntered { get; set; }
        public string EnteredBy { get; set; }
        public string Notes { get; set; }
        public string UniqueAttachId { get; set; }
        /// <summary>
        /// The attribute above the blank line still applies to SubcontractKeyId, which holds the
        /// Viewpoint key from sub.KeyID; SubcontractSdbId is the local key for Subcontract. The
        /// phase pair below works the same way.
        /// </summary>
        [ViewpointWeakForeignEntity(typeof(Subcontract))]

        public int? SubcontractKeyId { get; set; }
        public int? SubcontractSdbId { get; set; }
        [ForeignKey("SubcontractSdbId")]
        public Subcontract Subcontract { get; set; }
        [ViewpointWeakForeignEntity(typeof(Phase))]

        public int? PhaseKeyId { get; set; }
        public int? PhaseSdbId { get; set; }
        [ForeignKey("PhaseSdbId")]
        public Phase Phase { get; set; }


        public static string SqlQuery(bool addJobParameter = false, IEnumerable<JobFilterParameters> jobCodes = null)
        {
            // Type text Inclusion maps to the Inclusion value, and any other text, including null,
            // maps to Exclusion. The phase join is LEFT, so lines without a matching phase keep a
            // null PhaseKeyId, while the INNER subcontract join drops lines that have no header.
            // The job filter matches on sub.Job with quotes doubled instead of using @Companies.
            return $@"SELECT sie.[KeyID] KeyId
,sie.[Co] Company
,sie.[SL] SubcontractNumber
,sie.[Seq] Sequence
,CASE sie.[Type] WHEN 'Inclusion' THEN {(int)InclusionExclusion.Inclusion}
ELSE {(int)InclusionExclusion.Exclusion} END Type
,sie.[PhaseGroup]
,sie.[Phase] PhaseNumber
,sie.[Detail]
,sie.[DateEntered]
,sie.[EnteredBy]
,sie.[Notes]
,CAST(sie.UniqueAttchID as nvarchar(max)) UniqueAttachId
,p.KeyID PhaseKeyId
,sub.KeyID SubcontractKeyId
FROM [vSLInExclusions] sie (NOLOCK)
LEFT JOIN bJCPM p (NOLOCK) on p.PhaseGroup = sie.PhaseGroup AND p.Phase = sie.Phase
INNER JOIN bSLHD sub (NOLOCK) on sub.SLCo = sie.Co AND sub.SL = sie.SL
WHERE " + ( addJobParameter ? 
                        " (" + String.Join(" OR ", jobCodes.Select(x => $"(sie.Co = {x.JCCo} AND sub.Job = '{x.Job?.Replace("'", "''")}')")) + ") " :
                        "sie.Co IN @Companies");
        }
    }
}
