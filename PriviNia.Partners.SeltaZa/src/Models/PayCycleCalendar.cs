/*
 * Holds one pay cycle calendar row as plain properties with no attributes, so nothing here checks
 * lengths or marks a key. The columns fall into a text field, a leading run of paired values, four
 * blocks of 24 nullable dates, and 52 note strings. The four date blocks repeat one suffix pattern
 * under the prefixes F, V, S and B. Every date is nullable, so a missing value stays null instead
 * of DateTime.MinValue. PD1 is the only value-type column that is not nullable.
 */
using System;

namespace PriviNia.Partners.SeltaZa.Models
{
    /// <summary>
    /// Service database copy of a PR_PAY_CYCLE_CALENDAR row; it has no key of its own, so Code
    /// stays empty.
    /// </summary>
    public class PayCycleCalendar : SeltaZaBase
    {
        /// <summary>
        /// Free text of the row; like every string here it is null until set and has no length
        /// limit.
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// PC1 through JP1 form the leading run, paired by trailing digit as PC1/PD1 and PC2/PD2,
        /// then the CC/CP pairs, then JC1 and JP1, which have no second pair.
        /// </summary>
        public DateTime? PC1 { get; set; }

        /// <summary>
        /// Unlike its partner PD2, PD1 is a non-nullable decimal, so an unset value reads as 0 and
        /// cannot be told apart from a stored zero.
        /// </summary>
        public decimal PD1 { get; set; }

        public DateTime? PC2 { get; set; }

        public DateTime? PD2 { get; set; }

        public DateTime? CC1 { get; set; }

        public DateTime? CP1 { get; set; }

        public DateTime? CC2 { get; set; }

        public DateTime? CP2 { get; set; }

        public DateTime? JC1 { get; set; }

        public DateTime? JP1 { get; set; }

        /// <summary>
        /// The F block has 24 dates in the order C1, P1, C2, P2, then the CP, J, JP, JE and JCP/JCC
        /// sub-groups. The V, S and B blocks below repeat the same suffixes in the same order, so
        /// each suffix appears exactly four times, once under each prefix.
        /// </summary>
        public DateTime? FC1 { get; set; }

        public DateTime? FP1 { get; set; }

        public DateTime? FC2 { get; set; }

        public DateTime? FP2 { get; set; }

        public DateTime? FCPC1 { get; set; }

        public DateTime? FCPP1 { get; set; }

        public DateTime? FCPC2 { get; set; }

        public DateTime? FCPP2 { get; set; }

        /// <summary>
        /// Within each J sub-group the second pair is declared P before C (FJP2 then FJC2), the
        /// reverse of the first pair; the V, S and B blocks declare it the same way.
        /// </summary>
        public DateTime? FJC1 { get; set; }

        public DateTime? FJP1 { get; set; }

        public DateTime? FJP2 { get; set; }

        public DateTime? FJC2 { get; set; }

        public DateTime? FJPC1 { get; set; }

        public DateTime? FJPP1 { get; set; }

        public DateTime? FJPC2 { get; set; }

        public DateTime? FJPP2 { get; set; }

        /// <summary>
        /// The JE sub-group keeps the plain C-then-P order for both of its pairs, unlike the J
        /// sub-group above it.
        /// </summary>
        public DateTime? FJEC1 { get; set; }

        public DateTime? FJEP1 { get; set; }

        public DateTime? FJEC2 { get; set; }

        public DateTime? FJEP2 { get; set; }

        /// <summary>
        /// The last four dates of each block exist only for the second pair: JCPC2, JCPP2, JCCC2
        /// and JCCP2 have no counterparts ending in 1.
        /// </summary>
        public DateTime? FJCPC2 { get; set; }

        public DateTime? FJCPP2 { get; set; }

        public DateTime? FJCCC2 { get; set; }

        public DateTime? FJCCP2 { get; set; }

        /// <summary>
        /// The V block, with the same 24 suffixes in the same order as the F block.
        /// </summary>
        public DateTime? VC1 { get; set; }

        public DateTime? VP1 { get; set; }

        public DateTime? VC2 { get; set; }

        public DateTime? VP2 { get; set; }

        public DateTime? VCPC1 { get; set; }

        public DateTime? VCPP1 { get; set; }

        public DateTime? VCPC2 { get; set; }

        public DateTime? VCPP2 { get; set; }

        public DateTime? VJC1 { get; set; }

        public DateTime? VJP1 { get; set; }

        public DateTime? VJP2 { get; set; }

        public DateTime? VJC2 { get; set; }

        public DateTime? VJPC1 { get; set; }

        public DateTime? VJPP1 { get; set; }

        public DateTime? VJPC2 { get; set; }

        public DateTime? VJPP2 { get; set; }

        public DateTime? VJEC1 { get; set; }

        public DateTime? VJEP1 { get; set; }

        public DateTime? VJEC2 { get; set; }

        public DateTime? VJEP2 { get; set; }

        public DateTime? VJCPC2 { get; set; }

        public DateTime? VJCPP2 { get; set; }

        public DateTime? VJCCC2 { get; set; }

        public DateTime? VJCCP2 { get; set; }

        /// <summary>
        /// The S block, again with the same 24 suffixes.
        /// </summary>
        public DateTime? SC1 { get; set; }

        public DateTime? SP1 { get; set; }

        public DateTime? SC2 { get; set; }

        public DateTime? SP2 { get; set; }

        public DateTime? SCPC1 { get; set; }

        public DateTime? SCPP1 { get; set; }

        public DateTime? SCPC2 { get; set; }

        public DateTime? SCPP2 { get; set; }

        public DateTime? SJC1 { get; set; }

        public DateTime? SJP1 { get; set; }

        public DateTime? SJP2 { get; set; }

        public DateTime? SJC2 { get; set; }

        public DateTime? SJPC1 { get; set; }

        public DateTime? SJPP1 { get; set; }

        public DateTime? SJPC2 { get; set; }

        public DateTime? SJPP2 { get; set; }

        public DateTime? SJEC1 { get; set; }

        public DateTime? SJEP1 { get; set; }

        public DateTime? SJEC2 { get; set; }

        public DateTime? SJEP2 { get; set; }

        public DateTime? SJCPC2 { get; set; }

        public DateTime? SJCPP2 { get; set; }

        public DateTime? SJCCC2 { get; set; }

        public DateTime? SJCCP2 { get; set; }

        /// <summary>
        /// The B block, the last of the four and the last of the date columns.
        /// </summary>
        public DateTime? BC1 { get; set; }

        public DateTime? BP1 { get; set; }

        public DateTime? BC2 { get; set; }

        public DateTime? BP2 { get; set; }

        public DateTime? BCPC1 { get; set; }

        public DateTime? BCPP1 { get; set; }

        public DateTime? BCPC2 { get; set; }

        public DateTime? BCPP2 { get; set; }

        public DateTime? BJC1 { get; set; }

        public DateTime? BJP1 { get; set; }

        public DateTime? BJP2 { get; set; }

        public DateTime? BJC2 { get; set; }

        public DateTime? BJPC1 { get; set; }

        public DateTime? BJPP1 { get; set; }

        public DateTime? BJPC2 { get; set; }

        public DateTime? BJPP2 { get; set; }

        public DateTime? BJEC1 { get; set; }

        public DateTime? BJEP1 { get; set; }

        public DateTime? BJEC2 { get; set; }

        public DateTime? BJEP2 { get; set; }

        public DateTime? BJCPC2 { get; set; }

        public DateTime? BJCPP2 { get; set; }

        public DateTime? BJCCC2 { get; set; }

        public DateTime? BJCCP2 { get; set; }

        /// <summary>
        /// Note1 to Note52 are 52 separate string properties rather than a collection, so code that
        /// reads them has to name each one, and a note left unset stays null.
        /// </summary>
        public string Note1 { get; set; }

        public string Note2 { get; set; }

        public string Note3 { get; set; }

        public string Note4 { get; set; }

        public string Note5 { get; set; }

        public string Note6 { get; set; }

        public string Note7 { get; set; }

        public string Note8 { get; set; }

        public string Note9 { get; set; }

        public string Note10 { get; set; }

        public string Note11 { get; set; }

        public string Note12 { get; set; }

        public string Note13 { get; set; }

        public string Note14 { get; set; }

        public string Note15 { get; set; }

        public string Note16 { get; set; }

        public string Note17 { get; set; }

        public string Note18 { get; set; }

        public string Note19 { get; set; }

        public string Note20 { get; set; }

        public string Note21 { get; set; }

        public string Note22 { get; set; }

        public string Note23 { get; set; }

        public string Note24 { get; set; }

        public string Note25 { get; set; }

        public string Note26 { get; set; }

        public string Note27 { get; set; }

        public string Note28 { get; set; }

        public string Note29 { get; set; }

        public string Note30 { get; set; }

        public string Note31 { get; set; }

        public string Note32 { get; set; }

        public string Note33 { get; set; }

        public string Note34 { get; set; }

        public string Note35 { get; set; }

        public string Note36 { get; set; }

        public string Note37 { get; set; }

        public string Note38 { get; set; }

        public string Note39 { get; set; }

        public string Note40 { get; set; }

        public string Note41 { get; set; }

        public string Note42 { get; set; }

        public string Note43 { get; set; }

        public string Note44 { get; set; }

        public string Note45 { get; set; }

        public string Note46 { get; set; }

        public string Note47 { get; set; }

        public string Note48 { get; set; }

        public string Note49 { get; set; }

        public string Note50 { get; set; }

        public string Note51 { get; set; }

        public string Note52 { get; set; }
    }
}
