/*
 * Maps each bJCCD row of a single job into a JobCostDetail. It adds the KeyID values of the row's
 * job, job phase, cost type and vendor, plus the description of the matching bAPTH header.
 * SqlQuery takes one JobFilterParameters and writes its company, job and cut-off time straight
 * into the SQL text. The KeyId properties are NotMapped and marked as weak foreign entities, while
 * the SdbId columns hold the stored links that the navigation properties use.
 */
using PriviNia.Core.RecordProcessor;
using PriviNia.Partners.Selrotix.Models.RecordBases;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.Selrotix.Models
{
    public class JobCostDetail : ViewpointBaseWithCompany
    {
        /// <summary>
        /// Read from the jc.Employee column.
        /// </summary>
        public string EmployeeDescription { get; set; }
        public DateTime Mth { get; set; }
        public long CostTrans { get; set; }
        public string JobCode { get; set; }
        public int PhaseGroup { get; set; }
        public string PhaseCode { get; set; }
        public int CostTypeCode { get; set; }
        public DateTime PostedDate { get; set; }
        public DateTime ActualDate { get; set; }
        public string JCTransType { get; set; }
        public string Source { get; set; }
        public string Description { get; set; }
        public string UM { get; set; }
        public string APRef { get; set; }
        public string PO { get; set; }
        public string SL { get; set; }
        public decimal ActualUnitCost { get; set; }
        public decimal ActualHours { get; set; }
        public decimal ActualUnits { get; set; }
        public decimal ActualCost { get; set; }
        public int? VendorGroup { get; set; }
        public string VendorCode { get; set; }
        /// <summary>
        /// Cast to nvarchar(max) in the query, so it arrives as text.
        /// </summary>
        public string UniqueAttchID { get; set; }
        /// <summary>
        /// Taken from bAPTH matched on APCo, Mth, APTrans and APRef, and null when no header
        /// matches.
        /// </summary>
        public string InvoiceDescription { get; set; }

        [ViewpointWeakForeignEntity(typeof(JobPhase))]
        [NotMapped]
        public int JobPhaseKeyId { get; set; }

        public int JobPhaseSdbId { get; set; }

        [ForeignKey("JobPhaseSdbId")]
        public virtual JobPhase JobPhase { get; set; }

        [ViewpointWeakForeignEntity(typeof(Job))]
        [NotMapped]
        public int JobKeyId { get; set; }

        public int JobSdbId { get; set; }

        [ForeignKey("JobSdbId")]
        public virtual Job Job { get; set; }

        [ViewpointWeakForeignEntity(typeof(CostType))]
        [NotMapped]
        public int CostTypeKeyId { get; set; }

        public int CostTypeSdbId { get; set; }

        [ForeignKey("CostTypeSdbId")]
        public virtual CostType CostType { get; set; }

        /// <summary>
        /// Nullable because the vendor join is a LEFT JOIN. Rows with no vendor, or whose vendor
        /// group fits neither rule in the query, return NULL here.
        /// </summary>
        [ViewpointWeakForeignEntity(typeof(Vendor))]
        [NotMapped]
        public int? VendorKeyId { get; set; }

        [ForeignKey("VendorSdbId")]
        public virtual Vendor Vendor { get; set; }
        [DoNotUpdate]
        public int? VendorSdbId { get; set; }

        /// <summary>
        /// Keeps only rows with non-zero ActualCost. A trimmed JCTransType of 'RU' is kept only
        /// when PostedDate is before jobCode.GetJobFilterDateLocalTime(), which is written in
        /// invariant culture as yyyy-MM-ddTHH:mm:ss.fff so the literal does not depend on the
        /// thread's culture; other types pass regardless of date. The vendor join takes a vendor
        /// from the row's own group only when that group equals the company's bHQCO VendorGroup, or
        /// from the company's group when the row has none. Single quotes in Job are doubled.
        /// </summary>
        public static string SqlQuery(JobFilterParameters jobCode) => $@"SELECT 
jc.[JCCo] {nameof(Company)},
jc.[Mth],
jc.[CostTrans],
jc.[Job] {nameof(JobCode)},
jc.[PhaseGroup],
jc.[Phase] {nameof(PhaseCode)},
jc.[CostType] {nameof(CostTypeCode)},
jc.[PostedDate],
jc.[ActualDate],
LTRIM(RTRIM(jc.[JCTransType])) JCTransType,
LTRIM(RTRIM(jc.[Source])) Source,
jc.[Description],
jc.Employee AS {nameof(EmployeeDescription)},
ap.[Description] {nameof(InvoiceDescription)},
jc.[UM],
jc.[APRef],
jc.[PO],
jc.[SL],
jc.[ActualUnitCost],
jc.[ActualHours],
jc.[ActualUnits],
jc.[ActualCost],
jc.[VendorGroup],
jc.[Vendor] {nameof(VendorCode)},
CAST(jc.[UniqueAttchID] as nvarchar(max)) UniqueAttchID,
jc.[KeyID]  {nameof(KeyId)},
job.KeyID {nameof(JobKeyId)},
jp.KeyID {nameof(JobPhaseKeyId)},
vm.KeyID {nameof(VendorKeyId)},
ct.KeyID {nameof(CostTypeKeyId)}
FROM bJCCD jc WITH (NOLOCK)
INNER JOIN bJCJM job WITH (NOLOCK) ON 
job.JCCo = jc.JCCo  AND jc.Job = job.Job
INNER JOIN bHQCO hq WITH (NOLOCK) ON 
hq.HQCo = jc.JCCo  
INNER JOIN bJCJP jp WITH (NOLOCK) ON 
jp.JCCo = jc.JCCo AND jc.Job = jp.Job AND jp.Phase = jc.Phase AND jc.PhaseGroup = jp.PhaseGroup
INNER JOIN bJCCT ct WITH (NOLOCK) ON 
ct.PhaseGroup = jc.PhaseGroup AND ct.CostType = jc.CostType 
LEFT JOIN bAPTH ap WITH (NOLOCK) ON 
ap.APCo = jc.APCo AND ap.Mth = jc.Mth AND ap.APTrans = jc.APTrans AND ap.APRef = jc.APRef 
LEFT JOIN bAPVM vm WITH (NOLOCK) ON 
((vm.VendorGroup = jc.VendorGroup AND jc.VendorGroup = hq.VendorGroup) OR (vm.VendorGroup = hq.VendorGroup AND jc.VendorGroup IS NULL)) AND vm.Vendor = jc.Vendor
WHERE jc.JCCo = {jobCode.JCCo} AND jc.Job = '{jobCode.Job?.Replace("'", "''")}' AND jc.ActualCost <> 0 AND (LTRIM(RTRIM(jc.JCTransType)) <> 'RU' OR (LTRIM(RTRIM(jc.JCTransType)) = 'RU' AND jc.PostedDate < '{string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:yyyy-MM-ddTHH:mm:ss.fff}", jobCode.GetJobFilterDateLocalTime())}'))";
    }
}
