/*
 * Holds one row of project-management company settings read from the bPMCO table, with one object
 * per company number. The static SqlQuery text selects each column under an alias spelled like a
 * property here. Y/N flag columns are turned into 1 or 0 so they can land in bool properties, and
 * numbers and text pass through unchanged. A caller supplies the Companies parameter, runs the
 * query and gets one row per matching company. The class holds no logic and no state beyond its
 * properties.
 */
using PriviNia.Partners.Selrotix.Models.RecordBases;
namespace PriviNia.Partners.Selrotix.Models {
	/// <summary>
	/// The query also fills KeyId and Company, from KeyID and PMCo, and no property of those names
	/// is declared in this class.
	/// </summary>
	public class PmCompanySetup : ViewpointBaseWithCompany {
		/// <summary>
		/// Each bool flag is filled from a CASE that yields 1 only when the column holds 'Y'. 'N',
		/// NULL or any other value all become 0, so false here cannot tell an empty column from an
		/// explicit no.
		/// </summary>
		public bool APInUse { get; set; }
		public bool SLInUse { get; set; }
		public bool POInUse { get; set; }
		/// <summary>
		/// Linked company numbers such as APCo, INCo, MSCo, PRCo and EMCo are nullable and copied
		/// straight from their columns, so null means the column was empty. The matching InUse flag
		/// is a separate column, and the query does not tie the two together.
		/// </summary>
		public int? APCo { get; set; }
		public bool INInUse { get; set; }
		public int? INCo { get; set; }
		public bool MSInUse { get; set; }
		public int? MSCo { get; set; }
		public bool PRInUse { get; set; }
		public int? PRCo { get; set; }
		public bool EMInUse { get; set; }
		public int? EMCo { get; set; }
		public int? PhaseGroup { get; set; }
		public int? SLCostType { get; set; }
		public int? MtlCostType { get; set; }
		public bool SigPartJob { get; set; }
		public int? SigCharsPO { get; set; }
		public int? SigCharsMO { get; set; }
		public int? SigCharsSL { get; set; }
		/// <summary>
		/// SLNo, PONo and MONo are text passed through as stored. The Chars counts that follow are
		/// nullable ints, so an empty column arrives as null rather than zero.
		/// </summary>
		public string SLNo { get; set; }
		public int? SLCharsProject { get; set; }
		public int? SLCharsVendor { get; set; }
		public string PONo { get; set; }
		public int? POCharsProject { get; set; }
		public int? POCharsVendor { get; set; }
		public string MONo { get; set; }
		public int? MOCharsProject { get; set; }
		/// <summary>
		/// Declared nullable, yet its CASE always yields 0 or 1, so SqlQuery never leaves it null.
		/// An empty column arrives as false.
		/// </summary>
		public bool? PhaseDescYN { get; set; }
		public int? VendorGroup { get; set; }
		public int? OurFirm { get; set; }
		/// <summary>
		/// The three SeqLen values, like the StartSeq values further down, are nullable ints copied
		/// without conversion or defaults.
		/// </summary>
		public int? SLSeqLen { get; set; }
		public int? POSeqLen { get; set; }
		public int? MOSeqLen { get; set; }
		/// <summary>
		/// SLCT1Option and MTCT1Option are non-nullable ints read without a CASE. SLCostType2 and
		/// MatlCostType2 are nullable.
		/// </summary>
		public int SLCT1Option { get; set; }
		public int? SLCostType2 { get; set; }
		public int MTCT1Option { get; set; }
		public bool POSigPartJob { get; set; }
		public bool MOGroupByLoc { get; set; }
		/// <summary>
		/// BeginStatus and FinalStatus are plain text copied from their columns with no conversion.
		/// </summary>
		public string BeginStatus { get; set; }
		public string FinalStatus { get; set; }
		public bool APVendUpdYN { get; set; }
		public string DocTrackView { get; set; }
		public bool RQInUse { get; set; }
		public bool POCreate { get; set; }
		public bool MOCreate { get; set; }
		public int? SLStartSeq { get; set; }
		public int? POStartSeq { get; set; }
		public int? MOStartSeq { get; set; }
		/// <summary>
		/// Ten columns map one to one onto ShowCostType1 through ShowCostType10, each nullable.
		/// Adding one means adding a select line in SqlQuery whose alias is spelled like the new
		/// property, following the existing pattern.
		/// </summary>
		public int? ShowCostType1 { get; set; }
		public int? ShowCostType2 { get; set; }
		public int? ShowCostType3 { get; set; }
		public int? ShowCostType4 { get; set; }
		public int? ShowCostType5 { get; set; }
		public int? ShowCostType6 { get; set; }
		public int? ShowCostType7 { get; set; }
		public int? ShowCostType8 { get; set; }
		public int? ShowCostType9 { get; set; }
		public int? ShowCostType10 { get; set; }
		public string FaxServerName { get; set; }
		/// <summary>
		/// The DocHist flags from DocHistACO to DocHistTransmittal are Y/N columns turned into
		/// bools by CASE. DocHistSubCO and DocHistPOCONum further down are strings and are copied
		/// as text instead.
		/// </summary>
		public bool DocHistACO { get; set; }
		public bool DocHistDrawing { get; set; }
		public bool DocHistInspect { get; set; }
		public bool DocHistOtherDoc { get; set; }
		public bool DocHistPCO { get; set; }
		public bool DocHistPunchList { get; set; }
		public bool DocHistRFI { get; set; }
		public bool DocHistRFQ { get; set; }
		public bool DocHistSubmittal { get; set; }
		public bool DocHistTestLog { get; set; }
		public bool DocHistTransmittal { get; set; }
		/// <summary>
		/// The eighteen Audit flags, AuditCoParams through AuditPMTH, follow the same rule where
		/// only 'Y' becomes true.
		/// </summary>
		public bool AuditCoParams { get; set; }
		public bool AuditDailyLogs { get; set; }
		public bool AuditPMCA { get; set; }
		public bool AuditPMEC { get; set; }
		public bool AuditPMEH { get; set; }
		public bool AuditPMFM { get; set; }
		public bool AuditPMIM { get; set; }
		public bool AuditPMMF { get; set; }
		public bool AuditPMMM { get; set; }
		public bool AuditPMNR { get; set; }
		public bool AuditPMPA { get; set; }
		public bool AuditPMPC { get; set; }
		public bool AuditPMPF { get; set; }
		public bool AuditPMPL { get; set; }
		public bool AuditPMPM { get; set; }
		public bool AuditPMPN { get; set; }
		public bool AuditPMSL { get; set; }
		public bool AuditPMTH { get; set; }
		public string Notes { get; set; }
		public bool UseApprSubCo { get; set; }
		public bool AttachBatchReportsYN { get; set; }
		public string MatlPhaseDesc { get; set; }
		public string POAddOrigOpen { get; set; }
		public string POAddChgOpen { get; set; }
		public int? MatlCostType2 { get; set; }
		public string SLItemCOAutoAdd { get; set; }
		public string SLItemCOManual { get; set; }
		public string DocHistSubCO { get; set; }
		public string RFIStatus { get; set; }
		public string DocHistPOCONum { get; set; }
		public bool LockDownACOItems { get; set; }
		/// <summary>
		/// The three submittal review-day counts are nullable ints copied as stored, and no default
		/// is applied when a column is empty.
		/// </summary>
		public int? SubmittalReviewDaysResponsibleFirm { get; set; }
		public int? SubmittalReviewDaysApprovingFirm { get; set; }
		public int? SubmittalReviewDaysRequestingFirm { get; set; }
		public bool DocHistSubmittalRegister { get; set; }
		/// <summary>
		/// The Proj settings mix two kinds of value. ProjMethod, ProjRemainUCOpt and
		/// ProjSpreadOption are text options that pass through unchanged, and the rest are Y/N
		/// flags turned into bools.
		/// </summary>
		public string ProjMethod { get; set; }
		/// <summary>
		/// ProjMinPct is a non-nullable decimal read straight from its column without conversion.
		/// </summary>
		public decimal ProjMinPct { get; set; }
		public bool ProjInactivePhases { get; set; }
		public bool ProjPostForecast { get; set; }
		public bool ProjJobInMultiBatch { get; set; }
		public bool ProjResDetOpt { get; set; }
		public string ProjRemainUCOpt { get; set; }
		public bool ProjPercent { get; set; }
		public bool ProjOverUnder { get; set; }
		public bool ProjRemain { get; set; }
		public string ProjSpreadOption { get; set; }
		public bool RevProjOpt { get; set; }
		/// <summary>
		/// Returns SQL for one row per bPMCO record whose PMCo is listed in the Companies
		/// parameter. If a caller passes companies 1 and 5, rows for both come back, and a listed
		/// company with no row simply yields nothing. Each alias is spelled like its property, and
		/// each flag uses the same CASE pattern, so a flag value is always 1 or 0.
		/// </summary>
		public static string SqlQuery() => @"SELECT 
co.KeyID KeyId
,co.PMCo Company 
,CASE co.APInUse WHEN 'Y' THEN 1 ELSE 0 END  APInUse 
,CASE co.SLInUse WHEN 'Y' THEN 1 ELSE 0 END  SLInUse 
,CASE co.POInUse WHEN 'Y' THEN 1 ELSE 0 END  POInUse 
,co.APCo APCo 
,CASE co.INInUse WHEN 'Y' THEN 1 ELSE 0 END  INInUse 
,co.INCo INCo 
,CASE co.MSInUse WHEN 'Y' THEN 1 ELSE 0 END  MSInUse 
,co.MSCo MSCo 
,CASE co.PRInUse WHEN 'Y' THEN 1 ELSE 0 END  PRInUse 
,co.PRCo PRCo 
,CASE co.EMInUse WHEN 'Y' THEN 1 ELSE 0 END  EMInUse 
,co.EMCo EMCo 
,co.PhaseGroup PhaseGroup 
,co.SLCostType SLCostType 
,co.MtlCostType MtlCostType 
,CASE co.SigPartJob WHEN 'Y' THEN 1 ELSE 0 END  SigPartJob 
,co.SigCharsPO SigCharsPO 
,co.SigCharsMO SigCharsMO 
,co.SigCharsSL SigCharsSL 
,co.SLNo SLNo 
,co.SLCharsProject SLCharsProject 
,co.SLCharsVendor SLCharsVendor 
,co.PONo PONo 
,co.POCharsProject POCharsProject 
,co.POCharsVendor POCharsVendor 
,co.MONo MONo 
,co.MOCharsProject MOCharsProject 
,CASE co.PhaseDescYN WHEN 'Y' THEN 1 ELSE 0 END  PhaseDescYN 
,co.VendorGroup VendorGroup 
,co.OurFirm OurFirm 
,co.SLSeqLen SLSeqLen 
,co.POSeqLen POSeqLen 
,co.MOSeqLen MOSeqLen 
,co.SLCT1Option SLCT1Option 
,co.SLCostType2 SLCostType2 
,co.MTCT1Option MTCT1Option 
,CASE co.POSigPartJob WHEN 'Y' THEN 1 ELSE 0 END  POSigPartJob 
,CASE co.MOGroupByLoc WHEN 'Y' THEN 1 ELSE 0 END  MOGroupByLoc 
,co.BeginStatus BeginStatus 
,co.FinalStatus FinalStatus 
,CASE co.APVendUpdYN WHEN 'Y' THEN 1 ELSE 0 END  APVendUpdYN 
,co.DocTrackView DocTrackView 
,CASE co.RQInUse WHEN 'Y' THEN 1 ELSE 0 END  RQInUse 
,CASE co.POCreate WHEN 'Y' THEN 1 ELSE 0 END  POCreate 
,CASE co.MOCreate WHEN 'Y' THEN 1 ELSE 0 END  MOCreate 
,co.SLStartSeq SLStartSeq 
,co.POStartSeq POStartSeq 
,co.MOStartSeq MOStartSeq 
,co.ShowCostType1 ShowCostType1 
,co.ShowCostType2 ShowCostType2 
,co.ShowCostType3 ShowCostType3 
,co.ShowCostType4 ShowCostType4 
,co.ShowCostType5 ShowCostType5 
,co.ShowCostType6 ShowCostType6 
,co.ShowCostType7 ShowCostType7 
,co.ShowCostType8 ShowCostType8 
,co.ShowCostType9 ShowCostType9 
,co.ShowCostType10 ShowCostType10 
,co.FaxServerName FaxServerName 
,CASE co.DocHistACO WHEN 'Y' THEN 1 ELSE 0 END  DocHistACO 
,CASE co.DocHistDrawing WHEN 'Y' THEN 1 ELSE 0 END  DocHistDrawing 
,CASE co.DocHistInspect WHEN 'Y' THEN 1 ELSE 0 END  DocHistInspect 
,CASE co.DocHistOtherDoc WHEN 'Y' THEN 1 ELSE 0 END  DocHistOtherDoc 
,CASE co.DocHistPCO WHEN 'Y' THEN 1 ELSE 0 END  DocHistPCO 
,CASE co.DocHistPunchList WHEN 'Y' THEN 1 ELSE 0 END  DocHistPunchList 
,CASE co.DocHistRFI WHEN 'Y' THEN 1 ELSE 0 END  DocHistRFI 
,CASE co.DocHistRFQ WHEN 'Y' THEN 1 ELSE 0 END  DocHistRFQ 
,CASE co.DocHistSubmittal WHEN 'Y' THEN 1 ELSE 0 END  DocHistSubmittal 
,CASE co.DocHistTestLog WHEN 'Y' THEN 1 ELSE 0 END  DocHistTestLog 
,CASE co.DocHistTransmittal WHEN 'Y' THEN 1 ELSE 0 END  DocHistTransmittal 
,CASE co.AuditCoParams WHEN 'Y' THEN 1 ELSE 0 END  AuditCoParams 
,CASE co.AuditDailyLogs WHEN 'Y' THEN 1 ELSE 0 END  AuditDailyLogs 
,CASE co.AuditPMCA WHEN 'Y' THEN 1 ELSE 0 END  AuditPMCA 
,CASE co.AuditPMEC WHEN 'Y' THEN 1 ELSE 0 END  AuditPMEC 
,CASE co.AuditPMEH WHEN 'Y' THEN 1 ELSE 0 END  AuditPMEH 
,CASE co.AuditPMFM WHEN 'Y' THEN 1 ELSE 0 END  AuditPMFM 
,CASE co.AuditPMIM WHEN 'Y' THEN 1 ELSE 0 END  AuditPMIM 
,CASE co.AuditPMMF WHEN 'Y' THEN 1 ELSE 0 END  AuditPMMF 
,CASE co.AuditPMMM WHEN 'Y' THEN 1 ELSE 0 END  AuditPMMM 
,CASE co.AuditPMNR WHEN 'Y' THEN 1 ELSE 0 END  AuditPMNR 
,CASE co.AuditPMPA WHEN 'Y' THEN 1 ELSE 0 END  AuditPMPA 
,CASE co.AuditPMPC WHEN 'Y' THEN 1 ELSE 0 END  AuditPMPC 
,CASE co.AuditPMPF WHEN 'Y' THEN 1 ELSE 0 END  AuditPMPF 
,CASE co.AuditPMPL WHEN 'Y' THEN 1 ELSE 0 END  AuditPMPL 
,CASE co.AuditPMPM WHEN 'Y' THEN 1 ELSE 0 END  AuditPMPM 
,CASE co.AuditPMPN WHEN 'Y' THEN 1 ELSE 0 END  AuditPMPN 
,CASE co.AuditPMSL WHEN 'Y' THEN 1 ELSE 0 END  AuditPMSL 
,CASE co.AuditPMTH WHEN 'Y' THEN 1 ELSE 0 END  AuditPMTH 
,co.Notes Notes 
,CASE co.UseApprSubCo WHEN 'Y' THEN 1 ELSE 0 END  UseApprSubCo 
,CASE co.AttachBatchReportsYN WHEN 'Y' THEN 1 ELSE 0 END  AttachBatchReportsYN 
,co.MatlPhaseDesc MatlPhaseDesc 
,co.POAddOrigOpen POAddOrigOpen 
,co.POAddChgOpen POAddChgOpen 
,co.MatlCostType2 MatlCostType2 
,co.SLItemCOAutoAdd SLItemCOAutoAdd 
,co.SLItemCOManual SLItemCOManual 
,co.DocHistSubCO DocHistSubCO 
,co.RFIStatus RFIStatus 
,co.DocHistPOCONum DocHistPOCONum 
,CASE co.LockDownACOItems WHEN 'Y' THEN 1 ELSE 0 END  LockDownACOItems 
,co.SubmittalReviewDaysResponsibleFirm SubmittalReviewDaysResponsibleFirm 
,co.SubmittalReviewDaysApprovingFirm SubmittalReviewDaysApprovingFirm 
,co.SubmittalReviewDaysRequestingFirm SubmittalReviewDaysRequestingFirm 
,CASE co.DocHistSubmittalRegister WHEN 'Y' THEN 1 ELSE 0 END  DocHistSubmittalRegister 
,co.ProjMethod ProjMethod 
,co.ProjMinPct ProjMinPct 
,CASE co.ProjInactivePhases WHEN 'Y' THEN 1 ELSE 0 END  ProjInactivePhases 
,CASE co.ProjPostForecast WHEN 'Y' THEN 1 ELSE 0 END  ProjPostForecast 
,CASE co.ProjJobInMultiBatch WHEN 'Y' THEN 1 ELSE 0 END  ProjJobInMultiBatch 
,CASE co.ProjResDetOpt WHEN 'Y' THEN 1 ELSE 0 END  ProjResDetOpt 
,co.ProjRemainUCOpt ProjRemainUCOpt 
,CASE co.ProjPercent WHEN 'Y' THEN 1 ELSE 0 END  ProjPercent 
,CASE co.ProjOverUnder WHEN 'Y' THEN 1 ELSE 0 END  ProjOverUnder 
,CASE co.ProjRemain WHEN 'Y' THEN 1 ELSE 0 END  ProjRemain 
,co.ProjSpreadOption ProjSpreadOption 
,CASE co.RevProjOpt WHEN 'Y' THEN 1 ELSE 0 END  RevProjOpt 
FROM bPMCO co 
WHERE co.PMCo IN @Companies";
	}
}
