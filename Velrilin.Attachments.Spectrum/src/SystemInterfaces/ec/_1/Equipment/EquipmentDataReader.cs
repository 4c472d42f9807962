/*
 * Reads Spectrum equipment master rows from SQL Server and attaches each item's user-defined
 * fields to it as a nested property. Two queries share one WHERE clause: one selects the master
 * columns, the other selects user-defined field rows joined to their prompt setup.
 * JoinParentAndChildren then pairs children to parents with a match on Company_Code and
 * Equipment_Code. GetSpectrumObjects reads a whole company on a connection the caller supplies.
 * GetSingleEquipment opens its own connection to read one item, as the add handler does after a
 * successful add.
 */
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Linq;

using Velrilin.Attachments.Spectrum.ConfigModels;

using GnetLogger;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ec._1.Equipment
{
    /// <summary>
    /// The base class supplies QueryToJObjectEnumerable, JoinParentAndChildren and
    /// GetSpectrumCompanyConfig. GetSpectrumObjects is its override point.
    /// </summary>
    public class EquipmentDataReader : SpectrumDataReaderBase
    {
        public EquipmentDataReader(SpectrumSystemConfig systemConfig, ILogger logger) : base(systemConfig, logger)
        {
        }

        protected override IEnumerable<JToken> GetSpectrumObjects(SpectrumCompanyConfig systemConfigSpectrumCompanyConfig, IDbConnection connection)
        {
            return GetEquipmentWithUserDefs(" WHERE m.Company_Code = @CompanyCode ", new {CompanyCode = systemConfigSpectrumCompanyConfig.CompanyCode}, connection);
        }

        /// <summary>
        /// Looks up the company's ConnectionString through GetSpectrumCompanyConfig and opens a
        /// fresh SqlConnection. It returns the first joined row, or null when no equipment matches
        /// both codes.
        /// </summary>
        public JToken GetSingleEquipment(string companyCode, string equipmentCode)
        {
            using (var connection = new SqlConnection(GetSpectrumCompanyConfig(companyCode).ConnectionString))
            {
                // FirstOrDefault runs inside the using block, so the query is evaluated while the
                // connection is still open.
                return GetEquipmentWithUserDefs(" WHERE m.Company_Code = @CompanyCode AND m.Equipment_Code = @EquipmentCode ", new { CompanyCode = companyCode, EquipmentCode = equipmentCode }, connection).FirstOrDefault();
            }
        }

        private IEnumerable<JToken> GetEquipmentWithUserDefs( string whereClause, object queryParameters, IDbConnection connection)
        {
            // Two separate queries on the same connection, one for the master rows and one for the
            // user-defined rows. The same parameter object is bound to both.
            var equipment = this.GetEquipmentWithoutUserDefs(whereClause, queryParameters, connection);
            var userDefs = this.GetUserDefs(whereClause, queryParameters, connection);

            // Parents gain a "__custom_objects" property built from their matching children. Match
            // uses JToken.DeepEquals, so both value and token type must agree. For example, a
            // parent with Company_Code "1" and Equipment_Code "EX-01" takes every user-defined row
            // carrying those same two values, and a row for "EX-02" is left out.
            var join = new ChildForJoin
            {
                Child = userDefs,
                ParentPropertyNameToCreate = "__custom_objects",
                ChildPropertiesToRemove = new string[] { "Company_Code, Equipment_Code" },
                Match = (p, c) => JToken.DeepEquals(p["Company_Code"], c["Company_Code"]) && JToken.DeepEquals(p["Equipment_Code"], c["Equipment_Code"])
            };
            
            return this.JoinParentAndChildren(equipment, join);
        }

        /// <summary>
        /// Returns one JObject per master row, ordered by Company_Code then Equipment_Code.
        /// </summary>
        private IEnumerable<JObject> GetEquipmentWithoutUserDefs( string whereClause, object parameters, IDbConnection connection)
        {
            // Most columns keep their names. The eight numbered rate groups are renamed by period,
            // in the order 1 Hourly, 2 Daily, 3 Weekly, 4 Monthly, so Stand_By_Rate3 becomes
            // Stand_By_Rate_Weekly. WITH (NOLOCK) reads without shared locks and can see
            // uncommitted rows. whereClause is joined into the text; the only callers are this
            // class's own constant clauses, with values bound as parameters.
            var sql = @"SELECT 
                    [Company_Code] [Company_Code],
                    [Equipment_Code] [Equipment_Code],
                    [Equipment_Type] [Equipment_Type],
                    [Description] [Description],
                    [Year] [Year],
                    [Equipment_Make] [Equipment_Make],
                    [Equipment_Model] [Equipment_Model],
                    [License_Number] [License_Number],
                    [On_Road_Code] [On_Road_Code],
                    [Meter_Type] [Meter_Type],
                    [Fuel_Oil_Code] [Fuel_Oil_Code],
                    [Capacity] [Capacity],
                    [Owned_Flag] [Owned_Flag],
                    [New_Code] [New_Code],
                    [Last_Job] [Last_Job],
                    [PM_Code] [PM_Code],
                    [Purchase_Date] [Purchase_Date],
                    [Entry_Date] [Entry_Date],
                    [Purchase_Cost] [Purchase_Cost],
                    [Insurance_Cost_Per_Year] [Insurance_Cost_Per_Year],
                    [License_Per_Year] [License_Per_Year],
                    [Depreciation_Cost] [Depreciation_Cost],
                    [Engine_Make] [Engine_Make],
                    [Engine_Model] [Engine_Model],
                    [Transmission_Make] [Transmission_Make],
                    [Transmission_Model] [Transmission_Model],
                    [Power_Axle_Make] [Power_Axle_Make],
                    [Power_Axle_Model] [Power_Axle_Model],
                    [Number_Of_Axles] [Number_Of_Axles],
                    [Number_Of_Tires] [Number_Of_Tires],
                    [Front_Tire_Size] [Front_Tire_Size],
                    [Rear_Tire_Size] [Rear_Tire_Size],
                    [Resident_State_Permit] [Resident_State_Permit],
                    [Work_State_Permit] [Work_State_Permit],
                    [Gross_Weight] [Gross_Weight],
                    [Scale_Weight] [Scale_Weight],
                    [Rate_Per_Hour] [Rate_Per_Hour],
                    [Rate_Per_Day] [Rate_Per_Day],
                    [Rate_Per_Week] [Rate_Per_Week],
                    [Rate_Per_Month] [Rate_Per_Month],
                    [Hourly_Rental_Rate] [Hourly_Rental_Rate],
                    [Daily_Rental_Rate] [Daily_Rental_Rate],
                    [Weekly_Rental_Rate] [Weekly_Rental_Rate],
                    [Monthly_Rental_Rate] [Monthly_Rental_Rate],
                    [Serial_Number] [Serial_Number],
                    [Depreciation_Method] [Depreciation_Method],
                    [Last_Meter] [Last_Meter],
                    [Wage_Code] [Wage_Code],
                    [Union_Code] [Union_Code],
                    [Expiration_Date] [Expiration_Date],
                    [Filter_Names1] [Filter_Names1],
                    [Filter_Names2] [Filter_Names2],
                    [Filter_Names3] [Filter_Names3],
                    [Filter_Names4] [Filter_Names4],
                    [Filter_Names5] [Filter_Names5],
                    [Filter_Names6] [Filter_Names6],
                    [Filter_Names7] [Filter_Names7],
                    [Filter_Names8] [Filter_Names8],
                    [Filter_Names9] [Filter_Names9],
                    [Billing_Rate_Code] [Billing_Rate_Code],
                    [Purchased_From] [Purchased_From],
                    [State_Licensed] [State_Licensed],
                    [Last_Meter_Date] [Last_Meter_Date],
                    [Equipment_Status] [Equipment_Status],
                    [Yard_Code] [Yard_Code],
                    [Division_Code] [Division_Code],
                    [Job_Operating_Rate_List1] [Job_Operating_Rate_Hourly],
                    [Job_Operating_Rate_List2] [Job_Operating_Rate_Daily],
                    [Job_Operating_Rate_List3] [Job_Operating_Rate_Weekly],
                    [Job_Operating_Rate_List4] [Job_Operating_Rate_Monthly],
                    [Stand_By_Rate1] [Stand_By_Rate_Hourly],
                    [Stand_By_Rate2] [Stand_By_Rate_Daily],
                    [Stand_By_Rate3] [Stand_By_Rate_Weekly],
                    [Stand_By_Rate4] [Stand_By_Rate_Monthly],
                    [Rent_Operating_Rate_List1] [Rent_Operating_Rate_Hourly],
                    [Rent_Operating_Rate_List2] [Rent_Operating_Rate_Daily],
                    [Rent_Operating_Rate_List3] [Rent_Operating_Rate_Weekly],
                    [Rent_Operating_Rate_List4] [Rent_Operating_Rate_Monthly],
                    [Rental_Stand_By_Rate1] [Rental_Stand_By_Rate_Hourly],
                    [Rental_Stand_By_Rate2] [Rental_Stand_By_Rate_Daily],
                    [Rental_Stand_By_Rate3] [Rental_Stand_By_Rate_Weekly],
                    [Rental_Stand_By_Rate4] [Rental_Stand_By_Rate_Monthly],
                    [Location] [Location],
                    [Equipment_Requisition_Number] [Equipment_Requisition_Number],
                    [Sequence] [Sequence],
                    [Previous_Status] [Previous_Status],
                    [Cost_Center] [Cost_Center],
                    [Equipment_RFID] [Equipment_RFID],
                    [Equipment_GPS] [Equipment_GPS],
                    [Equipment_Meter_Type2] [Equipment_Meter_Type2],
                    [Equipment_Meter_Type3] [Equipment_Meter_Type3],
                    [Equipment_Meter_Type4] [Equipment_Meter_Type4],
                    [Equipment_Meter_Desc1] [Equipment_Meter_Desc1],
                    [Equipment_Meter_Desc2] [Equipment_Meter_Desc2],
                    [Equipment_Meter_Desc3] [Equipment_Meter_Desc3],
                    [Equipment_Meter_Desc4] [Equipment_Meter_Desc4],
                    [Equipment_Engine_Yr] [Equipment_Engine_Yr],
                    [Equipment_Trans_Yr] [Equipment_Trans_Yr],
                    [Equipment_Power_Axle1_Yr] [Equipment_Power_Axle1_Yr],
                    [Equipment_Power_Axle2_Yr] [Equipment_Power_Axle2_Yr],
                    [Equipment_Power_Axle2_Make] [Equipment_Power_Axle2_Make],
                    [Equipment_Power_Axle2_Model] [Equipment_Power_Axle2_Model],
                    [Equipment_Power_Axle3_Yr] [Equipment_Power_Axle3_Yr],
                    [Equipment_Power_Axle3_Make] [Equipment_Power_Axle3_Make],
                    [Equipment_Power_Axle3_Model] [Equipment_Power_Axle3_Model],
                    [Equipment_Height] [Equipment_Height],
                    [Equipment_Width] [Equipment_Width],
                    [Equipment_Length] [Equipment_Length],
                    [Equipment_Dim_UOM] [Equipment_Dim_UOM],
                    [Equipment_Weight_UOM] [Equipment_Weight_UOM],
                    [Equipment_Weight_Class] [Equipment_Weight_Class],
                    [Equipment_Retired] [Equipment_Retired],
                    [Equipment_Sold] [Equipment_Sold],
                    [Equipment_Sell_Price] [Equipment_Sell_Price],
                    [Equipment_Sell_Date] [Equipment_Sell_Date],
                    [Equipment_Sell_To] [Equipment_Sell_To],
                    [Equipment_Picture] [Equipment_Picture],
                    [Market_Value] [Market_Value],
                    [id] [id]
                FROM 
                    [EC_EQUIPMENT_MASTER_MC] m WITH (NOLOCK)
                " + whereClause + @"
                ORDER BY 
                    Company_Code, 
                    Equipment_Code";

            // The SQL and the parameter object go to the base helper, which yields the rows as
            // JObjects.
            return QueryToJObjectEnumerable(sql, parameters, connection);
        }

        /// <summary>
        /// Returns one row per user-defined field value, ordered by company, equipment and
        /// User_Def_Sequence.
        /// </summary>
        private IEnumerable<JObject> GetUserDefs(string whereClause, object parameters, IDbConnection connection)
        {
            // VALUE and Prompt come from whichever prompt the setup row defines. A text Prompt is
            // checked first, then Date_Prompt, then Amount_Prompt. Dates are converted with style
            // 127 (ISO 8601) and amounts are cast to varchar. For example, an empty Prompt with
            // Date_Prompt set returns Date_Field as ISO text and Date_Prompt as the Prompt. With
            // no setup row, the LEFT JOIN gives NULLs, LEN(NULL) > 0 is not true, and both columns
            // are NULL. Setup rows match on company 'ALL' or the same company. If both kinds exist
            // for one sequence, that field appears twice.
            var sql = @"SELECT 
                    m.Company_Code,  
                    m.Equipment_Code,
                    m.User_Def_Sequence,
                    CASE 
                        WHEN LEN(us.Prompt) > 0 THEN m.Alpha_Field 
                        WHEN LEN(us.Date_Prompt) > 0 THEN CONVERT(VARCHAR, m.Date_Field, 127) 
                        WHEN LEN(us.Amount_Prompt) > 0 THEN cast(m.Amount_Field as varchar) 
                        ELSE NULL 
                    END AS [VALUE],
                    CASE 
                        WHEN LEN(us.Prompt) > 0 THEN us.Prompt 
                        WHEN LEN(us.Date_Prompt) > 0 THEN us.Date_Prompt
                        WHEN LEN(us.Amount_Prompt) > 0 THEN us.Amount_Prompt 
                        ELSE NULL 
                    END AS Prompt,
                    us.Sequence,
                    us.Display_Mask
                FROM 
                    EC_EQUIPMENT_MASTER_MC mc WITH (NOLOCK)
                    INNER JOIN EC_EQP_USER_DEF_FLDS_MC m WITH (NOLOCK) ON mc.Company_code = m.Company_Code AND mc.Equipment_Code = m.Equipment_Code
                    LEFT OUTER JOIN PA_USER_FIELDS_SETUP_U_MC us WITH (NOLOCK) ON 
                        m.User_Def_Sequence = us.User_Def_Sequence and Entry_type = 'EQUIP' AND 
                        (us.Company_Code = 'ALL' or m.Company_Code = us.Company_Code)
                " + whereClause + @"
                ORDER BY 
                    m.Company_Code, 
                    m.Equipment_Code, 
                    m.User_Def_Sequence";

            // The INNER JOIN with the master table limits results to user-defined rows whose
            // equipment exists in EC_EQUIPMENT_MASTER_MC.
            return QueryToJObjectEnumerable(sql, parameters, connection);
            
        }
    }
}
