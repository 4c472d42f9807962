/*
 * Reads every JCCM contract header row for each configured company and streams the rows as
 * JObjects, ordered by company and then contract. Each company gets its own query and connection.
 * A table of per-column operations, passed to the query helper, trims trailing spaces from ten
 * text columns. Two extra properties with string values are supplied to the same call.
 */
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace Velrilin.Attachments.Vista.jc.v2.contract_headers
{
    public class DataReader : DataReaderBase 
    {
        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger) : base(systemConfig, logger) {}

        /// <summary>
        /// Maps a column name to a transform for that column's property. Each entry returns the
        /// property unchanged when its value is null. Otherwise it returns a new property with
        /// trailing spaces removed, so "C100   " becomes "C100". Leading spaces and other
        /// whitespace such as tabs are left in place.
        /// </summary>
        private readonly Dictionary<string, Func<JProperty, JProperty>> _contractPropertyOperations = new Dictionary<string, Func<JProperty, JProperty>>()
        {
            { "Contract", property => property.Value.Value<string>() == null ? property : new JProperty(property.Name, property.Value.Value<string>().TrimEnd(' ')) },
            { "Department", property => property.Value.Value<string>() == null ? property : new JProperty(property.Name, property.Value.Value<string>().TrimEnd(' ')) },
            { "PayTerms", property => property.Value.Value<string>() == null ? property : new JProperty(property.Name, property.Value.Value<string>().TrimEnd(' ')) },
            { "TaxCode", property => property.Value.Value<string>() == null ? property : new JProperty(property.Name, property.Value.Value<string>().TrimEnd(' ')) },
            { "ProcessGroup", property => property.Value.Value<string>() == null ? property : new JProperty(property.Name, property.Value.Value<string>().TrimEnd(' ')) },
            { "BillGroup", property => property.Value.Value<string>() == null ? property : new JProperty(property.Name, property.Value.Value<string>().TrimEnd(' ')) },
            { "JBTemplate", property => property.Value.Value<string>() == null ? property : new JProperty(property.Name, property.Value.Value<string>().TrimEnd(' ')) },
            { "MiscDistCode", property => property.Value.Value<string>() == null ? property : new JProperty(property.Name, property.Value.Value<string>().TrimEnd(' ')) },
            { "PotentialProject", property => property.Value.Value<string>() == null ? property : new JProperty(property.Name, property.Value.Value<string>().TrimEnd(' ')) },
            { "JBReviewerGroup", property => property.Value.Value<string>() == null ? property : new JProperty(property.Name, property.Value.Value<string>().TrimEnd(' ')) }
        };

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            // A fresh connection is opened for each company. Since this is an iterator, a
            // company's connection stays open until its rows have been consumed, and it is
            // disposed before the next company's connection opens.
            foreach (var company in companyConfigSquashed.Companies)
            {
                using (var conn = GetOpenConnection())
                {
                    // SELECT * returns every JCCM column, so any column added to the table also
                    // appears in the output objects.
                    var viewpointObjects = conn.QueryForJObjectWithCustomFields(@"
                            SELECT *
                            FROM JCCM (NOLOCK)
                            WHERE JCCo = @JCCo
                            ORDER BY JCCo, Contract",
                        new Dictionary<string, object>()
                        {
                            { "@JCCo", company }
                        },
                        null,
                        new List<JProperty>()
                        {
                            new JProperty("MarginPct", "0"),
                            new JProperty("AUUseTrustAccounts", "N"),
                        },
                        _contractPropertyOperations);

                    foreach (var viewpointObject in viewpointObjects)
                        yield return viewpointObject;
                }
            }
        }
    }
}
