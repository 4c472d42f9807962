/*
 * Holds one service contract row. Company_Code, Contract_Number and Site_ID all carry
 * UniqueIdentifier, so one contract number can appear on several rows that differ only by site.
 */
using System;
using PriviNia.Core.RecordProcessor;

namespace PriviNia.Partners.SeltaZa.RemoteDatabase
{
    /// <summary>
    /// Service contracts; Contract_Number becomes the service database Code.
    /// </summary>
    public class SC_CONTRACT_MC
    {
        [UniqueIdentifier]
        public string Company_Code { get; set; }

        [UniqueIdentifier]
        public string Contract_Number { get; set; }

        public string Customer_Code { get; set; }

        /// <summary>
        /// Site_ID belongs to the key even though it is declared after Customer_Code, which itself
        /// is not marked.
        /// </summary>
        [UniqueIdentifier]
        public string Site_ID { get; set; }

        public string Description { get; set; }

        public DateTime? Begin_Date { get; set; }

        public DateTime? End_Date { get; set; }

        public string Status_Code { get; set; }

        public string Contract_Type { get; set; }

        /// <summary>
        /// Number_Of_Bill_Periods and Contract_Amount are non-nullable decimals, so they read 0
        /// when unset, unlike the nullable Begin_Date and End_Date.
        /// </summary>
        public decimal Number_Of_Bill_Periods { get; set; }

        public decimal Contract_Amount { get; set; }

        public string WO_Type { get; set; }

        public string Sales_Tax_Code { get; set; }

        public string Taxable_Flag { get; set; }

        public string Original_Contract { get; set; }
    }
}
