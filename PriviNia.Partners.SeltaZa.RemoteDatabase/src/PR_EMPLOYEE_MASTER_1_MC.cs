/*
 * Holds one row of the first employee master part, keyed by Company_Code together with
 * Employee_Code. Every value-typed column is nullable, so a row can leave the pay rate and all
 * dates empty instead of holding 0 or a default date.
 */
using System;
using PriviNia.Core.RecordProcessor;

namespace PriviNia.Partners.SeltaZa.RemoteDatabase
{
    /// <summary>
    /// Payroll employee master, first part. Employee_Code becomes the service database Code; the columns match the Employee model by name.
    /// </summary>
    public class PR_EMPLOYEE_MASTER_1_MC
    {
        [UniqueIdentifier]
        public string Company_Code { get; set; }

        /// <summary>
        /// Both Company_Code and Employee_Code carry UniqueIdentifier, so the same employee code in
        /// two companies gives two separate rows.
        /// </summary>
        [UniqueIdentifier]
        public string Employee_Code { get; set; }

        public string First_Name { get; set; }

        public string Middle_Name { get; set; }

        public string Last_Name { get; set; }

        public string Street_Address { get; set; }

        public string Address { get; set; }

        public string State { get; set; }

        public string Zip_Code { get; set; }

        public string Phone { get; set; }

        /// <summary>
        /// Nullable, so an employee with no pay rate reads null rather than 0, and sums over this
        /// column must handle null.
        /// </summary>
        public decimal? Annual_Pay_Rate { get; set; }

        public string Sex { get; set; }

        public DateTime? Effective_Date { get; set; }

        public string Title { get; set; }

        public string Employment_Status { get; set; }

        public string Employee_Work_Class { get; set; }

        public string Worker_Comp_Code { get; set; }

        /// <summary>
        /// Four numbered date slots, each nullable and each independent of the others.
        /// </summary>
        public DateTime? Employee_Date_List1 { get; set; }

        public DateTime? Employee_Date_List2 { get; set; }

        public DateTime? Employee_Date_List3 { get; set; }

        public DateTime? Employee_Date_List4 { get; set; }

        public string Cost_Center { get; set; }

        public string Race { get; set; }

        /// <summary>
        /// Department_Code and Supervisor_Code carry no UniqueIdentifier here, unlike in their own
        /// record classes, so many employees can share one value.
        /// </summary>
        public string Department_Code { get; set; }

        public string Union_Code { get; set; }

        public string Wage_Class { get; set; }

        public string Occupation { get; set; }

        public string Trade { get; set; }

        public string Supervisor_Code { get; set; }
    }
}
