/*
 * Holds one vendor record entirely as strings under short column-style names. Its 164 properties
 * pair up position by position with the first 164 of ApmMasterVendorTm, from the vendor code
 * through the operator, date and time stamps. They stop before that type's notes and file-links
 * pair. Unlike the typed class it has no UniqueIdentifier marker, and it needs no System import
 * because no DateTime, TimeSpan or numeric types appear. Since every value is text, flags, amounts
 * and dates need parsing before arithmetic or comparison, and an empty string and null are
 * distinct states.
 */
namespace PriviNia.Partners.Sage300Cre.Odbc.Models
{
	public class Vendor
	{
		/// <summary>
		/// Counterpart of the keyed Vendor property in the typed class, but it carries no key
		/// marker here.
		/// </summary>
		public string VENDOR		{ get; set; }
		public string VNAME			{ get; set; }
		public string VADDR1		{ get; set; }
		public string VADDR2		{ get; set; }
		public string VCITY			{ get; set; }
		public string VSTATE		{ get; set; }
		public string VZIP			{ get; set; }
		public string VPHONE		{ get; set; }
		public string VFAX			{ get; set; }
		/// <summary>
		/// Two contact sets follow, each with name, telephone, extension and email, numbered 1 and
		/// 2 in the last character.
		/// </summary>
		public string VCNAME1		{ get; set; }
		public string VCTELE1		{ get; set; }
		public string VCEXT1		{ get; set; }
		public string VCEML1		{ get; set; }
		public string VCNAME2		{ get; set; }
		public string VCTELE2		{ get; set; }
		public string VCEXT2		{ get; set; }
		public string VCEML2		{ get; set; }
		public string VTYPE			{ get; set; }
		public string VCUST			{ get; set; }
		/// <summary>
		/// Flag and numeric columns from here on are still strings. VINACT, for instance, sits
		/// where the typed class has the int Inactive.
		/// </summary>
		public string VINACT		{ get; set; }
		public string VDSCPCT		{ get; set; }
		public string VDSCDAY		{ get; set; }
		public string VPMTDAY		{ get; set; }
		public string VDAYTYP		{ get; set; }
		public string VMDRATE		{ get; set; }
		public string VPPSRAT		{ get; set; }
		public string VPTYPE		{ get; set; }
		public string VGLEXP		{ get; set; }
		public string VCCPAY		{ get; set; }
		public string VJCPHS		{ get; set; }
		public string VJCCAT		{ get; set; }
		public string VTAXGRP		{ get; set; }
		public string VTAXCOL		{ get; set; }
		public string VICODE1		{ get; set; }
		public string VICODE2		{ get; set; }
		public string VDCODE		{ get; set; }
		public string VSTBDTL		{ get; set; }
		public string VONEINV		{ get; set; }
		public string VBNKID		{ get; set; }
		public string VBNKACT		{ get; set; }
		public string VATYPE		{ get; set; }
		public string VPNOTE		{ get; set; }
		public string VPDATE		{ get; set; }
		public string VTITLE		{ get; set; }
		public string VPMTREF		{ get; set; }
		/// <summary>
		/// 1099 block: flag, tax id, id name, notice flag, form type, attorney flag and gross
		/// revenue. It ends with this-, last- and next-year amount and deduction pairs under TY, LY
		/// and NY.
		/// </summary>
		public string VFM1099		{ get; set; }
		public string VFEDID		{ get; set; }
		public string VTIDNAM		{ get; set; }
		public string VSCNTIN		{ get; set; }
		public string V1099			{ get; set; }
		public string VPRATTY		{ get; set; }
		public string VGROREV		{ get; set; }
		public string VTY1099		{ get; set; }
		public string VTYDED		{ get; set; }
		public string VLY1099		{ get; set; }
		public string VLYDED		{ get; set; }
		public string VNY1099		{ get; set; }
		public string VNYDED		{ get; set; }
		/// <summary>
		/// Nine VCAN-prefixed properties line up with the Receives_Form_T5018 through
		/// Social_Insurance_Number block of the typed class.
		/// </summary>
		public string VCANFMT		{ get; set; }
		public string VCANRCT		{ get; set; }
		public string VCANBN1		{ get; set; }
		public string VCANBN2		{ get; set; }
		public string VCANFIR		{ get; set; }
		public string VCANMI		{ get; set; }
		public string VCANLST		{ get; set; }
		public string VCANRAN		{ get; set; }
		public string VCANSIN		{ get; set; }
		/// <summary>
		/// Open balances and the last-invoice and last-check details, all kept as text.
		/// </summary>
		public string VOAMT			{ get; set; }
		public string VODSC			{ get; set; }
		public string VRETAIN		{ get; set; }
		public string VMDHELD		{ get; set; }
		public string VOREC			{ get; set; }
		public string VAUTO			{ get; set; }
		public string VLSTINV		{ get; set; }
		public string VLSTIDT		{ get; set; }
		public string VLSTIA		{ get; set; }
		public string VLSTCBK		{ get; set; }
		public string VLSTCHK		{ get; set; }
		public string VLSTCDT		{ get; set; }
		public string VLSTCA		{ get; set; }
		/// <summary>
		/// Three six-property period sets share the suffixes AMT, DO, DT, DL, MD and PD under the
		/// prefixes VYTD, VLY and VNY. A period's field name is prefix plus suffix, so VLY plus DL
		/// gives VLYDL.
		/// </summary>
		public string VYTDAMT		{ get; set; }
		public string VYTDDO		{ get; set; }
		public string VYTDDT		{ get; set; }
		public string VYTDDL		{ get; set; }
		public string VYTDMD		{ get; set; }
		public string VYTDPD		{ get; set; }
		public string VLYAMT		{ get; set; }
		public string VLYDO			{ get; set; }
		public string VLYDT			{ get; set; }
		public string VLYDL			{ get; set; }
		public string VLYMD			{ get; set; }
		public string VLYPD			{ get; set; }
		public string VNYAMT		{ get; set; }
		public string VNYDO			{ get; set; }
		public string VNYDT			{ get; set; }
		public string VNYDL			{ get; set; }
		public string VNYMD			{ get; set; }
		public string VNYPD			{ get; set; }
		/// <summary>
		/// VUSELW stands alone before the insurance sets, in the position of Receives_Lien_Waiver.
		/// </summary>
		public string VUSELW		{ get; set; }
		/// <summary>
		/// Six insurance sets of nine properties each start here, prefixed VGL, VAI, VWC, VU, VM1
		/// and VM2. Their suffixes are not uniform: the received date is VGLIRD but VWCRD, the
		/// commitment flag is VM1RPC but VM2IRPC, and the umbrella override is VUOVRD. Names
		/// therefore cannot be built from a prefix plus a fixed suffix.
		/// </summary>
		public string VGLIPR		{ get; set; }
		public string VGLRPC		{ get; set; }
		public string VGLICMP		{ get; set; }
		public string VGLIPOL		{ get; set; }
		public string VGLIRD		{ get; set; }
		public string VGLOVRD		{ get; set; }
		public string VGLIEFF		{ get; set; }
		public string VGLIEXP		{ get; set; }
		public string VGLILIM		{ get; set; }
		public string VAIPR			{ get; set; }
		public string VAIRPC		{ get; set; }
		public string VAICMP		{ get; set; }
		public string VAIPOL		{ get; set; }
		public string VAIRD			{ get; set; }
		public string VAIOVRD		{ get; set; }
		public string VAIEFF		{ get; set; }
		public string VAIEXP		{ get; set; }
		public string VAILIM		{ get; set; }
		public string VWCIPR		{ get; set; }
		public string VWCRPC		{ get; set; }
		public string VWCICMP		{ get; set; }
		public string VWCIPOL		{ get; set; }
		public string VWCRD			{ get; set; }
		public string VWCOVRD		{ get; set; }
		public string VWCIEFF		{ get; set; }
		public string VWCIEXP		{ get; set; }
		public string VWCILIM		{ get; set; }
		public string VUIPR			{ get; set; }
		public string VUIRPC		{ get; set; }
		public string VUICMP		{ get; set; }
		public string VUIPOL		{ get; set; }
		public string VUIRD			{ get; set; }
		public string VUOVRD		{ get; set; }
		public string VUIEFF		{ get; set; }
		public string VUIEXP		{ get; set; }
		public string VUILIM		{ get; set; }
		public string VM1IPR		{ get; set; }
		public string VM1RPC		{ get; set; }
		public string VM1ICMP		{ get; set; }
		public string VM1IPOL		{ get; set; }
		public string VM1RD			{ get; set; }
		public string VM1OVRD		{ get; set; }
		public string VM1IEFF		{ get; set; }
		public string VM1IEXP		{ get; set; }
		public string VM1ILIM		{ get; set; }
		public string VM2IPR		{ get; set; }
		public string VM2IRPC		{ get; set; }
		public string VM2ICMP		{ get; set; }
		public string VM2IPOL		{ get; set; }
		public string VM2IRD		{ get; set; }
		public string VM2OVRD		{ get; set; }
		public string VM2IEFF		{ get; set; }
		public string VM2IEXP		{ get; set; }
		public string VM2ILIM		{ get; set; }
		/// <summary>
		/// Hold status, payment-inclusion flag and five pending payment amounts, in the positions
		/// of Onhold_Status through Pmt_Misc_Deduction.
		/// </summary>
		public string VHOLD			{ get; set; }
		public string VINCLD		{ get; set; }
		public string VPAMT			{ get; set; }
		public string VPRETP		{ get; set; }
		public string VPDSC			{ get; set; }
		public string VPRETH		{ get; set; }
		public string VPMDED		{ get; set; }
		/// <summary>
		/// Company id and the operator, date and time stamps close the record. The typed class's
		/// notes and file links have no counterpart here.
		/// </summary>
		public string VCOMPID		{ get; set; }
		public string VOSTMP		{ get; set; }
		public string VDSTMP		{ get; set; }
		public string VTSTMP		{ get; set; }
	}
}
