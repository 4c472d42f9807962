/*
 * Holds one accounting-period row: the account prefix and its description, the fiscal entity
 * level, the period code and its ending date, and the fiscal ending date. It also holds twelve
 * current period-end dates plus the twelfth one from a year earlier.
 */
using System;

namespace Velrilin.Attachments.Sage300.DataAccess.DatabaseModels
{
    public class AccountingPeriodFromDb
    {
        public int Account_Prefix_A { get; set; }

        public string Account_Prefix_A_Description { get; set; }

        public string Fiscal_Entity_Level { get; set; }

        public DateTime Period_Ending_Date { get; set; }

        public int Period_Code { get; set; }

        public DateTime Fiscal_Ending_Date { get; set; }

        /// <summary>
        /// The twelve Period_End_N__Current values are separate properties rather than a
        /// collection, so code reading them has to name each one.
        /// </summary>
        public DateTime Period_End_1__Current { get; set; }

        public DateTime Period_End_2__Current { get; set; }

        public DateTime Period_End_3__Current { get; set; }

        public DateTime Period_End_4__Current { get; set; }

        public DateTime Period_End_5__Current { get; set; }

        public DateTime Period_End_6__Current { get; set; }

        public DateTime Period_End_7__Current { get; set; }

        public DateTime Period_End_8__Current { get; set; }

        public DateTime Period_End_9__Current { get; set; }

        public DateTime Period_End_10__Current { get; set; }

        public DateTime Period_End_11__Current { get; set; }

        public DateTime Period_End_12__Current { get; set; }

        public DateTime Period_End_12__1_Yr_Ago { get; set; }

    }
}
