/*
 * Defines the JSON shape of a receivable client record: names, the unprefixed, Bill_ and Ship_
 * address groups, numbered contact, phone and email slots, terms and balances, vault defaults,
 * audit fields and two nested contact lists. Every member is a reference or Nullable type and is
 * marked to drop nulls, so one instance can describe a partial record. Serializing writes only the
 * members that hold values, and deserializing leaves absent or null keys at null. The MaxLength
 * limits are DataAnnotations metadata that Newtonsoft ignores; they apply only when a caller runs
 * DataAnnotations validation on an instance.
 */
#region 
using Newtonsoft.Json; 
using System; 
using System.Collections.Generic; 
using System.Data.Odbc; 
using System.ComponentModel.DataAnnotations; 
using Dapper; 
using Newtonsoft.Json.Linq; 
using Autofac; 
using AutoMapper; 
#endregion 
namespace Velrilin.Attachments.Sage100.SystemInterfaces.ar._2.clients._Models 
{ 
    /// <summary>
    /// A plain property bag with no logic or shared state, so instances can be built, serialized
    /// and validated in any order. A new object with only Client_Name set to "X" serializes to
    /// {"Client_Name":"X"}, because every other member is null and skipped.
    /// </summary>
    public class ReceivableClientJson 
    {
        /// <summary>
        /// With no explicit name, the JSON key follows the property name, so renaming this property
        /// changes the wire format. When reading an array into an IEnumerable property, Newtonsoft
        /// creates a List; a missing or null array leaves this null, so callers must check before
        /// iterating.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public IEnumerable<ContactJson> Contacts { get; set; }
        /// <summary>
        /// Kept as a separate list from Contacts, so the two never merge during deserialization.
        /// Its key is also tied to the property name. It is null unless the incoming JSON supplies
        /// a non-null array.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public IEnumerable<ContactJson> ChangeContacts { get; set; }
        /// <summary>
        /// The explicit name pins the JSON key, so renaming the C# property leaves the wire format
        /// intact. As a nullable long, an instance with no id omits the ClientId key entirely
        /// instead of sending 0.
        /// </summary>
        [JsonProperty("ClientId", NullValueHandling = NullValueHandling.Ignore)]
        public Nullable<long> ClientId { get; set; }
        /// <summary>
        /// MaxLength on a string counts characters. A 61-character Short_Name still serializes and
        /// deserializes without error, and is rejected only by DataAnnotations validation.
        /// </summary>
        [JsonProperty("Short_Name", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(60)]
        public string Short_Name { get; set; }
        [JsonProperty("Client_Name", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(150)]
        public string Client_Name { get; set; }
        [JsonProperty("Greeting", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(100)]
        public string Greeting { get; set; }
        [JsonProperty("Address_1", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(100)]
        public string Address_1 { get; set; }
        [JsonProperty("Address_2", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(100)]
        public string Address_2 { get; set; }
        [JsonProperty("City", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(100)]
        public string City { get; set; }
        /// <summary>
        /// The State limit of 4 is much tighter than the 100 allowed for City. A five-character
        /// value such as "ABCDE" passes through JSON unchanged but fails validation.
        /// </summary>
        [JsonProperty("State", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(4)]
        public string State { get; set; }
        [JsonProperty("Zip", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Zip { get; set; }
        /// <summary>
        /// The Bill_ group repeats the address layout with the same limits: 100 for the two lines
        /// and city, 4 for state, 20 for zip. The groups are independent members, so setting one
        /// never fills another.
        /// </summary>
        [JsonProperty("Bill_Address_1", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(100)]
        public string Bill_Address_1 { get; set; }
        [JsonProperty("Bill_Address_2", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(100)]
        public string Bill_Address_2 { get; set; }
        [JsonProperty("Bill_City", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(100)]
        public string Bill_City { get; set; }
        [JsonProperty("Bill_State", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(4)]
        public string Bill_State { get; set; }
        [JsonProperty("Bill_Zip", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Bill_Zip { get; set; }
        /// <summary>
        /// The Ship_ group follows the same five-field layout and limits as the Bill_ group. Each
        /// member is omitted from output when left null.
        /// </summary>
        [JsonProperty("Ship_Address_1", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(100)]
        public string Ship_Address_1 { get; set; }
        [JsonProperty("Ship_Address_2", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(100)]
        public string Ship_Address_2 { get; set; }
        [JsonProperty("Ship_City", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(100)]
        public string Ship_City { get; set; }
        [JsonProperty("Ship_State", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(4)]
        public string Ship_State { get; set; }
        [JsonProperty("Ship_Zip", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Ship_Zip { get; set; }
        /// <summary>
        /// User_Def1 through User_Def5 are free-text strings capped at 100 characters. They have no
        /// type checking beyond that length rule.
        /// </summary>
        [JsonProperty("User_Def1", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(100)]
        public string User_Def1 { get; set; }
        [JsonProperty("User_Def2", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(100)]
        public string User_Def2 { get; set; }
        [JsonProperty("User_Def3", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(100)]
        public string User_Def3 { get; set; }
        [JsonProperty("User_Def4", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(100)]
        public string User_Def4 { get; set; }
        [JsonProperty("User_Def5", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(100)]
        public string User_Def5 { get; set; }
        /// <summary>
        /// UserDefined6Logical through UserDefined9Logical are typed as nullable int rather than
        /// bool. The JSON carries numbers for these keys, and null means the key was absent.
        /// </summary>
        [JsonProperty("UserDefined6Logical", NullValueHandling = NullValueHandling.Ignore)]
        public Nullable<int> UserDefined6Logical { get; set; }
        [JsonProperty("UserDefined7Logical", NullValueHandling = NullValueHandling.Ignore)]
        public Nullable<int> UserDefined7Logical { get; set; }
        [JsonProperty("UserDefined8Logical", NullValueHandling = NullValueHandling.Ignore)]
        public Nullable<int> UserDefined8Logical { get; set; }
        [JsonProperty("UserDefined9Logical", NullValueHandling = NullValueHandling.Ignore)]
        public Nullable<int> UserDefined9Logical { get; set; }
        /// <summary>
        /// The numbered slots pair by suffix across Contact_n, Contact_n_Desc, Phone_n,
        /// Phone_Ext_n, Fax_n, Cell_n, Pager_n and Email_n for n from 1 to 3. The code does not
        /// enforce the pairing; each member is serialized and validated on its own.
        /// </summary>
        [JsonProperty("Contact_1", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(60)]
        public string Contact_1 { get; set; }
        [JsonProperty("Contact_2", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(60)]
        public string Contact_2 { get; set; }
        [JsonProperty("Contact_3", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(60)]
        public string Contact_3 { get; set; }
        [JsonProperty("Contact_1_Desc", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(40)]
        public string Contact_1_Desc { get; set; }
        [JsonProperty("Contact_2_Desc", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(40)]
        public string Contact_2_Desc { get; set; }
        [JsonProperty("Contact_3_Desc", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(40)]
        public string Contact_3_Desc { get; set; }
        /// <summary>
        /// Phone, fax, cell and pager numbers are stored as strings capped at 28 characters, and
        /// extensions at 12. Formatting characters therefore survive, and no numeric parsing takes
        /// place.
        /// </summary>
        [JsonProperty("Phone_1", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(28)]
        public string Phone_1 { get; set; }
        [JsonProperty("Phone_2", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(28)]
        public string Phone_2 { get; set; }
        [JsonProperty("Phone_3", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(28)]
        public string Phone_3 { get; set; }
        [JsonProperty("Phone_Ext_1", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(12)]
        public string Phone_Ext_1 { get; set; }
        [JsonProperty("Phone_Ext_2", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(12)]
        public string Phone_Ext_2 { get; set; }
        [JsonProperty("Phone_Ext_3", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(12)]
        public string Phone_Ext_3 { get; set; }
        [JsonProperty("Fax_1", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(28)]
        public string Fax_1 { get; set; }
        [JsonProperty("Fax_2", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(28)]
        public string Fax_2 { get; set; }
        [JsonProperty("Fax_3", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(28)]
        public string Fax_3 { get; set; }
        [JsonProperty("Cell_1", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(28)]
        public string Cell_1 { get; set; }
        [JsonProperty("Cell_2", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(28)]
        public string Cell_2 { get; set; }
        [JsonProperty("Cell_3", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(28)]
        public string Cell_3 { get; set; }
        [JsonProperty("Pager_1", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(28)]
        public string Pager_1 { get; set; }
        [JsonProperty("Pager_2", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(28)]
        public string Pager_2 { get; set; }
        [JsonProperty("Pager_3", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(28)]
        public string Pager_3 { get; set; }
        /// <summary>
        /// Email slots allow 150 characters, the same as Statement_Email. SPS_Default_Email allows
        /// 512.
        /// </summary>
        [JsonProperty("Email_1", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(150)]
        public string Email_1 { get; set; }
        [JsonProperty("Email_2", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(150)]
        public string Email_2 { get; set; }
        [JsonProperty("Email_3", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(150)]
        public string Email_3 { get; set; }
        /// <summary>
        /// Received is a plain string with no MaxLength and no date type. Whatever text the JSON
        /// carries is stored as is, and nothing here checks its format.
        /// </summary>
        [JsonProperty("Received", NullValueHandling = NullValueHandling.Ignore)]
        public string Received { get; set; }
        /// <summary>
        /// Salesperson and Manager are nullable long references. When absent they are omitted, not
        /// sent as zero.
        /// </summary>
        [JsonProperty("Salesperson", NullValueHandling = NullValueHandling.Ignore)]
        public Nullable<long> Salesperson { get; set; }
        [JsonProperty("Manager", NullValueHandling = NullValueHandling.Ignore)]
        public Nullable<long> Manager { get; set; }
        /// <summary>
        /// Tax_District is a nullable int. Like the other numeric codes in this class, its allowed
        /// values are not constrained here.
        /// </summary>
        [JsonProperty("Tax_District", NullValueHandling = NullValueHandling.Ignore)]
        public Nullable<int> Tax_District { get; set; }
        [JsonProperty("Contact", NullValueHandling = NullValueHandling.Ignore)]
        public string Contact { get; set; }
        [JsonProperty("Call_Back", NullValueHandling = NullValueHandling.Ignore)]
        public string Call_Back { get; set; }
        /// <summary>
        /// Of the neighboring mailing and reference strings, only Mail_Piece has a length limit.
        /// Contact, Call_Back, Date_Mailed, Purchase and Reference accept any length.
        /// </summary>
        [JsonProperty("Mail_Piece", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(60)]
        public string Mail_Piece { get; set; }
        [JsonProperty("Date_Mailed", NullValueHandling = NullValueHandling.Ignore)]
        public string Date_Mailed { get; set; }
        [JsonProperty("Purchase", NullValueHandling = NullValueHandling.Ignore)]
        public string Purchase { get; set; }
        [JsonProperty("Reference", NullValueHandling = NullValueHandling.Ignore)]
        public string Reference { get; set; }
        [JsonProperty("Product", NullValueHandling = NullValueHandling.Ignore)]
        public Nullable<int> Product { get; set; }
        [JsonProperty("Discount_Terms", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Discount_Terms { get; set; }
        /// <summary>
        /// Reading and writing for this member go through DecimalConverter instead of the default
        /// decimal handling. The null-skipping setting still decides whether the key is written at
        /// all.
        /// </summary>
        [JsonProperty("Discount_Rate", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public Nullable<decimal> Discount_Rate { get; set; }
        /// <summary>
        /// Due_Terms is capped at 10 characters, the same as Discount_Terms. Both are kept as
        /// strings rather than numbers.
        /// </summary>
        [JsonProperty("Due_Terms", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Due_Terms { get; set; }
        [JsonProperty("Finance_Rate", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public Nullable<decimal> Finance_Rate { get; set; }
        [JsonProperty("Source", NullValueHandling = NullValueHandling.Ignore)]
        public Nullable<int> Source { get; set; }
        [JsonProperty("Type", NullValueHandling = NullValueHandling.Ignore)]
        public Nullable<int> Type { get; set; }
        [JsonProperty("Status", NullValueHandling = NullValueHandling.Ignore)]
        public Nullable<int> Status { get; set; }
        [JsonProperty("Mail_List", NullValueHandling = NullValueHandling.Ignore)]
        public Nullable<int> Mail_List { get; set; }
        [JsonProperty("Area", NullValueHandling = NullValueHandling.Ignore)]
        public Nullable<int> Area { get; set; }
        [JsonProperty("Size", NullValueHandling = NullValueHandling.Ignore)]
        public Nullable<int> Size { get; set; }
        [JsonProperty("Contract", NullValueHandling = NullValueHandling.Ignore)]
        public Nullable<int> Contract { get; set; }
        [JsonProperty("Expiration", NullValueHandling = NullValueHandling.Ignore)]
        public string Expiration { get; set; }
        /// <summary>
        /// Discount, Beginning_Balance and Current_Balance use the same DecimalConverter as the two
        /// rate members. Any change to that converter affects all five decimal members at once.
        /// </summary>
        [JsonProperty("Discount", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public Nullable<decimal> Discount { get; set; }
        /// <summary>
        /// Balances are nullable, so an omitted balance stays null and is not read as 0. Code that
        /// sums balances must handle the null case.
        /// </summary>
        [JsonProperty("Beginning_Balance", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public Nullable<decimal> Beginning_Balance { get; set; }
        [JsonProperty("Current_Balance", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public Nullable<decimal> Current_Balance { get; set; }
        /// <summary>
        /// Map_Location is capped at 20 characters and Cross_Street at 100. Billing_Basis below is
        /// an unconstrained nullable int.
        /// </summary>
        [JsonProperty("Map_Location", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Map_Location { get; set; }
        [JsonProperty("Cross_Street", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(100)]
        public string Cross_Street { get; set; }
        [JsonProperty("Billing_Basis", NullValueHandling = NullValueHandling.Ignore)]
        public Nullable<int> Billing_Basis { get; set; }
        /// <summary>
        /// The JSON key is POId exactly, and JSON property matching is case-sensitive only where
        /// two keys differ just by case.
        /// </summary>
        [JsonProperty("POId", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(60)]
        public string POId { get; set; }
        [JsonProperty("Sales_Tax_ExemptId", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Sales_Tax_ExemptId { get; set; }
        [JsonProperty("Reference_2", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(128)]
        public string Reference_2 { get; set; }
        /// <summary>
        /// Reference_Date is a string like the other date-like members, with no length limit. The
        /// numbered references vary in their caps: 60 for Reference_1 and Reference_3, and 128 for
        /// Reference_2.
        /// </summary>
        [JsonProperty("Reference_Date", NullValueHandling = NullValueHandling.Ignore)]
        public string Reference_Date { get; set; }
        [JsonProperty("Reference_3", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(60)]
        public string Reference_3 { get; set; }
        [JsonProperty("Reference_1", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(60)]
        public string Reference_1 { get; set; }
        /// <summary>
        /// Notes has no MaxLength, so validation never rejects it by size.
        /// </summary>
        [JsonProperty("Notes", NullValueHandling = NullValueHandling.Ignore)]
        public string Notes { get; set; }
        /// <summary>
        /// GST_HST_Exempt and PST_Exempt are nullable ints, like the other flag-style members. A
        /// missing key is null, which is distinct from 0.
        /// </summary>
        [JsonProperty("GST_HST_Exempt", NullValueHandling = NullValueHandling.Ignore)]
        public Nullable<int> GST_HST_Exempt { get; set; }
        [JsonProperty("PST_Exempt", NullValueHandling = NullValueHandling.Ignore)]
        public Nullable<int> PST_Exempt { get; set; }
        /// <summary>
        /// This vault flag is another nullable int. The SPS_ members below hold the default vault
        /// details as independent strings plus one nullable int type code.
        /// </summary>
        [JsonProperty("Never_use_Sage_Exchange_Vault", NullValueHandling = NullValueHandling.Ignore)]
        public Nullable<int> Never_use_Sage_Exchange_Vault { get; set; }
        /// <summary>
        /// SPS_Vault_ID is capped at 72 characters. No link to the other SPS_ members is enforced.
        /// </summary>
        [JsonProperty("SPS_Vault_ID", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(72)]
        public string SPS_Vault_ID { get; set; }
        [JsonProperty("SPS_Default_Vault_Type", NullValueHandling = NullValueHandling.Ignore)]
        public Nullable<int> SPS_Default_Vault_Type { get; set; }
        /// <summary>
        /// SPS_Default_Name allows 206 characters, while SPS_Default_Middle_Initial allows only 2.
        /// A three-character initial fails validation.
        /// </summary>
        [JsonProperty("SPS_Default_Name", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(206)]
        public string SPS_Default_Name { get; set; }
        [JsonProperty("SPS_Default_Middle_Initial", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(2)]
        public string SPS_Default_Middle_Initial { get; set; }
        [JsonProperty("SPS_Default_Last_Name", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(100)]
        public string SPS_Default_Last_Name { get; set; }
        [JsonProperty("SPS_Default_Address_1", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(100)]
        public string SPS_Default_Address_1 { get; set; }
        [JsonProperty("SPS_Default_Address_2", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(100)]
        public string SPS_Default_Address_2 { get; set; }
        [JsonProperty("SPS_Default_City", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(100)]
        public string SPS_Default_City { get; set; }
        /// <summary>
        /// Unlike State and Bill_State, SPS_Default_State and SPS_Default_Zip allow 100 characters.
        /// Values copied from the vault fields into the address fields can therefore fail the
        /// tighter limits there.
        /// </summary>
        [JsonProperty("SPS_Default_State", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(100)]
        public string SPS_Default_State { get; set; }
        [JsonProperty("SPS_Default_Zip", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(100)]
        public string SPS_Default_Zip { get; set; }
        [JsonProperty("SPS_Default_Country", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(100)]
        public string SPS_Default_Country { get; set; }
        /// <summary>
        /// SPS_Default_Email allows 512 characters, the largest cap in the class.
        /// </summary>
        [JsonProperty("SPS_Default_Email", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(512)]
        public string SPS_Default_Email { get; set; }
        /// <summary>
        /// insdte and upddte are uncapped strings, and insusr and updusr are capped at 256. All
        /// four are lowercase keys, fixed by their JsonProperty names.
        /// </summary>
        [JsonProperty("insdte", NullValueHandling = NullValueHandling.Ignore)]
        public string insdte { get; set; }
        /// <summary>
        /// Like every member here, insusr is dropped from output when null. An update payload that
        /// leaves it unset will not send the key.
        /// </summary>
        [JsonProperty("insusr", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(256)]
        public string insusr { get; set; }
        [JsonProperty("upddte", NullValueHandling = NullValueHandling.Ignore)]
        public string upddte { get; set; }
        [JsonProperty("updusr", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(256)]
        public string updusr { get; set; }
        /// <summary>
        /// Inactive is a nullable int. A record with no Inactive key deserializes to null, which
        /// code must not treat the same as 0.
        /// </summary>
        [JsonProperty("Inactive", NullValueHandling = NullValueHandling.Ignore)]
        public Nullable<int> Inactive { get; set; }
        /// <summary>
        /// Statement_Email is the last member and follows the same 150-character limit as Email_1
        /// through Email_3.
        /// </summary>
        [JsonProperty("Statement_Email", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(150)]
        public string Statement_Email { get; set; }
    } 
} 
