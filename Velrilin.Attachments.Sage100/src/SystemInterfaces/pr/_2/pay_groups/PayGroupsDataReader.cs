/*
 * Reads every pay group row from paygrp, including its three pay rates, piece rate and inactive
 * flag. Each row is streamed to the DataReaderBase pipeline as a JSON object keyed by the query's
 * aliases.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using GnetLogger;
using PriviNia.Core;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.JsonUtilities;
using Velrilin.Attachments.Sage100.ConfigModels;
using Velrilin.Attachments.Sage100.Extensions;

namespace Velrilin.Attachments.Sage100.SystemInterfaces.pr._2.pay_groups
{
    public class PayGroupsDataReader : DataReaderBase
    {
        /// <summary>
        /// Inactive groups are not filtered out; inactive is returned as an ordinary field. Rows
        /// come back in no set order.
        /// </summary>
        private const string QUERY = @"
            SELECT 
                [_idnum] [idnum],
                [recnum] [paygroup_id],
                [grpnme] [name],
                [wrkcls] [classification],
                [clslvl] [class_level],
                [clsprc] [class_percent],
                [clscde] [work_classification_code],
                [ovrrde] [override],
                [payrt1] [rate1],
                [payrt2] [rate2],
                [payrt3] [rate3],
                [pcerte] [piece_rate],
                [uninum] [union],
                [ntetxt] [notes],
                [insdte] [insdte],
                [insusr] [insusr],
                [upddte] [upddte],
                [updusr] [updusr],
                [inactv] [inactive]
            FROM 
                [paygrp] WITH (NOLOCK) ";
        private readonly Sage100SystemConfig _systemConfig;

        public PayGroupsDataReader(
            Sage100SystemConfig systemConfig,
            ILogger logger) 
        {
            _systemConfig = systemConfig;
        }

        protected override IEnumerable<JObject> GetSage100Objects()
        {
            // The connection opens on the first enumeration step. It is disposed when the loop
            // ends or when the caller stops enumerating and disposes the enumerator.
            using (var conn = _systemConfig.GetOpenConnection())
            {
                var response = conn.QueryForJObjectWithCustomFields(QUERY);
                
                foreach (var item in response)
                {
                    yield return JObject.FromObject(item);
                }

            }
        }
    }
}
