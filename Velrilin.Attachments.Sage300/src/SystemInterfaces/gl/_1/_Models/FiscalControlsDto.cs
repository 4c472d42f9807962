/*
 * Carries one set of general-ledger fiscal control values as a flat data object that
 * Newtonsoft.Json fills and writes by reflection; the class itself has no methods or logic. Every
 * property has the same JsonProperty setting, which drops null values, but only the string
 * properties and the custom-field dictionary can be null, so only they can disappear from written
 * JSON. Bool and decimal properties are value types and are written every time, with false or 0
 * when never set. Each JSON key is the property name as spelled here, except the dictionary, which
 * maps to "__custom_fields". Periods, closed flags and partners are fixed numbered property groups
 * rather than collections, so code that walks them must name each property or build names for
 * reflection.
 */
using Newtonsoft.Json;
using Velrilin.Attachments.Sage300.DataApi;
using System.Collections.Generic;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.gl._1._Models
{
	/// <summary>
	/// New instances start with null strings, false bools, zero decimals and a null CustomFields,
	/// because the class has no constructor. Nothing checks that values are set or agree with each
	/// other before serialization. Under default serializer settings, a JSON key that matches none
	/// of these properties is dropped on read. Such keys are not gathered into CustomFields; only
	/// the object under "__custom_fields" fills that dictionary.
	/// </summary>
	public class FiscalControlsDto : IEntityWithCustomFields
	{
		
		/// <summary>
		/// A null here is left out of written JSON, and a JSON null on read is skipped, so the
		/// property keeps what it held. Worked example: new FiscalControlsDto { Fiscal_Entity = "X"
		/// } writes "Fiscal_Entity":"X". That output also holds every bool as false and every
		/// decimal as 0, but no other string key and no "__custom_fields".
		/// </summary>
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Fiscal_Entity { get; set; }
        
        
		/// <summary>
		/// A bool cannot be null, so the Ignore setting never drops it on write. An unset value
		/// goes out as false, and a reader of the JSON cannot tell "never set" from "false". On
		/// read, a JSON null for this key is skipped rather than converted, which leaves false in
		/// place. The same holds for every bool and decimal property below.
		/// </summary>
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool Offsetting_Entries_Active { get; set; }
        
        
		/// <summary>
		/// This is raw text, and nothing ties it to Offsetting_Entries_Active. Either one can be
		/// changed without the other, and both are serialized as they stand.
		/// </summary>
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Offsetting_Entries_Base { get; set; }
        
        
		/// <summary>
		/// Account values are plain strings with no lookup or format check. An empty string is
		/// written as "" while null is omitted entirely, so these two cases reach the receiver
		/// differently.
		/// </summary>
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Ret_Earn_Account { get; set; }
        
        
		/// <summary>
		/// This works the same as Ret_Earn_Account: null drops the key, and any other text,
		/// including blanks, is sent unchanged.
		/// </summary>
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Suspense_Account { get; set; }
        
        
		/// <summary>
		/// This is typed as string, not bool, so it keeps whatever text the source sends. Unlike
		/// the bool properties around it, it is omitted from output when null.
		/// </summary>
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Force_Zero_Proof { get; set; }
        
        
		/// <summary>
		/// The JSON key is this exact property name, and the same holds for every property except
		/// CustomFields. Renaming a property changes the key that is written and the key that is
		/// matched on read. After a rename, incoming data under the old key stops binding without
		/// any error.
		/// </summary>
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Account_Entry { get; set; }
        
        
		/// <summary>
		/// On read, Newtonsoft.Json tries an exact key match first and then falls back to a
		/// case-insensitive one, so "automatic_close" would also bind here. Written JSON always
		/// uses the casing declared here.
		/// </summary>
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool Automatic_Close { get; set; }
        
        
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool Store_Historical_Activity { get; set; }
        
        
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool Delete_Allocation_File { get; set; }
        
        
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool Delete_Summarize_File { get; set; }
        
        
		/// <summary>
		/// The lowercase words are part of the key. Any consumer that matches keys case-sensitively
		/// must use this mixed spelling, and Allow_entry_closed_period below follows the same rule.
		/// </summary>
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool Change_entry_not_from_GL { get; set; }
        
        
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool Use_Control_Acct_Types { get; set; }
        
        
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool Allow_entry_closed_period { get; set; }
        
        
		/// <summary>
		/// Being decimal, a JSON number is read in without binary rounding. Like the bools, it is
		/// written as 0 when unset. A non-numeric JSON value cannot be converted to decimal and
		/// makes deserialization throw.
		/// </summary>
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public decimal Summarize_By { get; set; }
        
        
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Budget_Default_Columns { get; set; }
        
        
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Last_Batch { get; set; }
        
        
		/// <summary>
		/// Dates in this class are strings, so no date parsing or time-zone handling happens here.
		/// Callers that compare or sort them must parse them first. Text order only matches date
		/// order when the format is fixed-width with the year first.
		/// </summary>
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Period_Ending_Date { get; set; }
        
        
		/// <summary>
		/// This is held as decimal rather than an integer, so a fractional value such as 1.5 is
		/// accepted unchanged. Code that uses it as a period number must convert it and check its
		/// range itself.
		/// </summary>
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public decimal Period_Code { get; set; }
        
        
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Fiscal_Ending_Date { get; set; }
        
        
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string AP_Bank { get; set; }
        
        
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Approval { get; set; }
        
        
		/// <summary>
		/// Identifier text is kept as a string, so leading zeros and separators survive a round
		/// trip unchanged, which a numeric type would not allow.
		/// </summary>
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Federal_ID { get; set; }
        
        
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool Foreign_Entity { get; set; }
        
        
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string ABN { get; set; }
        
        
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Balance_Sheet_Level { get; set; }
        
        
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Property_Control { get; set; }
        
        
		/// <summary>
		/// Nothing here links this flag to the Partner_N properties below. All partner numbers and
		/// percents are written whether it is true or false, as 0 for partners never set.
		/// </summary>
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool Using_Partners { get; set; }
        
        
		/// <summary>
		/// This flag is also independent of the period groups. The 13th Period_End slot of each
		/// year group exists whatever this flag holds, and it is written whenever it is non-null.
		/// </summary>
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool Using_13_Periods { get; set; }
        
        
		/// <summary>
		/// Starts the run of period strings: one begin value, then four groups of thirteen ends
		/// (2_Yrs_Ago, 1_Yr_Ago, Current, Future), 52 strings in all. A null end is omitted, so a
		/// setup that leaves every 13th slot null writes only twelve end keys per group.
		/// </summary>
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Fiscal_Yr_Begin_2_Yrs_Ago { get; set; }
        
        
		/// <summary>
		/// The double underscore between period number and year group is part of the key. A
		/// single-underscore spelling is a different key, and the case-insensitive fallback on read
		/// does not bridge the two.
		/// </summary>
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Period_End_1__2_Yrs_Ago { get; set; }
        
        
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Period_End_2__2_Yrs_Ago { get; set; }
        
        
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Period_End_3__2_Yrs_Ago { get; set; }
        
        
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Period_End_4__2_Yrs_Ago { get; set; }
        
        
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Period_End_5__2_Yrs_Ago { get; set; }
        
        
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Period_End_6__2_Yrs_Ago { get; set; }
        
        
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Period_End_7__2_Yrs_Ago { get; set; }
        
        
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Period_End_8__2_Yrs_Ago { get; set; }
        
        
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Period_End_9__2_Yrs_Ago { get; set; }
        
        
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Period_End_10__2_Yrs_Ago { get; set; }
        
        
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Period_End_11__2_Yrs_Ago { get; set; }
        
        
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Period_End_12__2_Yrs_Ago { get; set; }
        
        
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Period_End_13__2_Yrs_Ago { get; set; }
        
        
		/// <summary>
		/// The group suffix here is "1_Yr_Ago", singular, while the group above uses "2_Yrs_Ago".
		/// Code that builds names per index, such as $"Period_End_{n}__1_Yr_Ago", must use the
		/// exact suffix of each group, or a reflection lookup finds no property.
		/// </summary>
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Period_End_1__1_Yr_Ago { get; set; }
        
        
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Period_End_2__1_Yr_Ago { get; set; }
        
        
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Period_End_3__1_Yr_Ago { get; set; }
        
        
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Period_End_4__1_Yr_Ago { get; set; }
        
        
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Period_End_5__1_Yr_Ago { get; set; }
        
        
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Period_End_6__1_Yr_Ago { get; set; }
        
        
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Period_End_7__1_Yr_Ago { get; set; }
        
        
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Period_End_8__1_Yr_Ago { get; set; }
        
        
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Period_End_9__1_Yr_Ago { get; set; }
        
        
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Period_End_10__1_Yr_Ago { get; set; }
        
        
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Period_End_11__1_Yr_Ago { get; set; }
        
        
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Period_End_12__1_Yr_Ago { get; set; }
        
        
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Period_End_13__1_Yr_Ago { get; set; }
        
        
		/// <summary>
		/// This group has the same shape: ends 1 through 13, each an independent nullable string.
		/// Nothing enforces order or completeness, so period 5 may be set while period 4 is null,
		/// and both are serialized as they are.
		/// </summary>
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Period_End_1__Current { get; set; }
        
        
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Period_End_2__Current { get; set; }
        
        
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Period_End_3__Current { get; set; }
        
        
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Period_End_4__Current { get; set; }
        
        
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Period_End_5__Current { get; set; }
        
        
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Period_End_6__Current { get; set; }
        
        
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Period_End_7__Current { get; set; }
        
        
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Period_End_8__Current { get; set; }
        
        
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Period_End_9__Current { get; set; }
        
        
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Period_End_10__Current { get; set; }
        
        
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Period_End_11__Current { get; set; }
        
        
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Period_End_12__Current { get; set; }
        
        
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Period_End_13__Current { get; set; }
        
        
		/// <summary>
		/// The Future group has the same shape and rules as the three groups above. Its values are
		/// written only when non-null and are never checked against Fiscal_Ending_Date.
		/// </summary>
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Period_End_1__Future { get; set; }
        
        
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Period_End_2__Future { get; set; }
        
        
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Period_End_3__Future { get; set; }
        
        
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Period_End_4__Future { get; set; }
        
        
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Period_End_5__Future { get; set; }
        
        
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Period_End_6__Future { get; set; }
        
        
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Period_End_7__Future { get; set; }
        
        
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Period_End_8__Future { get; set; }
        
        
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Period_End_9__Future { get; set; }
        
        
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Period_End_10__Future { get; set; }
        
        
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Period_End_11__Future { get; set; }
        
        
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Period_End_12__Future { get; set; }
        
        
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Period_End_13__Future { get; set; }
        
        
		/// <summary>
		/// There are 26 closed flags, numbered 1 to 26, which is twice the thirteen slots of one
		/// year group. The class does not pair any flag with a Period_End property, so that mapping
		/// lives in whatever code fills them. All 26 are always written.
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
		/// Flags 14 through 26 are written even when Using_13_Periods is false and the period
		/// groups leave slots null. Each one carries false unless it was set.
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
		/// Partners repeat as numbered triples: a decimal number, a decimal percent and a Ret_Earn
		/// string. Both decimals are always written, 0 when unset, while the string is omitted when
		/// null. An unused partner therefore still appears in output as two zero values.
		/// </summary>
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public decimal Partner_1 { get; set; }
        
        
		/// <summary>
		/// Percents are not checked against each other or against any range. Partner_1_Percent = 60
		/// and Partner_2_Percent = 60 both serialize unchanged. This class does not fix whether 60
		/// or 0.60 is the expected scale.
		/// </summary>
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public decimal Partner_1_Percent { get; set; }
        
        
		/// <summary>
		/// This has the same null handling as the other strings. A partner with a number but no
		/// Ret_Earn text writes only the two decimals.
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
		/// Index suffixes are not zero-padded. Code that sorts these names as text puts Partner_10
		/// before Partner_2, so numeric order must come from parsing the suffix.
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
        
        
		/// <summary>
		/// Each group up to this one keeps the full triple, so reflection that builds Partner_{n},
		/// Partner_{n}_Percent and Partner_{n}_Ret_Earn names finds all three for indexes 1 to 30.
		/// </summary>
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
        
        
		/// <summary>
		/// Index 31 declares only the number and the percent. Index-driven reflection should treat
		/// a Ret_Earn lookup that finds nothing as absent rather than stop.
		/// </summary>
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public decimal Partner_31 { get; set; }
        
        
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public decimal Partner_31_Percent { get; set; }
        
        
		/// <summary>
		/// The explicit name "__custom_fields" makes this the only key that differs from its
		/// property name. A null dictionary is omitted, and an empty one is written as {}. On read,
		/// Json.NET fills a Dictionary&lt;string, object&gt;: nested objects and arrays arrive as
		/// JObject or JArray, and whole numbers as long, so callers must cast to match. A custom
		/// key may share a fixed property's name without conflict, because the two live apart.
		/// </summary>
		[JsonProperty("__custom_fields", NullValueHandling = NullValueHandling.Ignore)]
        public IDictionary<string, object> CustomFields { get; set; }

		
	}
}
