/*
 * Holds one record as a plain bag of public get/set properties, with no methods, validation or
 * derived values, so whatever code fills or reads it decides what every field means. Every number
 * and date is wrapped in Nullable, so a missing value is null instead of 0 or DateTime.MinValue.
 * The many numeric fields fall into sets that share a prefix or suffix, but the class never
 * totals, compares or syncs them; any such rule is up to the callers. Instances are mutable and
 * can be changed freely after creation.
 */
using System;

namespace PriviNia.Partners.Sage300Cre.Odbc.Models.Construc
{
	/// <summary>
	/// With no constructor, new Extra_JCM() starts with every property null. Equals and GetHashCode
	/// are not overridden, so two instances with the same XJOB and EXTRA are still unequal, and a
	/// HashSet or Distinct keeps both unless a comparer is supplied.
	/// </summary>
	public class Extra_JCM
	{
        /// <summary>
        /// The string fields have no length limit, trimming or null check, so null and "" are two
        /// different states here, and padded text keeps its spaces, which matters in comparisons.
        /// </summary>
        public string XJOB { get; set; }
        public string EXTRA { get; set; }
        public string XDESC { get; set; }
        public string XADDR1 { get; set; }
        public string XADDR2 { get; set; }
        public string XCITY { get; set; }
        public string XSTATE { get; set; }
        public string XZIP { get; set; }
        /// <summary>
        /// These int fields take any int or null; the class checks no range and no allowed set of
        /// codes.
        /// </summary>
        public Nullable<int> XSTATUS { get; set; }
        public Nullable<int> XEXFC { get; set; }
        public Nullable<int> XFCTYPE { get; set; }
        /// <summary>
        /// Nullable arithmetic spreads null: if XFCPCNT is 5.0 and XFCFLAT is null, XFCPCNT +
        /// XFCFLAT is null, not 5.0, and XFCFLAT &gt; 0 is false. Reading .Value on a null one
        /// throws InvalidOperationException, while GetValueOrDefault() gives 0.
        /// </summary>
        public Nullable<double> XFCPCNT { get; set; }
        public Nullable<double> XFCFLAT { get; set; }
        /// <summary>
        /// These seven dates are independent nullables. Nothing keeps a value such as XESTSD at or
        /// before XESTCD, and null here means no value, which is different from DateTime.MinValue.
        /// </summary>
        public Nullable<System.DateTime> XESTSD { get; set; }
        public Nullable<System.DateTime> XESTCD { get; set; }
        public Nullable<System.DateTime> XREVSD { get; set; }
        public Nullable<System.DateTime> XREVCD { get; set; }
        public Nullable<System.DateTime> XACTSD { get; set; }
        public Nullable<System.DateTime> XACTCD { get; set; }
        public Nullable<System.DateTime> XLCUPD { get; set; }
        /// <summary>
        /// These two strings sit among the numeric fields and follow the same rules as the other
        /// strings: no checks, and null is allowed.
        /// </summary>
        public string XCNT { get; set; }
        public string XCNI { get; set; }
        public Nullable<double> XOCNT { get; set; }
        public Nullable<double> XPCNTC { get; set; }
        public Nullable<double> XPCNTC2 { get; set; }
        public Nullable<double> XPCNTC3 { get; set; }
        public Nullable<double> XACNTC { get; set; }
        public Nullable<double> XRVCNT { get; set; }
        public Nullable<double> XYTDACN { get; set; }
        public Nullable<double> XQTDACN { get; set; }
        public Nullable<double> XMTDACN { get; set; }
        public Nullable<double> XLMACN { get; set; }
        public Nullable<double> XNMACN { get; set; }
        /// <summary>
        /// XJTDWB to XNMWB is the first of four sets of six: the WB, RH, PY and ADJ suffixes each
        /// come with the same prefixes JTD, YTD, QTD, MTD, LM and NM. Changing one member never
        /// updates the others in its set.
        /// </summary>
        public Nullable<double> XJTDWB { get; set; }
        public Nullable<double> XYTDWB { get; set; }
        public Nullable<double> XQTDWB { get; set; }
        public Nullable<double> XMTDWB { get; set; }
        public Nullable<double> XLMWB { get; set; }
        public Nullable<double> XNMWB { get; set; }
        public Nullable<double> XJTDRH { get; set; }
        public Nullable<double> XYTDRH { get; set; }
        public Nullable<double> XQTDRH { get; set; }
        public Nullable<double> XMTDRH { get; set; }
        public Nullable<double> XLMRH { get; set; }
        public Nullable<double> XNMRH { get; set; }
        public Nullable<double> XJTDPY { get; set; }
        public Nullable<double> XYTDPY { get; set; }
        public Nullable<double> XQTDPY { get; set; }
        public Nullable<double> XMTDPY { get; set; }
        public Nullable<double> XLMPY { get; set; }
        public Nullable<double> XNMPY { get; set; }
        public Nullable<double> XJTDADJ { get; set; }
        public Nullable<double> XYTDADJ { get; set; }
        public Nullable<double> XQTDADJ { get; set; }
        public Nullable<double> XMTDADJ { get; set; }
        public Nullable<double> XLMADJ { get; set; }
        public Nullable<double> XNMADJ { get; set; }
        /// <summary>
        /// XBLBAL and XLSTDRR stand alone, outside the prefix sets.
        /// </summary>
        public Nullable<double> XBLBAL { get; set; }
        public string XLSTDRR { get; set; }
        public Nullable<double> XOEST { get; set; }
        public Nullable<double> XPESTC { get; set; }
        public Nullable<double> XAESTC { get; set; }
        public Nullable<double> XTEST { get; set; }
        public Nullable<double> XYTDAES { get; set; }
        public Nullable<double> XQTDAES { get; set; }
        public Nullable<double> XMTDAES { get; set; }
        public Nullable<double> XLMAES { get; set; }
        public Nullable<double> XNMAES { get; set; }
        public Nullable<double> XOCOM { get; set; }
        public Nullable<double> XPCOMC { get; set; }
        public Nullable<double> XACOMC { get; set; }
        public Nullable<double> XRVCOM { get; set; }
        public Nullable<double> XCOMI { get; set; }
        /// <summary>
        /// XJTDC to XLPC adds two more prefixes, PTD and LP, to make sets of eight. The CT, DP and
        /// DPT suffixes below repeat those same eight prefixes in the same order.
        /// </summary>
        public Nullable<double> XJTDC { get; set; }
        public Nullable<double> XYTDC { get; set; }
        public Nullable<double> XQTDC { get; set; }
        public Nullable<double> XMTDC { get; set; }
        public Nullable<double> XLMC { get; set; }
        public Nullable<double> XNMC { get; set; }
        public Nullable<double> XPTDC { get; set; }
        public Nullable<double> XLPC { get; set; }
        public Nullable<double> XJTDCT { get; set; }
        public Nullable<double> XYTDCT { get; set; }
        public Nullable<double> XQTDCT { get; set; }
        public Nullable<double> XMTDCT { get; set; }
        public Nullable<double> XLMCT { get; set; }
        public Nullable<double> XNMCT { get; set; }
        public Nullable<double> XPTDCT { get; set; }
        public Nullable<double> XLPCT { get; set; }
        public Nullable<double> XJTDDP { get; set; }
        public Nullable<double> XYTDDP { get; set; }
        public Nullable<double> XQTDDP { get; set; }
        public Nullable<double> XMTDDP { get; set; }
        public Nullable<double> XLMDP { get; set; }
        public Nullable<double> XNMDP { get; set; }
        public Nullable<double> XPTDDP { get; set; }
        public Nullable<double> XLPDP { get; set; }
        public Nullable<double> XJTDDPT { get; set; }
        public Nullable<double> XYTDDPT { get; set; }
        public Nullable<double> XQTDDPT { get; set; }
        public Nullable<double> XMTDDPT { get; set; }
        public Nullable<double> XLMDPT { get; set; }
        public Nullable<double> XNMDPT { get; set; }
        public Nullable<double> XPTDDPT { get; set; }
        public Nullable<double> XLPDPT { get; set; }
        /// <summary>
        /// XTXAMT begins the per-letter fields, where names end in a letter such as L, M, S, E, B
        /// or O. XTLEST to XTOEST has eight members, including XLUEST and XEUEST, and XTLCOM to
        /// XTOCOM and XCOMIL to XCOMIO have six each.
        /// </summary>
        public Nullable<double> XTXAMT { get; set; }
        public Nullable<double> XTLEST { get; set; }
        public Nullable<double> XLUEST { get; set; }
        public Nullable<double> XTMEST { get; set; }
        public Nullable<double> XTSEST { get; set; }
        public Nullable<double> XTEEST { get; set; }
        public Nullable<double> XEUEST { get; set; }
        public Nullable<double> XTBEST { get; set; }
        public Nullable<double> XTOEST { get; set; }
        public Nullable<double> XTLCOM { get; set; }
        public Nullable<double> XTMCOM { get; set; }
        public Nullable<double> XTSCOM { get; set; }
        public Nullable<double> XTECOM { get; set; }
        public Nullable<double> XTBCOM { get; set; }
        public Nullable<double> XTOCOM { get; set; }
        public Nullable<double> XCOMIL { get; set; }
        public Nullable<double> XCOMIM { get; set; }
        public Nullable<double> XCOMIS { get; set; }
        public Nullable<double> XCOMIE { get; set; }
        public Nullable<double> XCOMIB { get; set; }
        public Nullable<double> XCOMIO { get; set; }
        /// <summary>
        /// This block forms a grid: the JTD, MTD, LM and NM prefixes each come with the same eight
        /// suffixes LC, LU, MC, SC, EC, EU, BC and OC, giving 32 fields. The PTD row that follows
        /// has only LC, LU, EC and EU.
        /// </summary>
        public Nullable<double> XJTDLC { get; set; }
        public Nullable<double> XJTDLU { get; set; }
        public Nullable<double> XJTDMC { get; set; }
        public Nullable<double> XJTDSC { get; set; }
        public Nullable<double> XJTDEC { get; set; }
        public Nullable<double> XJTDEU { get; set; }
        public Nullable<double> XJTDBC { get; set; }
        public Nullable<double> XJTDOC { get; set; }
        public Nullable<double> XMTDLC { get; set; }
        public Nullable<double> XMTDLU { get; set; }
        public Nullable<double> XMTDMC { get; set; }
        public Nullable<double> XMTDSC { get; set; }
        public Nullable<double> XMTDEC { get; set; }
        public Nullable<double> XMTDEU { get; set; }
        public Nullable<double> XMTDBC { get; set; }
        public Nullable<double> XMTDOC { get; set; }
        public Nullable<double> XLMLC { get; set; }
        public Nullable<double> XLMLU { get; set; }
        public Nullable<double> XLMMC { get; set; }
        public Nullable<double> XLMSC { get; set; }
        public Nullable<double> XLMEC { get; set; }
        public Nullable<double> XLMEU { get; set; }
        public Nullable<double> XLMBC { get; set; }
        public Nullable<double> XLMOC { get; set; }
        public Nullable<double> XNMLC { get; set; }
        public Nullable<double> XNMLU { get; set; }
        public Nullable<double> XNMMC { get; set; }
        public Nullable<double> XNMSC { get; set; }
        public Nullable<double> XNMEC { get; set; }
        public Nullable<double> XNMEU { get; set; }
        public Nullable<double> XNMBC { get; set; }
        public Nullable<double> XNMOC { get; set; }
        public Nullable<double> XPTDLC { get; set; }
        public Nullable<double> XPTDLU { get; set; }
        public Nullable<double> XPTDEC { get; set; }
        public Nullable<double> XPTDEU { get; set; }
        /// <summary>
        /// Six JTD fields end in DP, one each for L, M, S, E, B and O. This is the same letter set
        /// as the COM fields above, without U.
        /// </summary>
        public Nullable<double> XJTDLDP { get; set; }
        public Nullable<double> XJTDMDP { get; set; }
        public Nullable<double> XJTDSDP { get; set; }
        public Nullable<double> XJTDEDP { get; set; }
        public Nullable<double> XJTDBDP { get; set; }
        public Nullable<double> XJTDODP { get; set; }
        /// <summary>
        /// A nullable date placed between numeric runs; like the other dates it is never compared
        /// against any of them.
        /// </summary>
        public Nullable<System.DateTime> XLRDATE { get; set; }
        public Nullable<double> XPCTCP { get; set; }
        /// <summary>
        /// The numbered runs XXFAM1-3, XPFA1-6, XCFA1-4 and XFRMT1-6 are separate properties, not
        /// arrays, so code that loops over them has to name each one or use reflection, and a
        /// matching index number across runs links nothing.
        /// </summary>
        public Nullable<double> XXFAM1 { get; set; }
        public Nullable<double> XXFAM2 { get; set; }
        public Nullable<double> XXFAM3 { get; set; }
        public Nullable<double> XPFA1 { get; set; }
        public Nullable<double> XPFA2 { get; set; }
        public Nullable<double> XPFA3 { get; set; }
        public Nullable<double> XPFA4 { get; set; }
        public Nullable<double> XPFA5 { get; set; }
        public Nullable<double> XPFA6 { get; set; }
        public Nullable<double> XCFA1 { get; set; }
        public Nullable<double> XCFA2 { get; set; }
        public Nullable<double> XCFA3 { get; set; }
        public Nullable<double> XCFA4 { get; set; }
        public Nullable<double> XFRMT1 { get; set; }
        public Nullable<double> XFRMT2 { get; set; }
        public Nullable<double> XFRMT3 { get; set; }
        public Nullable<double> XFRMT4 { get; set; }
        public Nullable<double> XFRMT5 { get; set; }
        public Nullable<double> XFRMT6 { get; set; }
        /// <summary>
        /// XDSTAMP is a DateTime and XTSTAMP a separate TimeSpan, and nothing here joins them.
        /// Building one moment takes both to be non-null, for example XDSTAMP.Value.Date plus a
        /// span of 13:30:00 gives 13:30 on that day. XOSTAMP is a plain string.
        /// </summary>
        public string XOSTAMP { get; set; }
        public Nullable<System.DateTime> XDSTAMP { get; set; }
        public Nullable<System.TimeSpan> XTSTAMP { get; set; }
	}
}
