/*
 * Reads unposted cash receipts and their detail lines, and nests each receipt's details under
 * "Cash_Receipt_Details". Both query templates share a {0} slot for extra WHERE conditions.
 * GetSpectrumObjects leaves that slot empty to read every receipt of the company, and
 * GetSingleReceipt fills it with transaction and reference filters, plus a customer filter when
 * one is given. In both paths the parent and child results go to JoinParentAndChildren with a
 * match on four trimmed key columns.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Dapper;
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.ConfigModels;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ar._1.unposted_receipts
{
    public class UnpostedCashReceiptsDataReader : SpectrumDataReaderBase
    {
        /// <summary>
        /// string.Format fills {0} with extra conditions, so any text placed there must be empty or
        /// start with AND.
        /// </summary>
        readonly string PARENT_QUERY = @"
            SELECT * 
            FROM CR_CASH_RECEIPT_TRAN_MC WITH (NOLOCK)
            WHERE Company_Code = @CompanyCode {0}
            ORDER BY Company_Code, Customer_Code, Transaction_Code, Reference_Number";
        
        /// <summary>
        /// The child query gets the same {0} text as the parent query, so both read rows for the
        /// same receipt keys.
        /// </summary>
        readonly string CHILD_QUERY = @"
            SELECT * 
            FROM CR_CASH_RECEIPT_TRAN_DET_MC WITH (NOLOCK)
            WHERE Company_Code = @CompanyCode {0}
            ORDER BY Company_Code, Customer_Code, Transaction_Code, Reference_Number, Invoice_Reference_Date, Invoice_Number, Invoice_Type";
        
        public UnpostedCashReceiptsDataReader(SpectrumSystemConfig systemConfig, ILogger logger) :
            base(systemConfig, logger)
        {
        }

        protected override IEnumerable<JToken> GetSpectrumObjects(SpectrumCompanyConfig systemConfigSpectrumCompanyConfig, IDbConnection connection)
        {            
            var parentJObjectEnumerable = this.QueryToJObjectEnumerable(string.Format(PARENT_QUERY, string.Empty), new
            {
                CompanyCode = systemConfigSpectrumCompanyConfig.CompanyCode
            }, connection);
            
            var childJObjectEnumerable = this.QueryToJObjectEnumerable(string.Format(CHILD_QUERY, string.Empty), new
            {
                CompanyCode = systemConfigSpectrumCompanyConfig.CompanyCode
            }, connection);
            
            // A detail line belongs to a receipt when company, customer, transaction code and
            // reference number all match after trimming. Those four keys are listed for removal
            // from the detail rows, since the parent already holds them.
            var childForJoin = new ChildForJoin
            {
                Child = childJObjectEnumerable,
                ParentPropertyNameToCreate = "Cash_Receipt_Details",
                ChildPropertiesToRemove = new[] {"Company_Code", "Customer_Code", "Transaction_Code", "Reference_Number"},
                Match = (p, c) => JToken.DeepEquals(p["Company_Code"]?.ToString().Trim(), c["Company_Code"]?.ToString().Trim())
                         && JToken.DeepEquals(p["Customer_Code"]?.ToString().Trim(), c["Customer_Code"]?.ToString().Trim())
                         && JToken.DeepEquals(p["Transaction_Code"]?.ToString().Trim(), c["Transaction_Code"]?.ToString().Trim())
                         && JToken.DeepEquals(p["Reference_Number"]?.ToString().Trim(), c["Reference_Number"]?.ToString().Trim())
            };
            
            return this.JoinParentAndChildren(parentJObjectEnumerable, childForJoin);
        }

        /// <summary>
        /// Returns the first matching receipt with its details, or null when the join yields
        /// nothing. A null or empty customerCode leaves the customer out of the filter.
        /// </summary>
        public JToken GetSingleReceipt(string companyCode, string customerCode, string transactionCode, string referenceNumber)
        {
            var spectrumCompanyConfig = this.GetSpectrumCompanyConfig(companyCode);
            var connectionString = spectrumCompanyConfig.ConnectionString;

            // The SQL comment is a marker. It is replaced by the customer condition when a
            // customer code is given; otherwise it stays in the query as a comment that has no
            // effect.
            var filterClause = @" 
                /* customer code not added */
                AND Transaction_Code = @TransactionCode 
                AND Reference_Number = @ReferenceNumber ";

            using (var connection = new System.Data.SqlClient.SqlConnection(connectionString))
            {
                // One dictionary serves both queries, and CustomerCode is added only together with
                // the filter that uses it.
                var param = new Dictionary<string, object>() 
                {
                    {"CompanyCode", companyCode},
                    {"TransactionCode", transactionCode},
                    {"ReferenceNumber", referenceNumber}
                };

                if(!string.IsNullOrEmpty(customerCode))
                {
                    param.Add("CustomerCode", customerCode);
                    filterClause = filterClause.Replace("/* customer code not added */", "AND Customer_Code = @CustomerCode");
                }

                var parentJObjectEnumerable = this.QueryToJObjectEnumerable(string.Format(PARENT_QUERY, filterClause), param, connection);
                
                var childJObjectEnumerable = this.QueryToJObjectEnumerable(string.Format(CHILD_QUERY, filterClause), param, connection);
                
                var childForJoin = new ChildForJoin
                {
                    Child = childJObjectEnumerable,
                    ParentPropertyNameToCreate = "Cash_Receipt_Details",
                    ChildPropertiesToRemove = new[] {"Company_Code", "Customer_Code", "Transaction_Code", "Reference_Number"},
                    Match = (p, c) => JToken.DeepEquals(p["Company_Code"]?.ToString().Trim(), c["Company_Code"]?.ToString().Trim())
                         && JToken.DeepEquals(p["Customer_Code"]?.ToString().Trim(), c["Customer_Code"]?.ToString().Trim())
                         && JToken.DeepEquals(p["Transaction_Code"]?.ToString().Trim(), c["Transaction_Code"]?.ToString().Trim())
                         && JToken.DeepEquals(p["Reference_Number"]?.ToString().Trim(), c["Reference_Number"]?.ToString().Trim())
                };
                
                return this.JoinParentAndChildren(parentJObjectEnumerable, childForJoin).FirstOrDefault();
            }
        }
    }
}
