/*
 * Defines a flat record of equipment data that Json.NET maps to and from JSON, with each
 * property's JSON key fixed by a JsonProperty attribute rather than taken from the C# name. Most
 * string properties carry a MaxLength attribute, but Json.NET does not check it, so the limit
 * takes effect only where a DataAnnotations validator or another consumer reads it. Every decimal
 * property is routed through the DecimalConverter type from PriviNia.Core.SchemaTools. Properties
 * marked NullValueHandling.Ignore are left out of the JSON when null, while the unmarked ones are
 * always written.
 */
using PriviNia.Core.SchemaTools;
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;

namespace Velrilin.Attachments.Vista.CacheWriter.Models.EM
{
	/// <summary>
	/// The class is a plain bag of auto-properties with no constructor, validation or logic, so any
	/// consistency between fields is the concern of whatever code fills or reads it.
	/// </summary>
	public class Equipment
	{
		/// <summary>
		/// EMCo is a non-nullable int with no null handling, so it is always serialized, and a JSON
		/// object that lacks the key leaves it at 0 instead of failing.
		/// </summary>
		[JsonProperty("EMCo")]
		public int EMCo { get; set; }
		/// <summary>
		/// The C# name differs from the JSON key "Equipment" because C# forbids a member from
		/// having the same name as its enclosing type; the attribute keeps the wire name unchanged.
		/// </summary>
		[JsonProperty("Equipment"), MaxLength(10)]
		public string EmEquipment { get; set; }
		/// <summary>
		/// With NullValueHandling.Ignore a null Location produces no "Location" key at all, and on
		/// reading, an explicit null in the JSON is skipped, so the property keeps its current
		/// value.
		/// </summary>
		[JsonProperty("Location", NullValueHandling = NullValueHandling.Ignore), MaxLength(10)]
		public string Location { get; set; }
		/// <summary>
		/// Type has no NullValueHandling setting, so a null value is written as "Type": null rather
		/// than being left out; the same holds for Status, FuelType, UpdateYN, ExpLifeTimeFrame and
		/// CrossReferenceUsage.
		/// </summary>
		[JsonProperty("Type"), MaxLength(1)]
		public string Type { get; set; }
		[JsonProperty("Department", NullValueHandling = NullValueHandling.Ignore), MaxLength(10)]
		public string Department { get; set; }
		[JsonProperty("Category", NullValueHandling = NullValueHandling.Ignore), MaxLength(10)]
		public string Category { get; set; }
		[JsonProperty("Manufacturer", NullValueHandling = NullValueHandling.Ignore), MaxLength(20)]
		public string Manufacturer { get; set; }
		[JsonProperty("Model", NullValueHandling = NullValueHandling.Ignore), MaxLength(20)]
		public string Model { get; set; }
		[JsonProperty("ModelYr", NullValueHandling = NullValueHandling.Ignore), MaxLength(6)]
		public string ModelYr { get; set; }
		[JsonProperty("VINNumber", NullValueHandling = NullValueHandling.Ignore), MaxLength(40)]
		public string VINNumber { get; set; }
		[JsonProperty("Description", NullValueHandling = NullValueHandling.Ignore), MaxLength(60)]
		public string Description { get; set; }
		[JsonProperty("Status"), MaxLength(1)]
		public string Status { get; set; }
		/// <summary>
		/// The decimal readings are non-nullable, so an absent key yields 0m and a value of 0 is
		/// always written; only the paired nullable dates can show that no reading was taken.
		/// </summary>
		[JsonProperty("OdoReading"), JsonConverter(typeof(DecimalConverter))]
		public decimal OdoReading { get; set; }
		/// <summary>
		/// The nullable DateTime properties are omitted from the JSON when null; for example, an
		/// object with OdoReading 0 and no OdoDate is written with "OdoReading" but no "OdoDate"
		/// key.
		/// </summary>
		[JsonProperty("OdoDate", NullValueHandling = NullValueHandling.Ignore)]
		public DateTime? OdoDate { get; set; }
		[JsonProperty("ReplacedOdoReading"), JsonConverter(typeof(DecimalConverter))]
		public decimal ReplacedOdoReading { get; set; }
		[JsonProperty("ReplacedOdoDate", NullValueHandling = NullValueHandling.Ignore)]
		public DateTime? ReplacedOdoDate { get; set; }
		[JsonProperty("HourReading"), JsonConverter(typeof(DecimalConverter))]
		public decimal HourReading { get; set; }
		[JsonProperty("HourDate", NullValueHandling = NullValueHandling.Ignore)]
		public DateTime? HourDate { get; set; }
		[JsonProperty("ReplacedHourReading"), JsonConverter(typeof(DecimalConverter))]
		public decimal ReplacedHourReading { get; set; }
		[JsonProperty("ReplacedHourDate", NullValueHandling = NullValueHandling.Ignore)]
		public DateTime? ReplacedHourDate { get; set; }
		/// <summary>
		/// Nullable int properties such as this one follow the same rule as the nullable dates:
		/// null is left out on write, and a missing key leaves null on read.
		/// </summary>
		[JsonProperty("MatlGroup", NullValueHandling = NullValueHandling.Ignore)]
		public int? MatlGroup { get; set; }
		[JsonProperty("FuelMatlCode", NullValueHandling = NullValueHandling.Ignore), MaxLength(20)]
		public string FuelMatlCode { get; set; }
		[JsonProperty("FuelCapacity"), JsonConverter(typeof(DecimalConverter))]
		public decimal FuelCapacity { get; set; }
		[JsonProperty("FuelCapUM", NullValueHandling = NullValueHandling.Ignore), MaxLength(3)]
		public string FuelCapUM { get; set; }
		[JsonProperty("FuelUsed"), JsonConverter(typeof(DecimalConverter))]
		public decimal FuelUsed { get; set; }
		[JsonProperty("EMGroup", NullValueHandling = NullValueHandling.Ignore)]
		public int? EMGroup { get; set; }
		[JsonProperty("FuelCostCode", NullValueHandling = NullValueHandling.Ignore), MaxLength(10)]
		public string FuelCostCode { get; set; }
		[JsonProperty("FuelCostType", NullValueHandling = NullValueHandling.Ignore)]
		public int? FuelCostType { get; set; }
		[JsonProperty("LastFuelDate", NullValueHandling = NullValueHandling.Ignore)]
		public DateTime? LastFuelDate { get; set; }
		[JsonProperty("AttachToEquip", NullValueHandling = NullValueHandling.Ignore), MaxLength(10)]
		public string AttachToEquip { get; set; }
		[JsonProperty("AttachPostRevenue", NullValueHandling = NullValueHandling.Ignore), MaxLength(1)]
		public string AttachPostRevenue { get; set; }
		[JsonProperty("JCCo", NullValueHandling = NullValueHandling.Ignore)]
		public int? JCCo { get; set; }
		[JsonProperty("Job", NullValueHandling = NullValueHandling.Ignore), MaxLength(10)]
		public string Job { get; set; }
		[JsonProperty("PhaseGrp", NullValueHandling = NullValueHandling.Ignore)]
		public int? PhaseGrp { get; set; }
		[JsonProperty("UsageCostType", NullValueHandling = NullValueHandling.Ignore)]
		public int? UsageCostType { get; set; }
		[JsonProperty("WeightUM", NullValueHandling = NullValueHandling.Ignore), MaxLength(3)]
		public string WeightUM { get; set; }
		[JsonProperty("WeightCapacity"), JsonConverter(typeof(DecimalConverter))]
		public decimal WeightCapacity { get; set; }
		[JsonProperty("VolumeUM", NullValueHandling = NullValueHandling.Ignore), MaxLength(3)]
		public string VolumeUM { get; set; }
		[JsonProperty("VolumeCapacity"), JsonConverter(typeof(DecimalConverter))]
		public decimal VolumeCapacity { get; set; }
		[JsonProperty("Capitalized", NullValueHandling = NullValueHandling.Ignore), MaxLength(1)]
		public string Capitalized { get; set; }
		[JsonProperty("LicensePlateNo", NullValueHandling = NullValueHandling.Ignore), MaxLength(10)]
		public string LicensePlateNo { get; set; }
		[JsonProperty("LicensePlateState", NullValueHandling = NullValueHandling.Ignore), MaxLength(4)]
		public string LicensePlateState { get; set; }
		[JsonProperty("LicensePlateExpDate", NullValueHandling = NullValueHandling.Ignore)]
		public DateTime? LicensePlateExpDate { get; set; }
		[JsonProperty("IRPFleet", NullValueHandling = NullValueHandling.Ignore), MaxLength(10)]
		public string IRPFleet { get; set; }
		[JsonProperty("CompOfEquip", NullValueHandling = NullValueHandling.Ignore), MaxLength(10)]
		public string CompOfEquip { get; set; }
		[JsonProperty("ComponentTypeCode", NullValueHandling = NullValueHandling.Ignore), MaxLength(10)]
		public string ComponentTypeCode { get; set; }
		[JsonProperty("CompUpdateHrs", NullValueHandling = NullValueHandling.Ignore), MaxLength(1)]
		public string CompUpdateHrs { get; set; }
		[JsonProperty("CompUpdateMiles", NullValueHandling = NullValueHandling.Ignore), MaxLength(1)]
		public string CompUpdateMiles { get; set; }
		[JsonProperty("CompUpdateFuel", NullValueHandling = NullValueHandling.Ignore), MaxLength(1)]
		public string CompUpdateFuel { get; set; }
		[JsonProperty("PostCostToComp", NullValueHandling = NullValueHandling.Ignore), MaxLength(1)]
		public string PostCostToComp { get; set; }
		[JsonProperty("PRCo", NullValueHandling = NullValueHandling.Ignore)]
		public int? PRCo { get; set; }
		[JsonProperty("Operator", NullValueHandling = NullValueHandling.Ignore)]
		public int? Operator { get; set; }
		[JsonProperty("Shop", NullValueHandling = NullValueHandling.Ignore), MaxLength(20)]
		public string Shop { get; set; }
		[JsonProperty("GrossVehicleWeight"), JsonConverter(typeof(DecimalConverter))]
		public decimal GrossVehicleWeight { get; set; }
		[JsonProperty("TareWeight"), JsonConverter(typeof(DecimalConverter))]
		public decimal TareWeight { get; set; }
		[JsonProperty("Height", NullValueHandling = NullValueHandling.Ignore), MaxLength(20)]
		public string Height { get; set; }
		[JsonProperty("Wheelbase", NullValueHandling = NullValueHandling.Ignore), MaxLength(20)]
		public string Wheelbase { get; set; }
		/// <summary>
		/// NoAxles is a plain int, so it cannot tell a missing value from zero; both deserialize to
		/// 0 and are written back as 0.
		/// </summary>
		[JsonProperty("NoAxles")]
		public int NoAxles { get; set; }
		[JsonProperty("Width", NullValueHandling = NullValueHandling.Ignore), MaxLength(20)]
		public string Width { get; set; }
		[JsonProperty("OverallLength", NullValueHandling = NullValueHandling.Ignore), MaxLength(20)]
		public string OverallLength { get; set; }
		[JsonProperty("HorsePower", NullValueHandling = NullValueHandling.Ignore), MaxLength(20)]
		public string HorsePower { get; set; }
		[JsonProperty("TireSize", NullValueHandling = NullValueHandling.Ignore), MaxLength(20)]
		public string TireSize { get; set; }
		[JsonProperty("OwnershipStatus", NullValueHandling = NullValueHandling.Ignore), MaxLength(20)]
		public string OwnershipStatus { get; set; }
		[JsonProperty("InServiceDate", NullValueHandling = NullValueHandling.Ignore)]
		public DateTime? InServiceDate { get; set; }
		/// <summary>
		/// ExpLife is a non-nullable int that is always serialized, unlike the neighbouring
		/// nullable dates.
		/// </summary>
		[JsonProperty("ExpLife")]
		public int ExpLife { get; set; }
		[JsonProperty("ReplCost"), JsonConverter(typeof(DecimalConverter))]
		public decimal ReplCost { get; set; }
		[JsonProperty("CurrentAppraisal"), JsonConverter(typeof(DecimalConverter))]
		public decimal CurrentAppraisal { get; set; }
		[JsonProperty("SoldDate", NullValueHandling = NullValueHandling.Ignore)]
		public DateTime? SoldDate { get; set; }
		[JsonProperty("SalePrice"), JsonConverter(typeof(DecimalConverter))]
		public decimal SalePrice { get; set; }
		[JsonProperty("PurchasedFrom", NullValueHandling = NullValueHandling.Ignore), MaxLength(30)]
		public string PurchasedFrom { get; set; }
		[JsonProperty("PurchasePrice"), JsonConverter(typeof(DecimalConverter))]
		public decimal PurchasePrice { get; set; }
		[JsonProperty("PurchDate", NullValueHandling = NullValueHandling.Ignore)]
		public DateTime? PurchDate { get; set; }
		[JsonProperty("APCo", NullValueHandling = NullValueHandling.Ignore)]
		public int? APCo { get; set; }
		[JsonProperty("VendorGroup", NullValueHandling = NullValueHandling.Ignore)]
		public int? VendorGroup { get; set; }
		[JsonProperty("LeasedFrom", NullValueHandling = NullValueHandling.Ignore)]
		public int? LeasedFrom { get; set; }
		[JsonProperty("LeaseStartDate", NullValueHandling = NullValueHandling.Ignore)]
		public DateTime? LeaseStartDate { get; set; }
		[JsonProperty("LeaseEndDate", NullValueHandling = NullValueHandling.Ignore)]
		public DateTime? LeaseEndDate { get; set; }
		[JsonProperty("LeasePayment"), JsonConverter(typeof(DecimalConverter))]
		public decimal LeasePayment { get; set; }
		[JsonProperty("LeaseResidualValue"), JsonConverter(typeof(DecimalConverter))]
		public decimal LeaseResidualValue { get; set; }
		[JsonProperty("ARCo", NullValueHandling = NullValueHandling.Ignore)]
		public int? ARCo { get; set; }
		[JsonProperty("CustGroup", NullValueHandling = NullValueHandling.Ignore)]
		public int? CustGroup { get; set; }
		[JsonProperty("Customer", NullValueHandling = NullValueHandling.Ignore)]
		public int? Customer { get; set; }
		[JsonProperty("CustEquipNo", NullValueHandling = NullValueHandling.Ignore), MaxLength(20)]
		public string CustEquipNo { get; set; }
		[JsonProperty("MSTruckType", NullValueHandling = NullValueHandling.Ignore), MaxLength(10)]
		public string MSTruckType { get; set; }
		[JsonProperty("RevenueCode", NullValueHandling = NullValueHandling.Ignore), MaxLength(10)]
		public string RevenueCode { get; set; }
		/// <summary>
		/// Notes and MechanicNotes carry no MaxLength attribute, so nothing in this class declares
		/// a length limit for them.
		/// </summary>
		[JsonProperty("Notes", NullValueHandling = NullValueHandling.Ignore)]
		public string Notes { get; set; }
		[JsonProperty("MechanicNotes", NullValueHandling = NullValueHandling.Ignore)]
		public string MechanicNotes { get; set; }
		[JsonProperty("JobDate", NullValueHandling = NullValueHandling.Ignore)]
		public DateTime? JobDate { get; set; }
		[JsonProperty("FuelType"), MaxLength(1)]
		public string FuelType { get; set; }
		[JsonProperty("UpdateYN"), MaxLength(1)]
		public string UpdateYN { get; set; }
		/// <summary>
		/// ShopGroup is a non-nullable int without null handling, so it is always present in the
		/// output even when another group field such as EMGroup is null and omitted.
		/// </summary>
		[JsonProperty("ShopGroup")]
		public int ShopGroup { get; set; }
		[JsonProperty("IFTAState", NullValueHandling = NullValueHandling.Ignore), MaxLength(4)]
		public string IFTAState { get; set; }
		/// <summary>
		/// The JSON key "UniqueAttchID" differs in case from the C# name; the explicit attribute
		/// fixes the key as written on output.
		/// </summary>
		[JsonProperty("UniqueAttchID", NullValueHandling = NullValueHandling.Ignore)]
		public Guid? UniqueAttchId { get; set; }
		[JsonProperty("LastUsedDate", NullValueHandling = NullValueHandling.Ignore)]
		public DateTime? LastUsedDate { get; set; }
		/// <summary>
		/// KeyId is a non-nullable int that is always written under "KeyID", so a freshly
		/// constructed object emits 0 for it.
		/// </summary>
		[JsonProperty("KeyID")]
		public int KeyId { get; set; }
		[JsonProperty("ChangeInProgress", NullValueHandling = NullValueHandling.Ignore), MaxLength(1)]
		public string ChangeInProgress { get; set; }
		[JsonProperty("LastUsedEquipmentCode", NullValueHandling = NullValueHandling.Ignore), MaxLength(10)]
		public string LastUsedEquipmentCode { get; set; }
		[JsonProperty("LastEquipmentChangeDate", NullValueHandling = NullValueHandling.Ignore)]
		public DateTime? LastEquipmentChangeDate { get; set; }
		/// <summary>
		/// LastEquipmentChangeUser has the widest declared limit in the class at 128 characters,
		/// compared with 10 for the equipment-code fields around it.
		/// </summary>
		[JsonProperty("LastEquipmentChangeUser", NullValueHandling = NullValueHandling.Ignore), MaxLength(128)]
		public string LastEquipmentChangeUser { get; set; }
		[JsonProperty("EquipmentCodeChanges", NullValueHandling = NullValueHandling.Ignore)]
		public int? EquipmentCodeChanges { get; set; }
		[JsonProperty("OriginalEquipmentCode", NullValueHandling = NullValueHandling.Ignore), MaxLength(10)]
		public string OriginalEquipmentCode { get; set; }
		/// <summary>
		/// ExpLifeTimeFrame and CrossReferenceUsage are one-character strings without null
		/// handling, so an object built without setting them emits both keys with null values.
		/// </summary>
		[JsonProperty("ExpLifeTimeFrame"), MaxLength(1)]
		public string ExpLifeTimeFrame { get; set; }
		[JsonProperty("CrossReferenceUsage"), MaxLength(1)]
		public string CrossReferenceUsage { get; set; }
	}
}
