/*
 * Holds one customer master record as flat properties added to the Sage300CreBase keys and
 * timestamps, with no logic of its own. Repeating data is spread across numbered properties rather
 * than collections: ten contacts, ten checklist value-and-date pairs and six text fields. Nullable
 * types mark optional values, while plain ints default to 0.
 */
using System;

namespace PriviNia.Partners.Sage300Cre.Models.Timberline
{
    public class ArmMasterCustomerTm : Sage300CreBase
    {
        public string Customer { get; set; }

        public string Name { get; set; }

        public string Customer_Type { get; set; }

        public string Trade { get; set; }

        /// <summary>
        /// Key_1 and Key_2 are plain strings with no attribute, unlike the base Id marked
        /// [UniqueIdentifier].
        /// </summary>
        public string Key_1 { get; set; }

        public string Key_2 { get; set; }

        /// <summary>
        /// There are two address sets: this four-line address with City, State and ZIP_Code, and a
        /// separate Billing_ set further down; neither fills in the other.
        /// </summary>
        public string Address_1 { get; set; }

        public string Address_2 { get; set; }

        public string Address_3 { get; set; }

        public string Address_4 { get; set; }

        public string City { get; set; }

        public string State { get; set; }

        public string ZIP_Code { get; set; }

        public string Telephone { get; set; }

        public string Fax { get; set; }

        public string Email_Address { get; set; }

        /// <summary>
        /// This is nullable, so a missing date is null rather than DateTime.MinValue.
        /// </summary>
        public DateTime? Date_Established { get; set; }

        public string Status { get; set; }

        public string GL_Prefix { get; set; }

        /// <summary>
        /// Days_Before_Due is int?, so null differs from 0 days.
        /// </summary>
        public int? Days_Before_Due { get; set; }

        /// <summary>
        /// Send_Statement and PO_Required are plain ints that read 0 when unset, and nothing limits
        /// them to 0 or 1.
        /// </summary>
        public int Send_Statement { get; set; }

        public int PO_Required { get; set; }

        public double? Credit_Limit { get; set; }

        public string Credit_Rating { get; set; }

        /// <summary>
        /// Contacts are ten separate strings, Contact_1 to Contact_10, so a loop over them needs
        /// reflection or an explicit list.
        /// </summary>
        public string Contact_1 { get; set; }

        public string Contact_2 { get; set; }

        public string Contact_3 { get; set; }

        public string Contact_4 { get; set; }

        public string Contact_5 { get; set; }

        public string Contact_6 { get; set; }

        public string Contact_7 { get; set; }

        public string Contact_8 { get; set; }

        public string Contact_9 { get; set; }

        public string Contact_10 { get; set; }

        public string Billing_Address_1 { get; set; }

        public string Billing_Address_2 { get; set; }

        public string Billing_Address_3 { get; set; }

        public string Billing_Address_4 { get; set; }

        public string Billing_City { get; set; }

        public string Billing_State { get; set; }

        public string Billing_ZIP_Code { get; set; }

        public string Billing_Email_Address { get; set; }

        public string Billing_Contact { get; set; }

        public string Invoice_Format { get; set; }

        public string SM_Invoice_Format { get; set; }

        public string Billing_Freq { get; set; }

        public double? Retainage { get; set; }

        public string Auto_Text { get; set; }

        public int? Last_Auto_Number { get; set; }

        public int Exempt_from_Finance_Charge { get; set; }

        /// <summary>
        /// Both a percentage and a flat finance charge rate are stored; Finance_Charge_Rate_Type is
        /// free text, and nothing here ties it to which rate is set.
        /// </summary>
        public string Finance_Charge_Rate_Type { get; set; }

        public double? Finance_Charge_Percentage_Rate { get; set; }

        public double? Finance_Charge_Flat_Rate { get; set; }

        /// <summary>
        /// The six rate tables and the markup and addon tables are held as strings, not as links to
        /// other records.
        /// </summary>
        public string Labor_Rate_Table { get; set; }

        public string Material_Rate_Table { get; set; }

        public string Subcontract_Rate_Table { get; set; }

        public string Equipment_Rate_Table { get; set; }

        public string Overhead_Rate_Table { get; set; }

        public string Other_Rate_Table { get; set; }

        public string Markup_Table { get; set; }

        public string Addon_Table { get; set; }

        public double? Discount { get; set; }

        public string Total_Billed_Exempt_Status { get; set; }

        public string Tax_Group { get; set; }

        /// <summary>
        /// Exempt statuses are set for each cost kind, matching the rate table kinds above, and all
        /// of them are free text.
        /// </summary>
        public string Labor_Exempt_Status { get; set; }

        public string Material_Exempt_Status { get; set; }

        public string Subcontract_Exempt_Status { get; set; }

        public string Equipment_Exempt_Status { get; set; }

        public string Overhead_Exempt_Status { get; set; }

        public string Other_Exempt_Status { get; set; }

        public string Resale_Cert { get; set; }

        public string ABN { get; set; }

        /// <summary>
        /// Each Checklist_N int is paired with a nullable Checklist_N_Date; the two are set
        /// independently, so a nonzero value may have no date.
        /// </summary>
        public int Checklist_1 { get; set; }

        public DateTime? Checklist_1_Date { get; set; }

        public int Checklist_2 { get; set; }

        public DateTime? Checklist_2_Date { get; set; }

        public int Checklist_3 { get; set; }

        public DateTime? Checklist_3_Date { get; set; }

        public int Checklist_4 { get; set; }

        public DateTime? Checklist_4_Date { get; set; }

        public int Checklist_5 { get; set; }

        public DateTime? Checklist_5_Date { get; set; }

        public int Checklist_6 { get; set; }

        public DateTime? Checklist_6_Date { get; set; }

        public int Checklist_7 { get; set; }

        public DateTime? Checklist_7_Date { get; set; }

        public int Checklist_8 { get; set; }

        public DateTime? Checklist_8_Date { get; set; }

        public int Checklist_9 { get; set; }

        public DateTime? Checklist_9_Date { get; set; }

        public int Checklist_10 { get; set; }

        public DateTime? Checklist_10_Date { get; set; }

        public string Text_1 { get; set; }

        public string Text_2 { get; set; }

        public string Text_3 { get; set; }

        public string Text_4 { get; set; }

        public string Text_5 { get; set; }

        public string Text_6 { get; set; }

        public string AB_Company_ID { get; set; }

        public string Operator_Stamp { get; set; }

        /// <summary>
        /// Date_Stamp and Time_Stamp split one moment into a DateTime? and a string.
        /// </summary>
        public DateTime? Date_Stamp { get; set; }

        public string Time_Stamp { get; set; }

        public string Customer_Notes { get; set; }

        public string Customer_File_Links { get; set; }
    }
}
