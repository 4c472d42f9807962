namespace PriviNia.Partners.Sage300Cre.Odbc.Models
{
	/// <summary>
	/// Every field is held as a string, so numbers, dates, flags and percentages reach callers as
	/// text. Any arithmetic or comparison needs parsing first.
	/// </summary>
	public class CostCode
	{
		/// <summary>
		/// PJOB, PEXTRA and PHASE together identify a cost code within an extra of a job.
		/// </summary>
		public string PJOB { get; set; } // job: A
		public string PEXTRA { get; set; } // extra: B
		public string PHASE { get; set; } // cost code: C
		public string PDESC { get; set; } // description: D
		public string PGPHASE { get; set; } // generalize cost code: E
		public string PSTATUS { get; set; } // status: F
		public string PESTSD { get; set; } // start date: G
		public string PESTCD { get; set; } // estimated completion date: H
		public string PREVSD { get; set; } // revised start date: I
		public string PREVCD { get; set; } // revised completion date: J
		public string PACTSD { get; set; } // actual start date: K
		public string PACTCD { get; set; } // actual completion date: L
		public string PLCUPD { get; set; } // last usage post date: M
		public string PUEWSL { get; set; } // use estimated wage by skill level: N
		public string PCTYPE { get; set; } // cost type: O
		public string PUDESC { get; set; } // description: P
		public string PCSTACC { get; set; } // non revenue item account: Q
		public string PBIMEMO { get; set; } // billing memo: R
		public string PBTOUT { get; set; } // billed in invoice: S
		/// <summary>
		/// Scheduled values: the original figure, then previous changes and additional changes,
		/// which roll up to the revised value and its period buckets.
		/// </summary>
		public string POSV { get; set; } // original scheduled value: T
		public string PPSVC { get; set; } // previous scheduled value changes: U
		public string PPSVC2 { get; set; } // previous scheduled value changes total: V
		public string PPSVC3 { get; set; } // previous scheduled value credits: W
		public string PASVC { get; set; } // total additional scheduled value changes: X
		public string PRSVC { get; set; } // revised scheduled value changes: Y
		public string PYTDASV { get; set; } // scheduled value change-year to date: Z
		public string PQTDASV { get; set; } // scheduled value change-quarter to date: AA
		public string PMTDASV { get; set; } // scheduled value change-month to date: AB
		public string PLMASV { get; set; } // scheduled value change-last month: AC
		public string PNMASV { get; set; } // scheduled value change-next month: AD
		public string PCNT { get; set; } // continuing contract: AE
		public string PCNI { get; set; } // calculate to include: AF
		public string PSNDBL { get; set; } // send invoices invoice: AG
		public string PTAXEX { get; set; } // taxable exempt: AH
		public string PJTDWB { get; set; } // job total workbilled to date: AI
		public string PYTDWB { get; set; } // workbilled year to date: AJ
		public string PQTDWB { get; set; } // workbilled quarter to date: AK
		public string PMTDWB { get; set; } // workbilled month to date: AL
		public string PLMWB { get; set; } // workbilled last month: AM
		public string PNMWB { get; set; } // workbilled next month: AN
		public string PJTDRH { get; set; } // job to date retention held: AO
		public string PYTDRH { get; set; } // retention held year to date: AP
		public string PQTDRH { get; set; } // retention held quarter to date: AQ
		public string PMTDRH { get; set; } // retention held month to date: AR
		public string PLMRH { get; set; } // retention held last month: AS
		public string PNMRH { get; set; } // retention held next month: AT
		/// <summary>
		/// Estimates follow the same pattern as scheduled values: original, previous change,
		/// additional change, and total at completion.
		/// </summary>
		public string POEST { get; set; } // original estimate: AU
		public string PPESTC { get; set; } // previous estimate change: AV
		public string PAESTC { get; set; } // total additional estimate amount: AW
		public string PTEST { get; set; } // total estimate at completion: AX
		public string PYTDAES { get; set; } // additional estimate changes-year to date: AY
		public string PQTDAES { get; set; } // additional estimate changes-quarter to date: AZ
		public string PMTDAES { get; set; } // additional estimate changes-month to date: BA
		public string PLMAES { get; set; } // additional estimate changes-last month: BB
		public string PNMAES { get; set; } // additional estimate changes-next month: BC
		public string POUEST { get; set; } // original unit estimate: BD
		public string PPUESTC { get; set; } // previous unit estimate change: BE
		public string PAUESTC { get; set; } // total additional unit estimate: BF
		public string PTUEST { get; set; } // revised unit estimate: BG
		/// <summary>
		/// Commitment totals run from original through previous and additional changes to the
		/// revised amount. The period buckets below break them down by time.
		/// </summary>
		public string POCOM { get; set; } // original commitment: BH
		public string PPCOMC { get; set; } // previous commitment changes: BI
		public string PACOMC { get; set; } // additional commitment changes: BJ
		public string PRVCOM { get; set; } // revised commitment: BK
		public string PCOMI { get; set; } // calculate to include: BL
		public string PJTDC { get; set; } // commitments-job to date: BM
		public string PYTDC { get; set; } // commitments-year to date: BN
		public string PQTDC { get; set; } // commitments-quarter to date: BO
		public string PMTDC { get; set; } // commitments-month to date: BP
		public string PLMC { get; set; } // commitments-last month: BQ
		public string PNMC { get; set; } // commitments-next month: BR
		public string PPTDC { get; set; } // commitments-job to date posted changes: BS
		public string PLPC { get; set; } // last posted commitment change: BT
		public string PJTDU { get; set; } // unit commitments-job to date: BU
		public string PYTDU { get; set; } // unit commitments-year to date: BV
		public string PQTDU { get; set; } // unit commitments-quarter to date: BW
		public string PMTDU { get; set; } // unit commitments-month to date: BX
		public string PLMU { get; set; } // unit commitments-last month: BY
		public string PNMU { get; set; } // unit commitments-next month: BZ
		public string PPTDU { get; set; } // unit commitments-job to date posted changes: CA
		public string PLPU { get; set; } // last posted unit commitment change: CB
		public string PJTDDP { get; set; } // direct costs-job to date: CC
		public string PYTDDP { get; set; } // direct costs-year to date: CD
		public string PQTDDP { get; set; } // direct costs-quarter to date: CE
		public string PMTDDP { get; set; } // direct costs-month to date: CF
		public string PLMDP { get; set; } // direct costs-last month: CG
		public string PNMDP { get; set; } // direct costs-next month: CH
		public string PPTDDP { get; set; } // direct costs-job to date posted amounts: CI
		public string PLPDP { get; set; } // last posted direct cost change: CJ
		/// <summary>
		/// Per-category estimates and commitments cover labor, material, subcontract, equipment,
		/// burden and other. Separate unit fields exist only for labor and equipment.
		/// </summary>
		public string PTLEST { get; set; } // labor estimate: CK
		public string PLUEST { get; set; } // labor unit estimate: CL
		public string PTMEST { get; set; } // material estimate: CM
		public string PTSEST { get; set; } // subcontract estimate: CN
		public string PTEEST { get; set; } // equipment estimate: CO
		public string PEUEST { get; set; } // equipment unit estimate: CP
		public string PTBEST { get; set; } // burden estimate: CQ
		public string PTOEST { get; set; } // other estimate: CR
		public string PTLCOM { get; set; } // labor commitment: CS
		public string PTMCOM { get; set; } // material commitment: CT
		public string PTSCOM { get; set; } // subcontract commitment: CU
		public string PTECOM { get; set; } // equipment commitment: CV
		public string PTBCOM { get; set; } // burden commitment: CW
		public string PTOCOM { get; set; } // other commitment: CX
		public string PCOMIL { get; set; } // calculate to include - labor: CY
		public string PCOMIM { get; set; } //calculate to include - material: CZ
		public string PCOMIS { get; set; } //calculate to include - subcontract: DA
		public string PCOMIE { get; set; } //calculate to include - equipment: DB
		public string PCOMIB { get; set; } //calculate to include - burden: DC
		public string PCOMIO { get; set; } //calculate to include - other: DD
		public string PJTDLC { get; set; } //labor commitments-job to date: DE
		public string PJTDLU { get; set; } // labor unit commitments-job to date: DF
		public string PJTDMC { get; set; } // material commitments-job to date: DG
		public string PJTDSC { get; set; } // subcontract commitments-job to date: DH
		public string PJTDEC { get; set; } // equipment commitments-job to date: DI
		public string PJTDEU { get; set; } // equipment unit commitments-job to date: DJ
		public string PJTDBC { get; set; } // burden commitments-job to date: DK
		public string PJTDOC { get; set; } // other commitments-job to date: DL
		public string PMTDLC { get; set; } // labor commitments-month to date: DM
		public string PMTDLU { get; set; } // labor unit commitments-month to date: DN
		public string PMTDMC { get; set; } // material commitments-month to date: DO
		public string PMTDSC { get; set; } // subcontract commitments-month to date: DP
		public string PMTDEC { get; set; } // equipment commitments-month to date: DQ
		public string PMTDEU { get; set; } // equipment unit commitments-month to date: DR
		public string PMTDBC { get; set; } // burden commitments-month to date: DS
		public string PMTDOC { get; set; } // other commitments-month to date: DT
		public string PLMLC { get; set; } // labor commitments-last month: DU
		public string PLMLU { get; set; } // labor unit commitments-last month: DV
		public string PLMMC { get; set; } // material commitments-last month: DW
		public string PLMSC { get; set; } // subcontract commitments-last month: DX
		public string PLMEC { get; set; } // equipment commitments-last month: DY
		public string PLMEU { get; set; } // equipment unit commitments-last month: DZ
		public string PLMBC { get; set; } // burden commitments-last month: EA
		public string PLMOC { get; set; } // other commitments-last month: EB
		public string PNMLC { get; set; } // labor commitments-next month: EC
		public string PNMLU { get; set; } // labor unit commitments-next month: ED
		public string PNMMC { get; set; } // material commitments-next month: EE
		public string PNMSC { get; set; } // subcontract commitments-next month: EF
		public string PNMEC { get; set; } // equipment commitments-next month: EG
		public string PNMEU { get; set; } // equipment unit commitments-next month: EH
		public string PNMBC { get; set; } // burden commitments-next month: EI
		public string PNMOC { get; set; } // other commitments-next month: EJ
		public string PPTDLC { get; set; } // labor commitments-job to date posted changes: EK
		public string PPTDLU { get; set; } // labor unit commitments-job to date posted changes: EL
		public string PPTDEC { get; set; } // equipment commitments-job to date posted changes: EM
		public string PPTDEU { get; set; } // equipment unit commitments-job to date posted changes: EN
		public string PJTDLDP { get; set; } // direct cost-labor job to date: EO
		public string PJTDMDP { get; set; } // direct cost-material job to date: EP
		public string PJTDSDP { get; set; } // direct cost-subcontract job to date: EQ
		public string PJTDEDP { get; set; } // direct cost-equipment job to date: ER
		public string PJTDBDP { get; set; } // direct cost-burden job to date: ES
		public string PJTDODP { get; set; } // direct cost-other job to date: ET
		public string PPCTCP { get; set; } // combined percent complete: EU
		public string PDPCTCP { get; set; } // default combined percent complete method: EV
		public string PPPCTCP { get; set; } // default production percent complete method: EW
		public string PPUDESC { get; set; } // unit description (alt desc): EX
		public string POPU { get; set; } // original production unit: EY
		public string PPPUC { get; set; } // total previous production unit changes: EZ
		public string PAPUC { get; set; } // additional production unit changes: FA
		public string PRVPU { get; set; } // revised production unit: FB
		public string PPUIPLC { get; set; } // previous unit including previous labor changes: FC
		public string PYTDPU { get; set; } // planned unit-year to date: FD
		public string PQTDPU { get; set; } // planned unit-quarter to date: FE
		public string PMTDPU { get; set; } // planned unit-month to date: FF
		public string PLMPU { get; set; } // planned unit-last month: FG
		public string PNMPU { get; set; } // planned unit-next month: FH
		public string PPTDPU { get; set; } // planned unit-job to date posted changes: FI
		public string PLPPU { get; set; } // last posted production change: FJ
		public string PLRPU { get; set; } // last production unit rate: FK
		public string PDLRPU { get; set; } // date of last production unit rate change: FL
		/// <summary>
		/// PFAMT1 through PFAMT6 line up with PFRMT1 through PFRMT6, one amount per factoring
		/// formula. Descriptions exist only for the first four.
		/// </summary>
		public string PFAMT1 { get; set; } // factoring amount- defined by sch. value: FM
		public string PFAMT2 { get; set; } // factoring amount- as % complete only: FN
		public string PFAMT3 { get; set; } // combined labor & material: FO
		public string PFAMT4 { get; set; } // multiple labor & material: FP
		public string PFAMT5 { get; set; } // unit based: FQ
		public string PFAMT6 { get; set; } // total units complete: FR
		public string PCFAM1 { get; set; } // manual factoring description: FS
		public string PCFAM2 { get; set; } // as % complete description: FT
		public string PCFAM3 { get; set; } // labor and material description: FU
		public string PCFAM4 { get; set; } // multiple labor and material: FV
		public string PFRMT1 { get; set; } // formula - Defined by Sch. Value: FW
		public string PFRMT2 { get; set; } // formula as % complete only: FX
		public string PFRMT3 { get; set; } // formula - Combined Lab. & Mat.: FY
		public string PFRMT4 { get; set; } // formula combined labor & material: FZ
		public string PFRMT5 { get; set; } // formula - Based on Units Complete: GA
		public string PFRMT6 { get; set; } // formula - Total Units Complete: GB
		/// <summary>
		/// A combined stamp and separate date and time stamps are all kept as text.
		/// </summary>
		public string POSTAMP { get; set; } // Date and time: GC
		public string PDSTAMP { get; set; } // Date: GD
		public string PTSTAMP { get; set; } // Time: GE
	}
}
