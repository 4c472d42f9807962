/*
 * Describes one vendor record in JSON form, covering names, address and phone fields, tax ids,
 * payment terms, default ledger and cost coding, over-PO warning settings, and ACH and EFT payment
 * details. It follows the same pattern as the invoice model. Every property is bound to a fixed
 * JSON key. Rates and balances go through DecimalConverter. Optional codes are nullable and left
 * out of written JSON when null. MaxLength records string widths without Json.NET enforcing them.
 * Yes/no-style settings such as PO_Warning or Enable_ACH_payment are stored as ints rather than
 * bools.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;
                
namespace Velrilin.Attachments.Sage100.CacheWriters.Models
{
    /// <summary>
    /// A plain data holder with no logic. Non-nullable fields missing from the JSON stay at their
    /// defaults, such as 0 for VendorId and every int setting.
    /// </summary>
    public class Vendor
    {
        /// <summary>
        /// As in the invoice model, _idnum is Guid.Empty when the key is absent.
        /// </summary>
        [JsonProperty("_idnum")]
        public Guid _idnum { get; set; }

        [JsonProperty("VendorId")]
        public long VendorId { get; set; }

        [JsonProperty("Vendor_Name")]
        [MaxLength(80)]
        public string Vendor_Name { get; set; }

        [JsonProperty("Short_Name")]
        [MaxLength(30)]
        public string Short_Name { get; set; }

        [JsonProperty("Owner")]
        [MaxLength(60)]
        public string Owner { get; set; }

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
        /// State is annotated for at most 4 characters, but, as with every MaxLength here, a longer
        /// value still deserializes. Only a validator that reads the attribute rejects it.
        /// </summary>
        [JsonProperty("State")]
        [MaxLength(4)]
        public string State { get; set; }

        [JsonProperty("Zip")]
        [MaxLength(20)]
        public string Zip { get; set; }

        /// <summary>
        /// Federal_IDId and the other id fields below are strings, not numbers, so a JSON string
        /// value keeps leading zeros and separators exactly as written.
        /// </summary>
        [JsonProperty("Federal_IDId")]
        [MaxLength(128)]
        public string Federal_IDId { get; set; }

        [JsonProperty("State_IDId")]
        [MaxLength(40)]
        public string State_IDId { get; set; }

        [JsonProperty("ResaleId")]
        [MaxLength(40)]
        public string ResaleId { get; set; }

        [JsonProperty("AccountId")]
        [MaxLength(40)]
        public string AccountId { get; set; }

        [JsonProperty("LicenseId")]
        [MaxLength(40)]
        public string LicenseId { get; set; }

        [JsonProperty("User_Def1")]
        [MaxLength(60)]
        public string User_Def1 { get; set; }

        [JsonProperty("User_Def2")]
        [MaxLength(60)]
        public string User_Def2 { get; set; }

        [JsonProperty("PhoneId")]
        [MaxLength(28)]
        public string PhoneId { get; set; }

        [JsonProperty("PagerId")]
        [MaxLength(28)]
        public string PagerId { get; set; }

        [JsonProperty("FaxId")]
        [MaxLength(28)]
        public string FaxId { get; set; }

        [JsonProperty("CellId")]
        [MaxLength(28)]
        public string CellId { get; set; }

        [JsonProperty("HomeId")]
        [MaxLength(28)]
        public string HomeId { get; set; }

        [JsonProperty("Email")]
        [MaxLength(150)]
        public string Email { get; set; }

        /// <summary>
        /// Discount_Rate and the balance, rate and tolerance fields below are read and written
        /// through DecimalConverter rather than Json.NET's default decimal handling.
        /// </summary>
        [JsonProperty("Discount_Rate")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal Discount_Rate { get; set; }

        [JsonProperty("Discount_Terms")]
        [MaxLength(12)]
        public string Discount_Terms { get; set; }

        [JsonProperty("Due_Terms")]
        [MaxLength(12)]
        public string Due_Terms { get; set; }

        /// <summary>
        /// Ledger_Account and the other nullable fields can tell "not set" (null, and omitted when
        /// written) apart from zero. The non-nullable ints and decimals in this class cannot make
        /// that distinction.
        /// </summary>
        [JsonProperty("Ledger_Account", NullValueHandling = NullValueHandling.Ignore)]
        public long? Ledger_Account { get; set; }

        /// <summary>
        /// Cost_Code is the only nullable decimal given DecimalConverter, so the converter receives
        /// decimal? as the target type here, not decimal as for the other amounts.
        /// </summary>
        [JsonProperty("Cost_Code", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Cost_Code { get; set; }

        [JsonProperty("Cost_Type", NullValueHandling = NullValueHandling.Ignore)]
        public int? Cost_Type { get; set; }

        [JsonProperty("Invoice_Status")]
        public int Invoice_Status { get; set; }

        [JsonProperty("PO_Warning")]
        public int PO_Warning { get; set; }

        [JsonProperty("Beginning_Balance")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal Beginning_Balance { get; set; }

        [JsonProperty("Current_Balance")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal Current_Balance { get; set; }

        [JsonProperty("Vendor_Type", NullValueHandling = NullValueHandling.Ignore)]
        public int? Vendor_Type { get; set; }

        /// <summary>
        /// The key 1099_Type starts with a digit, so the property name adds a leading underscore
        /// while the attribute keeps the original key.
        /// </summary>
        [JsonProperty("1099_Type")]
        public int _1099_Type { get; set; }

        [JsonProperty("Minority_Type")]
        public int Minority_Type { get; set; }

        [JsonProperty("Tax_District", NullValueHandling = NullValueHandling.Ignore)]
        public int? Tax_District { get; set; }

        [JsonProperty("Internal_Vendor")]
        public int Internal_Vendor { get; set; }

        [JsonProperty("Work_Comp_Rate")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal Work_Comp_Rate { get; set; }

        /// <summary>
        /// Uses the same quoted key 'Use_Tax'_Rate as the invoice model, including the literal
        /// single quotes.
        /// </summary>
        [JsonProperty("\'Use_Tax\'_Rate")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal Use_Tax_Rate { get; set; }

        [JsonProperty("Default_Hot_List")]
        public int Default_Hot_List { get; set; }

        [JsonProperty("Purchase_Order_Type", NullValueHandling = NullValueHandling.Ignore)]
        public int? Purchase_Order_Type { get; set; }

        [JsonProperty("Description")]
        [MaxLength(50)]
        public string Description { get; set; }

        [JsonProperty("Subcontract_Type", NullValueHandling = NullValueHandling.Ignore)]
        public int? Subcontract_Type { get; set; }

        [JsonProperty("condsc")]
        [MaxLength(60)]
        public string condsc { get; set; }

        /// <summary>
        /// Vendor_Notes and Image_File carry no MaxLength, so no width is recorded for them and any
        /// length passes any validation based on annotations.
        /// </summary>
        [JsonProperty("Vendor_Notes")]
        public string Vendor_Notes { get; set; }

        [JsonProperty("Image_File")]
        public string Image_File { get; set; }

        [JsonProperty("Allow_Duplicate_Invoice_Id")]
        public int Allow_Duplicate_Invoice_Id { get; set; }

        [JsonProperty("RFP_Type", NullValueHandling = NullValueHandling.Ignore)]
        public int? RFP_Type { get; set; }

        [JsonProperty("rfpdsc")]
        [MaxLength(50)]
        public string rfpdsc { get; set; }

        [JsonProperty("Separate_check_for_each_invoice")]
        public int Separate_check_for_each_invoice { get; set; }

        [JsonProperty("Contact")]
        [MaxLength(60)]
        public string Contact { get; set; }

        [JsonProperty("Over_PO_Message_Warning_Type")]
        public int Over_PO_Message_Warning_Type { get; set; }

        [JsonProperty("Over_PO_Message_Tolerance_Type")]
        public int Over_PO_Message_Tolerance_Type { get; set; }

        [JsonProperty("Over_PO_Message_Tolerance_Amount")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal Over_PO_Message_Tolerance_Amount { get; set; }

        /// <summary>
        /// The key ends with a percent sign, which cannot appear in an identifier, so the property
        /// drops it. The attribute string, % included, is what must match the JSON.
        /// </summary>
        [JsonProperty("Over_PO_Message_Tolerance_%")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal Over_PO_Message_Tolerance { get; set; }

        [JsonProperty("Over_PO_Amount_Not_To_Exceed")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal Over_PO_Amount_Not_To_Exceed { get; set; }

        [JsonProperty("Enable_ACH_payment")]
        public int Enable_ACH_payment { get; set; }

        [JsonProperty("ACH_Account_Status")]
        public int ACH_Account_Status { get; set; }

        [JsonProperty("Account_Type")]
        public int Account_Type { get; set; }

        /// <summary>
        /// RoutingId, Bank_Account_Number, Institution_IDId, eftrtn and Bank_AccountId are all
        /// strings, so digit sequences keep any leading zeros. Their MaxLength values record widths
        /// only.
        /// </summary>
        [JsonProperty("RoutingId")]
        [MaxLength(18)]
        public string RoutingId { get; set; }

        [JsonProperty("Bank_Account_Number")]
        [MaxLength(128)]
        public string Bank_Account_Number { get; set; }

        [JsonProperty("Email_Receipt_To")]
        [MaxLength(150)]
        public string Email_Receipt_To { get; set; }

        [JsonProperty("Enable_EFT_payment")]
        public int Enable_EFT_payment { get; set; }

        [JsonProperty("Institution_IDId")]
        [MaxLength(6)]
        public string Institution_IDId { get; set; }

        [JsonProperty("eftrtn")]
        [MaxLength(10)]
        public string eftrtn { get; set; }

        [JsonProperty("Bank_AccountId")]
        [MaxLength(88)]
        public string Bank_AccountId { get; set; }

        [JsonProperty("Transaction_Type")]
        [MaxLength(6)]
        public string Transaction_Type { get; set; }

        [JsonProperty("efteml")]
        [MaxLength(150)]
        public string efteml { get; set; }

        [JsonProperty("Tax_Code_Override", NullValueHandling = NullValueHandling.Ignore)]
        public int? Tax_Code_Override { get; set; }

        /// <summary>
        /// The audit fields insdte, insusr, upddte and updusr are nullable with Ignore, as in the
        /// invoice model, so unstamped values are left out of written JSON.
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

        /// <summary>
        /// This is an int like the other settings flags, so a record without this key reads as 0.
        /// </summary>
        [JsonProperty("Aatrix_Electronic_1099_Consent")]
        public int Aatrix_Electronic_1099_Consent { get; set; }

        /// <summary>
        /// Recipient_Email carries the same 150-character width annotation as Email,
        /// Email_Receipt_To and efteml.
        /// </summary>
        [JsonProperty("Recipient_Email")]
        [MaxLength(150)]
        public string Recipient_Email { get; set; }

    }
    
}
