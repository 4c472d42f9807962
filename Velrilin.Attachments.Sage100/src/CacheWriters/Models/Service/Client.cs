/*
 * Maps one client record to and from JSON through Json.NET, using the key named in each
 * JsonProperty attribute rather than the C# property name. The record carries three parallel
 * address blocks (plain, Bill_ and Ship_) and three numbered contact slots. Optional dates and ids
 * are nullable and marked NullValueHandling.Ignore, so they are left out when null. Decimal
 * amounts pass through DecimalConverter. The DataAnnotations MaxLength limits are not applied by
 * Json.NET, so over-long strings still round-trip unless a validator checks them.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;

namespace Velrilin.Attachments.Sage100.CacheWriters.Models.Service
{
	// https://schemas.contractor.accpac.com/4.6/AR/Client.cls?pretty=true

	public class Client
	{
		/// <summary>
		/// The value must be a JSON string that parses as a Guid, or deserialization of the client
		/// fails.
		/// </summary>
		[JsonProperty("_idnum")]
		public Guid _idnum { get; set; }

		/// <summary>
		/// ClientId is a non-nullable long with no Ignore, so it is always serialized. A JSON null
		/// here cannot be stored in the property.
		/// </summary>
		[JsonProperty("ClientId")]
		public long ClientId { get; set; }

		[JsonProperty("Short_Name")]
		[MaxLength(30)]
		public string Short_Name { get; set; }

		[JsonProperty("Client_Name")]
		[MaxLength(60)]
		public string Client_Name { get; set; }

		[JsonProperty("Greeting")]
		[MaxLength(60)]
		public string Greeting { get; set; }

		[JsonProperty("Address_1")]
		[MaxLength(60)]
		public string Address_1 { get; set; }

		[JsonProperty("Address_2")]
		[MaxLength(60)]
		public string Address_2 { get; set; }

		[JsonProperty("City")]
		[MaxLength(50)]
		public string City { get; set; }

		/// <summary>
		/// The plain, Bill_ and Ship_ address blocks share the same limits: 60 for each address
		/// line, 50 for city, 4 for state and 20 for zip. Keep them matched when changing one.
		/// </summary>
		[JsonProperty("State")]
		[MaxLength(4)]
		public string State { get; set; }

		[JsonProperty("Zip")]
		[MaxLength(20)]
		public string Zip { get; set; }

		[JsonProperty("Bill_Address_1")]
		[MaxLength(60)]
		public string Bill_Address_1 { get; set; }

		[JsonProperty("Bill_Address_2")]
		[MaxLength(60)]
		public string Bill_Address_2 { get; set; }

		[JsonProperty("Bill_City")]
		[MaxLength(50)]
		public string Bill_City { get; set; }

		[JsonProperty("Bill_State")]
		[MaxLength(4)]
		public string Bill_State { get; set; }

		[JsonProperty("Bill_Zip")]
		[MaxLength(20)]
		public string Bill_Zip { get; set; }

		[JsonProperty("Ship_Address_1")]
		[MaxLength(60)]
		public string Ship_Address_1 { get; set; }

		[JsonProperty("Ship_Address_2")]
		[MaxLength(60)]
		public string Ship_Address_2 { get; set; }

		[JsonProperty("Ship_City")]
		[MaxLength(50)]
		public string Ship_City { get; set; }

		[JsonProperty("Ship_State")]
		[MaxLength(4)]
		public string Ship_State { get; set; }

		[JsonProperty("Ship_Zip")]
		[MaxLength(20)]
		public string Ship_Zip { get; set; }

		[JsonProperty("User_Def1")]
		[MaxLength(60)]
		public string User_Def1 { get; set; }

		[JsonProperty("User_Def2")]
		[MaxLength(60)]
		public string User_Def2 { get; set; }

		[JsonProperty("User_Def3")]
		[MaxLength(60)]
		public string User_Def3 { get; set; }

		[JsonProperty("User_Def4")]
		[MaxLength(60)]
		public string User_Def4 { get; set; }

		[JsonProperty("User_Def5")]
		[MaxLength(60)]
		public string User_Def5 { get; set; }

		/// <summary>
		/// Unlike the User_Def1 to User_Def5 strings above, User_Defined is an int, as are usrdf7
		/// to usrdf9 below it. A string value in the JSON for these keys needs to convert to an
		/// integer.
		/// </summary>
		[JsonProperty("User_Defined")]
		public int User_Defined { get; set; }

		[JsonProperty("usrdf7")]
		public int usrdf7 { get; set; }

		[JsonProperty("usrdf8")]
		public int usrdf8 { get; set; }

		[JsonProperty("usrdf9")]
		public int usrdf9 { get; set; }

		[JsonProperty("Contact_1")]
		[MaxLength(60)]
		public string Contact_1 { get; set; }

		[JsonProperty("Contact_2")]
		[MaxLength(60)]
		public string Contact_2 { get; set; }

		[JsonProperty("Contact_3")]
		[MaxLength(60)]
		public string Contact_3 { get; set; }

		/// <summary>
		/// The JSON key ends with a period, which a C# identifier cannot contain. The attribute is
		/// the only thing linking this property to that key, so it must be kept if the property is
		/// renamed.
		/// </summary>
		[JsonProperty("Contact_1_Desc.")]
		[MaxLength(40)]
		public string Contact_1_Desc { get; set; }

		[JsonProperty("Contact_2_Desc.")]
		[MaxLength(40)]
		public string Contact_2_Desc { get; set; }

		[JsonProperty("Contact_3_Desc.")]
		[MaxLength(40)]
		public string Contact_3_Desc { get; set; }

		[JsonProperty("Phone_1")]
		[MaxLength(28)]
		public string Phone_1 { get; set; }

		[JsonProperty("Phone_2")]
		[MaxLength(28)]
		public string Phone_2 { get; set; }

		[JsonProperty("Phone_3")]
		[MaxLength(28)]
		public string Phone_3 { get; set; }

		/// <summary>
		/// The JSON key contains "Ext._", a period followed by an underscore, so it cannot be
		/// derived from the C# name. The same applies to Phone_Ext_2 and Phone_Ext_3.
		/// </summary>
		[JsonProperty("Phone_Ext._1")]
		[MaxLength(12)]
		public string Phone_Ext_1 { get; set; }

		[JsonProperty("Phone_Ext._2")]
		[MaxLength(12)]
		public string Phone_Ext_2 { get; set; }

		[JsonProperty("Phone_Ext._3")]
		[MaxLength(12)]
		public string Phone_Ext_3 { get; set; }

		[JsonProperty("Fax_1")]
		[MaxLength(28)]
		public string Fax_1 { get; set; }

		[JsonProperty("Fax_2")]
		[MaxLength(28)]
		public string Fax_2 { get; set; }

		[JsonProperty("Fax_3")]
		[MaxLength(28)]
		public string Fax_3 { get; set; }

		[JsonProperty("Cell_1")]
		[MaxLength(28)]
		public string Cell_1 { get; set; }

		[JsonProperty("Cell_2")]
		[MaxLength(28)]
		public string Cell_2 { get; set; }

		[JsonProperty("Cell_3")]
		[MaxLength(28)]
		public string Cell_3 { get; set; }

		[JsonProperty("Pager_1")]
		[MaxLength(28)]
		public string Pager_1 { get; set; }

		[JsonProperty("Pager_2")]
		[MaxLength(28)]
		public string Pager_2 { get; set; }

		[JsonProperty("Pager_3")]
		[MaxLength(28)]
		public string Pager_3 { get; set; }

		[JsonProperty("Email_1")]
		[MaxLength(150)]
		public string Email_1 { get; set; }

		[JsonProperty("Email_2")]
		[MaxLength(150)]
		public string Email_2 { get; set; }

		[JsonProperty("Email_3")]
		[MaxLength(150)]
		public string Email_3 { get; set; }

		/// <summary>
		/// Received and the other nullable dates are omitted when unset, instead of being written
		/// as null.
		/// </summary>
		[JsonProperty("Received", NullValueHandling = NullValueHandling.Ignore)]
		public DateTime? Received { get; set; }

		[JsonProperty("Salesperson", NullValueHandling = NullValueHandling.Ignore)]
		public long? Salesperson { get; set; }

		[JsonProperty("Manager", NullValueHandling = NullValueHandling.Ignore)]
		public long? Manager { get; set; }

		[JsonProperty("Tax_District", NullValueHandling = NullValueHandling.Ignore)]
		public int? Tax_District { get; set; }

		/// <summary>
		/// Despite the name, Contact is a nullable DateTime, not a text field. A non-date value in
		/// the JSON would fail to convert.
		/// </summary>
		[JsonProperty("Contact", NullValueHandling = NullValueHandling.Ignore)]
		public DateTime? Contact { get; set; }

		[JsonProperty("Call_Back", NullValueHandling = NullValueHandling.Ignore)]
		public DateTime? Call_Back { get; set; }

		[JsonProperty("Mail_Piece")]
		[MaxLength(24)]
		public string Mail_Piece { get; set; }

		[JsonProperty("Date_Mailed", NullValueHandling = NullValueHandling.Ignore)]
		public DateTime? Date_Mailed { get; set; }

		[JsonProperty("Purchase", NullValueHandling = NullValueHandling.Ignore)]
		public DateTime? Purchase { get; set; }

		[JsonProperty("Reference", NullValueHandling = NullValueHandling.Ignore)]
		public DateTime? Reference { get; set; }

		[JsonProperty("Product", NullValueHandling = NullValueHandling.Ignore)]
		public int? Product { get; set; }

		[JsonProperty("Discount_Terms")]
		[MaxLength(10)]
		public string Discount_Terms { get; set; }

		/// <summary>
		/// Rates and balances all use DecimalConverter, so they share whatever formatting that
		/// converter applies with the invoice line amounts.
		/// </summary>
		[JsonProperty("Discount_Rate")]
		[JsonConverter(typeof(DecimalConverter))]
		public decimal Discount_Rate { get; set; }

		[JsonProperty("Due_Terms")]
		[MaxLength(10)]
		public string Due_Terms { get; set; }

		[JsonProperty("Finance_Rate")]
		[JsonConverter(typeof(DecimalConverter))]
		public decimal Finance_Rate { get; set; }

		[JsonProperty("Source", NullValueHandling = NullValueHandling.Ignore)]
		public int? Source { get; set; }

		[JsonProperty("Type", NullValueHandling = NullValueHandling.Ignore)]
		public int? Type { get; set; }

		/// <summary>
		/// Status is a required int, unlike Type, Source and the other nullable codes around it, so
		/// it is always present in the output.
		/// </summary>
		[JsonProperty("Status")]
		public int Status { get; set; }

		[JsonProperty("Mail_List", NullValueHandling = NullValueHandling.Ignore)]
		public int? Mail_List { get; set; }

		[JsonProperty("Area", NullValueHandling = NullValueHandling.Ignore)]
		public int? Area { get; set; }

		[JsonProperty("Size", NullValueHandling = NullValueHandling.Ignore)]
		public int? Size { get; set; }

		[JsonProperty("Contract", NullValueHandling = NullValueHandling.Ignore)]
		public int? Contract { get; set; }

		[JsonProperty("Expiration", NullValueHandling = NullValueHandling.Ignore)]
		public DateTime? Expiration { get; set; }

		[JsonProperty("Discount")]
		[JsonConverter(typeof(DecimalConverter))]
		public decimal Discount { get; set; }

		[JsonProperty("Beginning_Balance")]
		[JsonConverter(typeof(DecimalConverter))]
		public decimal Beginning_Balance { get; set; }

		[JsonProperty("Current_Balance")]
		[JsonConverter(typeof(DecimalConverter))]
		public decimal Current_Balance { get; set; }

		[JsonProperty("Map_Location")]
		[MaxLength(20)]
		public string Map_Location { get; set; }

		[JsonProperty("Cross_Street")]
		[MaxLength(60)]
		public string Cross_Street { get; set; }

		/// <summary>
		/// Billing_Basis is also a non-nullable int, so it is always serialized.
		/// </summary>
		[JsonProperty("Billing_Basis")]
		public int Billing_Basis { get; set; }

		[JsonProperty("POId")]
		[MaxLength(30)]
		public string POId { get; set; }

		[JsonProperty("Sales_Tax_ExemptId")]
		[MaxLength(30)]
		public string Sales_Tax_ExemptId { get; set; }

		[JsonProperty("Reference_2")]
		[MaxLength(128)]
		public string Reference_2 { get; set; }

		[JsonProperty("Reference_Date", NullValueHandling = NullValueHandling.Ignore)]
		public DateTime? Reference_Date { get; set; }

		[JsonProperty("Reference_3")]
		[MaxLength(60)]
		public string Reference_3 { get; set; }

		[JsonProperty("Reference_1")]
		[MaxLength(60)]
		public string Reference_1 { get; set; }

		/// <summary>
		/// Notes has no MaxLength, so no length limit is declared for it at all.
		/// </summary>
		[JsonProperty("Notes")]
		public string Notes { get; set; }

		/// <summary>
		/// The JSON key contains a slash, which a C# identifier cannot hold, so the property uses
		/// the name GSTHST_Exempt. The attribute keeps the original key.
		/// </summary>
		[JsonProperty("GST/HST_Exempt")]
		public int GSTHST_Exempt { get; set; }

		[JsonProperty("PST_Exempt")]
		public int PST_Exempt { get; set; }

		/// <summary>
		/// This exemption flag and the ones before it are plain ints, not bools, so JSON true or
		/// false values would go through Json.NET's numeric conversion.
		/// </summary>
		[JsonProperty("Never_use_Sage_Exchange_Vault")]
		public int Never_use_Sage_Exchange_Vault { get; set; }

		/// <summary>
		/// The SPS_ fields form a separate default name and address group, with wider limits than
		/// the client's own address block (100 for most parts and 512 for email).
		/// </summary>
		[JsonProperty("SPS_Vault_ID")]
		[MaxLength(72)]
		public string SPS_Vault_ID { get; set; }

		[JsonProperty("SPS_Default_Vault_Type")]
		public int SPS_Default_Vault_Type { get; set; }

		[JsonProperty("SPS_Default_Name")]
		[MaxLength(206)]
		public string SPS_Default_Name { get; set; }

		/// <summary>
		/// This field allows at most two characters.
		/// </summary>
		[JsonProperty("SPS_Default_Middle_Initial")]
		[MaxLength(2)]
		public string SPS_Default_Middle_Initial { get; set; }

		[JsonProperty("SPS_Default_Last_Name")]
		[MaxLength(100)]
		public string SPS_Default_Last_Name { get; set; }

		[JsonProperty("SPS_Default_Address_1")]
		[MaxLength(100)]
		public string SPS_Default_Address_1 { get; set; }

		[JsonProperty("SPS_Default_Address_2")]
		[MaxLength(100)]
		public string SPS_Default_Address_2 { get; set; }

		[JsonProperty("SPS_Default_City")]
		[MaxLength(100)]
		public string SPS_Default_City { get; set; }

		[JsonProperty("SPS_Default_State")]
		[MaxLength(100)]
		public string SPS_Default_State { get; set; }

		[JsonProperty("SPS_Default_Zip")]
		[MaxLength(100)]
		public string SPS_Default_Zip { get; set; }

		[JsonProperty("SPS_Default_Country")]
		[MaxLength(100)]
		public string SPS_Default_Country { get; set; }

		[JsonProperty("SPS_Default_Email")]
		[MaxLength(512)]
		public string SPS_Default_Email { get; set; }

		/// <summary>
		/// The insert and update audit fields are optional and marked Ignore. A client read without
		/// them stays null and is written back without these keys.
		/// </summary>
		[JsonProperty("insdte", NullValueHandling = NullValueHandling.Ignore)]
		public DateTime? insdte { get; set; }

		[JsonProperty("insusr", NullValueHandling = NullValueHandling.Ignore)]
		[MaxLength(256)]
		public string insusr { get; set; }

		[JsonProperty("upddte", NullValueHandling = NullValueHandling.Ignore)]
		public DateTime? upddte { get; set; }

		[JsonProperty("updusr", NullValueHandling = NullValueHandling.Ignore)]
		[MaxLength(256)]
		public string updusr { get; set; }
	}
}
