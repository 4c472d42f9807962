/*
 * Reads customer records for one company from the Spectrum SQL tables and returns them as JSON
 * objects. Each object carries its sorted category list in Attributes and its user-defined fields
 * nested under "__custom_fields". GetSpectrumObjects loads every customer of the configured
 * company and GetSingleCustomer loads one; both run a parent query and a child query, then pass
 * the results to JoinParentAndChildren with a match on trimmed company and customer codes.
 * GetNextCustomerCode and GetCustomerCodesInRange look only at numeric customer codes and feed the
 * code allocation in the add-customer handler. Each public method opens and disposes its own
 * connection from the company's configured connection string.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Dapper;
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.ConfigModels;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ar._1.customers
{
    /// <summary>
    /// Relies on the inherited GetSpectrumCompanyConfig, QueryToJObjectEnumerable and
    /// JoinParentAndChildren helpers for every config lookup, query and nesting step used below.
    /// </summary>
    public class CustomerDataReader : SpectrumDataReaderBase
    {
        public CustomerDataReader(SpectrumSystemConfig systemConfig, ILogger logger) :
            base(systemConfig, logger)
        {
        }

        /// <summary>
        /// Works on the connection and company config supplied by the caller and returns every
        /// customer of that company, with categories and custom fields attached.
        /// </summary>
        protected override IEnumerable<JToken> GetSpectrumObjects(SpectrumCompanyConfig systemConfigSpectrumCompanyConfig, IDbConnection connection)
        {
            // The LEFT JOIN keeps customers that have no matching primary contact; their contact
            // columns come back null. The FOR XML PATH('') subquery joins the customer's
            // categories in sorted order as ';A;B', and STUFF drops the first character, so
            // categories B and A give 'A;B'. When there are no categories the subquery yields
            // NULL, and Attributes is null.
            const string parentQuery = @"SELECT
                        CM.Company_Code,
                        CM.Customer_Code,
                        CM.Name,
                        CM.Alpha_Sort,
                        CM.Type,
                        CM.Status,
                        CM.Address_ID,
                        CM.Address_1,
                        CM.Address_2,
                        CM.City,
                        CM.State,
                        CM.Zip_Code,
                        CM.Phone_ID,
                        CM.Phone,
                        CM.Fax_ID,
                        CM.Fax_Phone,
                        CM.Customer_Email,
                        CM.Web_Site,
                        CM.Primary_Contact,
                        PC.First_Name Primary_Contact_First_Name,
                        PC.Last_Name Primary_Contact_Last_Name,
                        PC.Title Primary_Contact_Title,
                        PC.Email1 Primary_Contact_Email1,
                        CM.Resale_Number,
                        CM.Resale_Exp_Date,
                        STUFF((SELECT ';' + CA.Organization_Cat 
                              FROM CR_CUSTOMER_CATEGORY_MC CA with(NOLOCK)
                              WHERE CA.Company_Code = CM.Company_Code
		                      AND CA.Customer_Code = CM.Customer_Code
                              ORDER BY Organization_Cat
                              FOR XML PATH('')), 1, 1, '') Attributes,
                        CM.WO_Warning_Message,
                        CM.Salesperson Sales_Person,
                        CM.Terms_Code,
                        CM.Standard_Retention_Percent,
                        CM.Taxable_Flag,
                        CM.Sales_Tax_Code,
                        CM.Date_Created,
                        CM.Credit_Limit,
                        CM.Finance_Charge_Tran_Code,
                        CM.Finance_Charge,
                        CM.Statement_Flag,
                        CM.Price_Level_Material,
                        CM.Price_Level_Labor,
                        CM.Markup_Code
                    FROM
                        CR_CUSTOMER_MASTER_MC CM with (NOLOCK)
                        LEFT JOIN PA_CONTACTS_MASTER PC with (NOLOCK) ON
                            CM.Primary_Contact = PC.Contact_ID
                    WHERE
                        CM.Company_Code = @CompanyCode
                    ORDER BY
                        CM.Company_Code,
                        CM.Customer_Code";
            
            // The company code comes from the config passed in, so only that company's customers
            // are read.
            var parentJObjectEnumerable = this.QueryToJObjectEnumerable(parentQuery, new
            {
                CompanyCode = systemConfigSpectrumCompanyConfig.CompanyCode
            }, connection);
            
            // Each row is one user-defined field of a customer. The first CASE takes the value
            // column whose prompt is non-empty, checked in the order text, date, amount; dates
            // become style 127 (ISO 8601) text and amounts are cast to varchar. The second CASE
            // returns the matching prompt. LEN ignores trailing spaces, so a prompt of only spaces
            // counts as empty. Setup rows apply when their Company_Code is 'ALL' or equals the
            // field's company; with no setup row, Value and Prompt are null.
            const string childQuery = @"SELECT 
	                        uf.Company_Code, 
	                        RTRIM(LTRIM(uf.Customer_Code)) Customer_Code, 
	                        uf.User_Def_Sequence,
	                        CASE 
		                        WHEN Len(us.Prompt) > 0 THEN uf.Alpha_Field 
		                        WHEN Len(us.Date_Prompt) > 0 THEN CONVERT(VARCHAR, uf.Date_Field, 127) 
		                        WHEN Len(us.Amount_Prompt) > 0 THEN CAST(uf.Amount_Field as varchar) 
		                        ELSE null 
	                        END AS [Value],
	                        CASE 
		                        WHEN Len(us.Prompt) > 0 THEN us.Prompt 
		                        WHEN Len(us.Date_Prompt) > 0 THEN us.Date_Prompt
		                        WHEN Len(us.Amount_Prompt) > 0 THEN us.Amount_Prompt 
		                        ELSE null 
	                        END AS Prompt,
	                        us.Sequence,
	                        us.Display_Mask
                        FROM 
	                        CR_CUST_USER_DEF_FIELDS_MC uf with(NOLOCK) 
	                        LEFT OUTER JOIN PA_USER_FIELDS_SETUP_U_MC us with(NOLOCK) ON 
		                        uf.User_Def_Sequence = us.User_Def_Sequence and 
		                        Entry_type = 'CUST' AND 
		                        (us.Company_Code = 'ALL' OR uf.Company_Code = us.Company_Code)
                        WHERE 
	                        uf.Company_Code = @CompanyCode
                        ORDER BY 
	                        uf.Company_Code, 
	                        uf.Customer_Code, 
	                        uf.User_Def_Sequence";
            
            var childJObjectEnumerable = this.QueryToJObjectEnumerable(childQuery, new
            {
                CompanyCode = systemConfigSpectrumCompanyConfig.CompanyCode
            }, connection);
            
            // A child row matches a parent when the trimmed Company_Code and Customer_Code are
            // equal, so a padded 'C100  ' still matches 'C100'. Those two key columns are listed
            // for removal from the child rows, because the parent already holds them, and
            // '__custom_fields' is the property name created on the parent.
            var childForJoin = new ChildForJoin
            {
                Child = childJObjectEnumerable,
                ParentPropertyNameToCreate = "__custom_fields",
                ChildPropertiesToRemove = new[] {"Company_Code", "Customer_Code"},
                Match = (p, c) => JToken.DeepEquals(p["Company_Code"]?.ToString().Trim(), c["Company_Code"]?.ToString().Trim()) && JToken.DeepEquals(p["Customer_Code"]?.ToString().Trim(), c["Customer_Code"]?.ToString().Trim())
            };
            
            return this.JoinParentAndChildren(
                parentJObjectEnumerable,
                childForJoin);
        }

        public string GetNextCustomerCode(string companyCode)
        {
            // The connection string comes from the named company's config, not from a connection
            // passed in by a caller.
            var spectrumCompanyConfig = this.GetSpectrumCompanyConfig(companyCode);

            // ISNUMERIC also accepts forms such as "1.5" or "1e3", and TRY_CAST to int gives NULL
            // for those, so MAX skips them. Two callers that run at the same time can get the same
            // code, because nothing is reserved.
            var query = "SELECT MAX(TRY_CAST([Customer_Code] AS int)) FROM [CR_CUSTOMER_MASTER_MC] WITH (NOLOCK) WHERE Company_Code = @company AND ISNUMERIC([Customer_Code]) = 1";
            
            using (var connection = new System.Data.SqlClient.SqlConnection(spectrumCompanyConfig.ConnectionString))
            {
                // QuerySingleOrDefault<int?> reads the one aggregate row; MAX over no qualifying
                // rows is NULL and arrives as a null int?.
                var currentMaxNumericCustomerCode = connection.QuerySingleOrDefault<int?>(query, new
                {
                    company = companyCode
                });

                // Example: numeric codes 17 and 1042 plus a code 'ABC' give a max of 1042, so
                // '1043' is returned. When no code is numeric, the null becomes 0 and the result
                // is '1'.
                var nextNumericCustomerCode = currentMaxNumericCustomerCode.GetValueOrDefault() + 1;

                return nextNumericCustomerCode.ToString();
            }
        }

        /// <summary>
        /// This will only check for non-missing customer codes, and will not take into consideration
        /// existing valid customer codes that are outside of the requested range.
        /// </summary>
        public IEnumerable<int> GetCustomerCodesInRange(string companyCode, int min, int max)
        {
            // Returns the integer codes between min and max inclusive that already exist for the
            // company; the caller subtracts these from the full range to find free numbers.
            var spectrumCompanyConfig = this.GetSpectrumCompanyConfig(companyCode);

            // Each CASE replaces a non-integer code with a value just outside the range: @min - 1
            // in the lower test and @max + 1 in the upper one. That value fails the bound and the
            // row drops out, while integer codes are compared as numbers. Example with min 100 and
            // max 200: '150' is kept, '250' fails <= 200, and 'ABC' becomes 99 and fails >= 100.
            var query = @"SELECT Cast(Customer_Code as int) FROM [CR_CUSTOMER_MASTER_MC] WITH(NOLOCK) WHERE Company_Code = @company AND CASE WHEN TRY_PARSE(Customer_Code as int) is not null THEN Customer_Code ELSE @min - 1 END >= @min AND CASE WHEN TRY_PARSE(Customer_Code as int) is not null THEN Customer_Code ELSE @max + 1 END <= @max order by Customer_Code ";
            
            using (var connection = new System.Data.SqlClient.SqlConnection(spectrumCompanyConfig.ConnectionString))
            {
                // buffered: true makes Dapper read every row into a list before returning, so the
                // result can still be enumerated after the using block has closed the connection.
                return connection.Query<int>(query, new
                {
                    company = companyCode,
                    max = max,
                    min = min
                }, buffered: true);
            }
        }

        /// <summary>
        /// Reads one customer with the same columns, category list and custom fields as
        /// GetSpectrumObjects. FirstOrDefault gives null when the join yields no object.
        /// </summary>
        public JObject GetSingleCustomer(string companyCode, string customerCode)
        {
            var spectrumCompanyConfig = this.GetSpectrumCompanyConfig(companyCode);

            using (var connection = new System.Data.SqlClient.SqlConnection(spectrumCompanyConfig.ConnectionString))
            {
                // One dictionary serves both queries, so its keys must match @Company_Code and
                // @Customer_Code in each SQL text.
                var param = new Dictionary<string, object>() 
                {
                    {"Company_Code", companyCode},
                    {"Customer_Code", customerCode}
                };
                
                const string query = @"SELECT
                    CM.Company_Code,
                    CM.Customer_Code,
                    CM.Name,
                    CM.Type,
                    CM.Alpha_Sort,
                    CM.Status,
                    CM.Address_1,
                    CM.Address_ID,
                    CM.Address_2,
                    CM.City,
                    CM.State,
                    CM.Phone_ID,
                    CM.Zip_Code,
                    CM.Phone,
                    CM.Fax_ID,
                    CM.Customer_Email,
                    CM.Fax_Phone,
                    CM.Web_Site,
                    CM.Primary_Contact,
                    PC.Last_Name Primary_Contact_Last_Name,
                    PC.First_Name Primary_Contact_First_Name,
                    PC.Title Primary_Contact_Title,
                    PC.Email1 Primary_Contact_Email1,
                    CM.Resale_Number,
                    CM.Resale_Exp_Date,
                    STUFF((SELECT ';' + CA.Organization_Cat 
                            FROM CR_CUSTOMER_CATEGORY_MC CA with (NOLOCK)
                            WHERE CA.Company_Code = CM.Company_Code
		                    AND CA.Customer_Code = CM.Customer_Code
                            ORDER BY Organization_Cat
                            FOR XML PATH('')), 1, 1, '') Attributes,
                    CM.Salesperson Sales_Person,
                    CM.WO_Warning_Message,
                    CM.Taxable_Flag,
                    CM.Terms_Code,
                    CM.Standard_Retention_Percent,
                    CM.Sales_Tax_Code,
                    CM.Credit_Limit,
                    CM.Date_Created,
                    CM.Finance_Charge_Tran_Code,
                    CM.Finance_Charge,
                    CM.Statement_Flag,
                    CM.Price_Level_Material,
                    CM.Price_Level_Labor,
                    CM.Markup_Code
                FROM
                    CR_CUSTOMER_MASTER_MC CM with (NOLOCK)
                    LEFT JOIN PA_CONTACTS_MASTER PC with(NOLOCK) ON
                        CM.Primary_Contact = PC.Contact_ID
                WHERE
                    CM.Company_Code = @Company_Code 
                    AND CM.Customer_Code = @Customer_Code
                ORDER BY
                    CM.Company_Code,
                    CM.Customer_Code";
            
                var parentJObjectEnumerable = QueryToJObjectEnumerable(query, param, connection);

                // Uses the same field and prompt selection as the bulk child query but is limited
                // to one customer. Customer_Code is not trimmed here; the match below trims both
                // sides instead.
                const string childQuery = 
                    @"select
                           uf.Company_Code, 
                           uf.User_Def_Sequence,
                           uf.Customer_Code, 
                           case 
                             when Len(us.Prompt) > 0 then uf.Alpha_Field 
                             when Len(us.Date_Prompt) > 0 then CONVERT(VARCHAR, uf.Date_Field, 127) 
                             when Len(us.Amount_Prompt) > 0 then cast(uf.Amount_Field as varchar) 
                             else null 
                           end as [Value],
                           case 
                             when Len(us.Prompt) > 0 then us.Prompt 
                             when Len(us.Date_Prompt) > 0 then us.Date_Prompt
                         	 when Len(us.Amount_Prompt) > 0 then us.Amount_Prompt 
                             else null 
                           end as Prompt,
                           us.Sequence,
                           us.Display_Mask
                         from CR_CUST_USER_DEF_FIELDS_MC uf WITH (NOLOCK) 
                         left outer join PA_USER_FIELDS_SETUP_U_MC us WITH (NOLOCK) on uf.User_Def_Sequence = us.User_Def_Sequence 
                         and us.Entry_Type = 'CUST' and (us.Company_Code = 'ALL' or uf.Company_Code = us.Company_Code)
                         WHERE uf.Company_Code = @Company_Code and uf.Customer_Code = @Customer_Code
                         order by uf.Company_Code, uf.Customer_Code, uf.User_Def_Sequence";
                
                var childJObjectEnumerable = QueryToJObjectEnumerable(childQuery, param, connection);
            
                // These join settings mirror the ones in GetSpectrumObjects; keep both in step if
                // the key columns or the property name change.
                var childForJoin = new ChildForJoin
                {
                    Child = childJObjectEnumerable,
                    ParentPropertyNameToCreate = "__custom_fields",
                    ChildPropertiesToRemove = new[] {"Company_Code", "Customer_Code"},
                    Match = (p, c) => JToken.DeepEquals(p["Company_Code"]?.ToString().Trim(), c["Company_Code"]?.ToString().Trim()) && JToken.DeepEquals(p["Customer_Code"]?.ToString().Trim(), c["Customer_Code"]?.ToString().Trim())
                };
            
                return this.JoinParentAndChildren(parentJObjectEnumerable, childForJoin).FirstOrDefault();
            }
        }
    }
}
