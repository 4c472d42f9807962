/*
 * Builds invoice JSON objects for one company. A subclass supplies the header query and up to two
 * child queries. GetSpectrumObjects runs them and passes the child rows to JoinParentAndChildren,
 * which nests them under each header. BuildChildForJoin wraps each child query so its rows match
 * headers on the four invoice key columns, and those keys are stripped from the nested rows. A
 * subclass that overrides neither child hook gets its header rows back unchanged.
 */
using System.Collections.Generic;
using System.Data;
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.ConfigModels;
using Velrilin.Attachments.Spectrum.Connections;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ap._1
{
    public abstract class InvoicesDataReaderBase : SpectrumDataReaderBase
    {
        protected abstract string GetHeaderSQL();

        public InvoicesDataReaderBase(SpectrumSystemConfig systemConfig, ILogger logger, BasicAuthentication customAuth = null) : base(systemConfig, logger, customAuth) { }

        /// <summary>
        /// Returning null means there is no first child, and GetSpectrumObjects then skips the join
        /// entirely, so a second child is used only when a first one exists.
        /// </summary>
        protected virtual InvoiceChildSQL GetChild1SQL()
        {
            return null;
        }

        protected virtual InvoiceChildSQL GetChild2SQL()
        {
            return null;
        }

        /// <summary>
        /// Because of yield return, no query call here happens until the caller starts enumerating
        /// the result.
        /// </summary>
        protected override IEnumerable<JToken> GetSpectrumObjects(SpectrumCompanyConfig systemConfigSpectrumCompanyConfig, IDbConnection connection)
        {
            var headers = QueryToJObjectEnumerable(GetHeaderSQL(), new { systemConfigSpectrumCompanyConfig.CompanyCode }, connection);

            var child1ForJoin = BuildChildForJoin(GetChild1SQL(), systemConfigSpectrumCompanyConfig, connection);
            var child2ForJoin = BuildChildForJoin(GetChild2SQL(), systemConfigSpectrumCompanyConfig, connection);

            if (child1ForJoin != null)
            {
                headers = JoinParentAndChildren(headers, child1ForJoin, child2ForJoin);
            }

            foreach (JObject h in headers)
            {
                yield return h;
            }

        }

        private ChildForJoin BuildChildForJoin(InvoiceChildSQL invoiceChildSQL, SpectrumCompanyConfig systemConfigSpectrumCompanyConfig, IDbConnection connection)
        {
            if (invoiceChildSQL == null)
            {
                return null;
            }

            return new ChildForJoin()
            {
                Child = QueryToJObjectEnumerable(invoiceChildSQL.SQL, systemConfigSpectrumCompanyConfig, connection),
                ParentPropertyNameToCreate = invoiceChildSQL.Name,
                ChildPropertiesToRemove = new string[] { "Company_Code", "Vendor_Code", "Invoice_Number", "Invoice_Type_Code" },
                Match = (p, c) => (JToken.DeepEquals(p["Company_Code"], c["Company_Code"]) &&
                       JToken.DeepEquals(p["Vendor_Code"].ToString().Trim(), c["Vendor_Code"].ToString().Trim()) &&
                       JToken.DeepEquals(p["Invoice_Number"].ToString().Trim(), c["Invoice_Number"].ToString().Trim()) &&
                       JToken.DeepEquals(p["Invoice_Type_Code"], c["Invoice_Type_Code"]))
            };
        }

        protected class InvoiceChildSQL
        {
            public string Name { get; set; }
            public string SQL { get; set; }
        }
    }


}
