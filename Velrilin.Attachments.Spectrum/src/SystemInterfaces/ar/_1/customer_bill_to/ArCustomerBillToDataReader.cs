using Velrilin.Attachments.Spectrum.ConfigModels;
using GnetLogger;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ar._1.customer_bill_to
{
    public class ArCustomerBillToDataReader : SpectrumDataReaderBase
    {
        /// <summary>
        /// The LEFT JOIN keeps bill-to rows that have no address record; their address columns come
        /// back null.
        /// </summary>
        private const string CUSTOMER_BILL_TO_QUERY = @"
            SELECT *
            FROM CR_ALTERNATE_BILLTO_ADDR_MC B WITH (NOLOCK)
            LEFT JOIN PA_ADDRESS_MASTER A WITH (NOLOCK) ON 
	            B.Address_ID = A.Addr_ID
            WHERE Company_Code = @CompanyCode /*and*/";

        public ArCustomerBillToDataReader(SpectrumSystemConfig systemConfig, ILogger logger) : base(systemConfig, logger)
        {

        }

        protected override IEnumerable<JToken> GetSpectrumObjects(SpectrumCompanyConfig systemConfigSpectrumCompanyConfig, IDbConnection connection)
        {
            return QueryToJObjectEnumerable(CUSTOMER_BILL_TO_QUERY,
                             new
                             {
                                 CompanyCode = systemConfigSpectrumCompanyConfig.CompanyCode
                             },
                             connection);
        }

        /// <summary>
        /// Returns null when no bill-to row matches, because FirstOrDefault yields the default
        /// value for an empty sequence.
        /// </summary>
        internal JToken GetSpectrumObject(string companyCode, string customerCode, string billtoCode)
        {
            using (var connection = new SqlConnection(GetSpectrumCompanyConfig(companyCode).ConnectionString))
            {
                return QueryToJObjectEnumerable(
                        CUSTOMER_BILL_TO_QUERY.Replace("/*and*/", " AND Customer_Code = @CustomerCode AND Billto_Code = @BilltoCode "),
                        new
                        {
                            CompanyCode = companyCode,
                            CustomerCode = customerCode,
                            BilltoCode = billtoCode
                        },
                        connection).FirstOrDefault();
            }
        }

        /// <summary>
        /// Takes the customer's largest numeric Billto_Code, adds one and left-pads the result to
        /// four digits. For example, codes '0001', '0007' and 'MAIN' give a maximum of 7 and return
        /// '0008'. A customer with no numeric codes gets '0001'. PadLeft never truncates, so after
        /// 9999 the result is '10000'.
        /// </summary>
        internal string GetNextBillToCode(string companyCode, string customerCode)
        {
            using (var connection = new SqlConnection(GetSpectrumCompanyConfig(companyCode).ConnectionString))
            {
                var result = QueryToJObjectEnumerable(
                        CUSTOMER_BILL_TO_QUERY.Replace("/*and*/", " AND Customer_Code = @CustomerCode "),
                        new
                        {
                            CompanyCode = companyCode,
                            CustomerCode = customerCode,
                        },
                        connection);
                int max = 0;
                foreach (JObject each in result)
                {
                    if(int.TryParse(each["Billto_Code"]?.ToString() ?? string.Empty, out int n))
                    {
                        if(n > max)
                        {
                            max = n;
                        }
                    }
                }
                return $"{max + 1}".PadLeft(4, '0');
            }
        }
    }
}
