/*
 * Carries one pre time card with snake-case property names that line up with the web service's
 * field names. Unlike the other models, it has no length or key attributes. Hours, equipment
 * hours, additional quantity and pay rate are non-nullable decimals, so an unset one reads as 0
 * rather than null.
 */
using System;

namespace PriviNia.Partners.SeltaZa.Models
{
    /// <summary>
    /// Service database copy of a PR_PRE_TIME_CARD_MC row (Code holds its System_Key), and the time card sent to the PreTimeCard web service. Hours_Employee is the remote Hours column.
    /// </summary>
    public class PreTimeCard : SeltaZaBase
    {
        public string Batch_Code { get; set; }

        public string Employee_Code { get; set; }

        public string Department_Code { get; set; }

        public string Pay_Type { get; set; }

        public decimal Hours_Employee { get; set; }

        public string Job_Number { get; set; }

        public string Phase_Code { get; set; }

        public string Cost_Type { get; set; }

        /// <summary>
        /// Day_Of_Month is kept as a string, not a number or date, so nothing here checks that it
        /// falls within 1 to 31.
        /// </summary>
        public string Day_Of_Month { get; set; }

        public string Message { get; set; }

        public string Pay_Rate_Code { get; set; }

        public string Wage_Code { get; set; }

        public string Union_Code { get; set; }

        public string Worker_Comp_Code { get; set; }

        public string State { get; set; }

        public string Work_County { get; set; }

        public string Work_Locality { get; set; }

        public string Equipment_Code { get; set; }

        public decimal Equipment_Hours { get; set; }

        public decimal Additional_JTD_Quantity { get; set; }

        public string Company_Code_2 { get; set; }

        public decimal Pay_Rate { get; set; }

        public string Cost_Category_Code { get; set; }

        public string Crew_Number { get; set; }

        public string WO_Number { get; set; }

        public string WO_Equipment { get; set; }

        public string WO_Component { get; set; }

        public string SC_Contract { get; set; }

        public string PM_Work_Order { get; set; }

        /// <summary>
        /// Cost_Center is the last field and, like all the others in this class, has no length cap.
        /// </summary>
        public string Cost_Center { get; set; }
    }
}
