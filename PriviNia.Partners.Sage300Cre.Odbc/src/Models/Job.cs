/*
 * Holds one flat record of text values in a mutable class with no behaviour of its own: nothing is
 * computed, validated or converted here, so the code that creates an instance decides what each
 * property receives. Every member is a public string auto-property, so a new instance starts with
 * every value null until a caller assigns it. Members fall into a long run whose names begin with
 * J, followed by a run whose names begin with P, and both runs repeat the same name patterns.
 * There is no constructor and there are no methods, so callers may set properties in any order and
 * may leave any of them unset.
 */
namespace PriviNia.Partners.Sage300Cre.Odbc.Models
{
    /// <summary>
    /// The class inherits Equals, GetHashCode and ToString from object unchanged. Two instances
    /// holding identical strings are therefore still unequal under == and Equals, and a dictionary
    /// key or set entry of this type matches by reference, not by content. Comparing records by
    /// value needs an explicit property-by-property comparison or a custom comparer.
    /// </summary>
    public class Job
    {
        /// <summary>
        /// Like every property below, this is a plain string with no attribute, default or check.
        /// Null, an empty string and text with leading or trailing spaces are all stored exactly as
        /// given. A caller that must tell an absent value from a blank one has to test for both
        /// null and empty, for example with string.IsNullOrEmpty or string.IsNullOrWhiteSpace.
        /// </summary>
        public string JOB { get; set; }
        /// <summary>
        /// With public setters and the implicit parameterless constructor, reflection-based mappers
        /// and serializers can create and fill instances, and such tools match members by these
        /// exact upper-case names. Renaming or removing any property therefore changes what they
        /// bind to, as well as breaking any code that refers to the name directly.
        /// </summary>
        public string JDESC { get; set; }
        public string JADDR1 { get; set; }
        public string JADDR2 { get; set; }
        public string JCITY { get; set; }
        public string JSTATE { get; set; }
        public string JZIP { get; set; }
        public string JTYPE { get; set; }
        public string JSIZE { get; set; }
        public string JUDESC { get; set; }
        public string JSECID { get; set; }
        public string JSPHN { get; set; }
        public string JFPHN { get; set; }
        public string JPHN { get; set; }
        public string JPRJMGR { get; set; }
        /// <summary>
        /// JTITL1 through JTITL4 form a numbered run with no shared container, so code that handles
        /// them together must name each property separately. Adding a fifth would need a new
        /// property here and matching changes wherever the four are listed.
        /// </summary>
        public string JTITL1 { get; set; }
        public string JTITL2 { get; set; }
        public string JTITL3 { get; set; }
        public string JTITL4 { get; set; }
        public string JPMEML { get; set; }
        public string JSPEML { get; set; }
        public string JORDER1 { get; set; }
        public string JORDER2 { get; set; }
        public string JSTATUS { get; set; }
        public string JCOMETH { get; set; }
        public string JEXTRAS { get; set; }
        public string JESTSD { get; set; }
        public string JESTCD { get; set; }
        public string JREVSD { get; set; }
        public string JREVCD { get; set; }
        public string JACTSD { get; set; }
        public string JACTCD { get; set; }
        public string JLCUPD { get; set; }
        /// <summary>
        /// JCLST1 through JCLST12 are twelve separate properties rather than an array, so there is
        /// no index to loop over. Code that walks them must list all twelve names, and code written
        /// against a count of twelve would go out of step if one were added or removed.
        /// </summary>
        public string JCLST1 { get; set; }
        public string JCLST2 { get; set; }
        public string JCLST3 { get; set; }
        public string JCLST4 { get; set; }
        public string JCLST5 { get; set; }
        public string JCLST6 { get; set; }
        public string JCLST7 { get; set; }
        public string JCLST8 { get; set; }
        public string JCLST9 { get; set; }
        public string JCLST10 { get; set; }
        public string JCLST11 { get; set; }
        public string JCLST12 { get; set; }
        public string JARCUST { get; set; }
        public string JARTGRP { get; set; }
        public string JBMETH { get; set; }
        public string JBLEVEL { get; set; }
        public string JREVACT { get; set; }
        /// <summary>
        /// Even where a value here is meant to be read as a number, it is held as text, so
        /// arithmetic needs parsing first. Parsing should state a culture such as
        /// CultureInfo.InvariantCulture, because decimal and group separators differ by locale.
        /// Sorting such values as strings puts "10" before "9".
        /// </summary>
        public string JRTNPCT { get; set; }
        public string JEXFC { get; set; }
        public string JFCTYPE { get; set; }
        public string JFCPCNT { get; set; }
        public string JFCFLAT { get; set; }
        public string JSCOPE { get; set; }
        public string JCERT { get; set; }
        public string JWCGRP { get; set; }
        public string JBURPCT { get; set; }
        public string JWRKST { get; set; }
        public string JWRKCTY { get; set; }
        public string JERCODE { get; set; }
        public string JCRTPRJ { get; set; }
        public string JHOLD { get; set; }
        public string JAUTH { get; set; }
        public string JAPBANK { get; set; }
        public string JLTXGRP { get; set; }
        public string JMTXGRP { get; set; }
        public string JSTXGRP { get; set; }
        public string JETXGRP { get; set; }
        public string JBTXGRP { get; set; }
        public string JOTXGRP { get; set; }
        public string JCAGRP { get; set; }
        public string JPREFIX { get; set; }
        public string JCSTACC { get; set; }
        public string JCOSACC { get; set; }
        public string JREVACC { get; set; }
        public string JRVRMTH { get; set; }
        public string JCPSLW { get; set; }
        public string JCUSCLA { get; set; }
        public string JCMLSCA { get; set; }
        public string JCMLWSA { get; set; }
        public string JCRSCR { get; set; }
        public string JCRSMA { get; set; }
        public string JCPPLW { get; set; }
        public string JCUPCLA { get; set; }
        public string JCMLPCA { get; set; }
        public string JCMLWPA { get; set; }
        public string JCRPCR { get; set; }
        public string JCRPMA { get; set; }
        public string JCPOLW { get; set; }
        public string JCUOCLA { get; set; }
        public string JCMLOCA { get; set; }
        public string JCMLWOA { get; set; }
        public string JCROCR { get; set; }
        public string JCROMA { get; set; }
        public string JCPELW { get; set; }
        public string JCUECLA { get; set; }
        public string JCMLECA { get; set; }
        public string JCMLWEA { get; set; }
        public string JCRECR { get; set; }
        public string JCREMA { get; set; }
        public string JCLDOM { get; set; }
        public string JCLWCTD { get; set; }
        public string JCLWUTD { get; set; }
        public string JCJUR { get; set; }
        public string JCDWEND { get; set; }
        public string JCMCTOL { get; set; }
        public string JCUST { get; set; }
        public string JCNAME { get; set; }
        public string JCADDR1 { get; set; }
        public string JCADDR2 { get; set; }
        public string JCCITY { get; set; }
        public string JCSTATE { get; set; }
        public string JCZIP { get; set; }
        public string JCCONT1 { get; set; }
        public string JCPHN1 { get; set; }
        public string JCFAX { get; set; }
        public string JBADDR1 { get; set; }
        public string JBADDR2 { get; set; }
        public string JBCITY { get; set; }
        public string JBSTATE { get; set; }
        public string JBZIP { get; set; }
        public string JCCONT2 { get; set; }
        public string JCPHN2 { get; set; }
        public string JOWNCNT { get; set; }
        public string JCDATE { get; set; }
        public string JRETPCT { get; set; }
        public string JCTYPE { get; set; }
        public string JOCNT { get; set; }
        public string JPCNTC { get; set; }
        public string JPCNTC2 { get; set; }
        public string JPCNTC3 { get; set; }
        public string JACNTC { get; set; }
        public string JRVCNT { get; set; }
        public string JYTDACN { get; set; }
        public string JQTDACN { get; set; }
        public string JMTDACN { get; set; }
        public string JLMACN { get; set; }
        public string JNMACN { get; set; }
        /// <summary>
        /// The six properties from JJTDWB to JNMWB share the ending WB and differ only in their
        /// leading letters JTD, YTD, QTD, MTD, LM and NM. The same leading groups recur with the
        /// endings RH, PY and ADJ just below, and again in the X-marked and P-prefixed runs further
        /// down, so the names line up across runs.
        /// </summary>
        public string JJTDWB { get; set; }
        public string JYTDWB { get; set; }
        public string JQTDWB { get; set; }
        public string JMTDWB { get; set; }
        public string JLMWB { get; set; }
        public string JNMWB { get; set; }
        public string JJTDRH { get; set; }
        public string JYTDRH { get; set; }
        public string JQTDRH { get; set; }
        public string JMTDRH { get; set; }
        public string JLMRH { get; set; }
        public string JNMRH { get; set; }
        public string JJTDPY { get; set; }
        public string JYTDPY { get; set; }
        public string JQTDPY { get; set; }
        public string JMTDPY { get; set; }
        public string JLMPY { get; set; }
        public string JNMPY { get; set; }
        public string JJTDADJ { get; set; }
        public string JYTDADJ { get; set; }
        public string JQTDADJ { get; set; }
        public string JMTDADJ { get; set; }
        public string JLMADJ { get; set; }
        public string JNMADJ { get; set; }
        public string JBLBAL { get; set; }
        public string JLSTDRR { get; set; }
        public string JOESTFN { get; set; }
        public string JOEST { get; set; }
        public string JPESTC { get; set; }
        public string JAESTC { get; set; }
        public string JTEST { get; set; }
        public string JYTDAES { get; set; }
        public string JQTDAES { get; set; }
        public string JMTDAES { get; set; }
        public string JLMAES { get; set; }
        public string JNMAES { get; set; }
        public string JOCOM { get; set; }
        public string JPCOMC { get; set; }
        public string JACOMC { get; set; }
        public string JRVCOM { get; set; }
        public string JCOMI { get; set; }
        public string JJTDC { get; set; }
        public string JYTDC { get; set; }
        public string JQTDC { get; set; }
        public string JMTDC { get; set; }
        public string JLMC { get; set; }
        public string JNMC { get; set; }
        public string JPTDC { get; set; }
        public string JLPC { get; set; }
        public string JJTDDP { get; set; }
        public string JYTDDP { get; set; }
        public string JQTDDP { get; set; }
        public string JMTDDP { get; set; }
        public string JLMDP { get; set; }
        public string JNMDP { get; set; }
        public string JPTDDP { get; set; }
        public string JLPDP { get; set; }
        public string JTLEST { get; set; }
        public string JLUEST { get; set; }
        public string JTMEST { get; set; }
        public string JTSEST { get; set; }
        public string JTEEST { get; set; }
        public string JEUEST { get; set; }
        public string JTBEST { get; set; }
        public string JTOEST { get; set; }
        public string JTLCOM { get; set; }
        public string JTMCOM { get; set; }
        public string JTSCOM { get; set; }
        public string JTECOM { get; set; }
        public string JTBCOM { get; set; }
        public string JTOCOM { get; set; }
        public string JCOMIL { get; set; }
        public string JCOMIM { get; set; }
        public string JCOMIS { get; set; }
        public string JCOMIE { get; set; }
        public string JCOMIB { get; set; }
        public string JCOMIO { get; set; }
        /// <summary>
        /// JJTDLC through JJTDOC form an eight-name group with the endings LC, LU, MC, SC, EC, EU,
        /// BC and OC. The MTD, LM and NM groups that follow use the same eight endings in the same
        /// order, which keeps the four groups parallel when they are read or written side by side.
        /// </summary>
        public string JJTDLC { get; set; }
        public string JJTDLU { get; set; }
        public string JJTDMC { get; set; }
        public string JJTDSC { get; set; }
        public string JJTDEC { get; set; }
        public string JJTDEU { get; set; }
        public string JJTDBC { get; set; }
        public string JJTDOC { get; set; }
        public string JMTDLC { get; set; }
        public string JMTDLU { get; set; }
        public string JMTDMC { get; set; }
        public string JMTDSC { get; set; }
        public string JMTDEC { get; set; }
        public string JMTDEU { get; set; }
        public string JMTDBC { get; set; }
        public string JMTDOC { get; set; }
        public string JLMLC { get; set; }
        public string JLMLU { get; set; }
        public string JLMMC { get; set; }
        public string JLMSC { get; set; }
        public string JLMEC { get; set; }
        public string JLMEU { get; set; }
        public string JLMBC { get; set; }
        public string JLMOC { get; set; }
        public string JNMLC { get; set; }
        public string JNMLU { get; set; }
        public string JNMMC { get; set; }
        public string JNMSC { get; set; }
        public string JNMEC { get; set; }
        public string JNMEU { get; set; }
        public string JNMBC { get; set; }
        public string JNMOC { get; set; }
        public string JPTDLC { get; set; }
        public string JPTDLU { get; set; }
        public string JPTDEC { get; set; }
        public string JPTDEU { get; set; }
        public string JJTDLDP { get; set; }
        public string JJTDMDP { get; set; }
        public string JJTDSDP { get; set; }
        public string JJTDEDP { get; set; }
        public string JJTDBDP { get; set; }
        public string JJTDODP { get; set; }
        public string JLRDATE { get; set; }
        public string JPCTCP { get; set; }
        public string JJFAM1 { get; set; }
        public string JJFAM2 { get; set; }
        public string JJFAM3 { get; set; }
        public string JPFAM1 { get; set; }
        public string JPFAM2 { get; set; }
        public string JPFAM3 { get; set; }
        public string JPFAM4 { get; set; }
        public string JPFAM5 { get; set; }
        public string JPFAM6 { get; set; }
        public string JCFAM1 { get; set; }
        public string JCFAM2 { get; set; }
        public string JCFAM3 { get; set; }
        public string JCFAM4 { get; set; }
        public string JFRMT1 { get; set; }
        public string JFRMT2 { get; set; }
        public string JFRMT3 { get; set; }
        public string JFRMT4 { get; set; }
        public string JFRMT5 { get; set; }
        public string JFRMT6 { get; set; }
        public string JFRMDTE { get; set; }
        /// <summary>
        /// From JXOCNT onward, many names repeat earlier ones with an X added, such as JXJTDWB
        /// beside JJTDWB and JXBLBAL beside JBLBAL. Each is an independent property with its own
        /// storage, so setting one member of a pair leaves the other unchanged, and nothing here
        /// keeps the two consistent.
        /// </summary>
        public string JXOCNT { get; set; }
        public string JXPCNTC { get; set; }
        public string JXPCNT2 { get; set; }
        public string JXPCNT3 { get; set; }
        public string JXACNTC { get; set; }
        public string JXRVCNT { get; set; }
        public string JXYTDAC { get; set; }
        public string JXQTDAC { get; set; }
        public string JXMTDAC { get; set; }
        public string JXLMAC { get; set; }
        public string JXNMAC { get; set; }
        public string JXJTDWB { get; set; }
        public string JXYTDWB { get; set; }
        public string JXQTDWB { get; set; }
        public string JXMTDWB { get; set; }
        public string JXLMWB { get; set; }
        public string JXNMWB { get; set; }
        public string JXJTDRH { get; set; }
        public string JXYTDRH { get; set; }
        public string JXQTDRH { get; set; }
        public string JXMTDRH { get; set; }
        public string JXLMRH { get; set; }
        public string JXNMRH { get; set; }
        public string JXJTDPY { get; set; }
        public string JXYTDPY { get; set; }
        public string JXQTDPY { get; set; }
        public string JXMTDPY { get; set; }
        public string JXLMPY { get; set; }
        public string JXNMPY { get; set; }
        public string JXJTDAD { get; set; }
        public string JXYTDAD { get; set; }
        public string JXQTDAD { get; set; }
        public string JXMTDAD { get; set; }
        public string JXLMAD { get; set; }
        public string JXNMAD { get; set; }
        public string JXBLBAL { get; set; }
        public string JOXEST { get; set; }
        public string JPXEST { get; set; }
        public string JAXEST { get; set; }
        public string JTXEST { get; set; }
        public string JAXYTDE { get; set; }
        public string JAXQTDE { get; set; }
        public string JAXMTDE { get; set; }
        public string JAXLME { get; set; }
        public string JAXNME { get; set; }
        public string JOXCOM { get; set; }
        public string JPXCOM { get; set; }
        public string JAXCOM { get; set; }
        public string JRVXCOM { get; set; }
        public string JCOMXI { get; set; }
        public string JJTDXC { get; set; }
        public string JYTDXC { get; set; }
        public string JQTDXC { get; set; }
        public string JMTDXC { get; set; }
        public string JLMXC { get; set; }
        public string JNMXC { get; set; }
        public string JPTDXC { get; set; }
        public string JLPXC { get; set; }
        public string JJTDXDP { get; set; }
        public string JYTDXDP { get; set; }
        public string JQTDXDP { get; set; }
        public string JMTDXDP { get; set; }
        public string JLMXDP { get; set; }
        public string JNMXDP { get; set; }
        public string JPTDXDP { get; set; }
        public string JLPXDP { get; set; }
        public string JTXXAMT { get; set; }
        public string JTXLEST { get; set; }
        public string JAXLUES { get; set; }
        public string JTXMEST { get; set; }
        public string JTXSEST { get; set; }
        public string JTXEEST { get; set; }
        public string JAXEUES { get; set; }
        public string JTXBEST { get; set; }
        public string JTXOEST { get; set; }
        public string JTXLCOM { get; set; }
        public string JTXMCOM { get; set; }
        public string JTXSCOM { get; set; }
        public string JTXECOM { get; set; }
        public string JTXBCOM { get; set; }
        public string JTXOCOM { get; set; }
        public string JCOMXIL { get; set; }
        public string JCOMXIM { get; set; }
        public string JCOMXIS { get; set; }
        public string JCOMXIE { get; set; }
        public string JCOMXIB { get; set; }
        public string JCOMXIO { get; set; }
        public string JJTDXLC { get; set; }
        public string JJTDXLU { get; set; }
        public string JJTDXMC { get; set; }
        public string JJTDXSC { get; set; }
        public string JJTDXEC { get; set; }
        public string JJTDXEU { get; set; }
        public string JJTDXBC { get; set; }
        public string JJTDXOC { get; set; }
        public string JMTDXLC { get; set; }
        public string JMTDXLU { get; set; }
        public string JMTDXMC { get; set; }
        public string JMTDXSC { get; set; }
        public string JMTDXEC { get; set; }
        public string JMTDXEU { get; set; }
        public string JMTDXBC { get; set; }
        public string JMTDXOC { get; set; }
        public string JLMXLC { get; set; }
        public string JLMXLU { get; set; }
        public string JLMXMC { get; set; }
        public string JLMXSC { get; set; }
        public string JLMXEC { get; set; }
        public string JLMXEU { get; set; }
        public string JLMXBC { get; set; }
        public string JLMXOC { get; set; }
        public string JNMXLC { get; set; }
        public string JNMXLU { get; set; }
        public string JNMXMC { get; set; }
        public string JNMXSC { get; set; }
        public string JNMXEC { get; set; }
        public string JNMXEU { get; set; }
        public string JNMXBC { get; set; }
        public string JNMXOC { get; set; }
        public string JPTDXLC { get; set; }
        public string JPTDXLU { get; set; }
        public string JPTDXEC { get; set; }
        public string JPTDXEU { get; set; }
        public string JJTDXLD { get; set; }
        public string JJTDXMD { get; set; }
        public string JJTDXSD { get; set; }
        public string JJTDXED { get; set; }
        public string JJTDXBD { get; set; }
        public string JJTDXOD { get; set; }
        public string JXEFA1 { get; set; }
        public string JXEFA2 { get; set; }
        public string JXEFA3 { get; set; }
        public string JXPFA1 { get; set; }
        public string JXPFA2 { get; set; }
        public string JXPFA3 { get; set; }
        public string JXPFA4 { get; set; }
        public string JXPFA5 { get; set; }
        public string JXPFA6 { get; set; }
        public string JXCFA1 { get; set; }
        public string JXCFA2 { get; set; }
        public string JXCFA3 { get; set; }
        public string JXCFA4 { get; set; }
        public string JFRMTX1 { get; set; }
        public string JFRMTX2 { get; set; }
        public string JFRMTX3 { get; set; }
        public string JFRMTX4 { get; set; }
        public string JFRMTX5 { get; set; }
        public string JFRMTX6 { get; set; }
        /// <summary>
        /// JOSTAMP, JDSTAMP and JTSTAMP close the J-prefixed run. POSTAMP, PDSTAMP and PTSTAMP
        /// close the P-prefixed run with the same three endings, and nothing in this class ties one
        /// trio to the other.
        /// </summary>
        public string JOSTAMP { get; set; }
        public string JDSTAMP { get; set; }
        public string JTSTAMP { get; set; }
        /// <summary>
        /// From PJOB to the end, the names begin with P, and many of them mirror J-prefixed names
        /// above with the first letter changed, such as PJTDWB beside JJTDWB. Both runs live side
        /// by side in this one class, so an instance holds exactly one value per name from each
        /// run. The class does not link PJOB to JOB; any match between them has to be kept by the
        /// code that fills the object.
        /// </summary>
        public string PJOB { get; set; }
        public string PEXTRA { get; set; }
        public string PHASE { get; set; }
        public string PDESC { get; set; }
        public string PGPHASE { get; set; }
        public string PSTATUS { get; set; }
        public string PESTSD { get; set; }
        public string PESTCD { get; set; }
        public string PREVSD { get; set; }
        public string PREVCD { get; set; }
        public string PACTSD { get; set; }
        public string PACTCD { get; set; }
        public string PLCUPD { get; set; }
        public string PUEWSL { get; set; }
        public string PCTYPE { get; set; }
        public string PUDESC { get; set; }
        public string PCSTACC { get; set; }
        public string PBIMEMO { get; set; }
        public string PBTOUT { get; set; }
        public string POSV { get; set; }
        public string PPSVC { get; set; }
        public string PPSVC2 { get; set; }
        public string PPSVC3 { get; set; }
        public string PASVC { get; set; }
        public string PRSVC { get; set; }
        public string PYTDASV { get; set; }
        public string PQTDASV { get; set; }
        public string PMTDASV { get; set; }
        public string PLMASV { get; set; }
        public string PNMASV { get; set; }
        public string PCNT { get; set; }
        public string PCNI { get; set; }
        public string PSNDBL { get; set; }
        public string PTAXEX { get; set; }
        public string PJTDWB { get; set; }
        public string PYTDWB { get; set; }
        public string PQTDWB { get; set; }
        public string PMTDWB { get; set; }
        public string PLMWB { get; set; }
        public string PNMWB { get; set; }
        public string PJTDRH { get; set; }
        public string PYTDRH { get; set; }
        public string PQTDRH { get; set; }
        public string PMTDRH { get; set; }
        public string PLMRH { get; set; }
        public string PNMRH { get; set; }
        public string POEST { get; set; }
        public string PPESTC { get; set; }
        public string PAESTC { get; set; }
        public string PTEST { get; set; }
        public string PYTDAES { get; set; }
        public string PQTDAES { get; set; }
        public string PMTDAES { get; set; }
        public string PLMAES { get; set; }
        public string PNMAES { get; set; }
        public string POUEST { get; set; }
        public string PPUESTC { get; set; }
        public string PAUESTC { get; set; }
        public string PTUEST { get; set; }
        public string POCOM { get; set; }
        public string PPCOMC { get; set; }
        public string PACOMC { get; set; }
        public string PRVCOM { get; set; }
        public string PCOMI { get; set; }
        /// <summary>
        /// PJTDC through PLPC use eight leading groups in a fixed order: JTD, YTD, QTD, MTD, LM,
        /// NM, PTD and LP. The J-prefixed run has a group built the same way, from JJTDC to JLPC,
        /// so positions correspond one to one between the two groups.
        /// </summary>
        public string PJTDC { get; set; }
        public string PYTDC { get; set; }
        public string PQTDC { get; set; }
        public string PMTDC { get; set; }
        public string PLMC { get; set; }
        public string PNMC { get; set; }
        public string PPTDC { get; set; }
        public string PLPC { get; set; }
        /// <summary>
        /// PJTDU through PLPU repeat the eight leading groups of the C-ending group just above,
        /// with the ending U instead of C. No property named JJTDU or JLPU appears in the
        /// J-prefixed run, so code that maps P-prefixed members onto J-prefixed ones by swapping
        /// the first letter finds no partner for this group.
        /// </summary>
        public string PJTDU { get; set; }
        public string PYTDU { get; set; }
        public string PQTDU { get; set; }
        public string PMTDU { get; set; }
        public string PLMU { get; set; }
        public string PNMU { get; set; }
        public string PPTDU { get; set; }
        public string PLPU { get; set; }
        public string PJTDDP { get; set; }
        public string PYTDDP { get; set; }
        public string PQTDDP { get; set; }
        public string PMTDDP { get; set; }
        public string PLMDP { get; set; }
        public string PNMDP { get; set; }
        public string PPTDDP { get; set; }
        public string PLPDP { get; set; }
        public string PTLEST { get; set; }
        public string PLUEST { get; set; }
        public string PTMEST { get; set; }
        public string PTSEST { get; set; }
        public string PTEEST { get; set; }
        public string PEUEST { get; set; }
        public string PTBEST { get; set; }
        public string PTOEST { get; set; }
        public string PTLCOM { get; set; }
        public string PTMCOM { get; set; }
        public string PTSCOM { get; set; }
        public string PTECOM { get; set; }
        public string PTBCOM { get; set; }
        public string PTOCOM { get; set; }
        public string PCOMIL { get; set; }
        public string PCOMIM { get; set; }
        public string PCOMIS { get; set; }
        public string PCOMIE { get; set; }
        public string PCOMIB { get; set; }
        public string PCOMIO { get; set; }
        /// <summary>
        /// PJTDLC through PNMOC repeat the four eight-name groups of the J-prefixed run, JTD, MTD,
        /// LM and NM, each with the endings LC, LU, MC, SC, EC, EU, BC and OC in the same order.
        /// Reading both runs side by side therefore lines up member by member.
        /// </summary>
        public string PJTDLC { get; set; }
        public string PJTDLU { get; set; }
        public string PJTDMC { get; set; }
        public string PJTDSC { get; set; }
        public string PJTDEC { get; set; }
        public string PJTDEU { get; set; }
        public string PJTDBC { get; set; }
        public string PJTDOC { get; set; }
        public string PMTDLC { get; set; }
        public string PMTDLU { get; set; }
        public string PMTDMC { get; set; }
        public string PMTDSC { get; set; }
        public string PMTDEC { get; set; }
        public string PMTDEU { get; set; }
        public string PMTDBC { get; set; }
        public string PMTDOC { get; set; }
        public string PLMLC { get; set; }
        public string PLMLU { get; set; }
        public string PLMMC { get; set; }
        public string PLMSC { get; set; }
        public string PLMEC { get; set; }
        public string PLMEU { get; set; }
        public string PLMBC { get; set; }
        public string PLMOC { get; set; }
        public string PNMLC { get; set; }
        public string PNMLU { get; set; }
        public string PNMMC { get; set; }
        public string PNMSC { get; set; }
        public string PNMEC { get; set; }
        public string PNMEU { get; set; }
        public string PNMBC { get; set; }
        public string PNMOC { get; set; }
        public string PPTDLC { get; set; }
        public string PPTDLU { get; set; }
        public string PPTDEC { get; set; }
        public string PPTDEU { get; set; }
        public string PJTDLDP { get; set; }
        public string PJTDMDP { get; set; }
        public string PJTDSDP { get; set; }
        public string PJTDEDP { get; set; }
        public string PJTDBDP { get; set; }
        public string PJTDODP { get; set; }
        public string PPCTCP { get; set; }
        public string PDPCTCP { get; set; }
        public string PPPCTCP { get; set; }
        public string PPUDESC { get; set; }
        public string POPU { get; set; }
        public string PPPUC { get; set; }
        public string PAPUC { get; set; }
        public string PRVPU { get; set; }
        public string PPUIPLC { get; set; }
        public string PYTDPU { get; set; }
        public string PQTDPU { get; set; }
        public string PMTDPU { get; set; }
        public string PLMPU { get; set; }
        public string PNMPU { get; set; }
        public string PPTDPU { get; set; }
        public string PLPPU { get; set; }
        public string PLRPU { get; set; }
        public string PDLRPU { get; set; }
        /// <summary>
        /// PFAMT1 to PFAMT6, PCFAM1 to PCFAM4 and PFRMT1 to PFRMT6 are numbered runs of separate
        /// properties. Their lengths match JPFAM1 to JPFAM6, JCFAM1 to JCFAM4 and JFRMT1 to JFRMT6
        /// in the J-prefixed run. The first of these is spelled differently, though, so code that
        /// builds names from a PFAM prefix would not find PFAMT1.
        /// </summary>
        public string PFAMT1 { get; set; }
        public string PFAMT2 { get; set; }
        public string PFAMT3 { get; set; }
        public string PFAMT4 { get; set; }
        public string PFAMT5 { get; set; }
        public string PFAMT6 { get; set; }
        public string PCFAM1 { get; set; }
        public string PCFAM2 { get; set; }
        public string PCFAM3 { get; set; }
        public string PCFAM4 { get; set; }
        public string PFRMT1 { get; set; }
        public string PFRMT2 { get; set; }
        public string PFRMT3 { get; set; }
        public string PFRMT4 { get; set; }
        public string PFRMT5 { get; set; }
        public string PFRMT6 { get; set; }
        public string POSTAMP { get; set; }
        public string PDSTAMP { get; set; }
        public string PTSTAMP { get; set; }
    }
}
