/*
 * Reads the whole JCSI table, ordered by SIRegion and then SICode, as JSON objects. Trailing
 * spaces are trimmed from four string columns as each row is built. The rows are yielded lazily
 * over one connection, which stays open until enumeration ends or the enumerator is disposed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Dapper;
using GnetLogger;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.shared.data_reader.filters;

namespace Velrilin.Attachments.Vista.jc.v2.std_item_codes
{
    public class DataReader : DataReaderBase
    {
        /// <summary>
        /// The config argument is accepted but not stored, as the existing comment notes, so no
        /// section settings change what this reader returns.
        /// </summary>
        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config) : base(systemConfig, logger)
        {
            //No Config Being Used
        }

        /// <summary>
        /// Override of the DataReaderBase hook that supplies the rows for this section.
        /// </summary>
        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            List<DbConnectionExtensions.InClauseValue> companies = companyConfigSquashed.Companies.Select(a => new DbConnectionExtensions.InClauseValue
            {
                Value = a
            }).ToList();
            using (var conn = GetOpenConnection())
            {
                // The query has no company condition and no parameters, so each call returns every
                // row no matter which companies are configured. Each propertyOperations entry,
                // keyed by column name, leaves a null value unchanged. Otherwise it replaces the
                // property with one whose string has trailing spaces removed, so "EA  " becomes
                // "EA". Only the space character is trimmed: leading spaces and other whitespace
                // stay.
                var objects = conn.QueryForJObjectWithCustomFields(@"
                        SELECT * 
                        FROM JCSI WITH (NOLOCK) 
                        ORDER BY SIRegion, SICode",
                    propertyOperations: new Dictionary<string, System.Func<JProperty, JProperty>>()
                        {
                            {
                                "SIRegion",
                                property => property.Value<string>() == null
                                    ? property
                                    : new JProperty(property.Name, property.Value<string>().TrimEnd(' '))
                            },
                            {
                                "SICode",
                                property => property.Value<string>() == null
                                    ? property
                                    : new JProperty(property.Name, property.Value<string>().TrimEnd(' '))
                            },
                            {
                                "UM",
                                property => property.Value<string>() == null
                                    ? property
                                    : new JProperty(property.Name, property.Value<string>().TrimEnd(' '))
                            },
                            {
                                "MUM",
                                property => property.Value<string>() == null
                                    ? property
                                    : new JProperty(property.Name, property.Value<string>().TrimEnd(' '))
                            }
                        }, timeout: 60);

                // The connection is disposed only when this loop finishes or the caller disposes
                // the enumerator.
                foreach (var obj in objects)
                    yield return obj;

            }
        }

    }

}
