using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.ConfigModels;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ap._1.subcontract
{
    public class SubcontractDataReader : SpectrumDataReaderBase
    {
        private const string VN_SUBCONTRACT_MC = @"
        SELECT [Company_Code],
           [Vendor_Code],
           [Subcontract_Number],
           [Contract_Type],
           [Job_Number],
           [Comment_1],
           [Comment_2],
           [Original_Amount],
           [Current_Bill_Amount],
           [Current_Paid],
           [Discount_Taken],
           [Current_Balance],
           [Retention_Billed],
           [Retention_Paid],
           [Retention_Discount],
           [Retention_Balance],
           [Total_Billed],
           [Total_Paid],
           [Total_Discount_Taken],
           [Total_Balance],
           [Retention_Percent],
           [Status_Code],
           [Date_Issued],
           [Contact_Person],
           [Default_Phase_Code],
           [Default_Cost_Type],
           [Insurance_Cert_Flag],
           [Next_Payment_Number],
           [Unit_Price_Flag],
           [GL_Account],
           [Trade_Service],
           [Deselect_Flag],
           [Routing_Code1],
           [Routing_Code2],
           [Routing_Limit],
           [Sent_Date],
           [Date_Issued_Year],
           [Date_Issued_Period],
           [Pay_Override],
           [Pay_Terms],
           [Pay_Days],
           [Disc_Override],
           [Disc_Terms],
           [Disc_Days],
           [Disc_Perc],
           [Currency_Code],
           [Pay_When_Paid],
           [id],
           [Cost_Center]
        FROM [VN_SUBCONTRACT_MC] WITH (NOLOCK) 
        WHERE
            Company_Code = @CompanyCode 
            /*and*/
        ORDER BY Company_Code, Vendor_Code, Subcontract_Number";

        /// <summary>
        /// The inner join to the header view keeps only phase lines that have a header. The
        /// ordering matches the header query's key order.
        /// </summary>
        private const string VN_SUBCONTRACT_PHASE_MC = @"
        SELECT Lines.[Company_Code],
           Lines.[Vendor_Code],
           Lines.[Subcontract_Number],
           Lines.[Phase_Code],
           Lines.[Cost_Type],
           Lines.[Bid_Item_Number],
           Lines.[Bill_Description],
           Lines.[Unit_Of_Measure],
           Lines.[Unit_Price],
           Lines.[Original_Contract_Quantity],
           Lines.[Original_Contract_Amount],
           Lines.[Quantity_Billed_To_Date],
           Lines.[Amount_Billed_To_Date],
           Lines.[Retention_Flag],
           Lines.[Qty_Upd_Over],
           Lines.[id]
        FROM [VN_SUBCONTRACT_PHASE_MC] Lines WITH (NOLOCK)
        INNER JOIN [VN_SUBCONTRACT_MC] Header WITH (NOLOCK)
        ON Header.Company_Code = Lines.Company_Code
        AND Header.Vendor_Code = Lines.Vendor_Code
        AND Header.Subcontract_Number = Lines.Subcontract_Number
        WHERE
            Lines.Company_Code = @CompanyCode 
            /*and*/
        ORDER BY Lines.Company_Code, Lines.Vendor_Code, Lines.Subcontract_Number";

        /// <summary>
        /// Same join and placeholder pattern as the phase query, applied to the user-defined field
        /// rows.
        /// </summary>
        private const string VN_SUBCONTRACT_USR_FIELDS = @"
        SELECT Udf.[Company_Code],
           Udf.[Vendor_Code],
           Udf.[Subcontract_Number],
           Udf.[User_Def_Sequence],
           Udf.[Alpha_Field],
           Udf.[Date_Field],
           Udf.[Amount_Field]
        FROM [AP_SUBCONTRACT_USER_FIELDS_MC] Udf WITH (NOLOCK)
        INNER JOIN [VN_SUBCONTRACT_MC] Header WITH (NOLOCK)
        ON Header.Company_Code = Udf.Company_Code
        AND Header.Vendor_Code = Udf.Vendor_Code
        AND Header.Subcontract_Number = Udf.Subcontract_Number
        WHERE
            Udf.Company_Code = @CompanyCode 
            /*and*/
        ORDER BY Udf.Company_Code, Udf.Vendor_Code, Udf.Subcontract_Number";

        public SubcontractDataReader(SpectrumSystemConfig systemConfig, ILogger logger) : base(systemConfig, logger)
        {
        }

        /// <summary>
        /// This is an iterator, so no query runs until the caller starts enumerating. The
        /// connection must stay open until enumeration ends.
        /// </summary>
        protected override IEnumerable<JToken> GetSpectrumObjects(
            SpectrumCompanyConfig systemConfigSpectrumCompanyConfig, IDbConnection connection)
        {
            var dataToImport = new
            {
                CompanyCode = systemConfigSpectrumCompanyConfig.CompanyCode
            };
            var headers = QueryToJObjectEnumerable(VN_SUBCONTRACT_MC, dataToImport, connection);
            var phases = QueryToJObjectEnumerable(VN_SUBCONTRACT_PHASE_MC, dataToImport, connection);
            var udfs = QueryToJObjectEnumerable(VN_SUBCONTRACT_USR_FIELDS, dataToImport, connection);
            var joinedResult = JoinHeaderAndChild(headers, phases, udfs);
            foreach (var jObject in joinedResult) yield return jObject;
        }

        /// <summary>
        /// Opens its own connection for the company and disposes it when the method returns.
        /// </summary>
        public JObject GetSingleRecord(string companyCode, string vendorCode, string subcontractNumber)
        {
            using (var connection = GetOpenConnection(companyCode))
            {
                // LTRIM on both sides ignores leading spaces. " 1001" matches "1001", but trailing
                // spaces still count.
                var headersQuery = VN_SUBCONTRACT_MC.Replace("/*and*/",
                    " AND LTRIM(Vendor_Code) = LTRIM(@Vendor_Code) AND LTRIM(Subcontract_Number) = LTRIM(@Subcontract_Number) ");
                var childrenQuery = VN_SUBCONTRACT_PHASE_MC.Replace("/*and*/",
                    " AND LTRIM(Lines.Vendor_Code) = LTRIM(@Vendor_Code) AND LTRIM(Lines.Subcontract_Number) = LTRIM(@Subcontract_Number) ");
                var udfsQuery = VN_SUBCONTRACT_USR_FIELDS.Replace("/*and*/",
                    " AND LTRIM(Udf.Vendor_Code) = LTRIM(@Vendor_Code) AND LTRIM(Udf.Subcontract_Number) = LTRIM(@Subcontract_Number) ");
                var dataToImport = new
                {
                    CompanyCode = companyCode,
                    Vendor_Code = vendorCode,
                    Subcontract_Number = subcontractNumber
                };

                var headers = QueryToJObjectEnumerable(headersQuery, dataToImport, connection);
                var phases = QueryToJObjectEnumerable(childrenQuery, dataToImport, connection);
                var udfs = QueryToJObjectEnumerable(udfsQuery, dataToImport, connection);

                var joinedResult = JoinHeaderAndChild(headers, phases, udfs);
                // Returns null when no header matches.
                return joinedResult.FirstOrDefault();
            }
        }

        /// <summary>
        /// Nests phase lines under "Subcontract_Phase_Details" and user-defined rows under
        /// "__custom_objects". The three key columns are stripped from children because the parent
        /// already holds them.
        /// </summary>
        private IEnumerable<JObject> JoinHeaderAndChild(IEnumerable<JObject> headerRecords,
            IEnumerable<JObject> childRecords, IEnumerable<JObject> udfRecords)
        {
            return JoinParentAndChildren(headerRecords,
                childForJoin: new ChildForJoin
                {
                    Child = childRecords, ParentPropertyNameToCreate = "Subcontract_Phase_Details",
                    ChildPropertiesToRemove = new[] {"Company_Code", "Vendor_Code", "Subcontract_Number"},
                    Match = MatchFn
                },
                moreChildren: new ChildForJoin
                {
                    Child = udfRecords, ParentPropertyNameToCreate = "__custom_objects",
                    ChildPropertiesToRemove = new[] {"Company_Code", "Vendor_Code", "Subcontract_Number"},
                    Match = MatchFn
                });
        }

        /// <summary>
        /// Matches a child to a parent when all three key fields are equal, ignoring case under the
        /// current culture. For example, vendor "abc" matches "ABC".
        /// </summary>
        private bool MatchFn(JObject p, JObject c)
        {
            return StringOrEmpty(p, "Company_Code")
                       .Equals(StringOrEmpty(c, "Company_Code"), StringComparison.CurrentCultureIgnoreCase)
                   && StringOrEmpty(p, "Vendor_Code")
                       .Equals(StringOrEmpty(c, "Vendor_Code"), StringComparison.CurrentCultureIgnoreCase)
                   && StringOrEmpty(p, "Subcontract_Number")
                       .Equals(StringOrEmpty(c, "Subcontract_Number"), StringComparison.CurrentCultureIgnoreCase);
        }
    }
}
