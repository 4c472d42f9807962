/*
 * Streams every row of the DDDTShared table as a JObject for the base data reader. It opens a
 * connection for each enumeration, and logs any failure of the query call before rethrowing it.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using GnetLogger;
using PriviNia.Core.SystemInterface;

namespace Velrilin.Attachments.Vista.internal_api.v2.dddtshared
{
    public class DDDTSharedDataReader: DataReaderBase
    {
        public DDDTSharedDataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config) : base(systemConfig, logger) { }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            // Because this method is an iterator, the connection opens only when enumeration
            // starts, and it is disposed when enumeration completes or the enumerator is disposed.
            using (var connection = this.GetOpenConnection())
            {
                //http://vpdocs.viewpoint.com/Overview/HelpFiles/Viewpoint_Data_Dictionary.htm?tocpath=Data%20Dictionary%7C_____15#DDDTShared
                string sql = @"SELECT * FROM DDDTShared";

                IEnumerable<JObject> dddtshared = null;
                // C# does not allow yield return inside a try block that has a catch, so the query
                // runs in its own try and the rows are yielded afterwards.
                try
                {
                    dddtshared = connection.QueryForJObjectWithCustomFields(sql, null, null, null, null, null);
                }catch(Exception ex){
                    this.Logger.Error(ex);
                    throw;
                }
                
                foreach (JObject ddddtsharedRow in dddtshared)
                {
                    yield return ddddtsharedRow;
                }
                
            }
        }
    }
}
