/*
 * Reads attachment records from HQAT for each configured company and yields them as JObjects. Two
 * optional filters from the config narrow the rows: a minimum AddDate and a comma-separated list
 * of table names. For each company a fresh connection, parameter set and WHERE extension are built
 * from the same config. Six text columns have trailing whitespace trimmed before each object is
 * yielded, and rows come out ordered by AttachmentID.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ExtensionMethods;

namespace Velrilin.Attachments.Vista.dm.v2.attachments
{
    public class DataReader : DataReaderBase
    {
        /// <summary>
        /// Supplies the optional AddDate string and the TableName list used to narrow the query.
        /// </summary>
        private readonly DataReaderConfig _config;

        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, DataReaderConfig config) : base(systemConfig, logger)
        {
            _config = config;
        }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            foreach (var company in companyConfigSquashed.Companies)
            {
                using (var conn = GetOpenConnection())
                {
                    // Rebuilt for each company so that filter clauses do not pile up across
                    // iterations.
                    var extendedWhere = string.Empty;

                    var parameters = new Dictionary<string, object>
                    {
                        {"@HQCo", company}
                    };

                    // Add Optional Filter AddDate
                    if (DateTime.TryParse(_config.AddDate, out DateTime myDate))
                    {
                        // The filter is added only when AddDate parses as a date. An absent or
                        // unparseable value means no date limit at all, with no error raised.
                        extendedWhere += " AND AddDate >= @AddDate ";
                        parameters.Add("@AddDate", myDate);
                    }

                    // Add Optional Filter by TableName
                    if (!string.IsNullOrEmpty(_config.TableName))
                    {
                        // Names are used exactly as split, so any spaces around the commas stay
                        // part of each value.
                        var tableNames = _config.TableName.Split(',');
                        var tableNameParameters = new List<string>();
                        for (var i = 0; i < tableNames.Length; i++)
                        {
                            var parameterName = $"@TableName{i}";
                            tableNameParameters.Add(parameterName);
                            parameters.Add(parameterName, tableNames[i]);
                        }
                        // For example, "APVM,JCJM" gives "@TableName0, @TableName1", and each name
                        // is bound as a parameter rather than placed in the SQL text.
                        var tableNamesString = string.Join(", ", tableNameParameters);
                        extendedWhere += $" AND TableName IN ({tableNamesString}) ";
                    }

                    var query = $@"
                    SELECT * 
                    FROM HQAT (nolock) 
                    WHERE HQCo = @HQCo 
                    {extendedWhere}
                    ORDER BY AttachmentID";

                    // Each listed property passes through TrimTrailingWhiteSpace as the JObject is
                    // built. Columns not listed are returned as stored.
                    var references = conn.QueryForJObjectWithCustomFields(query, parameters, propertyOperations: new Dictionary<string, Func<JProperty, JProperty>>{
                        { "FormName", JPropertyExtensions.TrimTrailingWhiteSpace},
                        { "KeyField", JPropertyExtensions.TrimTrailingWhiteSpace},
                        { "AddedBy", JPropertyExtensions.TrimTrailingWhiteSpace},
                        { "DocName", JPropertyExtensions.TrimTrailingWhiteSpace},
                        { "TableName", JPropertyExtensions.TrimTrailingWhiteSpace},
                        { "OrigFileName", JPropertyExtensions.TrimTrailingWhiteSpace},
                    });

                    // Yielding inside the using keeps this company's connection open until its
                    // rows are consumed or enumeration stops.
                    foreach (var objectReference in references)
                    {
                        yield return objectReference;
                    }
                }
            }
        }
    }
}
