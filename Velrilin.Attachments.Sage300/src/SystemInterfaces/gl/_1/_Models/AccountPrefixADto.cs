/*
 * Holds one record for Newtonsoft.Json to read from and write to JSON: descriptive and address
 * text, fiscal calendar dates, period-closed flags, partner figures, and a dictionary of custom
 * fields. The class has no methods, so all of its behavior comes from the property types and the
 * attributes on them. Each property maps to a JSON key spelled exactly like the property, except
 * CustomFields, which uses the key "__custom_fields". Every attribute sets
 * NullValueHandling.Ignore, but that setting only matters for the reference-typed properties
 * (strings and the dictionary), because the DateTime, decimal and bool properties can never hold
 * null.
 */
using Velrilin.Attachments.Sage300.DataApi;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.gl._1._Models
{
    /// <summary>
    /// Implements IEntityWithCustomFields, and CustomFields is the property here that carries the
    /// extra key/value data. A parameterless constructor is implied, which Newtonsoft.Json needs in
    /// order to build an instance and then fill it property by property. When JSON is read, only
    /// the keys that are present are assigned. Anything missing keeps its CLR default: null for
    /// strings and the dictionary, 0 for decimals, false for bools and DateTime.MinValue for dates.
    /// For example, {"Account_Prefix_A":"01"} gives an object whose Period_Code is 0, whose
    /// Foreign_Entity is false and whose Period_Ending_Date is 0001-01-01.
    /// </summary>
    public class AccountPrefixADto : IEntityWithCustomFields
    {
        /// <summary>
        /// Serialized under the key "Account_Prefix_A" because no name is given in the attribute.
        /// Renaming the property therefore renames the key on the wire and breaks matching with any
        /// JSON that uses the old spelling. With Ignore, a null value is left out of the output
        /// entirely rather than written as "Account_Prefix_A": null. On input, a JSON null is
        /// skipped, so the property stays null.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Account_Prefix_A { get; set; }

        /// <summary>
        /// Like every string property here, an empty string is still written out; only null is
        /// dropped. So "" and a missing value do not look the same in the JSON that is produced.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Account_Prefix_A_Description { get; set; }

        /// <summary>
        /// Kept as a string, so whatever text arrives is stored as-is. This class does no parsing,
        /// trimming or validation of it.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Fiscal_Entity_Level { get; set; }

        /// <summary>
        /// The address, city, state and ZIP code properties from here on are all plain strings with
        /// the same null rule. Each one is omitted independently, so an output object can contain
        /// any subset of them.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Account_Prefix_A_Address_1 { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Account_Prefix_A_Address_2 { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Account_Prefix_A_City { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Account_Prefix_A_State { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Account_Prefix_A_ZIP_Code { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Phone_Number { get; set; }

        /// <summary>
        /// The two intercompany values are strings, not numbers, so leading zeros or other
        /// formatting in the incoming text are kept exactly as sent.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Intercompany_Payable { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Intercompany_Receivable { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Security_ID { get; set; }

        /// <summary>
        /// DateTime is a value type, so Ignore never removes this key when writing. An unset date
        /// is written as 0001-01-01T00:00:00 (DateTime.MinValue) instead of being left out. When
        /// reading, a JSON null is skipped under Ignore rather than raising a conversion error, and
        /// the property keeps DateTime.MinValue. Anyone who needs to tell "not sent" apart from a
        /// real date has to check for MinValue, because the type cannot hold null.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime Period_Ending_Date { get; set; }

        /// <summary>
        /// Held as decimal, so a JSON number such as 3 or 3.0 is stored as 3m with no rounding to
        /// an integer. An absent key, or a null that Ignore skips, leaves the value at 0. When
        /// writing, 0 is always emitted, because a decimal cannot be null.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public decimal Period_Code { get; set; }

        /// <summary>
        /// Same default-date behavior as Period_Ending_Date. A record that never received this key
        /// goes back out with DateTime.MinValue.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime Fiscal_Ending_Date { get; set; }

        /// <summary>
        /// AP_Bank, Approval and Federal_ID are strings and follow the same rule of being omitted
        /// when null.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string AP_Bank { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Approval { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Federal_ID { get; set; }

        /// <summary>
        /// A bool cannot be null, so false stands both for "sent as false" and for "not sent". Both
        /// cases are written back out as false.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool Foreign_Entity { get; set; }

        /// <summary>
        /// ABN is a string, and this class does not check its format or length.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string ABN { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Balance_Sheet_Level { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Property_Control { get; set; }

        /// <summary>
        /// Stored on its own and not tied in code to the period properties. Setting it to false
        /// does not clear or hide Period_End_13 values or any period-closed flags; each one is
        /// still read and written separately.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool Using_13_Periods { get; set; }

        /// <summary>
        /// Starts the fiscal calendar block. It has one begin date followed by four groups of
        /// thirteen period-end DateTime properties: two years ago, one year ago, current and
        /// future, for 52 period-end dates in all. Each is a separate property, not an array, so
        /// code that walks the periods has to name every one of them or use reflection.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime Fiscal_Yr_Begin_2_Yrs_Ago { get; set; }

        /// <summary>
        /// The double underscore in names like Period_End_1__2_Yrs_Ago is part of the JSON key.
        /// Changing it to a single underscore would change the key that is written and expected.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime Period_End_1__2_Yrs_Ago { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime Period_End_2__2_Yrs_Ago { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime Period_End_3__2_Yrs_Ago { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime Period_End_4__2_Yrs_Ago { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime Period_End_5__2_Yrs_Ago { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime Period_End_6__2_Yrs_Ago { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime Period_End_7__2_Yrs_Ago { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime Period_End_8__2_Yrs_Ago { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime Period_End_9__2_Yrs_Ago { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime Period_End_10__2_Yrs_Ago { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime Period_End_11__2_Yrs_Ago { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime Period_End_12__2_Yrs_Ago { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime Period_End_13__2_Yrs_Ago { get; set; }

        /// <summary>
        /// The one-year-ago group follows the same pattern. Thirteen non-nullable dates, each
        /// written as DateTime.MinValue when never set.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime Period_End_1__1_Yr_Ago { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime Period_End_2__1_Yr_Ago { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime Period_End_3__1_Yr_Ago { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime Period_End_4__1_Yr_Ago { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime Period_End_5__1_Yr_Ago { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime Period_End_6__1_Yr_Ago { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime Period_End_7__1_Yr_Ago { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime Period_End_8__1_Yr_Ago { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime Period_End_9__1_Yr_Ago { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime Period_End_10__1_Yr_Ago { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime Period_End_11__1_Yr_Ago { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime Period_End_12__1_Yr_Ago { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime Period_End_13__1_Yr_Ago { get; set; }

        /// <summary>
        /// The current-year group. Reading a JSON payload that supplies only some of the thirteen
        /// leaves the rest at DateTime.MinValue, and they are written back out with that value.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime Period_End_1__Current { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime Period_End_2__Current { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime Period_End_3__Current { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime Period_End_4__Current { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime Period_End_5__Current { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime Period_End_6__Current { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime Period_End_7__Current { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime Period_End_8__Current { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime Period_End_9__Current { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime Period_End_10__Current { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime Period_End_11__Current { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime Period_End_12__Current { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime Period_End_13__Current { get; set; }

        /// <summary>
        /// The future-year group closes the calendar block with thirteen more dates that follow the
        /// same default and null rules.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime Period_End_1__Future { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime Period_End_2__Future { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime Period_End_3__Future { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime Period_End_4__Future { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime Period_End_5__Future { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime Period_End_6__Future { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime Period_End_7__Future { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime Period_End_8__Future { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime Period_End_9__Future { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime Period_End_10__Future { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime Period_End_11__Future { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime Period_End_12__Future { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime Period_End_13__Future { get; set; }

        /// <summary>
        /// The period-closed flags are numbered 1 through 26, which is twice the thirteen periods
        /// per year group above. This class does not link any flag to a particular period-end date;
        /// that link exists only in whatever code reads the flags. A missing flag reads as false.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool Period_1_Closed { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool Period_2_Closed { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool Period_3_Closed { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool Period_4_Closed { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool Period_5_Closed { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool Period_6_Closed { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool Period_7_Closed { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool Period_8_Closed { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool Period_9_Closed { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool Period_10_Closed { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool Period_11_Closed { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool Period_12_Closed { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool Period_13_Closed { get; set; }

        /// <summary>
        /// Flags 14 through 26 continue the same sequence. Like the first thirteen, each is always
        /// present in serialized output.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool Period_14_Closed { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool Period_15_Closed { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool Period_16_Closed { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool Period_17_Closed { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool Period_18_Closed { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool Period_19_Closed { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool Period_20_Closed { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool Period_21_Closed { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool Period_22_Closed { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool Period_23_Closed { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool Period_24_Closed { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool Period_25_Closed { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool Period_26_Closed { get; set; }

        /// <summary>
        /// Starts the partner block, where numbered groups repeat a decimal value, a decimal
        /// percent and a string. The decimals default to 0 and are always written. The strings are
        /// omitted when null.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public decimal Partner_1 { get; set; }

        /// <summary>
        /// The percent is stored exactly as sent, with no scaling. For example, a JSON value of
        /// 25.5 becomes 25.5m, not 0.255. This class does not check that the percents of different
        /// partners add up to any total.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public decimal Partner_1_Percent { get; set; }

        /// <summary>
        /// This string is independent of the two decimals before it. A partner can have numbers set
        /// with this value null, and then only the numbers appear in the output.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Partner_1_Ret_Earn { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public decimal Partner_2 { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public decimal Partner_2_Percent { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Partner_2_Ret_Earn { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public decimal Partner_3 { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public decimal Partner_3_Percent { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Partner_3_Ret_Earn { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public decimal Partner_4 { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public decimal Partner_4_Percent { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Partner_4_Ret_Earn { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public decimal Partner_5 { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public decimal Partner_5_Percent { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Partner_5_Ret_Earn { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public decimal Partner_6 { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public decimal Partner_6_Percent { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Partner_6_Ret_Earn { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public decimal Partner_7 { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public decimal Partner_7_Percent { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Partner_7_Ret_Earn { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public decimal Partner_8 { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public decimal Partner_8_Percent { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Partner_8_Ret_Earn { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public decimal Partner_9 { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public decimal Partner_9_Percent { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Partner_9_Ret_Earn { get; set; }

        /// <summary>
        /// The same three-property pattern continues through the double-digit partner numbers.
        /// Every decimal in the block is written even when it is 0, so the output always carries
        /// all of the partner numbers and percents.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public decimal Partner_10 { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public decimal Partner_10_Percent { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Partner_10_Ret_Earn { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public decimal Partner_11 { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public decimal Partner_11_Percent { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Partner_11_Ret_Earn { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public decimal Partner_12 { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public decimal Partner_12_Percent { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Partner_12_Ret_Earn { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public decimal Partner_13 { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public decimal Partner_13_Percent { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Partner_13_Ret_Earn { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public decimal Partner_14 { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public decimal Partner_14_Percent { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Partner_14_Ret_Earn { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public decimal Partner_15 { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public decimal Partner_15_Percent { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Partner_15_Ret_Earn { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public decimal Partner_16 { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public decimal Partner_16_Percent { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Partner_16_Ret_Earn { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public decimal Partner_17 { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public decimal Partner_17_Percent { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Partner_17_Ret_Earn { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public decimal Partner_18 { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public decimal Partner_18_Percent { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Partner_18_Ret_Earn { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public decimal Partner_19 { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public decimal Partner_19_Percent { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Partner_19_Ret_Earn { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public decimal Partner_20 { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public decimal Partner_20_Percent { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Partner_20_Ret_Earn { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public decimal Partner_21 { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public decimal Partner_21_Percent { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Partner_21_Ret_Earn { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public decimal Partner_22 { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public decimal Partner_22_Percent { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Partner_22_Ret_Earn { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public decimal Partner_23 { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public decimal Partner_23_Percent { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Partner_23_Ret_Earn { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public decimal Partner_24 { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public decimal Partner_24_Percent { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Partner_24_Ret_Earn { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public decimal Partner_25 { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public decimal Partner_25_Percent { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Partner_25_Ret_Earn { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public decimal Partner_26 { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public decimal Partner_26_Percent { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Partner_26_Ret_Earn { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public decimal Partner_27 { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public decimal Partner_27_Percent { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Partner_27_Ret_Earn { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public decimal Partner_28 { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public decimal Partner_28_Percent { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Partner_28_Ret_Earn { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public decimal Partner_29 { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public decimal Partner_29_Percent { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Partner_29_Ret_Earn { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public decimal Partner_30 { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public decimal Partner_30_Percent { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Partner_30_Ret_Earn { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public decimal Partner_31 { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public decimal Partner_31_Percent { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Partner_31_Ret_Earn { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public decimal Partner_32 { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public decimal Partner_32_Percent { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Partner_32_Ret_Earn { get; set; }

        /// <summary>
        /// Partner_33 is the last numbered partner. Its decimal, like the others, defaults to 0 and
        /// is always serialized.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public decimal Partner_33 { get; set; }

        /// <summary>
        /// The final partner percent. It follows the same unscaled decimal rule as the other
        /// percents.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public decimal Partner_33_Percent { get; set; }

        /// <summary>
        /// Mapped to the JSON key "__custom_fields", and not to the property name. When reading,
        /// Newtonsoft.Json fills the dictionary from that JSON object: simple values become CLR
        /// primitives such as string, long, double or bool, and nested objects or arrays become
        /// JObject or JArray instances. Callers must cast or convert them. If the key is absent or
        /// null, the dictionary stays null, so callers need to check for null before indexing it.
        /// When writing, a null dictionary is omitted, while an empty one is written as {}.
        /// </summary>
        [JsonProperty("__custom_fields", NullValueHandling = NullValueHandling.Ignore)]
        public IDictionary<string, object> CustomFields { get; set; }
    }
}
