using System;

namespace PriviNia.Partners.Sage300Cre.Odbc.Models.Timberline
{


    /// <summary>
    /// Department is the key but, unlike the certified-class key, is not DbReadOnly; only the three
    /// stamps are. Its width of 20 matches the Department columns on the employee and time-entry
    /// models.
    /// </summary>
    public class PrsSystemDepartment
    {
        /// <summary>
        /// Department character(20) 
        /// </summary>
        [UniqueIdentifier]
        public string Department { get; set; }

        /// <summary>
        /// Department_Name character(50) 
        /// </summary>
        public string Department_Name { get; set; }

        /// <summary>
        /// Earnings_Expense_Account character(30) 
        /// </summary>
        public string Earnings_Expense_Account { get; set; }

        /// <summary>
        /// Fringe_Expense_Account character(30) 
        /// </summary>
        public string Fringe_Expense_Account { get; set; }

        /// <summary>
        /// OperatorID character(20) 
        /// </summary>
        [DbReadOnly]
        public string Operator_Stamp { get; set; }

        /// <summary>
        /// LastModified date 
        /// </summary>
        [DbReadOnly]
        public DateTime? Date_Stamp { get; set; }

        /// <summary>
        /// LastModified time 
        /// </summary>
        [DbReadOnly]
        public TimeSpan? Time_Stamp { get; set; }

    }
}
