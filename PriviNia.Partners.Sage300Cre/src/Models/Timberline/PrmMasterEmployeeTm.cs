/*
 * Models one payroll employee row: identity and address, tax and union codes, hire and check
 * history, and paired prior-period and to-date pay totals. It also holds a collection of
 * PrEmployeeAttachment rows that point back to it through EmployeeSdbId. The only logic is in
 * StagingFirstName and StagingLastName, which split Employee_Name on ';' the first time each is
 * read and then cache the result in a private field. Reading either one therefore needs
 * Employee_Name to be non-null at that moment. A later change to Employee_Name is not reflected
 * until the cached value is cleared by assigning null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;

namespace PriviNia.Partners.Sage300Cre.Models.Timberline
{
    public class PrmMasterEmployeeTm : Sage300CreBase
    {
        /// <summary>
        /// PrEmployeeAttachment.EmployeeSageId is documented as matching this value.
        /// </summary>
        public string Employee { get; set; }

        /// <summary>
        /// The staging getters treat the text before the first ';' as the last name and the text
        /// after the last ';' as the first name. For example, "Smith; John" splits into "Smith" and
        /// " John", giving StagingLastName "Smith" and StagingFirstName "John" after trimming.
        /// </summary>
        public string Employee_Name { get; set; }

        /// <summary>
        /// Cache for StagingFirstName; null means not yet derived, so assigning null makes the next
        /// read split Employee_Name again.
        /// </summary>
        private string _stagingFirstName;

        /// <summary>
        /// A first name derived on first read, with a setter so a caller can override the split
        /// result.
        /// </summary>
        public string StagingFirstName
        {
            get
            {
                // Only a null field triggers the split; an empty string set by a caller is kept
                // and returned as is.
                if(_stagingFirstName == null)
                {
                    // Takes the part after the last ';'. With no ';' the whole name is returned,
                    // so "Madonna" gives "Madonna" for both staging names, and with "A;B;C" the
                    // middle part "B" is dropped. Throws NullReferenceException if Employee_Name
                    // is null.
                    this._stagingFirstName = this.Employee_Name.Split(';').Last().Trim();
                }

                return _stagingFirstName;
            }
            // A set value wins over the split and is not checked against Employee_Name.
            set
            {
                this._stagingFirstName = value;
            }
        }

        /// <summary>
        /// Cache for StagingLastName, with the same null-means-recompute rule as _stagingFirstName.
        /// </summary>
        private string _stagingLastName;

        public string StagingLastName
        {
            get
            {
                if(this._stagingLastName == null)
                {
                    // Takes the part before the first ';' and trims it. " ; John" yields an empty
                    // last name, which is then cached because it is not null.
                    this._stagingLastName = this.Employee_Name.Split(';').First().Trim();
                }

                return _stagingLastName;
            }
            // Same override rule as the StagingFirstName setter.
            set
            {
                this._stagingLastName = value;
            }
        }

        public string Title { get; set; }

        public string Occupation { get; set; }

        public string Country { get; set; }

        public string Address_1 { get; set; }

        public string Address_2 { get; set; }

        public string City { get; set; }

        public string State { get; set; }

        public string Zip_Code { get; set; }

        public string Foreign_State { get; set; }

        public string Foreign_Postal_Code { get; set; }

        public string Email_address { get; set; }

        public string Phone_Number { get; set; }

        public string Social_Security_Number { get; set; }

        public string Pay_Group { get; set; }

        public string Mobile_Phone { get; set; }

        /// <summary>
        /// SM_Employee, Electronic_W2_Only, Use_Employee_Work_State and the other flag-like members
        /// typed int rather than int? read as 0 when the source has no value.
        /// </summary>
        public int SM_Employee { get; set; }

        public string Gender { get; set; }

        public string Skill_Level { get; set; }

        public DateTime? Birth_Date { get; set; }

        public string Ethnic { get; set; }

        public int Electronic_W2_Only { get; set; }

        public string Resident_State { get; set; }

        public string Work_State { get; set; }

        public string Resident_Local { get; set; }

        public string Work_Local { get; set; }

        public int Use_Employee_Work_State { get; set; }

        public string Workers_Comp_State { get; set; }

        public string WC_Code { get; set; }

        public string Filing_Status { get; set; }

        public string EIC_Status { get; set; }

        public string Personal_Exemptions { get; set; }

        public string Misc_Tax_Code { get; set; }

        public string Pay_ID { get; set; }

        public string Job { get; set; }

        public string JC_Cost_Code { get; set; }

        public string Equipment { get; set; }

        public string EQ_Cost_Code { get; set; }

        public string Union_ID { get; set; }

        public string Union_Local { get; set; }

        public string Union_Class { get; set; }

        public string Department { get; set; }

        public string Certified_Class { get; set; }

        public string Shift { get; set; }

        public string Not_Used { get; set; }

        public string Misc_1 { get; set; }

        public string Misc_2 { get; set; }

        public int Retirement_Plan { get; set; }

        /// <summary>
        /// I was unable to refactor this Sage300 property name to something more descriptive
        /// it reads something like Third_Party_Sick_Pay then underscore 3
        /// </summary>
        public int rd_Party_Sick_Pay_3 { get; set; }

        public int Auto_Bill_Revenue { get; set; }

        public int Exclude_From_Cert_Report { get; set; }

        public DateTime? Hire_Date { get; set; }

        public int HIRE_Act_Qualified { get; set; }

        public DateTime? Rehire_Date { get; set; }

        public DateTime? Termination_Date { get; set; }

        public string Termination_Reason { get; set; }

        public string Custom_Sort { get; set; }

        /// <summary>
        /// The check history fields are nullable, so an employee with no checks yet has null rather
        /// than zero for the check number, date and amount.
        /// </summary>
        public double? Max_Check_Amount { get; set; }

        public int? Last_Check_Number { get; set; }

        public DateTime? Last_Check_Date { get; set; }

        public double? Last_Check_Amount { get; set; }

        /// <summary>
        /// Check_List_1 to Check_List_10 are ten separate non-nullable ints, not a collection.
        /// </summary>
        public int Check_List_1 { get; set; }

        public int Check_List_2 { get; set; }

        public int Check_List_3 { get; set; }

        public int Check_List_4 { get; set; }

        public int Check_List_5 { get; set; }

        public int Check_List_6 { get; set; }

        public int Check_List_7 { get; set; }

        public int Check_List_8 { get; set; }

        public int Check_List_9 { get; set; }

        public int Check_List_10 { get; set; }

        public string Standard_Occ_Code { get; set; }

        /// <summary>
        /// Pay, tax, deduction, deposit, hour and fringe figures come in pairs: a prior-period
        /// value followed by its current-period counterpart. The pairs appear in the same order for
        /// the year block (Prior_Year/YTD), the quarter block (Prior_Qtr/QTD) and the month block.
        /// All are double?, and nothing here keeps the gross, net and deduction values consistent
        /// with each other.
        /// </summary>
        public double? Prior_Year_Regular_Pay { get; set; }

        public double? YTD_Regular_Pay { get; set; }

        public double? Prior_Year_Overtime_Pay { get; set; }

        public double? YTD_Overtime_Pay { get; set; }

        public double? Prior_Year_Other_Pay { get; set; }

        public double? YTD_Other_Pay { get; set; }

        public double? Prior_Year_Gross_Pay { get; set; }

        public double? YTD_Gross_Pay { get; set; }

        public double? Prior_Year_Employee_Taxes { get; set; }

        public double? YTD_Employee_Taxes { get; set; }

        public double? Prior_Yr_Misc_Deductions { get; set; }

        public double? YTD_Misc_Deductions { get; set; }

        public double? Prior_Yr_Direct_Deposits { get; set; }

        public double? YTD_Direct_Deposits { get; set; }

        public double? Prior_Year_Net_Pay { get; set; }

        public double? YTD_Net_Pay { get; set; }

        public double? Prior_Year_Regular_Hours { get; set; }

        public double? YTD_Regular_Hours { get; set; }

        public double? Prior_Year_Overtime_Hours { get; set; }

        public double? YTD_Overtime_Hours { get; set; }

        public double? Prior_Year_Employer_Taxes { get; set; }

        public double? YTD_Employer_Taxes { get; set; }

        public double? Prior_Year_Fringes { get; set; }

        public double? YTD_Fringes { get; set; }

        public double? Prior_Qtr_Regular_Pay { get; set; }

        public double? QTD_Regular_Pay { get; set; }

        public double? Prior_Qtr_Overtime_Pay { get; set; }

        public double? QTD_Overtime_Pay { get; set; }

        public double? Prior_Qtr_Other_Pay { get; set; }

        public double? QTD_Other_Pay { get; set; }

        public double? Prior_Qtr_Gross_Pay { get; set; }

        public double? QTD_Gross_Pay { get; set; }

        public double? Prior_Qtr_Employee_Taxes { get; set; }

        public double? QTD_Employee_Taxes { get; set; }

        public double? Prior_Qtr_Misc_Deductions { get; set; }

        public double? QTD_Misc_Deductions { get; set; }

        public double? Prior_Qtr_Direct_Deposits { get; set; }

        public double? QTD_Direct_Deposits { get; set; }

        public double? Prior_Qtr_Net_Pay { get; set; }

        public double? QTD_Net_Pay { get; set; }

        public double? Prior_Qtr_Regular_Hours { get; set; }

        public double? QTD_Regular_Hours { get; set; }

        public double? Prior_Qtr_Overtime_Hours { get; set; }

        public double? QTD_Overtime_Hours { get; set; }

        public double? Prior_Qtr_Employer_Taxes { get; set; }

        public double? QTD_Employer_Taxes { get; set; }

        public double? Prior_Qtr_Fringes { get; set; }

        public double? QTD_Fringes { get; set; }

        /// <summary>
        /// In the month block, each Prior_Month or Prior_Mth field is followed by its VELTEVEX_
        /// counterpart, in the position YTD and QTD fields take in the other blocks.
        /// </summary>
        public double? Prior_Month_Regular_Pay { get; set; }

        public double? VELTEVEX_Regular_Pay { get; set; }

        public double? Prior_Month_Overtime_Pay { get; set; }

        public double? VELTEVEX_Overtime_Pay { get; set; }

        public double? Prior_Month_Other_Pay { get; set; }

        public double? VELTEVEX_Other_Pay { get; set; }

        public double? Prior_Month_Gross_Pay { get; set; }

        public double? VELTEVEX_Gross_Pay { get; set; }

        public double? Prior_Mth_Employee_Taxes { get; set; }

        public double? VELTEVEX_Employee_Taxes { get; set; }

        public double? Prior_Mth_Misc_Deductions { get; set; }

        public double? VELTEVEX_Misc_Deductions { get; set; }

        public double? Prior_Mth_Direct_Deposits { get; set; }

        public double? VELTEVEX_Direct_Deposits { get; set; }

        public double? Prior_Month_Net_Pay { get; set; }

        public double? VELTEVEX_Net_Pay { get; set; }

        public double? Prior_Month_Regular_Hours { get; set; }

        public double? VELTEVEX_Regular_Hours { get; set; }

        public double? Prior_Mth_Overtime_Hours { get; set; }

        public double? VELTEVEX_Overtime_Hours { get; set; }

        public double? Prior_Mth_Employer_Taxes { get; set; }

        public double? VELTEVEX_Employer_Taxes { get; set; }

        public double? Prior_Month_Fringes { get; set; }

        public double? VELTEVEX_Fringes { get; set; }

        public string ACA_Exempt { get; set; }

        public string ACA_Coverage_Code { get; set; }

        public double? ACA_Premium_Share { get; set; }

        public string ACA_Safe_Harbor_Code { get; set; }

        public string ACA_Policy_Origin_Code { get; set; }

        /// <summary>
        /// The stamp trio matches the other models, but Time_Stamp is a string here and an int? in
        /// PrtNewTimeTm, so code shared between the two cannot treat it the same way.
        /// </summary>
        public string Operator_Stamp { get; set; }

        public DateTime? Date_Stamp { get; set; }

        public string Time_Stamp { get; set; }

        public string Employee_Notes { get; set; }

        public string Employee_File_Links { get; set; }

        #region Navigation Properties
        /// <summary>
        /// PrmMasterEmployeeTm HasMany PrEmployeeAttachment
        /// </summary>
        public ICollection<PrEmployeeAttachment> PrEmployeeAttachments { get; set; }
        #endregion
    }
}
