/*
 * Holds one record's values as a flat set of properties with no behavior, so data goes in and out
 * only through plain getters and setters. Two text fields come first, then nine nullable integers
 * and one more text field among them. A long run of nullable doubles follows, laid out in repeated
 * numbered series. Two text fields around one nullable DateTime close the record. Every value type
 * is nullable, so an absent value stays null and is never read as zero. Nothing here checks
 * ranges, formats or the relations between fields.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.Sage300Cre.Models.Construc
{
    /// <summary>
    /// Every property is a plain auto-property with no data annotations, so, unlike
    /// ApInvoice.VendorName, none is marked NotMapped.
    /// </summary>
    public class Account_GLM : Sage300CreBase
    {
        /// <summary>
        /// AACCT and ATITLE are free text with no length or format limit in this class, and either
        /// may be null.
        /// </summary>
        public string AACCT { get; set; }
        public string ATITLE { get; set; }
        /// <summary>
        /// This field and the integer fields below it are int?, so a missing value reads as null,
        /// not 0. Code that uses them needs a null check or GetValueOrDefault().
        /// </summary>
        public int? ATYPE { get; set; }
        public int? ABGTS { get; set; }
        public int? ACSFLW { get; set; }
        public int? ACNTL { get; set; }
        public int? AINGL { get; set; }
        public int? ASUMM { get; set; }
        public int? AICSTS { get; set; }
        /// <summary>
        /// AOWNACT is the only string among the integer fields around it.
        /// </summary>
        public string AOWNACT { get; set; }
        public int? ACTLTY { get; set; }
        public int? AWRNLV { get; set; }
        /// <summary>
        /// From here through ACDYP12 every field is double?. In C#, adding null to a number gives
        /// null. For example, AP1 = 10.5 plus AP2 = null gives null, not 10.5, so totals need
        /// GetValueOrDefault() on each term.
        /// </summary>
        public double? AFSCPCT { get; set; }
        public double? ACRBAL { get; set; }
        public double? AFTBAL { get; set; }
        /// <summary>
        /// ABALY1 to ABALY10 number from 1 to 10 with no gaps, after the unnumbered ABALYR.
        /// </summary>
        public double? ABALYR { get; set; }
        public double? ABALY1 { get; set; }
        public double? ABALY2 { get; set; }
        public double? ABALY3 { get; set; }
        public double? ABALY4 { get; set; }
        public double? ABALY5 { get; set; }
        public double? ABALY6 { get; set; }
        public double? ABALY7 { get; set; }
        public double? ABALY8 { get; set; }
        public double? ABALY9 { get; set; }
        public double? ABALY10 { get; set; }
        public double? APRADJ { get; set; }
        public double? ANTYTD { get; set; }
        public double? ANTYD1 { get; set; }
        /// <summary>
        /// This series is declared from 6 down to 1, the reverse of AP1 to AP12 below, so reach
        /// these fields by name and not by their position in the class.
        /// </summary>
        public double? AFP6 { get; set; }
        public double? AFP5 { get; set; }
        public double? AFP4 { get; set; }
        public double? AFP3 { get; set; }
        public double? AFP2 { get; set; }
        public double? AFP1 { get; set; }
        public double? ACRACT { get; set; }
        /// <summary>
        /// AP1 to AP12 are twelve numbered fields. The AY and AYP1 to AYP12 fields that follow
        /// repeat the same one-to-twelve numbering.
        /// </summary>
        public double? AP1 { get; set; }
        public double? AP2 { get; set; }
        public double? AP3 { get; set; }
        public double? AP4 { get; set; }
        public double? AP5 { get; set; }
        public double? AP6 { get; set; }
        public double? AP7 { get; set; }
        public double? AP8 { get; set; }
        public double? AP9 { get; set; }
        public double? AP10 { get; set; }
        public double? AP11 { get; set; }
        public double? AP12 { get; set; }
        public double? AY { get; set; }
        public double? AYP1 { get; set; }
        public double? AYP2 { get; set; }
        public double? AYP3 { get; set; }
        public double? AYP4 { get; set; }
        public double? AYP5 { get; set; }
        public double? AYP6 { get; set; }
        public double? AYP7 { get; set; }
        public double? AYP8 { get; set; }
        public double? AYP9 { get; set; }
        public double? AYP10 { get; set; }
        public double? AYP11 { get; set; }
        public double? AYP12 { get; set; }
        /// <summary>
        /// ADYTD begins a block with the same shape as AFP6 to AYP12 above, using AD-prefixed
        /// names: six FP fields counting down, one ACT field, twelve P fields, then ADY and twelve
        /// YP fields.
        /// </summary>
        public double? ADYTD { get; set; }
        public double? ADYTDY1 { get; set; }
        public double? ADENDY1 { get; set; }
        public double? ADFP6 { get; set; }
        public double? ADFP5 { get; set; }
        public double? ADFP4 { get; set; }
        public double? ADFP3 { get; set; }
        public double? ADFP2 { get; set; }
        public double? ADFP1 { get; set; }
        public double? ADACT { get; set; }
        public double? ADP1 { get; set; }
        public double? ADP2 { get; set; }
        public double? ADP3 { get; set; }
        public double? ADP4 { get; set; }
        public double? ADP5 { get; set; }
        public double? ADP6 { get; set; }
        public double? ADP7 { get; set; }
        public double? ADP8 { get; set; }
        public double? ADP9 { get; set; }
        public double? ADP10 { get; set; }
        public double? ADP11 { get; set; }
        public double? ADP12 { get; set; }
        public double? ADY { get; set; }
        public double? ADYP1 { get; set; }
        public double? ADYP2 { get; set; }
        public double? ADYP3 { get; set; }
        public double? ADYP4 { get; set; }
        public double? ADYP5 { get; set; }
        public double? ADYP6 { get; set; }
        public double? ADYP7 { get; set; }
        public double? ADYP8 { get; set; }
        public double? ADYP9 { get; set; }
        public double? ADYP10 { get; set; }
        public double? ADYP11 { get; set; }
        public double? ADYP12 { get; set; }
        /// <summary>
        /// ACCRBAL to ACAYP12 repeat the pattern of ACRBAL to AYP12 with AC-prefixed names. AFSCPCT
        /// has no counterpart in this block.
        /// </summary>
        public double? ACCRBAL { get; set; }
        public double? ACFTBAL { get; set; }
        public double? ACBALYR { get; set; }
        public double? ACBALY1 { get; set; }
        public double? ACBALY2 { get; set; }
        public double? ACBALY3 { get; set; }
        public double? ACBALY4 { get; set; }
        public double? ACBALY5 { get; set; }
        public double? ACBALY6 { get; set; }
        public double? ACBALY7 { get; set; }
        public double? ACBALY8 { get; set; }
        public double? ACBALY9 { get; set; }
        /// <summary>
        /// This tenth member is spelled ACBLY10, while the others read ACBALY1 to ACBALY9. Code
        /// that builds these names from a prefix and a number must handle it separately.
        /// </summary>
        public double? ACBLY10 { get; set; }
        public double? ACPRADJ { get; set; }
        public double? ACNTYTD { get; set; }
        public double? ACNTYD1 { get; set; }
        public double? ACFP6 { get; set; }
        public double? ACFP5 { get; set; }
        public double? ACFP4 { get; set; }
        public double? ACFP3 { get; set; }
        public double? ACFP2 { get; set; }
        public double? ACFP1 { get; set; }
        public double? ACCRACT { get; set; }
        public double? ACP1 { get; set; }
        public double? ACP2 { get; set; }
        public double? ACP3 { get; set; }
        public double? ACP4 { get; set; }
        public double? ACP5 { get; set; }
        public double? ACP6 { get; set; }
        public double? ACP7 { get; set; }
        public double? ACP8 { get; set; }
        public double? ACP9 { get; set; }
        public double? ACP10 { get; set; }
        public double? ACP11 { get; set; }
        public double? ACP12 { get; set; }
        public double? ACAY { get; set; }
        public double? ACAYP1 { get; set; }
        public double? ACAYP2 { get; set; }
        public double? ACAYP3 { get; set; }
        public double? ACAYP4 { get; set; }
        public double? ACAYP5 { get; set; }
        public double? ACAYP6 { get; set; }
        public double? ACAYP7 { get; set; }
        public double? ACAYP8 { get; set; }
        public double? ACAYP9 { get; set; }
        public double? ACAYP10 { get; set; }
        public double? ACAYP11 { get; set; }
        public double? ACAYP12 { get; set; }
        /// <summary>
        /// ACDYTD to ACDYP12 follow the pattern of ADYTD to ADYP12. ACDYTDY and ACDENDY have no
        /// trailing 1, unlike ADYTDY1 and ADENDY1.
        /// </summary>
        public double? ACDYTD { get; set; }
        public double? ACDYTDY { get; set; }
        public double? ACDENDY { get; set; }
        public double? ACDFP6 { get; set; }
        public double? ACDFP5 { get; set; }
        public double? ACDFP4 { get; set; }
        public double? ACDFP3 { get; set; }
        public double? ACDFP2 { get; set; }
        public double? ACDFP1 { get; set; }
        public double? ACDACT { get; set; }
        /// <summary>
        /// ACDP1 to ACDP12 and ACDYP1 to ACDYP12 each run from 1 to 12 with no gaps, like the other
        /// twelve-member series in this class.
        /// </summary>
        public double? ACDP1 { get; set; }
        public double? ACDP2 { get; set; }
        public double? ACDP3 { get; set; }
        public double? ACDP4 { get; set; }
        public double? ACDP5 { get; set; }
        public double? ACDP6 { get; set; }
        public double? ACDP7 { get; set; }
        public double? ACDP8 { get; set; }
        public double? ACDP9 { get; set; }
        public double? ACDP10 { get; set; }
        public double? ACDP11 { get; set; }
        public double? ACDP12 { get; set; }
        public double? ACDY { get; set; }
        public double? ACDYP1 { get; set; }
        public double? ACDYP2 { get; set; }
        public double? ACDYP3 { get; set; }
        public double? ACDYP4 { get; set; }
        public double? ACDYP5 { get; set; }
        public double? ACDYP6 { get; set; }
        public double? ACDYP7 { get; set; }
        public double? ACDYP8 { get; set; }
        public double? ACDYP9 { get; set; }
        public double? ACDYP10 { get; set; }
        public double? ACDYP11 { get; set; }
        public double? ACDYP12 { get; set; }
        /// <summary>
        /// AOSTMP and ATSTMP are unchecked strings. ADSTMP, declared between them, is a DateTime?
        /// and stays null when no value is present.
        /// </summary>
        public string AOSTMP { get; set; }
        public DateTime? ADSTMP { get; set; }
        public string ATSTMP { get; set; }
    }
}
