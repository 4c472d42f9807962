using Velrilin.Attachments.Spectrum.ConfigModels;
using GnetLogger;
using Newtonsoft.Json.Linq;
using System.Linq;
using Dapper;
using System.Data.SqlClient;
using System.Collections.Generic;
using Newtonsoft.Json;
using System;
using System.Data;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ar._1.change_request
{
    /// <summary>
    /// Serves the base class for bulk reads, and the upsert handler directly for lookups before and
    /// after a save.
    /// </summary>
    public class ChangeRequestDataReader : SpectrumDataReaderBase
    {
        #region SELECT QUERIES
        private const string HeaderSelectFields =
            @"SELECT  [Company_Code] [Company_Code],
                      [Customer_Code] [Customer_Code],
                      [Job_Number] [Job_Number],
                      [Change_Request_Number] [Change_Request_Number],
                      [Description] [Description],
                      [Status] [Status],
                      [Proceed_Submitted_Date] [Proceed_Submitted_Date],
                      [Proceed_Received_Date] [Proceed_Received_Date],
                      [Rough_Order_Of_Magnitude] [Rough_Order_Of_Magnitude],
                      [Quotation_Submitted_Date] [Quotation_Submitted_Date],
                      [Quotation_Due_Date] [Quotation_Due_Date],
                      [Submitted_Amount] [Submitted_Amount],
                      [Approved_Date] [Approved_Date],
                      [Approved_Amount] [Approved_Amount],
                      [Requested_Days] [Requested_Days],
                      [Approved_Days] [Approved_Days],
                      [Change_Order_Number] [Change_Order_Number],
                      [Cost_Reimbursable_Flag] [Cost_Reimbursable_Flag],
                      [Bill_Update_Flag] [Bill_Update_Flag],
                      [Revenue_Amount] [Revenue_Amount],
                      [Profit_Amount] [Profit_Amount],
                      [AP_Update_Flag] [AP_Update_Flag],
                      [Origination_Date] [Origination_Date],
                      [Total_Cost] [Total_Cost],
                      [Billed_As_CR_Flag] [Billed_As_CR_Flag],
                      [Application_Number] [Application_Number],
                      [Approved_Date_Year] [Approved_Date_Year],
                      [Approved_Date_Period] [Approved_Date_Period],
                      [Billing_Adjustment] [Billing_Adjustment],
                      [Fee_Percent] [Fee_Percent],
                      [Fee_Amount] [Fee_Amount],
                      [TransactionId] [TransactionId]
                      FROM [CR_CHNG_REQ_HDR_MC] WITH(NOLOCK) 
                      WHERE
                        Company_Code = @CompanyCode 
                        /*and*/
                      ORDER BY Company_Code, Customer_Code, Job_Number, Change_Request_Number ";

        /// <summary>
        /// Detail-line query. Because of the inner join, only lines that have a header are
        /// returned. The join is also why filters here must qualify columns with Lines., since both
        /// tables share the key column names.
        /// </summary>
        private const string DetailsSelectFields =
            @"SELECT Lines.[Company_Code] [Company_Code],
                  Lines.[Customer_Code] [Customer_Code],
                  Lines.[Job_Number] [Job_Number],
                  Lines.[Change_Request_Number] [Change_Request_Number],
                  Lines.[Sequence_Number] [Sequence_Number],
                  Lines.[Phase_Code] [Phase_Code],
                  Lines.[Cost_Type] [Cost_Type],
                  Lines.[Change_Request_Quantity] [Change_Request_Quantity],
                  Lines.[Change_Request_Hours] [Change_Request_Hours],
                  Lines.[Change_Request_Amount] [Change_Request_Amount],
                  Lines.[Subcontractor_Code] [Subcontractor_Code],
                  Lines.[Subcontract_Number] [Subcontract_Number],
                  Lines.[Bid_Item_Code] [Bid_Item_Code],
                  Lines.[Sub_Amount] [Sub_Amount],
                  Lines.[Add_On_Flag] [Add_On_Flag],
                  Lines.[Comments] [Comments]
                  FROM 
                    [CR_CHNG_REQ_CON_DET_MC] Lines WITH (NOLOCK) 
                    INNER JOIN [CR_CHNG_REQ_HDR_MC] Header WITH(NOLOCK) ON 
                        Header.Company_Code = Lines.Company_Code
                        AND Header.Customer_Code = Lines.Customer_Code
                        AND Header.Job_Number = Lines.Job_Number
                        AND Header.Change_Request_Number = Lines.Change_Request_Number
                  WHERE
                    Lines.Company_Code = @CompanyCode 
                    /*and*/
                  ORDER BY Lines.Company_Code, Lines.Customer_Code, Lines.Job_Number, Lines.Change_Request_Number ";

        #endregion

        #region ctor
        public ChangeRequestDataReader(SpectrumSystemConfig systemConfig, ILogger logger) : base(systemConfig, logger)
        {
        }
        #endregion

        #region overrides
        /// <summary>
        /// Like any iterator, this is deferred: the two queries run only once the caller starts
        /// enumerating.
        /// </summary>
        protected override IEnumerable<JToken> GetSpectrumObjects(SpectrumCompanyConfig systemConfigSpectrumCompanyConfig, IDbConnection connection)
        {
            var parameters = new { CompanyCode = systemConfigSpectrumCompanyConfig.CompanyCode };

            IEnumerable<JObject> headerRecords = QueryToJObjectEnumerable(HeaderSelectFields, parameters, connection);
            IEnumerable<JObject> childRecords = QueryToJObjectEnumerable(DetailsSelectFields, parameters, connection);

            // Each header gains a Change_Request_Details property built from its matching lines.
            var joinedRecords = JoinHeaderAndChild(headerRecords, childRecords);

            foreach (var joinedRecord in joinedRecords)
            {
                yield return joinedRecord;
            }
        }
        #endregion

        #region public methods
        /// <summary>
        /// Looks up one change request by company, customer, job and number, and returns null when
        /// no header matches.
        /// </summary>
        public JObject GetSingleRecord(string companyCode, string jobNumber, string customerCode, string changeRequestNumber)
        {
            using (var connection = new SqlConnection(GetSpectrumCompanyConfig(companyCode).ConnectionString))
            {
                // These header conditions can stay unqualified because the header query reads a
                // single table. LTRIM on both sides lets a left-padded stored value such as '
                // CR7' match 'CR7', and the reverse.
                string headerSelectFields = HeaderSelectFields
                                                .Replace("/*and*/", " AND LTRIM(Customer_Code) = LTRIM(@CustomerCode) AND LTRIM(Job_Number) = LTRIM(@JobNumber) AND LTRIM(Change_Request_Number) = LTRIM(@ChangeRequestNumber) ");

                // Same conditions, but prefixed with Lines. so they are not ambiguous against the
                // joined header table.
                string detailsSelectFields = DetailsSelectFields
                                                .Replace("/*and*/", " AND LTRIM(Lines.Customer_Code) = LTRIM(@CustomerCode) AND LTRIM(Lines.Job_Number) = LTRIM(@JobNumber) AND LTRIM(Lines.Change_Request_Number) = LTRIM(@ChangeRequestNumber) ");

                var parameters = new 
                { 
                    CompanyCode = companyCode, 
                    CustomerCode = customerCode, 
                    JobNumber = jobNumber,
                    ChangeRequestNumber = changeRequestNumber
                };

                IEnumerable<JObject> headerRecords = QueryToJObjectEnumerable(headerSelectFields, parameters, connection);
                IEnumerable<JObject> childRecords = QueryToJObjectEnumerable(detailsSelectFields, parameters, connection);

                // FirstOrDefault runs the join while the connection is still open inside the using
                // block.
                return JoinHeaderAndChild(headerRecords, childRecords).FirstOrDefault();
            }
        }

        /// <summary>
        /// Returns every change request for a customer and job. As an iterator, it opens no
        /// connection until enumerated, and each separate enumeration opens a new connection and
        /// reruns both queries. A caller that needs a fixed snapshot must therefore materialize it.
        /// </summary>
        public IEnumerable<JObject> GetRecords(string companyCode, string jobNumber, string customerCode)
        {
            var companyConfig = GetSpectrumCompanyConfig(companyCode);

            // Because the yield is inside the using, the connection stays open until enumeration
            // finishes or the enumerator is disposed.
            using (var connection = new SqlConnection(companyConfig.ConnectionString))
            {
                // Unlike GetSingleRecord, these filters have no request-number condition, which
                // leaves only the company, customer and job filter.
                string headerSelectFields = HeaderSelectFields
                                                .Replace("/*and*/", " AND LTRIM(Customer_Code) = LTRIM(@CustomerCode) AND LTRIM(Job_Number) = LTRIM(@JobNumber) ");

                string detailsSelectFields = DetailsSelectFields
                                                .Replace("/*and*/", " AND LTRIM(Lines.Customer_Code) = LTRIM(@CustomerCode) AND LTRIM(Lines.Job_Number) = LTRIM(@JobNumber) ");

                var parameters = new { CompanyCode = companyCode, CustomerCode = customerCode, JobNumber = jobNumber };

                IEnumerable<JObject> headerRecords = QueryToJObjectEnumerable(headerSelectFields, parameters, connection);
                IEnumerable<JObject> childRecords = QueryToJObjectEnumerable(detailsSelectFields, parameters, connection);

                var joinedRecords = JoinHeaderAndChild(headerRecords, childRecords);

                foreach (JObject record in joinedRecords)
                {
                    yield return record;
                }
            }
        }
        #endregion

        #region private methods
        /// <summary>
        /// Join settings: lines go under Change_Request_Details and are matched by MatchFn. The
        /// four key columns are listed for removal from each line because they duplicate the
        /// header's keys.
        /// </summary>
        private IEnumerable<JObject> JoinHeaderAndChild(IEnumerable<JObject> headerRecords, IEnumerable<JObject> childRecords)
        {
            var joinedRecords = JoinParentAndChildren(
                headerRecords, 
                new ChildForJoin
                {
                    Child = childRecords, 
                    ParentPropertyNameToCreate = "Change_Request_Details", 
                    ChildPropertiesToRemove = new string[] { "Company_Code", "Customer_Code", "Job_Number", "Change_Request_Number" },
                    Match = MatchFn
                }
            );

            return joinedRecords;
        }

        /// <summary>
        /// A line belongs to a header when all four keys compare equal, ignoring case under the
        /// current culture, with each key read through StringOrEmpty. No trimming happens here, so
        /// '  12' and '12' are different keys.
        /// </summary>
        private bool MatchFn(JObject p, JObject c)
        {
            return StringOrEmpty(p, "Company_Code").Equals(StringOrEmpty(c, "Company_Code"), StringComparison.CurrentCultureIgnoreCase) &&
                    StringOrEmpty(p, "Customer_Code").Equals(StringOrEmpty(c, "Customer_Code"), StringComparison.CurrentCultureIgnoreCase) &&
                    StringOrEmpty(p, "Job_Number").Equals(StringOrEmpty(c, "Job_Number"), StringComparison.CurrentCultureIgnoreCase) &&
                    StringOrEmpty(p, "Change_Request_Number").Equals(StringOrEmpty(c, "Change_Request_Number"), StringComparison.CurrentCultureIgnoreCase);
        }


        #endregion
    }
}
