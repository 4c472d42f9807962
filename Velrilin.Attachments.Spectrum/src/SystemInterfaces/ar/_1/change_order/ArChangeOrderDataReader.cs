using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.ConfigModels;
using Dapper;
using System.Linq;
using System;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ar._1.change_order
{
    /// <summary>
    /// Supplies the base reader with change-order objects. Every query here reads WITH (NOLOCK), so
    /// results can include rows from transactions that are not yet committed.
    /// </summary>
    public class ArChangeOrderDataReader : SpectrumDataReaderBase
    {
        #region SQL
        private const string HEADERS_SQL = 
            @"SELECT 
                Company_Code,
                RTRIM(Customer_Code) as Customer_Code,
                Job_Number,
                Change_Order_Number,
                CO_Type,
                Change_Order_Date,
                Description,
                Change_Order_Revenue_Amount,
                Profit,
                Unit_Of_Measure,
                Unit_Price,
                Quantity,
                Post_Flag,
                Executed_CO_Number ,
                Status_Code,
                Last_Revise_Date,
                Days_Increased,
                Application_Number ,
                Change_Order_Date_Year ,
                Change_Order_Date_Period ,
                Billing_Adjustment,
                Fee_Percent,
                Fee_Amount
            FROM CR_CHANGE_ORDER_HEADER_MC h with (NOLOCK)
            WHERE Company_Code = @CompanyCode
            /*and*/
            ORDER BY Company_Code, Customer_Code, Job_Number, Change_Order_Number";

        private const string REVENUES_SQL = 
            @"SELECT r.* 
                FROM CR_CHANGE_ORDER_HEADER_MC h with (NOLOCK)
                JOIN CR_CHANGE_ORDER_REVENUE_MC r with (NOLOCK) ON
                    h.Company_Code = r.Company_Code AND
                    h.Customer_Code = r.Customer_Code AND
                    h.Job_Number = r.Job_Number AND
                    h.Change_Order_Number = r.Change_Order_Number
                WHERE h.Company_Code = @CompanyCode
                /*and*/
                ORDER BY Company_Code, Customer_Code, Job_Number, Change_Order_Number";

        /// <summary>
        /// Same shape as the revenue query, but for note rows.
        /// </summary>
        private const string NOTES_SQL =
            @"SELECT n.* 
                FROM CR_CHANGE_ORDER_HEADER_MC h with (NOLOCK)
                JOIN CR_CHANGE_ORDER_NOTES_MC n with (NOLOCK) ON
                    h.Company_Code = n.Company_Code AND
                    h.Customer_Code = n.Customer_Code AND
                    h.Job_Number = n.Job_Number AND
                    h.Change_Order_Number = n.Change_Order_Number
                WHERE h.Company_Code = @CompanyCode
                /*and*/
                ORDER BY Company_Code, Customer_Code, Job_Number, Change_Order_Number";
        #endregion

        #region ctor
        public ArChangeOrderDataReader(SpectrumSystemConfig systemConfig, ILogger logger) : base(systemConfig, logger)
        {
            
        }
        #endregion

        #region overrides
        /// <summary>
        /// Builds the full set for one company. Because this is an iterator, none of its body runs
        /// until the caller starts enumerating, and that includes the three queries.
        /// </summary>
        protected override IEnumerable<JToken> GetSpectrumObjects(SpectrumCompanyConfig systemConfigSpectrumCompanyConfig, IDbConnection connection)
        {
            // One anonymous object feeds all three queries; its CompanyCode property supplies
            // @CompanyCode in each SQL text.
            var parameters = new { CompanyCode = systemConfigSpectrumCompanyConfig.CompanyCode };

            var headerRecords = QueryToJObjectEnumerable(HEADERS_SQL, parameters, connection);
            var revenueRecords = QueryToJObjectEnumerable(REVENUES_SQL, parameters, connection);
            var noteRecords = QueryToJObjectEnumerable(NOTES_SQL, parameters, connection);

            // Attaches each header's revenues and notes, then hands the headers back one at a
            // time.
            var joinedRecords = JoinHeaderAndChild(headerRecords, revenueRecords, noteRecords);

            foreach (var joinedRecord in joinedRecords)
            {
                yield return joinedRecord;
            }
        }

        /// <summary>
        /// Configures the shared parent/child join. Revenue rows go under a Revenues property and
        /// note rows under Notes, and both are matched by MatchFn. The four key columns are listed
        /// for removal from each child because they repeat the parent's keys.
        /// </summary>
        private IEnumerable<JObject> JoinHeaderAndChild(IEnumerable<JObject> headerRecords, IEnumerable<JObject> revenueRecords, IEnumerable<JObject> noteRecords)
        {
            var joinedRecords = JoinParentAndChildren(
                headerRecords, 
                new ChildForJoin
                {
                    Child = revenueRecords,
                    ParentPropertyNameToCreate = "Revenues",
                    ChildPropertiesToRemove = new string[] { "Company_Code", "Customer_Code", "Job_Number", "Change_Order_Number" },
                    Match = MatchFn
                },
                new ChildForJoin
                {
                    Child = noteRecords,
                    ParentPropertyNameToCreate = "Notes",
                    ChildPropertiesToRemove = new string[] { "Company_Code", "Customer_Code", "Job_Number", "Change_Order_Number" },
                    Match = MatchFn
                }
            );

            return joinedRecords;
        }

        /// <summary>
        /// A child belongs to a parent when Company_Code, Customer_Code, Job_Number and
        /// Change_Order_Number all compare equal, ignoring case under the current culture, so "abc"
        /// matches "ABC". Each key is read through StringOrEmpty on both sides.
        /// </summary>
        private bool MatchFn(JObject p, JObject c)
        {
            return StringOrEmpty(p, "Company_Code").Equals(StringOrEmpty(c, "Company_Code"), StringComparison.CurrentCultureIgnoreCase) &&
                    StringOrEmpty(p, "Customer_Code").Equals(StringOrEmpty(c, "Customer_Code"), StringComparison.CurrentCultureIgnoreCase) &&
                    StringOrEmpty(p, "Job_Number").Equals(StringOrEmpty(c, "Job_Number"), StringComparison.CurrentCultureIgnoreCase) &&
                    StringOrEmpty(p, "Change_Order_Number").Equals(StringOrEmpty(c, "Change_Order_Number"), StringComparison.CurrentCultureIgnoreCase);
        }
        #endregion

        #region Repository methods

        /// <summary>
        /// Proposes the next change-order number for a job and customer as one more than the
        /// highest existing number. For example, existing numbers 1, 2 and 5 give 6, and no rows
        /// give 1.
        /// </summary>
        internal int GetNextChangeOrderNumber(string companyCode, string jobNumber, string customerCode)
        {
            int changeOrderNumber = default(int);

            var nextChangeOrderNumber = 1;

            // The connection string comes from the named company's config, and the connection is
            // disposed when the block ends.
            using (var connection = new SqlConnection(GetSpectrumCompanyConfig(companyCode).ConnectionString))
            {
                var parameters = new
                {
                    CompanyCode = companyCode,
                    JobNumber = jobNumber,
                    CustomerCode = customerCode
                };

                // LTRIM on both sides lets padded column values match unpadded arguments, so '
                // J100' matches 'J100'.
                var sql = @"
                    SELECT Change_Order_Number
                    FROM CR_CHANGE_ORDER_HEADER_MC WITH (NOLOCK) 
                    WHERE Company_Code = @CompanyCode AND 
                        LTRIM(Job_Number) = LTRIM(@JobNumber) AND 
                        LTRIM(Customer_Code) = LTRIM(@CustomerCode)";

                // Reading as int? keeps null column values, which lets Max below skip them.
                var existingChangeOrderNumbers = connection.Query<int?>(sql, parameters);

                if (existingChangeOrderNumbers != null)
                {
                    // Max over int? returns null for no rows or only nulls, so ?? 0 makes the next
                    // number 1.
                    changeOrderNumber = existingChangeOrderNumbers.Max() ?? 0;

                    nextChangeOrderNumber = changeOrderNumber + 1;
                }
            }

            return nextChangeOrderNumber;
        }

        /// <summary>
        /// Returns one change order with its Revenues and Notes, or null when no header matches the
        /// four keys.
        /// </summary>
        internal JObject GetSingleChangeOrder(string companyCode, string jobNumber, string customerCode, string changeOrderNumber)
        {
            using (var connection = new SqlConnection(GetSpectrumCompanyConfig(companyCode).ConnectionString))
            {
                var parameters = new
                {
                    CompanyCode = companyCode,
                    JobNumber = jobNumber,
                    CustomerCode = customerCode,
                    ChangeOrderNumber = changeOrderNumber
                };

                // The conditions use the h alias, which all three queries give the header table,
                // so one clause fits each of them. LTRIM handles padded keys the same way
                // GetNextChangeOrderNumber does.
                var commonWhereClause = @"AND LTRIM(h.Job_Number) = LTRIM(@JobNumber) AND
                            LTRIM(h.Customer_Code) = LTRIM(@CustomerCode) AND
                            LTRIM(h.Change_Order_Number) = LTRIM(@ChangeOrderNumber)";

                var headerRecords = QueryToJObjectEnumerable(HEADERS_SQL.Replace("/*and*/", commonWhereClause), parameters, connection);
                var revenueRecords = QueryToJObjectEnumerable(REVENUES_SQL.Replace("/*and*/", commonWhereClause), parameters, connection);
                var noteRecords = QueryToJObjectEnumerable(NOTES_SQL.Replace("/*and*/", commonWhereClause), parameters, connection);
                
                var joinedRecords = JoinHeaderAndChild(headerRecords, revenueRecords, noteRecords);

                // FirstOrDefault enumerates the join while the connection is still open inside the
                // using block.
                return joinedRecords.FirstOrDefault();
            }
        }
        #endregion
    }
}
