/*
 * Models one subcontract item row from bSLIT, together with the keys of its cost type, subcontract
 * header, job phase and job. SqlQuery builds the SELECT and inner-joins bJCCT, bSLHD, bJCJP and
 * bJCJM, so each returned item carries the related KeyID values and items lacking any of those
 * matches are not returned. Each related entity is tracked twice: as a KeyId read from the query
 * and tagged as a weak foreign entity, and as a nullable SdbId key behind an Entity Framework
 * navigation.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using PriviNia.Core.RecordProcessor;
using PriviNia.Partners.Selrotix.Models.RecordBases;

namespace PriviNia.Partners.Selrotix.Models
{
    public class SubcontractItem : ViewpointBaseWithCompany
    {
        public string SubcontractNumber { get; set; }
        /// <summary>
        /// Each Clean property is tagged ViewpointTrimCode with the raw code it pairs with; no
        /// query column is aliased to any of them.
        /// </summary>
        [ViewpointTrimCode(nameof(SubcontractNumber))]
        public string CleanSubcontractNumber { get; set; }
        public int SubcontractItemNumber { get; set; }
        public SubContractItemType SubcontractItemType { get; set; }
        public int? AddOnCode { get; set; }
        public decimal AddOnPercentage { get; set; }
        public int JobCompany { get; set; }
        public string JobCode { get; set; }
        [ViewpointTrimCode(nameof(JobCode))]  
        public string CleanJobCode { get; set; }
        public int PhaseGroup { get; set; }
        public string PhaseCode { get; set; }
        [ViewpointTrimCode(nameof(PhaseCode))]
        public string CleanPhase { get; set; }
        public int CostTypeCode { get; set; }
        public string Description { get; set; }
        public string UnitOfMeasureAbbrev { get; set; }
        public int GeneralLedgerCompany { get; set; }
        public string GeneralLedgerAccountNumber { get; set; }
        public decimal WorkCompleteRetPercentage { get; set; }
        public decimal StoreMaterialsRetPercentage { get; set; }
        public int VendorGroup { get; set; }
        public int? Supplier { get; set; }
        public decimal OriginalUnits { get; set; }
        public decimal OriginalUnitCost { get; set; }
        public decimal OriginalCost { get; set; }
        public decimal CurrentUnits { get; set; }
        public decimal CurrentUnitCost { get; set; }
        public decimal CurrentCost { get; set; }
        public decimal StoredMatls { get; set; }
        public decimal InvoicedUnits { get; set; }
        public decimal InvoicedCost { get; set; }
        public string Notes { get; set; }
        public int? TaxType { get; set; }
        public string TaxCode { get; set; }
        public int? TaxGroup { get; set; }
        public decimal OriginalTax { get; set; }
        public decimal CurrentTax { get; set; }
        public decimal InvoicedTax { get; set; }
        public decimal JobCostCommitedTax { get; set; }
        public decimal TaxRate { get; set; }
        public decimal GSTRate { get; set; }
        public decimal JobCostRemainingCommitedTax { get; set; }
        /// <summary>
        /// Read from sl.PMSLKeyID; unlike the four key ids below, it has no navigation and no weak
        /// foreign entity tag.
        /// </summary>
        public int? PmSubcontractKeyId { get; set; }

        [ViewpointWeakForeignEntity(typeof(Subcontract))]
        [NotMapped]
        public int? SubcontractKeyId { get; set; }
        /// <summary>
        /// Each SdbId is nullable, so Entity Framework treats these relationships as optional and
        /// an item can exist without a linked entity.
        /// </summary>
        public int? SubcontractSdbId { get; set; }
        [ForeignKey(nameof(SubcontractSdbId))]
        public Subcontract Subcontract { get; set; }

        [ViewpointWeakForeignEntity(typeof(JobPhase))]
        [NotMapped]
        public int? JobPhaseKeyId { get; set; }
        public int? JobPhaseSdbId { get; set; }
        [ForeignKey(nameof(JobPhaseSdbId))]
        public virtual JobPhase JobPhase { get; set; }

        [ViewpointWeakForeignEntity(typeof(CostType))]
        public int? CostTypeKeyId { get; set; }
        public int? CostTypeSdbId { get; set; }
        [ForeignKey(nameof(CostTypeSdbId))]
        public virtual CostType CostType { get; set; }

        [ViewpointWeakForeignEntity(typeof(Job))]
        [NotMapped]
        public int? JobKeyId { get; set; }
        public int? JobSdbId { get; set; }
        [ForeignKey(nameof(JobSdbId))]
        public virtual Job Job { get; set; }
        
        /// <summary>
        /// SqlQuery returns no InsertOrder column, so this value never comes from the source query.
        /// </summary>
        [DoNotUpdate]
        [DoNotInsert]
        public int? InsertOrder { get; set; }

        public static string SqlQuery(bool addJobParameter = false, IEnumerable<JobFilterParameters> jobCodes = null) => @"SELECT
sl.SLCo Company
,sl.SL SubcontractNumber
,sl.SLItem SubcontractItemNumber
,sl.ItemType SubcontractItemType
,sl.Addon AddOnCode
,sl.AddonPct AddOnPercentage
,sl.JCCo JobCompany
,sl.Job JobCode
,sl.PhaseGroup PhaseGroup
,sl.Phase PhaseCode
,sl.JCCType CostTypeCode
,sl.Description Description
,sl.UM UnitOfMeasureAbbrev
,sl.GLCo GeneralLedgerCompany
,sl.GLAcct GeneralLedgerAccountNumber
,sl.WCRetPct WorkCompleteRetPercentage
,sl.SMRetPct StoreMaterialsRetPercentage
,sl.VendorGroup VendorGroup
,sl.Supplier Supplier
,sl.OrigUnits OriginalUnits
,sl.OrigUnitCost OriginalUnitCost
,sl.OrigCost OriginalCost
,sl.CurUnits CurrentUnits
,sl.CurUnitCost CurrentUnitCost
,sl.CurCost CurrentCost
,sl.StoredMatls StoredMatls
,sl.InvUnits InvoicedUnits
,sl.InvCost InvoicedCost
,sl.Notes Notes
,sl.KeyID KeyId
,sl.TaxType TaxType
,sl.TaxCode TaxCode
,sl.TaxGroup TaxGroup
,sl.OrigTax OriginalTax
,sl.CurTax CurrentTax
,sl.InvTax InvoicedTax
,sl.JCCmtdTax JobCostCommitedTax
,sl.TaxRate TaxRate
,sl.GSTRate GSTRate
,sl.JCRemCmtdTax JobCostRemainingCommitedTax
,sl.PMSLKeyID PmSubcontractKeyId
,jp.KeyID JobPhaseKeyId
,sh.KeyID SubcontractKeyId
,ct.KeyID CostTypeKeyId
,j.KeyID JobKeyId
FROM bSLIT sl (NOLOCK)
INNER JOIN bJCCT ct (NOLOCK) ON ct.PhaseGroup = sl.PhaseGroup AND ct.CostType = sl.JCCType 
INNER JOIN bSLHD sh (NOLOCK) ON sh.SLCo = sl.SLCo AND sh.Job = sl.Job AND sh.SL = sl.SL AND  sh.SLCo = sh.JCCo
INNER JOIN bJCJP jp (NOLOCK) ON sl.JCCo = jp.JCCo AND sl.Job = jp.Job AND sl.PhaseGroup = jp.PhaseGroup AND sl.Phase = jp.Phase
INNER JOIN bJCJM j (NOLOCK) on j.JCCo = sl.JCCo AND j.Job = sl.Job
WHERE " + (addJobParameter ? $" ({string.Join(" OR ", jobCodes.Select(x => $"(sl.SLCo = {x.JCCo} AND sl.Job = '{x.Job?.Replace("'", "''")}')"))}) " : $" sl.SLCo IN @Companies ");

    }

}
