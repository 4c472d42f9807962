/*
 * One journal line held entirely as text: header fields such as company, date and descriptions,
 * then account, job, equipment and work order references with debit and credit amounts.
 */
using System.ComponentModel.DataAnnotations;
using System.Web;

namespace PriviNia.Partners.SeltaZa.Models
{
    public class GLTrans : SeltaZaBase
    {
        /// <summary>
        /// Record position and count are strings, for example "3" and "10", so any numeric check is
        /// left to the code that reads them.
        /// </summary>
        public string Current_Record_Number { get; set; }
        public string Total_Record_Count { get; set; }
        public string IsBatchFlag { get; set; }
        public string Company_Code { get; set; }
        public string Transaction_Date { get; set; }
        public string Journal_Desc { get; set; }
        public string Journal_Remarks { get; set; }
        public string GL_Account { get; set; }
        public string Line_Reference { get; set; }
        public string Job_Number { get; set; }
        public string Phase_Code { get; set; }
        public string Cost_Type { get; set; }
        public string Equipment_Code { get; set; }
        public string Equipment_Cost_Category { get; set; }
        public string Equipment_Work_Order { get; set; }
        /// <summary>
        /// Debit and credit amounts are strings too, so parsing and rounding happen outside this
        /// class.
        /// </summary>
        public string GL_Debit_Amount { get; set; }
        public string GL_Credit_Amount { get; set; }
        public string WO_Number { get; set; }
        public string WO_Equipment { get; set; }
        public string WO_Component { get; set; }
        public string WO_Contract { get; set; }
        public string WO_Sellprice { get; set; }
        public string Cost_Center { get; set; }
    }
}
