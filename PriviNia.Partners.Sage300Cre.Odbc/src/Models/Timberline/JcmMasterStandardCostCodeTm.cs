using System;

namespace PriviNia.Partners.Sage300Cre.Odbc.Models.Timberline
{
    /// <summary>
    /// Cost-code row keyed on Cost_Code alone. Nothing here is marked DbReadOnly, so
    /// Operator_Stamp, Date_Stamp and Time_Stamp are mapped like any other column. Dapper matches
    /// columns to properties by name, so every property name must stay exactly as written.
    /// Category_1 to Category_12 pair with Unit_Description_1 to Unit_Description_12 by their
    /// suffix, at 30 and 20 characters. That makes twenty-four properties, and all of them must be
    /// listed when a query names columns. Group_Cost_Code, Send_Cost_to_Billings and
    /// Use_Employee_Work_State are plain int. A fresh instance therefore carries 0 in them and
    /// cannot express a missing value. Cost_Code is 15 characters, the same width as JC_Cost_Code
    /// and EQ_Cost_Code in the employee and time-entry models. Nothing here checks a string against
    /// its declared width. The modified moment is split across Date_Stamp and the TimeSpan?
    /// Time_Stamp, so a full value needs both, as Date_Stamp.Value.Date + Time_Stamp.Value.
    /// </summary>
    public class JcmMasterStandardCostCodeTm
    {
        /// <summary>
        /// Cost code character(15) 
        /// </summary>
        [UniqueIdentifier]
        public string Cost_Code { get; set; }

        /// <summary>
        /// Description character(50) 
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Group_Cost_Code integer 
        /// </summary>
        public int Group_Cost_Code { get; set; }

        /// <summary>
        /// Accumulate_As character(1) 
        /// </summary>
        public string Accumulate_As { get; set; }

        /// <summary>
        /// Cost_Account_A character(30) 
        /// </summary>
        public string Cost_Account_A { get; set; }

        /// <summary>
        /// Cost_Account_B character(30) 
        /// </summary>
        public string Cost_Account_B { get; set; }

        /// <summary>
        /// Cost_Account_C character(30) 
        /// </summary>
        public string Cost_Account_C { get; set; }

        /// <summary>
        /// Overhead_Table character(30) 
        /// </summary>
        public string Overhead_Table { get; set; }

        /// <summary>
        /// Production_Unit_Desc character(20) 
        /// </summary>
        public string Production_Unit_Desc { get; set; }

        /// <summary>
        /// Cost_Unit_Description character(20) 
        /// </summary>
        public string Cost_Unit_Description { get; set; }

        /// <summary>
        /// Send_Cost_to_Billings integer 
        /// </summary>
        public int Send_Cost_to_Billings { get; set; }

        /// <summary>
        /// Use_Employee_Work_State integer 
        /// </summary>
        public int Use_Employee_Work_State { get; set; }

        /// <summary>
        /// Exempt_Status character(20) 
        /// </summary>
        public string Exempt_Status { get; set; }

        /// <summary>
        /// Category_1 character(30) 
        /// </summary>
        public string Category_1 { get; set; }

        /// <summary>
        /// Unit_Description_1 character(20) 
        /// </summary>
        public string Unit_Description_1 { get; set; }

        /// <summary>
        /// Category_2 character(30) 
        /// </summary>
        public string Category_2 { get; set; }

        /// <summary>
        /// Unit_Description_2 character(20) 
        /// </summary>
        public string Unit_Description_2 { get; set; }

        /// <summary>
        /// Category_3 character(30) 
        /// </summary>
        public string Category_3 { get; set; }

        /// <summary>
        /// Unit_Description_3 character(20) 
        /// </summary>
        public string Unit_Description_3 { get; set; }

        /// <summary>
        /// Category_4 character(30) 
        /// </summary>
        public string Category_4 { get; set; }

        /// <summary>
        /// Unit_Description_4 character(20) 
        /// </summary>
        public string Unit_Description_4 { get; set; }

        /// <summary>
        /// Category_5 character(30) 
        /// </summary>
        public string Category_5 { get; set; }

        /// <summary>
        /// Unit_Description_5 character(20) 
        /// </summary>
        public string Unit_Description_5 { get; set; }

        /// <summary>
        /// Category_6 character(30) 
        /// </summary>
        public string Category_6 { get; set; }

        /// <summary>
        /// Unit_Description_6 character(20) 
        /// </summary>
        public string Unit_Description_6 { get; set; }

        /// <summary>
        /// Category_7 character(30) 
        /// </summary>
        public string Category_7 { get; set; }

        /// <summary>
        /// Unit_Description_7 character(20) 
        /// </summary>
        public string Unit_Description_7 { get; set; }

        /// <summary>
        /// Category_8 character(30) 
        /// </summary>
        public string Category_8 { get; set; }

        /// <summary>
        /// Unit_Description_8 character(20) 
        /// </summary>
        public string Unit_Description_8 { get; set; }

        /// <summary>
        /// Category_9 character(30) 
        /// </summary>
        public string Category_9 { get; set; }

        /// <summary>
        /// Unit_Description_9 character(20) 
        /// </summary>
        public string Unit_Description_9 { get; set; }

        /// <summary>
        /// Category_10 character(30) 
        /// </summary>
        public string Category_10 { get; set; }

        /// <summary>
        /// Unit_Description_10 character(20) 
        /// </summary>
        public string Unit_Description_10 { get; set; }

        /// <summary>
        /// Category_11 character(30) 
        /// </summary>
        public string Category_11 { get; set; }

        /// <summary>
        /// Unit_Description_11 character(20) 
        /// </summary>
        public string Unit_Description_11 { get; set; }

        /// <summary>
        /// Category_12 character(30) 
        /// </summary>
        public string Category_12 { get; set; }

        /// <summary>
        /// Unit_Description_12 character(20) 
        /// </summary>
        public string Unit_Description_12 { get; set; }

        /// <summary>
        /// OperatorID character(20) 
        /// </summary>
        public string Operator_Stamp { get; set; }

        /// <summary>
        /// LastModified date 
        /// </summary>
        public DateTime? Date_Stamp { get; set; }

        /// <summary>
        /// LastModified time 
        /// </summary>
        public TimeSpan? Time_Stamp { get; set; }

    }
}
