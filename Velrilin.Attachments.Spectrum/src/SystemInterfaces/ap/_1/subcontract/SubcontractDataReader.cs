using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using GnetLogger;

using Newtonsoft.Json.Linq;

using Velrilin.Attachments.Spectrum.ConfigModels;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ap._1.subcontract
{
    /// <summary>
    /// A utility class for fetching Spectrum Subcontract objects. 
    /// </summary>
    public class SubcontractDataReader : SpectrumDataReaderBase
    {
        /// <summary>
        /// SELECT all records for the system based on CompanyCode.
        /// </summary>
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
        /// SELECT all subcontract phase records for the system based on CompanyCode.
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
        /// SELECT all subcontract user defined fields for the system based on CompanyCode.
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

        /// <summary>
        /// Creates a reader for Spectrum subcontracts.
        /// </summary>
        /// <param name="systemConfig"></param>
        /// <param name="logger"></param>
        public SubcontractDataReader(SpectrumSystemConfig systemConfig, ILogger logger) : base(systemConfig, logger)
        {
        }

        /// <summary>
        /// Returns a sequence of Subcontracts queried from the Spectrum database with the provided <paramref name="systemConfigSpectrumCompanyConfig" />.
        /// </summary>
        /// <param name="systemConfigSpectrumCompanyConfig"></param>
        /// <param name="connection"></param>
        protected override IEnumerable<JToken> GetSpectrumObjects(SpectrumCompanyConfig systemConfigSpectrumCompanyConfig, IDbConnection connection)
        {
            var queryParameters = new { CompanyCode = systemConfigSpectrumCompanyConfig.CompanyCode };
            // Each query reads WITH (NOLOCK), so rows can include uncommitted changes, and the
            // three sets are separate reads on the same connection.
            var subcontractHeaders = QueryToJObjectEnumerable(VN_SUBCONTRACT_MC, queryParameters, connection);
            var subcontractPhases = QueryToJObjectEnumerable(VN_SUBCONTRACT_PHASE_MC, queryParameters, connection);
            var subcontractUdf = QueryToJObjectEnumerable(VN_SUBCONTRACT_USR_FIELDS, queryParameters, connection);
            // The header rows drive the join, and the phase and user-field rows are attached to
            // them.
            var joinedJObject = JoinHeaderAndChild(subcontractHeaders, subcontractPhases, subcontractUdf);
            foreach (var invoice in joinedJObject)
            {
                yield return invoice;
            }
        }

        /// <summary>
        /// Returns a single Subcontract object queried from the Spectrum database with the provided <paramref name="companyCode" />.
        /// </summary>
        /// <param name="companyCode"></param>
        /// <param name="vendorCode"></param>
        /// <param name="subcontractNumber"></param>
        /// <returns>The matching subcontract, or null if none is found.</returns>
        public JObject GetSingleRecord(string companyCode, string vendorCode, string subcontractNumber)
        {
            // The connection is opened for the given company and disposed when the method returns,
            // after the return expression has already pulled its result.
            using var connection = GetOpenConnection(companyCode);

            // The reason we resort to string replacement is because the whole query can be
            // parameterized. Except for the parameter filters.
            var queryVnSubcontractMc = VN_SUBCONTRACT_MC.Replace(
                "/*and*/",
                " AND LTRIM(Vendor_Code) = LTRIM(@Vendor_Code) AND LTRIM(Subcontract_Number) = LTRIM(@Subcontract_Number) ");
            // Only fixed SQL text is spliced in; the values stay bound parameters. LTRIM on both
            // sides ignores leading blanks, so a stored vendor code V100 with leading spaces
            // matches V100 passed without them.
            var queryVnSubcontractPhaseMc = VN_SUBCONTRACT_PHASE_MC.Replace(
                "/*and*/",
                " AND LTRIM(Lines.Vendor_Code) = LTRIM(@Vendor_Code) AND LTRIM(Lines.Subcontract_Number) = LTRIM(@Subcontract_Number) ");
            var queryVnSubcontractUdf = VN_SUBCONTRACT_USR_FIELDS.Replace(
                "/*and*/",
                " AND LTRIM(Udf.Vendor_Code) = LTRIM(@Vendor_Code) AND LTRIM(Udf.Subcontract_Number) = LTRIM(@Subcontract_Number) ");
            // Property names must match the @ placeholders: CompanyCode for the base filter, and
            // the underscore names for the spliced filters.
            var queryParameters = new
            {
                CompanyCode = companyCode,
                Vendor_Code = vendorCode,
                Subcontract_Number = subcontractNumber
            };
            // All three filtered queries share the same parameters, so phase lines and user-field
            // rows are limited to the same subcontract as the header.
            var subcontractHeaders = QueryToJObjectEnumerable(queryVnSubcontractMc, queryParameters, connection);
            var subcontractPhases = QueryToJObjectEnumerable(queryVnSubcontractPhaseMc, queryParameters, connection);
            var subcontractUdf = QueryToJObjectEnumerable(queryVnSubcontractUdf, queryParameters, connection);
            // Returns null when no header matches. If LTRIM lets several headers match, the first
            // in ORDER BY order is returned and the rest are dropped.
            return JoinHeaderAndChild(subcontractHeaders, subcontractPhases, subcontractUdf).FirstOrDefault();
        }

        /// <summary>
        /// Configures the two child sets for the base join. Phase lines go under
        /// Subcontract_Phase_Details and user-field rows under __custom_objects.
        /// </summary>
        private IEnumerable<JObject> JoinHeaderAndChild(
            IEnumerable<JObject> headerRecords, IEnumerable<JObject> childRecords, IEnumerable<JObject> udfRecords)
        {
            // The three key columns are listed for removal from each child because the header
            // already carries them. Both children use the same MatchFn.
            return JoinParentAndChildren(
                headerRecords,
                new ChildForJoin
                {
                    Child = childRecords,
                    ParentPropertyNameToCreate = "Subcontract_Phase_Details",
                    ChildPropertiesToRemove = new[] { "Company_Code", "Vendor_Code", "Subcontract_Number" },
                    Match = MatchFn
                },
                new ChildForJoin
                {
                    Child = udfRecords,
                    ParentPropertyNameToCreate = "__custom_objects",
                    ChildPropertiesToRemove = new[] { "Company_Code", "Vendor_Code", "Subcontract_Number" },
                    Match = MatchFn
                }
            );
        }

        /// <summary>
        /// Compares the two records on company, vendor and subcontract number, ignoring case under
        /// the current culture. Example: 01, v100, sc-7 matches 01, V100, SC-7.
        /// </summary>
        private bool MatchFn(JObject p, JObject c)
        {
            // The && chain stops at the first column that differs, checking company, then vendor,
            // then subcontract number.
            return StringOrEmpty(p, "Company_Code").Equals(StringOrEmpty(c, "Company_Code"), StringComparison.CurrentCultureIgnoreCase) &&
                   StringOrEmpty(p, "Vendor_Code").Equals(StringOrEmpty(c, "Vendor_Code"), StringComparison.CurrentCultureIgnoreCase) &&
                   StringOrEmpty(p, "Subcontract_Number").Equals(StringOrEmpty(c, "Subcontract_Number"), StringComparison.CurrentCultureIgnoreCase);
        }
    }
}
