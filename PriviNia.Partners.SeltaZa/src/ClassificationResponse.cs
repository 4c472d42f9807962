/*
 * Defines a tree of plain data classes for a classification reply, with no behaviour of their own.
 * ClassificationResponse holds one Result plus three strings. Result groups request counts, two
 * record-info blocks and a lookup block. That lookup block nests down through ClearPhoneSvcInfo,
 * an array of ClearPhoneTransactionInfo and a ClearPhoneResults array to per-line flag records.
 * Every property is an auto-property tagged with ApiSendTemplate, whose template is the property's
 * own name in braces and whose second argument is true. Unset values fall back to language
 * defaults: null for objects, strings and arrays, 0 for int, false for bool and DateTime.MinValue
 * for DateTime.
 */
using PriviNia.Core.ApiClient;
using System;

namespace PriviNia.Partners.SeltaZa
{
    /// <summary>
    /// Top of the tree, and the only class here that holds a Result.
    /// </summary>
    public class ClassificationResponse
    {
        /// <summary>
        /// Stays null until assigned, so code walking into Result.SvcRequestDetails or deeper must
        /// check each level for null first.
        /// </summary>
        [ApiSendTemplate("{Result}", true)]
        public Result Result { get; set; }

        [ApiSendTemplate("{Error}", true)]
        public string Error { get; set; }

        [ApiSendTemplate("{Exception}", true)]
        public string Exception { get; set; }

        [ApiSendTemplate("{Transaction}", true)]
        public string Transaction { get; set; }
    }

    /// <summary>
    /// Each of the four blocks is a separate reference, so any one can be null while the others are
    /// set.
    /// </summary>
    public class Result
    {
        [ApiSendTemplate("{SvcRequestDetails}", true)]
        public SvcRequestDetails SvcRequestDetails { get; set; }

        [ApiSendTemplate("{TwnRec2000Info}", true)]
        public TwnRec2000Info TwnRec2000Info { get; set; }

        [ApiSendTemplate("{TwnRec2010Info}", true)]
        public TwnRec2010Info TwnRec2010Info { get; set; }

        [ApiSendTemplate("{PELRODORInfo}", true)]
        public PELRODORInfo PELRODORInfo { get; set; }
    }

    /// <summary>
    /// The counts are non-nullable int, so a count that was never set reads as 0, the same as a
    /// real zero.
    /// </summary>
    public class SvcRequestDetails
    {
        [ApiSendTemplate("{TotalCnts}", true)]
        public int TotalCnts { get; set; }

        [ApiSendTemplate("{TwoThousandDefnd}", true)]
        public int TwoThousandDefnd { get; set; }

        [ApiSendTemplate("{TwoThousandTen}", true)]
        public int TwoThousandTen { get; set; }

        [ApiSendTemplate("{NotDeleted}", true)]
        public int NotDeleted { get; set; }

        /// <summary>
        /// A string, while the counts beside it are int.
        /// </summary>
        [ApiSendTemplate("{SpectrumSvcOrderID}", true)]
        public string SpectrumSvcOrderID { get; set; }
    }

    /// <summary>
    /// Holds a single TwnRec2000 object rather than an array, next to an int count and a string of
    /// looked-up numbers.
    /// </summary>
    public class TwnRec2000Info
    {
        [ApiSendTemplate("{TwnRec2000}", true)]
        public TwnRec2000 TwnRec2000 { get; set; }

        [ApiSendTemplate("{NbrMatches}", true)]
        public int NbrMatches { get; set; }

        /// <summary>
        /// A plain string rather than a collection, here and in TwnRec2010Info.
        /// </summary>
        [ApiSendTemplate("{NumbersLookedup}", true)]
        public string NumbersLookedup { get; set; }
    }

    public class TwnRec2000
    {
        [ApiSendTemplate("{Line}", true)]
        public string Line { get; set; }

        /// <summary>
        /// The spelling differs from TN65Eligibilty in TwnRec2010, and each template follows its
        /// own property, so renaming one does not carry over to the other.
        /// </summary>
        [ApiSendTemplate("{Tn65Eligibility}", true)]
        public bool Tn65Eligibility { get; set; }

        [ApiSendTemplate("{ArmisService}", true)]
        public string ArmisService { get; set; }

        [ApiSendTemplate("{ArmisCbrsService}", true)]
        public string ArmisCbrsService { get; set; }

        [ApiSendTemplate("{TransactionType}", true)]
        public string TransactionType { get; set; }

        [ApiSendTemplate("{ActionKey}", true)]
        public string ActionKey { get; set; }

        [ApiSendTemplate("{DefinitionIndicator}", true)]
        public string DefinitionIndicator { get; set; }
    }

    /// <summary>
    /// Same shape as TwnRec2000Info, but its count property is named NbrMatches2010.
    /// </summary>
    public class TwnRec2010Info
    {
        [ApiSendTemplate("{TwnRec2010}", true)]
        public TwnRec2010 TwnRec2010 { get; set; }

        [ApiSendTemplate("{NbrMatches2010}", true)]
        public int NbrMatches2010 { get; set; }

        [ApiSendTemplate("{NumbersLookedup}", true)]
        public string NumbersLookedup { get; set; }
    }

    public class TwnRec2010
    {
        [ApiSendTemplate("{Line}", true)]
        public string Line { get; set; }

        [ApiSendTemplate("{TransactionType}", true)]
        public string TransactionType { get; set; }

        [ApiSendTemplate("{RIODriverOfChange}", true)]
        public string RIODriverOfChange { get; set; }

        /// <summary>
        /// All three dates are non-nullable DateTime, so a missing date reads as DateTime.MinValue
        /// and not as null.
        /// </summary>
        [ApiSendTemplate("{RIODOCTransactionDate}", true)]
        public DateTime RIODOCTransactionDate { get; set; }

        [ApiSendTemplate("{RIODOCDueDate}", true)]
        public DateTime RIODOCDueDate { get; set; }

        [ApiSendTemplate("{RIODOCCompletedDate}", true)]
        public DateTime RIODOCCompletedDate { get; set; }

        [ApiSendTemplate("{TN65Eligibilty}", true)]
        public bool TN65Eligibilty { get; set; }

        [ApiSendTemplate("{ArmisService}", true)]
        public string ArmisService { get; set; }

        /// <summary>
        /// Cased ArmisCBRSService here but ArmisCbrsService in TwnRec2000, with templates matching
        /// each.
        /// </summary>
        [ApiSendTemplate("{ArmisCBRSService}", true)]
        public string ArmisCBRSService { get; set; }

        [ApiSendTemplate("{SubServiceTypeCode}", true)]
        public string SubServiceTypeCode { get; set; }

        [ApiSendTemplate("{PreferredProvider}", true)]
        public string PreferredProvider { get; set; }
    }

    /// <summary>
    /// A single wrapper around one ClearPhoneSvcInfo.
    /// </summary>
    public class PELRODORInfo
    {
        [ApiSendTemplate("{ClearPhoneSvcInfo}", true)]
        public ClearPhoneSvcInfo ClearPhoneSvcInfo { get; set; }
    }

    public class ClearPhoneSvcInfo
    {
        /// <summary>
        /// An array that is null when unset and may also be empty, so loops over it need both
        /// checks.
        /// </summary>
        [ApiSendTemplate("{ClearPhoneTransactionInfo}", true)]
        public ClearPhoneTransactionInfo[] ClearPhoneTransactionInfo { get; set; }
    }

    /// <summary>
    /// Each transaction pairs its details with its lookup results; either reference may be null.
    /// </summary>
    public class ClearPhoneTransactionInfo
    {
        [ApiSendTemplate("{TransactionDetails}", true)]
        public TransactionDetails TransactionDetails { get; set; }

        [ApiSendTemplate("{ClearPhoneResults}", true)]
        public ClearPhoneResults ClearPhoneResults { get; set; }
    }

    public class TransactionDetails
    {
        /// <summary>
        /// Non-nullable, so an unset creation time reads as DateTime.MinValue.
        /// </summary>
        [ApiSendTemplate("{CreateDateTime}", true)]
        public DateTime CreateDateTime { get; set; }

        [ApiSendTemplate("{SpectrumOrderID}", true)]
        public string SpectrumOrderID { get; set; }
    }

    public class ClearPhoneResults
    {
        /// <summary>
        /// One entry per looked-up line. As with the transaction array, it may be null or empty.
        /// </summary>
        [ApiSendTemplate("{ClearPhoneLookUpResult}", true)]
        public ClearPhoneLookUpResult[] ClearPhoneLookUpResult { get; set; }
    }

    /// <summary>
    /// One looked-up Line plus nineteen bool flags, each false when unset.
    /// </summary>
    public class ClearPhoneLookUpResult
    {
        [ApiSendTemplate("{Line}", true)]
        public string Line { get; set; }

        [ApiSendTemplate("{GOOD}", true)]
        public bool GOOD { get; set; }

        [ApiSendTemplate("{ALL}", true)]
        public bool ALL { get; set; }

        [ApiSendTemplate("{EMER}", true)]
        public bool EMER { get; set; }

        [ApiSendTemplate("{FED}", true)]
        public bool FED { get; set; }

        [ApiSendTemplate("{LIFE}", true)]
        public bool LIFE { get; set; }

        [ApiSendTemplate("{MEDIC}", true)]
        public bool MEDIC { get; set; }

        [ApiSendTemplate("{STLC}", true)]
        public bool STLC { get; set; }

        [ApiSendTemplate("{TIERA}", true)]
        public bool TIERA { get; set; }

        [ApiSendTemplate("{WIRE}", true)]
        public bool WIRE { get; set; }

        [ApiSendTemplate("{Blank}", true)]
        public bool Blank { get; set; }

        /// <summary>
        /// The nine _CD flags mirror the nine flags from ALL through Blank. GOOD has no _CD
        /// counterpart.
        /// </summary>
        [ApiSendTemplate("{ALL_CD}", true)]
        public bool ALL_CD { get; set; }

        [ApiSendTemplate("{EMER_CD}", true)]
        public bool EMER_CD { get; set; }

        [ApiSendTemplate("{FED_CD}", true)]
        public bool FED_CD { get; set; }

        [ApiSendTemplate("{LIFE_CD}", true)]
        public bool LIFE_CD { get; set; }

        [ApiSendTemplate("{MEDIC_CD}", true)]
        public bool MEDIC_CD { get; set; }

        [ApiSendTemplate("{STLC_CD}", true)]
        public bool STLC_CD { get; set; }

        [ApiSendTemplate("{TIERA_CD}", true)]
        public bool TIERA_CD { get; set; }

        [ApiSendTemplate("{WIRE_CD}", true)]
        public bool WIRE_CD { get; set; }

        [ApiSendTemplate("{Blank_CD}", true)]
        public bool Blank_CD { get; set; }

    }
}
