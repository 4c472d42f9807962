/*
 * Maps one flat JSON record onto typed .NET properties that Json.NET reads and writes, with no
 * logic of its own beyond the attributes. Each JsonProperty name fixes the exact key on the wire.
 * Almost every property is nullable and set to skip nulls, so a partly filled object writes only
 * the keys that hold values. A key that is missing or null on input leaves the property at its
 * default. The bool flags carry no null rule, so they are always written. Each partner percent
 * passes through DecimalConverter, and a nested object under __custom_fields lands in a
 * string-keyed dictionary.
 */
using Newtonsoft.Json;
using Velrilin.Attachments.Sage300.DataApi;
using System;
using System.Collections.Generic;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.gl._1._Models
{
    /// <summary>
    /// Every member is a public auto-property with getter and setter, and there is no explicit
    /// constructor, so Json.NET can create the object with the implicit parameterless constructor
    /// and then set members one by one. No property checks its value: lengths, ranges, date order
    /// and percent totals are kept exactly as received. The class implements
    /// IEntityWithCustomFields, so it can be passed wherever that interface is expected.
    /// </summary>
    public class AccountPrefixABDto : IEntityWithCustomFields
    {
        /// <summary>
        /// Take this as the pattern for every property marked NullValueHandling.Ignore. If ABN is
        /// null when the object is serialized, no "ABN" key is written at all; the output does not
        /// contain "ABN": null. When reading, "ABN": null is skipped, so the property keeps its
        /// current value, which is null on a new object. As a result, a reader cannot tell whether
        /// a null value was sent or the key was left out.
        /// </summary>
        [JsonProperty("ABN", NullValueHandling = NullValueHandling.Ignore)]
        public string ABN { get; set; }

        /// <summary>
        /// The C# name here matches the JSON key character for character, underscores included,
        /// while most other properties drop the underscores. Only the attribute decides the wire
        /// name, so renaming this property in C# leaves the JSON unchanged. Editing the string in
        /// the attribute, however, changes the key that is both read and written.
        /// </summary>
        [JsonProperty("Account_Prefix_AB", NullValueHandling = NullValueHandling.Ignore)]
        public string Account_Prefix_AB { get; set; }

        /// <summary>
        /// The first and second address lines are separate strings, and nothing here joins or trims
        /// them. A caller that builds one printable address has to combine AccountPrefixABAddress1
        /// and AccountPrefixABAddress2 itself and deal with either one being absent.
        /// </summary>
        [JsonProperty("Account_Prefix_AB_Address_1", NullValueHandling = NullValueHandling.Ignore)]
        public string AccountPrefixABAddress1 { get; set; }

        /// <summary>
        /// Like line one, this is written only when it is non-null. A record that has just a first
        /// address line therefore produces no "Account_Prefix_AB_Address_2" key at all.
        /// </summary>
        [JsonProperty("Account_Prefix_AB_Address_2", NullValueHandling = NullValueHandling.Ignore)]
        public string AccountPrefixABAddress2 { get; set; }

        [JsonProperty("Account_Prefix_AB_City", NullValueHandling = NullValueHandling.Ignore)]
        public string AccountPrefixABCity { get; set; }

        /// <summary>
        /// This is free text with no length limit in this class. Any limit the receiving side
        /// enforces is not visible here, so a long value serializes without complaint.
        /// </summary>
        [JsonProperty("Account_Prefix_AB_Description", NullValueHandling = NullValueHandling.Ignore)]
        public string AccountPrefixABDescription { get; set; }

        /// <summary>
        /// This is held as a plain string rather than an enum, so any status text passes through in
        /// both directions without being checked against a fixed set of values. Code that branches
        /// on it must compare the strings itself.
        /// </summary>
        [JsonProperty("Account_Prefix_AB_DP_Process_Status", NullValueHandling = NullValueHandling.Ignore)]
        public string AccountPrefixABDPProcessStatus { get; set; }

        /// <summary>
        /// The key spells "Ab" with a lowercase b, unlike the "AB" in its neighbours, and the
        /// property name copies that spelling. Json.NET writes the key exactly as given. When
        /// reading, it first looks for an exact match and then falls back to a case-insensitive
        /// one, so an incoming "Account_Prefix_AB_Notes" would also bind here. Changing the case in
        /// the attribute would change what is written.
        /// </summary>
        [JsonProperty("Account_Prefix_Ab_Notes", NullValueHandling = NullValueHandling.Ignore)]
        public string AccountPrefixAbNotes { get; set; }

        /// <summary>
        /// State and ZIP code are both strings, so their text is kept as sent. For example, a ZIP
        /// code of "01234" keeps its leading zero, which an integer property would lose.
        /// </summary>
        [JsonProperty("Account_Prefix_AB_State", NullValueHandling = NullValueHandling.Ignore)]
        public string AccountPrefixABState { get; set; }

        [JsonProperty("Account_Prefix_AB_ZIP_Code", NullValueHandling = NullValueHandling.Ignore)]
        public string AccountPrefixABZIPCode { get; set; }

        /// <summary>
        /// The key is used exactly as it stands, and the property name mirrors it. Writing depends
        /// on this exact spelling. A corrected spelling in the attribute would make this property
        /// write under a different key and stop reading the old one.
        /// </summary>
        [JsonProperty("Account_Prefx_Ab_Fil_Lnks", NullValueHandling = NullValueHandling.Ignore)]
        public string AccountPrefxAbFilLnks { get; set; }

        /// <summary>
        /// The A and B alternates are independent strings. Neither is derived from
        /// Account_Prefix_AB or checked against it, so any combination of the three can be present,
        /// including all null.
        /// </summary>
        [JsonProperty("Alternate_Account_Prefix_A", NullValueHandling = NullValueHandling.Ignore)]
        public string AlternateAccountPrefixA { get; set; }

        [JsonProperty("Alternate_Account_Prefix_B", NullValueHandling = NullValueHandling.Ignore)]
        public string AlternateAccountPrefixB { get; set; }

        /// <summary>
        /// This is stored as text, not as a number or a reference to another object. Whatever
        /// identifier form the JSON carries is kept unchanged, and nothing here looks it up.
        /// </summary>
        [JsonProperty("AP_Bank", NullValueHandling = NullValueHandling.Ignore)]
        public string APBank { get; set; }

        /// <summary>
        /// Despite the name, this is a string and not a bool, so its value is whatever text the
        /// JSON carries. Unlike the bool flags below, it is left out when null.
        /// </summary>
        [JsonProperty("Approval", NullValueHandling = NullValueHandling.Ignore)]
        public string Approval { get; set; }

        /// <summary>
        /// The level is kept as a string, so a JSON number here is read into its text form by
        /// Json.NET rather than being rejected. On the next write it goes back out as a JSON
        /// string.
        /// </summary>
        [JsonProperty("Balance_Sheet_Level", NullValueHandling = NullValueHandling.Ignore)]
        public string BalanceSheetLevel { get; set; }

        /// <summary>
        /// This is a nullable DateTime, so a JSON string that Json.NET cannot parse as a date makes
        /// reading fail instead of leaving null. Under default settings, an ISO value with an
        /// offset is converted to local time, a value ending in Z becomes UTC, and a value with no
        /// zone keeps Kind Unspecified. The time of day that belongs with this stamp may instead
        /// arrive in Time_Stamp, which is a separate TimeSpan.
        /// </summary>
        [JsonProperty("Date_Stamp", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? DateStamp { get; set; }

        /// <summary>
        /// This is a string, so punctuation in the identifier, such as hyphens or spaces, is kept
        /// exactly as sent. No format is checked.
        /// </summary>
        [JsonProperty("Federal_ID", NullValueHandling = NullValueHandling.Ignore)]
        public string FederalID { get; set; }

        /// <summary>
        /// This and the other dates are independent nullable values. Nothing checks that the fiscal
        /// ending date comes after Fiscal_Yr_Begin_2_Yrs_Ago or matches any Period_End value.
        /// </summary>
        [JsonProperty("Fiscal_Ending_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? FiscalEndingDate { get; set; }

        /// <summary>
        /// The C# name drops the underscores of Fiscal_Yr_Begin_2_Yrs_Ago. The digit 2 belongs to
        /// "2 Yrs Ago" and is not a slot index.
        /// </summary>
        [JsonProperty("Fiscal_Yr_Begin_2_Yrs_Ago", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? FiscalYrBegin2YrsAgo { get; set; }

        /// <summary>
        /// This is the first bool property, and it has no null rule. It is therefore always
        /// written: a new object produces "Foreign_Entity": false. If the key is missing on input,
        /// the property stays false, so a missing key cannot be told apart from an explicit false.
        /// A JSON null cannot be converted to a non-nullable bool, and Json.NET raises an error for
        /// it.
        /// </summary>
        [JsonProperty("Foreign_Entity")]
        public bool ForeignEntity { get; set; }

        /// <summary>
        /// Payable and receivable are separate strings with nothing tying them together. Either one
        /// can be present without the other, and each is left out of the output on its own when
        /// null.
        /// </summary>
        [JsonProperty("Intercompany_Payable", NullValueHandling = NullValueHandling.Ignore)]
        public string IntercompanyPayable { get; set; }

        [JsonProperty("Intercompany_Receivable", NullValueHandling = NullValueHandling.Ignore)]
        public string IntercompanyReceivable { get; set; }

        /// <summary>
        /// This is a plain string that Json.NET sets from the JSON like any other. Nothing in this
        /// class fills it from the current user or clock when the object is written.
        /// </summary>
        [JsonProperty("Operator_Stamp", NullValueHandling = NullValueHandling.Ignore)]
        public string OperatorStamp { get; set; }

        /// <summary>
        /// This begins the partner block. Slots 1 to 100 each have three properties: an int?
        /// number, a decimal? percent and a string retained-earnings value, which makes 300
        /// properties in all. The slots follow the string-sorted order of their keys, so the order
        /// runs 1, 10, 100, 11 through 19, then 2, 20 through 29, and so on. Each property is read
        /// and written on its own, so a slot may carry a percent with no partner number.
        /// </summary>
        [JsonProperty("Partner_1", NullValueHandling = NullValueHandling.Ignore)]
        public int? Partner1 { get; set; }

        /// <summary>
        /// DecimalConverter is attached to each of the 100 percent properties, so Json.NET hands
        /// these values to that converter and not to its built-in decimal handling. The type is
        /// decimal, so base-ten fractions stay exact. For example, three partners at 33.33 add to
        /// exactly 99.99. Nothing here requires the percents to add up to 100.
        /// </summary>
        [JsonProperty("Partner_1_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Partner1Percent { get; set; }

        /// <summary>
        /// The retained-earnings field of each slot is a string, not a number. An account or code
        /// in any textual form passes through unchanged and is not tied to the slot's number or
        /// percent.
        /// </summary>
        [JsonProperty("Partner_1_Ret_Earn", NullValueHandling = NullValueHandling.Ignore)]
        public string Partner1RetEarn { get; set; }

        /// <summary>
        /// Slot 10 is declared straight after slot 1 because the keys are in string-sorted order,
        /// not numeric order. When a slot is added or found by reading the file, its place comes
        /// from comparing "Partner_N" as text.
        /// </summary>
        [JsonProperty("Partner_10", NullValueHandling = NullValueHandling.Ignore)]
        public int? Partner10 { get; set; }

        [JsonProperty("Partner_10_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Partner10Percent { get; set; }

        [JsonProperty("Partner_10_Ret_Earn", NullValueHandling = NullValueHandling.Ignore)]
        public string Partner10RetEarn { get; set; }

        /// <summary>
        /// Slot 100 is the highest index. Under string sorting it falls between Partner_10 and
        /// Partner_11, not at the end of the block. The block ends with Partner_99.
        /// </summary>
        [JsonProperty("Partner_100", NullValueHandling = NullValueHandling.Ignore)]
        public int? Partner100 { get; set; }

        /// <summary>
        /// This is the last-numbered percent. It follows the same rules as the rest: it is left out
        /// when null and read and written through DecimalConverter.
        /// </summary>
        [JsonProperty("Partner_100_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Partner100Percent { get; set; }

        [JsonProperty("Partner_100_Ret_Earn", NullValueHandling = NullValueHandling.Ignore)]
        public string Partner100RetEarn { get; set; }

        [JsonProperty("Partner_11", NullValueHandling = NullValueHandling.Ignore)]
        public int? Partner11 { get; set; }

        [JsonProperty("Partner_11_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Partner11Percent { get; set; }

        [JsonProperty("Partner_11_Ret_Earn", NullValueHandling = NullValueHandling.Ignore)]
        public string Partner11RetEarn { get; set; }

        [JsonProperty("Partner_12", NullValueHandling = NullValueHandling.Ignore)]
        public int? Partner12 { get; set; }

        [JsonProperty("Partner_12_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Partner12Percent { get; set; }

        [JsonProperty("Partner_12_Ret_Earn", NullValueHandling = NullValueHandling.Ignore)]
        public string Partner12RetEarn { get; set; }

        [JsonProperty("Partner_13", NullValueHandling = NullValueHandling.Ignore)]
        public int? Partner13 { get; set; }

        [JsonProperty("Partner_13_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Partner13Percent { get; set; }

        [JsonProperty("Partner_13_Ret_Earn", NullValueHandling = NullValueHandling.Ignore)]
        public string Partner13RetEarn { get; set; }

        [JsonProperty("Partner_14", NullValueHandling = NullValueHandling.Ignore)]
        public int? Partner14 { get; set; }

        [JsonProperty("Partner_14_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Partner14Percent { get; set; }

        [JsonProperty("Partner_14_Ret_Earn", NullValueHandling = NullValueHandling.Ignore)]
        public string Partner14RetEarn { get; set; }

        [JsonProperty("Partner_15", NullValueHandling = NullValueHandling.Ignore)]
        public int? Partner15 { get; set; }

        [JsonProperty("Partner_15_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Partner15Percent { get; set; }

        [JsonProperty("Partner_15_Ret_Earn", NullValueHandling = NullValueHandling.Ignore)]
        public string Partner15RetEarn { get; set; }

        [JsonProperty("Partner_16", NullValueHandling = NullValueHandling.Ignore)]
        public int? Partner16 { get; set; }

        [JsonProperty("Partner_16_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Partner16Percent { get; set; }

        [JsonProperty("Partner_16_Ret_Earn", NullValueHandling = NullValueHandling.Ignore)]
        public string Partner16RetEarn { get; set; }

        [JsonProperty("Partner_17", NullValueHandling = NullValueHandling.Ignore)]
        public int? Partner17 { get; set; }

        [JsonProperty("Partner_17_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Partner17Percent { get; set; }

        [JsonProperty("Partner_17_Ret_Earn", NullValueHandling = NullValueHandling.Ignore)]
        public string Partner17RetEarn { get; set; }

        [JsonProperty("Partner_18", NullValueHandling = NullValueHandling.Ignore)]
        public int? Partner18 { get; set; }

        [JsonProperty("Partner_18_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Partner18Percent { get; set; }

        [JsonProperty("Partner_18_Ret_Earn", NullValueHandling = NullValueHandling.Ignore)]
        public string Partner18RetEarn { get; set; }

        [JsonProperty("Partner_19", NullValueHandling = NullValueHandling.Ignore)]
        public int? Partner19 { get; set; }

        [JsonProperty("Partner_19_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Partner19Percent { get; set; }

        [JsonProperty("Partner_19_Ret_Earn", NullValueHandling = NullValueHandling.Ignore)]
        public string Partner19RetEarn { get; set; }

        /// <summary>
        /// The partner number is an int?, so a JSON integer too large for Int32, such as
        /// 2147483648, makes Json.NET fail while reading; it does not wrap or clamp the value. Null
        /// or a missing key leaves Partner2 null, and any value from -2147483648 to 2147483647 is
        /// accepted as sent.
        /// </summary>
        [JsonProperty("Partner_2", NullValueHandling = NullValueHandling.Ignore)]
        public int? Partner2 { get; set; }

        [JsonProperty("Partner_2_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Partner2Percent { get; set; }

        [JsonProperty("Partner_2_Ret_Earn", NullValueHandling = NullValueHandling.Ignore)]
        public string Partner2RetEarn { get; set; }

        [JsonProperty("Partner_20", NullValueHandling = NullValueHandling.Ignore)]
        public int? Partner20 { get; set; }

        [JsonProperty("Partner_20_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Partner20Percent { get; set; }

        [JsonProperty("Partner_20_Ret_Earn", NullValueHandling = NullValueHandling.Ignore)]
        public string Partner20RetEarn { get; set; }

        [JsonProperty("Partner_21", NullValueHandling = NullValueHandling.Ignore)]
        public int? Partner21 { get; set; }

        [JsonProperty("Partner_21_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Partner21Percent { get; set; }

        [JsonProperty("Partner_21_Ret_Earn", NullValueHandling = NullValueHandling.Ignore)]
        public string Partner21RetEarn { get; set; }

        [JsonProperty("Partner_22", NullValueHandling = NullValueHandling.Ignore)]
        public int? Partner22 { get; set; }

        [JsonProperty("Partner_22_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Partner22Percent { get; set; }

        [JsonProperty("Partner_22_Ret_Earn", NullValueHandling = NullValueHandling.Ignore)]
        public string Partner22RetEarn { get; set; }

        [JsonProperty("Partner_23", NullValueHandling = NullValueHandling.Ignore)]
        public int? Partner23 { get; set; }

        [JsonProperty("Partner_23_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Partner23Percent { get; set; }

        [JsonProperty("Partner_23_Ret_Earn", NullValueHandling = NullValueHandling.Ignore)]
        public string Partner23RetEarn { get; set; }

        [JsonProperty("Partner_24", NullValueHandling = NullValueHandling.Ignore)]
        public int? Partner24 { get; set; }

        [JsonProperty("Partner_24_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Partner24Percent { get; set; }

        [JsonProperty("Partner_24_Ret_Earn", NullValueHandling = NullValueHandling.Ignore)]
        public string Partner24RetEarn { get; set; }

        [JsonProperty("Partner_25", NullValueHandling = NullValueHandling.Ignore)]
        public int? Partner25 { get; set; }

        [JsonProperty("Partner_25_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Partner25Percent { get; set; }

        [JsonProperty("Partner_25_Ret_Earn", NullValueHandling = NullValueHandling.Ignore)]
        public string Partner25RetEarn { get; set; }

        [JsonProperty("Partner_26", NullValueHandling = NullValueHandling.Ignore)]
        public int? Partner26 { get; set; }

        [JsonProperty("Partner_26_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Partner26Percent { get; set; }

        [JsonProperty("Partner_26_Ret_Earn", NullValueHandling = NullValueHandling.Ignore)]
        public string Partner26RetEarn { get; set; }

        [JsonProperty("Partner_27", NullValueHandling = NullValueHandling.Ignore)]
        public int? Partner27 { get; set; }

        [JsonProperty("Partner_27_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Partner27Percent { get; set; }

        [JsonProperty("Partner_27_Ret_Earn", NullValueHandling = NullValueHandling.Ignore)]
        public string Partner27RetEarn { get; set; }

        [JsonProperty("Partner_28", NullValueHandling = NullValueHandling.Ignore)]
        public int? Partner28 { get; set; }

        [JsonProperty("Partner_28_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Partner28Percent { get; set; }

        [JsonProperty("Partner_28_Ret_Earn", NullValueHandling = NullValueHandling.Ignore)]
        public string Partner28RetEarn { get; set; }

        [JsonProperty("Partner_29", NullValueHandling = NullValueHandling.Ignore)]
        public int? Partner29 { get; set; }

        [JsonProperty("Partner_29_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Partner29Percent { get; set; }

        [JsonProperty("Partner_29_Ret_Earn", NullValueHandling = NullValueHandling.Ignore)]
        public string Partner29RetEarn { get; set; }

        [JsonProperty("Partner_3", NullValueHandling = NullValueHandling.Ignore)]
        public int? Partner3 { get; set; }

        [JsonProperty("Partner_3_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Partner3Percent { get; set; }

        [JsonProperty("Partner_3_Ret_Earn", NullValueHandling = NullValueHandling.Ignore)]
        public string Partner3RetEarn { get; set; }

        [JsonProperty("Partner_30", NullValueHandling = NullValueHandling.Ignore)]
        public int? Partner30 { get; set; }

        [JsonProperty("Partner_30_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Partner30Percent { get; set; }

        [JsonProperty("Partner_30_Ret_Earn", NullValueHandling = NullValueHandling.Ignore)]
        public string Partner30RetEarn { get; set; }

        [JsonProperty("Partner_31", NullValueHandling = NullValueHandling.Ignore)]
        public int? Partner31 { get; set; }

        [JsonProperty("Partner_31_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Partner31Percent { get; set; }

        [JsonProperty("Partner_31_Ret_Earn", NullValueHandling = NullValueHandling.Ignore)]
        public string Partner31RetEarn { get; set; }

        [JsonProperty("Partner_32", NullValueHandling = NullValueHandling.Ignore)]
        public int? Partner32 { get; set; }

        [JsonProperty("Partner_32_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Partner32Percent { get; set; }

        [JsonProperty("Partner_32_Ret_Earn", NullValueHandling = NullValueHandling.Ignore)]
        public string Partner32RetEarn { get; set; }

        [JsonProperty("Partner_33", NullValueHandling = NullValueHandling.Ignore)]
        public int? Partner33 { get; set; }

        /// <summary>
        /// Here is a worked example of how the three percent slots can add up. If Partner_31,
        /// Partner_32 and Partner_33 each hold 33.34, the total is 100.02, and this class accepts
        /// it and writes it back unchanged. Any check of the total has to be done by whatever code
        /// reads these properties.
        /// </summary>
        [JsonProperty("Partner_33_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Partner33Percent { get; set; }

        [JsonProperty("Partner_33_Ret_Earn", NullValueHandling = NullValueHandling.Ignore)]
        public string Partner33RetEarn { get; set; }

        [JsonProperty("Partner_34", NullValueHandling = NullValueHandling.Ignore)]
        public int? Partner34 { get; set; }

        [JsonProperty("Partner_34_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Partner34Percent { get; set; }

        [JsonProperty("Partner_34_Ret_Earn", NullValueHandling = NullValueHandling.Ignore)]
        public string Partner34RetEarn { get; set; }

        [JsonProperty("Partner_35", NullValueHandling = NullValueHandling.Ignore)]
        public int? Partner35 { get; set; }

        [JsonProperty("Partner_35_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Partner35Percent { get; set; }

        [JsonProperty("Partner_35_Ret_Earn", NullValueHandling = NullValueHandling.Ignore)]
        public string Partner35RetEarn { get; set; }

        [JsonProperty("Partner_36", NullValueHandling = NullValueHandling.Ignore)]
        public int? Partner36 { get; set; }

        [JsonProperty("Partner_36_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Partner36Percent { get; set; }

        [JsonProperty("Partner_36_Ret_Earn", NullValueHandling = NullValueHandling.Ignore)]
        public string Partner36RetEarn { get; set; }

        /// <summary>
        /// Here is a worked example of a partly filled slot. If Partner37 is 12 and
        /// Partner37Percent and Partner37RetEarn are null, serializing writes "Partner_37": 12 and
        /// leaves out both of the other keys. Reading that output back gives the same three values.
        /// </summary>
        [JsonProperty("Partner_37", NullValueHandling = NullValueHandling.Ignore)]
        public int? Partner37 { get; set; }

        [JsonProperty("Partner_37_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Partner37Percent { get; set; }

        [JsonProperty("Partner_37_Ret_Earn", NullValueHandling = NullValueHandling.Ignore)]
        public string Partner37RetEarn { get; set; }

        [JsonProperty("Partner_38", NullValueHandling = NullValueHandling.Ignore)]
        public int? Partner38 { get; set; }

        [JsonProperty("Partner_38_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Partner38Percent { get; set; }

        [JsonProperty("Partner_38_Ret_Earn", NullValueHandling = NullValueHandling.Ignore)]
        public string Partner38RetEarn { get; set; }

        [JsonProperty("Partner_39", NullValueHandling = NullValueHandling.Ignore)]
        public int? Partner39 { get; set; }

        [JsonProperty("Partner_39_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Partner39Percent { get; set; }

        [JsonProperty("Partner_39_Ret_Earn", NullValueHandling = NullValueHandling.Ignore)]
        public string Partner39RetEarn { get; set; }

        [JsonProperty("Partner_4", NullValueHandling = NullValueHandling.Ignore)]
        public int? Partner4 { get; set; }

        [JsonProperty("Partner_4_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Partner4Percent { get; set; }

        [JsonProperty("Partner_4_Ret_Earn", NullValueHandling = NullValueHandling.Ignore)]
        public string Partner4RetEarn { get; set; }

        [JsonProperty("Partner_40", NullValueHandling = NullValueHandling.Ignore)]
        public int? Partner40 { get; set; }

        [JsonProperty("Partner_40_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Partner40Percent { get; set; }

        [JsonProperty("Partner_40_Ret_Earn", NullValueHandling = NullValueHandling.Ignore)]
        public string Partner40RetEarn { get; set; }

        [JsonProperty("Partner_41", NullValueHandling = NullValueHandling.Ignore)]
        public int? Partner41 { get; set; }

        [JsonProperty("Partner_41_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Partner41Percent { get; set; }

        [JsonProperty("Partner_41_Ret_Earn", NullValueHandling = NullValueHandling.Ignore)]
        public string Partner41RetEarn { get; set; }

        [JsonProperty("Partner_42", NullValueHandling = NullValueHandling.Ignore)]
        public int? Partner42 { get; set; }

        [JsonProperty("Partner_42_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Partner42Percent { get; set; }

        [JsonProperty("Partner_42_Ret_Earn", NullValueHandling = NullValueHandling.Ignore)]
        public string Partner42RetEarn { get; set; }

        [JsonProperty("Partner_43", NullValueHandling = NullValueHandling.Ignore)]
        public int? Partner43 { get; set; }

        [JsonProperty("Partner_43_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Partner43Percent { get; set; }

        [JsonProperty("Partner_43_Ret_Earn", NullValueHandling = NullValueHandling.Ignore)]
        public string Partner43RetEarn { get; set; }

        [JsonProperty("Partner_44", NullValueHandling = NullValueHandling.Ignore)]
        public int? Partner44 { get; set; }

        [JsonProperty("Partner_44_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Partner44Percent { get; set; }

        [JsonProperty("Partner_44_Ret_Earn", NullValueHandling = NullValueHandling.Ignore)]
        public string Partner44RetEarn { get; set; }

        [JsonProperty("Partner_45", NullValueHandling = NullValueHandling.Ignore)]
        public int? Partner45 { get; set; }

        [JsonProperty("Partner_45_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Partner45Percent { get; set; }

        /// <summary>
        /// This property is written only when it is non-null, as with every retained-earnings slot.
        /// A string that is empty but not null is still written, because only null triggers the
        /// Ignore rule.
        /// </summary>
        [JsonProperty("Partner_45_Ret_Earn", NullValueHandling = NullValueHandling.Ignore)]
        public string Partner45RetEarn { get; set; }

        [JsonProperty("Partner_46", NullValueHandling = NullValueHandling.Ignore)]
        public int? Partner46 { get; set; }

        [JsonProperty("Partner_46_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Partner46Percent { get; set; }

        [JsonProperty("Partner_46_Ret_Earn", NullValueHandling = NullValueHandling.Ignore)]
        public string Partner46RetEarn { get; set; }

        [JsonProperty("Partner_47", NullValueHandling = NullValueHandling.Ignore)]
        public int? Partner47 { get; set; }

        [JsonProperty("Partner_47_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Partner47Percent { get; set; }

        [JsonProperty("Partner_47_Ret_Earn", NullValueHandling = NullValueHandling.Ignore)]
        public string Partner47RetEarn { get; set; }

        [JsonProperty("Partner_48", NullValueHandling = NullValueHandling.Ignore)]
        public int? Partner48 { get; set; }

        [JsonProperty("Partner_48_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Partner48Percent { get; set; }

        [JsonProperty("Partner_48_Ret_Earn", NullValueHandling = NullValueHandling.Ignore)]
        public string Partner48RetEarn { get; set; }

        [JsonProperty("Partner_49", NullValueHandling = NullValueHandling.Ignore)]
        public int? Partner49 { get; set; }

        [JsonProperty("Partner_49_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Partner49Percent { get; set; }

        [JsonProperty("Partner_49_Ret_Earn", NullValueHandling = NullValueHandling.Ignore)]
        public string Partner49RetEarn { get; set; }

        [JsonProperty("Partner_5", NullValueHandling = NullValueHandling.Ignore)]
        public int? Partner5 { get; set; }

        [JsonProperty("Partner_5_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Partner5Percent { get; set; }

        [JsonProperty("Partner_5_Ret_Earn", NullValueHandling = NullValueHandling.Ignore)]
        public string Partner5RetEarn { get; set; }

        /// <summary>
        /// There is no collection or indexer over the slots. Code that needs slot N must name the
        /// property, for example Partner50, or build the name "Partner" + N and look it up by
        /// reflection. The C# names have no underscores, while the JSON keys do.
        /// </summary>
        [JsonProperty("Partner_50", NullValueHandling = NullValueHandling.Ignore)]
        public int? Partner50 { get; set; }

        [JsonProperty("Partner_50_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Partner50Percent { get; set; }

        [JsonProperty("Partner_50_Ret_Earn", NullValueHandling = NullValueHandling.Ignore)]
        public string Partner50RetEarn { get; set; }

        [JsonProperty("Partner_51", NullValueHandling = NullValueHandling.Ignore)]
        public int? Partner51 { get; set; }

        [JsonProperty("Partner_51_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Partner51Percent { get; set; }

        [JsonProperty("Partner_51_Ret_Earn", NullValueHandling = NullValueHandling.Ignore)]
        public string Partner51RetEarn { get; set; }

        [JsonProperty("Partner_52", NullValueHandling = NullValueHandling.Ignore)]
        public int? Partner52 { get; set; }

        [JsonProperty("Partner_52_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Partner52Percent { get; set; }

        [JsonProperty("Partner_52_Ret_Earn", NullValueHandling = NullValueHandling.Ignore)]
        public string Partner52RetEarn { get; set; }

        [JsonProperty("Partner_53", NullValueHandling = NullValueHandling.Ignore)]
        public int? Partner53 { get; set; }

        [JsonProperty("Partner_53_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Partner53Percent { get; set; }

        [JsonProperty("Partner_53_Ret_Earn", NullValueHandling = NullValueHandling.Ignore)]
        public string Partner53RetEarn { get; set; }

        [JsonProperty("Partner_54", NullValueHandling = NullValueHandling.Ignore)]
        public int? Partner54 { get; set; }

        [JsonProperty("Partner_54_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Partner54Percent { get; set; }

        [JsonProperty("Partner_54_Ret_Earn", NullValueHandling = NullValueHandling.Ignore)]
        public string Partner54RetEarn { get; set; }

        [JsonProperty("Partner_55", NullValueHandling = NullValueHandling.Ignore)]
        public int? Partner55 { get; set; }

        [JsonProperty("Partner_55_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Partner55Percent { get; set; }

        [JsonProperty("Partner_55_Ret_Earn", NullValueHandling = NullValueHandling.Ignore)]
        public string Partner55RetEarn { get; set; }

        [JsonProperty("Partner_56", NullValueHandling = NullValueHandling.Ignore)]
        public int? Partner56 { get; set; }

        [JsonProperty("Partner_56_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Partner56Percent { get; set; }

        [JsonProperty("Partner_56_Ret_Earn", NullValueHandling = NullValueHandling.Ignore)]
        public string Partner56RetEarn { get; set; }

        [JsonProperty("Partner_57", NullValueHandling = NullValueHandling.Ignore)]
        public int? Partner57 { get; set; }

        [JsonProperty("Partner_57_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Partner57Percent { get; set; }

        [JsonProperty("Partner_57_Ret_Earn", NullValueHandling = NullValueHandling.Ignore)]
        public string Partner57RetEarn { get; set; }

        [JsonProperty("Partner_58", NullValueHandling = NullValueHandling.Ignore)]
        public int? Partner58 { get; set; }

        [JsonProperty("Partner_58_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Partner58Percent { get; set; }

        [JsonProperty("Partner_58_Ret_Earn", NullValueHandling = NullValueHandling.Ignore)]
        public string Partner58RetEarn { get; set; }

        [JsonProperty("Partner_59", NullValueHandling = NullValueHandling.Ignore)]
        public int? Partner59 { get; set; }

        [JsonProperty("Partner_59_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Partner59Percent { get; set; }

        [JsonProperty("Partner_59_Ret_Earn", NullValueHandling = NullValueHandling.Ignore)]
        public string Partner59RetEarn { get; set; }

        [JsonProperty("Partner_6", NullValueHandling = NullValueHandling.Ignore)]
        public int? Partner6 { get; set; }

        [JsonProperty("Partner_6_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Partner6Percent { get; set; }

        [JsonProperty("Partner_6_Ret_Earn", NullValueHandling = NullValueHandling.Ignore)]
        public string Partner6RetEarn { get; set; }

        [JsonProperty("Partner_60", NullValueHandling = NullValueHandling.Ignore)]
        public int? Partner60 { get; set; }

        [JsonProperty("Partner_60_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Partner60Percent { get; set; }

        [JsonProperty("Partner_60_Ret_Earn", NullValueHandling = NullValueHandling.Ignore)]
        public string Partner60RetEarn { get; set; }

        [JsonProperty("Partner_61", NullValueHandling = NullValueHandling.Ignore)]
        public int? Partner61 { get; set; }

        [JsonProperty("Partner_61_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Partner61Percent { get; set; }

        [JsonProperty("Partner_61_Ret_Earn", NullValueHandling = NullValueHandling.Ignore)]
        public string Partner61RetEarn { get; set; }

        [JsonProperty("Partner_62", NullValueHandling = NullValueHandling.Ignore)]
        public int? Partner62 { get; set; }

        [JsonProperty("Partner_62_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Partner62Percent { get; set; }

        [JsonProperty("Partner_62_Ret_Earn", NullValueHandling = NullValueHandling.Ignore)]
        public string Partner62RetEarn { get; set; }

        [JsonProperty("Partner_63", NullValueHandling = NullValueHandling.Ignore)]
        public int? Partner63 { get; set; }

        [JsonProperty("Partner_63_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Partner63Percent { get; set; }

        [JsonProperty("Partner_63_Ret_Earn", NullValueHandling = NullValueHandling.Ignore)]
        public string Partner63RetEarn { get; set; }

        [JsonProperty("Partner_64", NullValueHandling = NullValueHandling.Ignore)]
        public int? Partner64 { get; set; }

        [JsonProperty("Partner_64_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Partner64Percent { get; set; }

        [JsonProperty("Partner_64_Ret_Earn", NullValueHandling = NullValueHandling.Ignore)]
        public string Partner64RetEarn { get; set; }

        [JsonProperty("Partner_65", NullValueHandling = NullValueHandling.Ignore)]
        public int? Partner65 { get; set; }

        [JsonProperty("Partner_65_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Partner65Percent { get; set; }

        [JsonProperty("Partner_65_Ret_Earn", NullValueHandling = NullValueHandling.Ignore)]
        public string Partner65RetEarn { get; set; }

        [JsonProperty("Partner_66", NullValueHandling = NullValueHandling.Ignore)]
        public int? Partner66 { get; set; }

        [JsonProperty("Partner_66_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Partner66Percent { get; set; }

        [JsonProperty("Partner_66_Ret_Earn", NullValueHandling = NullValueHandling.Ignore)]
        public string Partner66RetEarn { get; set; }

        [JsonProperty("Partner_67", NullValueHandling = NullValueHandling.Ignore)]
        public int? Partner67 { get; set; }

        [JsonProperty("Partner_67_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Partner67Percent { get; set; }

        [JsonProperty("Partner_67_Ret_Earn", NullValueHandling = NullValueHandling.Ignore)]
        public string Partner67RetEarn { get; set; }

        [JsonProperty("Partner_68", NullValueHandling = NullValueHandling.Ignore)]
        public int? Partner68 { get; set; }

        [JsonProperty("Partner_68_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Partner68Percent { get; set; }

        [JsonProperty("Partner_68_Ret_Earn", NullValueHandling = NullValueHandling.Ignore)]
        public string Partner68RetEarn { get; set; }

        /// <summary>
        /// Under Json.NET's default settings, if a slot property is removed from this class, its
        /// key in incoming JSON is silently dropped. The key is also never written again, so the
        /// data would be lost when the object is passed through.
        /// </summary>
        [JsonProperty("Partner_69", NullValueHandling = NullValueHandling.Ignore)]
        public int? Partner69 { get; set; }

        [JsonProperty("Partner_69_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Partner69Percent { get; set; }

        [JsonProperty("Partner_69_Ret_Earn", NullValueHandling = NullValueHandling.Ignore)]
        public string Partner69RetEarn { get; set; }

        [JsonProperty("Partner_7", NullValueHandling = NullValueHandling.Ignore)]
        public int? Partner7 { get; set; }

        [JsonProperty("Partner_7_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Partner7Percent { get; set; }

        [JsonProperty("Partner_7_Ret_Earn", NullValueHandling = NullValueHandling.Ignore)]
        public string Partner7RetEarn { get; set; }

        [JsonProperty("Partner_70", NullValueHandling = NullValueHandling.Ignore)]
        public int? Partner70 { get; set; }

        [JsonProperty("Partner_70_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Partner70Percent { get; set; }

        [JsonProperty("Partner_70_Ret_Earn", NullValueHandling = NullValueHandling.Ignore)]
        public string Partner70RetEarn { get; set; }

        [JsonProperty("Partner_71", NullValueHandling = NullValueHandling.Ignore)]
        public int? Partner71 { get; set; }

        [JsonProperty("Partner_71_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Partner71Percent { get; set; }

        [JsonProperty("Partner_71_Ret_Earn", NullValueHandling = NullValueHandling.Ignore)]
        public string Partner71RetEarn { get; set; }

        [JsonProperty("Partner_72", NullValueHandling = NullValueHandling.Ignore)]
        public int? Partner72 { get; set; }

        [JsonProperty("Partner_72_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Partner72Percent { get; set; }

        [JsonProperty("Partner_72_Ret_Earn", NullValueHandling = NullValueHandling.Ignore)]
        public string Partner72RetEarn { get; set; }

        [JsonProperty("Partner_73", NullValueHandling = NullValueHandling.Ignore)]
        public int? Partner73 { get; set; }

        [JsonProperty("Partner_73_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Partner73Percent { get; set; }

        [JsonProperty("Partner_73_Ret_Earn", NullValueHandling = NullValueHandling.Ignore)]
        public string Partner73RetEarn { get; set; }

        [JsonProperty("Partner_74", NullValueHandling = NullValueHandling.Ignore)]
        public int? Partner74 { get; set; }

        [JsonProperty("Partner_74_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Partner74Percent { get; set; }

        [JsonProperty("Partner_74_Ret_Earn", NullValueHandling = NullValueHandling.Ignore)]
        public string Partner74RetEarn { get; set; }

        [JsonProperty("Partner_75", NullValueHandling = NullValueHandling.Ignore)]
        public int? Partner75 { get; set; }

        /// <summary>
        /// The converter is declared separately on each percent property, not on the class or the
        /// serializer. Each new percent slot therefore needs its own JsonConverter attribute, or it
        /// falls back to Json.NET's default decimal handling.
        /// </summary>
        [JsonProperty("Partner_75_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Partner75Percent { get; set; }

        [JsonProperty("Partner_75_Ret_Earn", NullValueHandling = NullValueHandling.Ignore)]
        public string Partner75RetEarn { get; set; }

        [JsonProperty("Partner_76", NullValueHandling = NullValueHandling.Ignore)]
        public int? Partner76 { get; set; }

        [JsonProperty("Partner_76_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Partner76Percent { get; set; }

        [JsonProperty("Partner_76_Ret_Earn", NullValueHandling = NullValueHandling.Ignore)]
        public string Partner76RetEarn { get; set; }

        [JsonProperty("Partner_77", NullValueHandling = NullValueHandling.Ignore)]
        public int? Partner77 { get; set; }

        [JsonProperty("Partner_77_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Partner77Percent { get; set; }

        [JsonProperty("Partner_77_Ret_Earn", NullValueHandling = NullValueHandling.Ignore)]
        public string Partner77RetEarn { get; set; }

        [JsonProperty("Partner_78", NullValueHandling = NullValueHandling.Ignore)]
        public int? Partner78 { get; set; }

        [JsonProperty("Partner_78_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Partner78Percent { get; set; }

        [JsonProperty("Partner_78_Ret_Earn", NullValueHandling = NullValueHandling.Ignore)]
        public string Partner78RetEarn { get; set; }

        [JsonProperty("Partner_79", NullValueHandling = NullValueHandling.Ignore)]
        public int? Partner79 { get; set; }

        [JsonProperty("Partner_79_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Partner79Percent { get; set; }

        [JsonProperty("Partner_79_Ret_Earn", NullValueHandling = NullValueHandling.Ignore)]
        public string Partner79RetEarn { get; set; }

        [JsonProperty("Partner_8", NullValueHandling = NullValueHandling.Ignore)]
        public int? Partner8 { get; set; }

        [JsonProperty("Partner_8_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Partner8Percent { get; set; }

        [JsonProperty("Partner_8_Ret_Earn", NullValueHandling = NullValueHandling.Ignore)]
        public string Partner8RetEarn { get; set; }

        [JsonProperty("Partner_80", NullValueHandling = NullValueHandling.Ignore)]
        public int? Partner80 { get; set; }

        [JsonProperty("Partner_80_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Partner80Percent { get; set; }

        [JsonProperty("Partner_80_Ret_Earn", NullValueHandling = NullValueHandling.Ignore)]
        public string Partner80RetEarn { get; set; }

        [JsonProperty("Partner_81", NullValueHandling = NullValueHandling.Ignore)]
        public int? Partner81 { get; set; }

        [JsonProperty("Partner_81_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Partner81Percent { get; set; }

        [JsonProperty("Partner_81_Ret_Earn", NullValueHandling = NullValueHandling.Ignore)]
        public string Partner81RetEarn { get; set; }

        [JsonProperty("Partner_82", NullValueHandling = NullValueHandling.Ignore)]
        public int? Partner82 { get; set; }

        [JsonProperty("Partner_82_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Partner82Percent { get; set; }

        [JsonProperty("Partner_82_Ret_Earn", NullValueHandling = NullValueHandling.Ignore)]
        public string Partner82RetEarn { get; set; }

        [JsonProperty("Partner_83", NullValueHandling = NullValueHandling.Ignore)]
        public int? Partner83 { get; set; }

        [JsonProperty("Partner_83_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Partner83Percent { get; set; }

        [JsonProperty("Partner_83_Ret_Earn", NullValueHandling = NullValueHandling.Ignore)]
        public string Partner83RetEarn { get; set; }

        [JsonProperty("Partner_84", NullValueHandling = NullValueHandling.Ignore)]
        public int? Partner84 { get; set; }

        [JsonProperty("Partner_84_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Partner84Percent { get; set; }

        [JsonProperty("Partner_84_Ret_Earn", NullValueHandling = NullValueHandling.Ignore)]
        public string Partner84RetEarn { get; set; }

        [JsonProperty("Partner_85", NullValueHandling = NullValueHandling.Ignore)]
        public int? Partner85 { get; set; }

        [JsonProperty("Partner_85_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Partner85Percent { get; set; }

        [JsonProperty("Partner_85_Ret_Earn", NullValueHandling = NullValueHandling.Ignore)]
        public string Partner85RetEarn { get; set; }

        [JsonProperty("Partner_86", NullValueHandling = NullValueHandling.Ignore)]
        public int? Partner86 { get; set; }

        [JsonProperty("Partner_86_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Partner86Percent { get; set; }

        [JsonProperty("Partner_86_Ret_Earn", NullValueHandling = NullValueHandling.Ignore)]
        public string Partner86RetEarn { get; set; }

        [JsonProperty("Partner_87", NullValueHandling = NullValueHandling.Ignore)]
        public int? Partner87 { get; set; }

        [JsonProperty("Partner_87_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Partner87Percent { get; set; }

        [JsonProperty("Partner_87_Ret_Earn", NullValueHandling = NullValueHandling.Ignore)]
        public string Partner87RetEarn { get; set; }

        [JsonProperty("Partner_88", NullValueHandling = NullValueHandling.Ignore)]
        public int? Partner88 { get; set; }

        [JsonProperty("Partner_88_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Partner88Percent { get; set; }

        [JsonProperty("Partner_88_Ret_Earn", NullValueHandling = NullValueHandling.Ignore)]
        public string Partner88RetEarn { get; set; }

        [JsonProperty("Partner_89", NullValueHandling = NullValueHandling.Ignore)]
        public int? Partner89 { get; set; }

        [JsonProperty("Partner_89_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Partner89Percent { get; set; }

        [JsonProperty("Partner_89_Ret_Earn", NullValueHandling = NullValueHandling.Ignore)]
        public string Partner89RetEarn { get; set; }

        /// <summary>
        /// Slot 9 comes after all the 80s and before the 90s because "Partner_9" sorts after
        /// "Partner_89" as text. Anyone scanning the file by number has to jump around to find it.
        /// </summary>
        [JsonProperty("Partner_9", NullValueHandling = NullValueHandling.Ignore)]
        public int? Partner9 { get; set; }

        [JsonProperty("Partner_9_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Partner9Percent { get; set; }

        [JsonProperty("Partner_9_Ret_Earn", NullValueHandling = NullValueHandling.Ignore)]
        public string Partner9RetEarn { get; set; }

        [JsonProperty("Partner_90", NullValueHandling = NullValueHandling.Ignore)]
        public int? Partner90 { get; set; }

        [JsonProperty("Partner_90_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Partner90Percent { get; set; }

        [JsonProperty("Partner_90_Ret_Earn", NullValueHandling = NullValueHandling.Ignore)]
        public string Partner90RetEarn { get; set; }

        [JsonProperty("Partner_91", NullValueHandling = NullValueHandling.Ignore)]
        public int? Partner91 { get; set; }

        [JsonProperty("Partner_91_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Partner91Percent { get; set; }

        [JsonProperty("Partner_91_Ret_Earn", NullValueHandling = NullValueHandling.Ignore)]
        public string Partner91RetEarn { get; set; }

        [JsonProperty("Partner_92", NullValueHandling = NullValueHandling.Ignore)]
        public int? Partner92 { get; set; }

        [JsonProperty("Partner_92_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Partner92Percent { get; set; }

        [JsonProperty("Partner_92_Ret_Earn", NullValueHandling = NullValueHandling.Ignore)]
        public string Partner92RetEarn { get; set; }

        [JsonProperty("Partner_93", NullValueHandling = NullValueHandling.Ignore)]
        public int? Partner93 { get; set; }

        [JsonProperty("Partner_93_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Partner93Percent { get; set; }

        [JsonProperty("Partner_93_Ret_Earn", NullValueHandling = NullValueHandling.Ignore)]
        public string Partner93RetEarn { get; set; }

        [JsonProperty("Partner_94", NullValueHandling = NullValueHandling.Ignore)]
        public int? Partner94 { get; set; }

        [JsonProperty("Partner_94_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Partner94Percent { get; set; }

        [JsonProperty("Partner_94_Ret_Earn", NullValueHandling = NullValueHandling.Ignore)]
        public string Partner94RetEarn { get; set; }

        [JsonProperty("Partner_95", NullValueHandling = NullValueHandling.Ignore)]
        public int? Partner95 { get; set; }

        [JsonProperty("Partner_95_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Partner95Percent { get; set; }

        [JsonProperty("Partner_95_Ret_Earn", NullValueHandling = NullValueHandling.Ignore)]
        public string Partner95RetEarn { get; set; }

        [JsonProperty("Partner_96", NullValueHandling = NullValueHandling.Ignore)]
        public int? Partner96 { get; set; }

        [JsonProperty("Partner_96_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Partner96Percent { get; set; }

        [JsonProperty("Partner_96_Ret_Earn", NullValueHandling = NullValueHandling.Ignore)]
        public string Partner96RetEarn { get; set; }

        [JsonProperty("Partner_97", NullValueHandling = NullValueHandling.Ignore)]
        public int? Partner97 { get; set; }

        [JsonProperty("Partner_97_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Partner97Percent { get; set; }

        [JsonProperty("Partner_97_Ret_Earn", NullValueHandling = NullValueHandling.Ignore)]
        public string Partner97RetEarn { get; set; }

        [JsonProperty("Partner_98", NullValueHandling = NullValueHandling.Ignore)]
        public int? Partner98 { get; set; }

        [JsonProperty("Partner_98_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Partner98Percent { get; set; }

        [JsonProperty("Partner_98_Ret_Earn", NullValueHandling = NullValueHandling.Ignore)]
        public string Partner98RetEarn { get; set; }

        /// <summary>
        /// This is the last partner slot in declaration order, even though its index is 99 and not
        /// 100. The whole block holds 100 number properties, 100 percent properties and 100
        /// retained-earnings properties, with no gaps in the indices.
        /// </summary>
        [JsonProperty("Partner_99", NullValueHandling = NullValueHandling.Ignore)]
        public int? Partner99 { get; set; }

        [JsonProperty("Partner_99_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Partner99Percent { get; set; }

        [JsonProperty("Partner_99_Ret_Earn", NullValueHandling = NullValueHandling.Ignore)]
        public string Partner99RetEarn { get; set; }

        /// <summary>
        /// This begins 26 bool flags, one for each of Period_1_Closed through Period_26_Closed.
        /// None of them has a null rule. A new object therefore serializes all 26 as false, and a
        /// JSON null on any of them fails to convert to bool.
        /// </summary>
        [JsonProperty("Period_1_Closed")]
        public bool Period1Closed { get; set; }

        /// <summary>
        /// The period flags use the same string-sorted order as the partners: 1, 10 through 19, 2,
        /// 20 through 26, and then 3 through 9. Flags 10 through 26 sit between Period_1_Closed and
        /// Period_3_Closed.
        /// </summary>
        [JsonProperty("Period_10_Closed")]
        public bool Period10Closed { get; set; }

        [JsonProperty("Period_11_Closed")]
        public bool Period11Closed { get; set; }

        [JsonProperty("Period_12_Closed")]
        public bool Period12Closed { get; set; }

        [JsonProperty("Period_13_Closed")]
        public bool Period13Closed { get; set; }

        [JsonProperty("Period_14_Closed")]
        public bool Period14Closed { get; set; }

        [JsonProperty("Period_15_Closed")]
        public bool Period15Closed { get; set; }

        [JsonProperty("Period_16_Closed")]
        public bool Period16Closed { get; set; }

        [JsonProperty("Period_17_Closed")]
        public bool Period17Closed { get; set; }

        [JsonProperty("Period_18_Closed")]
        public bool Period18Closed { get; set; }

        [JsonProperty("Period_19_Closed")]
        public bool Period19Closed { get; set; }

        [JsonProperty("Period_2_Closed")]
        public bool Period2Closed { get; set; }

        [JsonProperty("Period_20_Closed")]
        public bool Period20Closed { get; set; }

        [JsonProperty("Period_21_Closed")]
        public bool Period21Closed { get; set; }

        [JsonProperty("Period_22_Closed")]
        public bool Period22Closed { get; set; }

        [JsonProperty("Period_23_Closed")]
        public bool Period23Closed { get; set; }

        [JsonProperty("Period_24_Closed")]
        public bool Period24Closed { get; set; }

        [JsonProperty("Period_25_Closed")]
        public bool Period25Closed { get; set; }

        [JsonProperty("Period_26_Closed")]
        public bool Period26Closed { get; set; }

        [JsonProperty("Period_3_Closed")]
        public bool Period3Closed { get; set; }

        [JsonProperty("Period_4_Closed")]
        public bool Period4Closed { get; set; }

        [JsonProperty("Period_5_Closed")]
        public bool Period5Closed { get; set; }

        [JsonProperty("Period_6_Closed")]
        public bool Period6Closed { get; set; }

        [JsonProperty("Period_7_Closed")]
        public bool Period7Closed { get; set; }

        [JsonProperty("Period_8_Closed")]
        public bool Period8Closed { get; set; }

        /// <summary>
        /// This is the last flag in declaration order. A key that is missing on input leaves its
        /// flag false, so any subset of the 26 flags can arrive and the rest read as false.
        /// </summary>
        [JsonProperty("Period_9_Closed")]
        public bool Period9Closed { get; set; }

        /// <summary>
        /// This is a nullable int that is left out when null. It follows the same range rule as the
        /// partner numbers, so a JSON integer that does not fit in Int32 fails the read.
        /// </summary>
        [JsonProperty("Period_Code", NullValueHandling = NullValueHandling.Ignore)]
        public int? PeriodCode { get; set; }

        /// <summary>
        /// This begins 13 period-end slots with four dates each (1 Yr Ago, 2 Yrs Ago, Current and
        /// Future), which makes 52 DateTime? properties. A double underscore in each key separates
        /// the slot number from its suffix. There are 13 period-end slots here but 26 closed flags
        /// above, and nothing in this class links the two sets.
        /// </summary>
        [JsonProperty("Period_End_1__1_Yr_Ago", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? PeriodEnd11YrAgo { get; set; }

        /// <summary>
        /// Dropping the underscores makes some names ambiguous. For example, PeriodEnd12YrsAgo is
        /// slot 1 with the "2 Yrs Ago" suffix, while PeriodEnd122YrsAgo is slot 12 with the same
        /// suffix. Only the attribute string settles which is which.
        /// </summary>
        [JsonProperty("Period_End_1__2_Yrs_Ago", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? PeriodEnd12YrsAgo { get; set; }

        /// <summary>
        /// This is the Current date of slot 1. Each of the four dates in a slot is independent, so
        /// nothing checks that the dates increase from 2 Yrs Ago through Future.
        /// </summary>
        [JsonProperty("Period_End_1__Current", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? PeriodEnd1Current { get; set; }

        /// <summary>
        /// This is the Future date of slot 1. Like every other date here, it is left out when null,
        /// so a record that fills only Current dates writes 13 of the 52 period-end keys.
        /// </summary>
        [JsonProperty("Period_End_1__Future", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? PeriodEnd1Future { get; set; }

        [JsonProperty("Period_End_10__1_Yr_Ago", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? PeriodEnd101YrAgo { get; set; }

        [JsonProperty("Period_End_10__2_Yrs_Ago", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? PeriodEnd102YrsAgo { get; set; }

        [JsonProperty("Period_End_10__Current", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? PeriodEnd10Current { get; set; }

        [JsonProperty("Period_End_10__Future", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? PeriodEnd10Future { get; set; }

        /// <summary>
        /// PeriodEnd111YrAgo maps to "Period_End_11__1_Yr_Ago", which is slot 11 with the "1 Yr
        /// Ago" suffix, and not slot 1 with an 11 appended. Check the attribute before using any of
        /// these properties by name.
        /// </summary>
        [JsonProperty("Period_End_11__1_Yr_Ago", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? PeriodEnd111YrAgo { get; set; }

        [JsonProperty("Period_End_11__2_Yrs_Ago", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? PeriodEnd112YrsAgo { get; set; }

        [JsonProperty("Period_End_11__Current", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? PeriodEnd11Current { get; set; }

        [JsonProperty("Period_End_11__Future", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? PeriodEnd11Future { get; set; }

        [JsonProperty("Period_End_12__1_Yr_Ago", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? PeriodEnd121YrAgo { get; set; }

        [JsonProperty("Period_End_12__2_Yrs_Ago", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? PeriodEnd122YrsAgo { get; set; }

        [JsonProperty("Period_End_12__Current", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? PeriodEnd12Current { get; set; }

        [JsonProperty("Period_End_12__Future", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? PeriodEnd12Future { get; set; }

        /// <summary>
        /// Slot 13 has the same four dates as the others. It is serialized whenever its values are
        /// set, whatever value Using_13_Periods holds.
        /// </summary>
        [JsonProperty("Period_End_13__1_Yr_Ago", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? PeriodEnd131YrAgo { get; set; }

        [JsonProperty("Period_End_13__2_Yrs_Ago", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? PeriodEnd132YrsAgo { get; set; }

        [JsonProperty("Period_End_13__Current", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? PeriodEnd13Current { get; set; }

        [JsonProperty("Period_End_13__Future", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? PeriodEnd13Future { get; set; }

        [JsonProperty("Period_End_2__1_Yr_Ago", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? PeriodEnd21YrAgo { get; set; }

        [JsonProperty("Period_End_2__2_Yrs_Ago", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? PeriodEnd22YrsAgo { get; set; }

        [JsonProperty("Period_End_2__Current", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? PeriodEnd2Current { get; set; }

        [JsonProperty("Period_End_2__Future", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? PeriodEnd2Future { get; set; }

        [JsonProperty("Period_End_3__1_Yr_Ago", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? PeriodEnd31YrAgo { get; set; }

        [JsonProperty("Period_End_3__2_Yrs_Ago", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? PeriodEnd32YrsAgo { get; set; }

        [JsonProperty("Period_End_3__Current", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? PeriodEnd3Current { get; set; }

        [JsonProperty("Period_End_3__Future", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? PeriodEnd3Future { get; set; }

        [JsonProperty("Period_End_4__1_Yr_Ago", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? PeriodEnd41YrAgo { get; set; }

        [JsonProperty("Period_End_4__2_Yrs_Ago", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? PeriodEnd42YrsAgo { get; set; }

        [JsonProperty("Period_End_4__Current", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? PeriodEnd4Current { get; set; }

        [JsonProperty("Period_End_4__Future", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? PeriodEnd4Future { get; set; }

        [JsonProperty("Period_End_5__1_Yr_Ago", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? PeriodEnd51YrAgo { get; set; }

        [JsonProperty("Period_End_5__2_Yrs_Ago", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? PeriodEnd52YrsAgo { get; set; }

        [JsonProperty("Period_End_5__Current", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? PeriodEnd5Current { get; set; }

        [JsonProperty("Period_End_5__Future", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? PeriodEnd5Future { get; set; }

        [JsonProperty("Period_End_6__1_Yr_Ago", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? PeriodEnd61YrAgo { get; set; }

        [JsonProperty("Period_End_6__2_Yrs_Ago", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? PeriodEnd62YrsAgo { get; set; }

        [JsonProperty("Period_End_6__Current", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? PeriodEnd6Current { get; set; }

        [JsonProperty("Period_End_6__Future", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? PeriodEnd6Future { get; set; }

        [JsonProperty("Period_End_7__1_Yr_Ago", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? PeriodEnd71YrAgo { get; set; }

        [JsonProperty("Period_End_7__2_Yrs_Ago", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? PeriodEnd72YrsAgo { get; set; }

        [JsonProperty("Period_End_7__Current", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? PeriodEnd7Current { get; set; }

        [JsonProperty("Period_End_7__Future", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? PeriodEnd7Future { get; set; }

        [JsonProperty("Period_End_8__1_Yr_Ago", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? PeriodEnd81YrAgo { get; set; }

        [JsonProperty("Period_End_8__2_Yrs_Ago", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? PeriodEnd82YrsAgo { get; set; }

        [JsonProperty("Period_End_8__Current", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? PeriodEnd8Current { get; set; }

        [JsonProperty("Period_End_8__Future", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? PeriodEnd8Future { get; set; }

        [JsonProperty("Period_End_9__1_Yr_Ago", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? PeriodEnd91YrAgo { get; set; }

        [JsonProperty("Period_End_9__2_Yrs_Ago", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? PeriodEnd92YrsAgo { get; set; }

        [JsonProperty("Period_End_9__Current", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? PeriodEnd9Current { get; set; }

        [JsonProperty("Period_End_9__Future", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? PeriodEnd9Future { get; set; }

        /// <summary>
        /// This is a single date that stands apart from the 52 slot dates. It is read and written
        /// with the same parsing and zone handling as Date_Stamp.
        /// </summary>
        [JsonProperty("Period_Ending_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? PeriodEndingDate { get; set; }

        /// <summary>
        /// The phone number is kept as text, so separators and leading zeros survive. No format is
        /// checked or enforced.
        /// </summary>
        [JsonProperty("Phone_Number", NullValueHandling = NullValueHandling.Ignore)]
        public string PhoneNumber { get; set; }

        /// <summary>
        /// This is an opaque string that is passed through and left out when null.
        /// </summary>
        [JsonProperty("Property_Control", NullValueHandling = NullValueHandling.Ignore)]
        public string PropertyControl { get; set; }

        /// <summary>
        /// The row identifier is a string, so it round-trips whatever text form the source uses
        /// without being parsed as a number or a GUID.
        /// </summary>
        [JsonProperty("Row_ID", NullValueHandling = NullValueHandling.Ignore)]
        public string RowID { get; set; }

        /// <summary>
        /// This is kept as an opaque string and sent back unchanged on the next write. Nothing in
        /// this class compares it, increments it or otherwise reads it.
        /// </summary>
        [JsonProperty("Row_Version", NullValueHandling = NullValueHandling.Ignore)]
        public string RowVersion { get; set; }

        /// <summary>
        /// This is a plain string value. Nothing here interprets it or acts on it.
        /// </summary>
        [JsonProperty("Security_ID", NullValueHandling = NullValueHandling.Ignore)]
        public string SecurityID { get; set; }

        /// <summary>
        /// This is another bool with no null rule. It is always written, reads false when the key
        /// is missing, and makes the read fail on a JSON null.
        /// </summary>
        [JsonProperty("Suspense_Prefix")]
        public bool SuspensePrefix { get; set; }

        /// <summary>
        /// This is a nullable TimeSpan rather than a date. Json.NET writes it in the constant "c"
        /// form, for example "13:45:00", and reads text in that style back. Text that does not
        /// parse as a TimeSpan makes the read fail.
        /// </summary>
        [JsonProperty("Time_Stamp", NullValueHandling = NullValueHandling.Ignore)]
        public TimeSpan? TimeStamp { get; set; }

        /// <summary>
        /// This flag is always written, like the other bools. Nothing in this class reads it to
        /// limit which period slots or flags are used; there are 13 period-end slots and 26 closed
        /// flags whatever its value.
        /// </summary>
        [JsonProperty("Using_13_Periods")]
        public bool Using13Periods { get; set; }

        /// <summary>
        /// Under default settings, Json.NET creates a Dictionary&lt;string, object&gt; for this
        /// interface-typed property. Nested objects inside become JObject, arrays become JArray,
        /// and whole numbers become long. When JSON is populated into an existing instance whose
        /// dictionary is already set, the new entries are added to that same dictionary. A null
        /// dictionary is left out of the output.
        /// </summary>
        [JsonProperty("__custom_fields", NullValueHandling = NullValueHandling.Ignore)]
        public IDictionary<string, object> CustomFields { get; set; }
    }
}
