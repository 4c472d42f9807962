/*
 * One department row naming the earnings and fringe expense accounts for a department code, plus
 * operator, date and time stamps.
 */
using System;

namespace PriviNia.Partners.Sage300Cre.Models.Timberline
{
    public class PrsSystemDepartment : Sage300CreBase
    {
        public string Department { get; set; }

        public string Department_Name { get; set; }

        public string Earnings_Expense_Account { get; set; }

        public string Fringe_Expense_Account { get; set; }

        public string Operator_Stamp { get; set; }

        public DateTime? Date_Stamp { get; set; }

        public string Time_Stamp { get; set; }
    }
}
