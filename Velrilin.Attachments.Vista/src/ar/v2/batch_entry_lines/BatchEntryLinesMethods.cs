/*
 * Loads the AR batch entry lines of one company, month and batch through a DataReader and turns
 * each row into an upsert cache change, grouped under the "ar/2/data/batch_entry_lines" cache
 * path. GetCacheChanges builds the reader and the dictionary, and
 * AddRegisterBatchEntryLinesCacheChanges does the conversion, so it can also be called directly
 * with other rows and another operation name.
 */
using GnetLogger;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Velrilin.Attachments.Vista.ar.v2.batch_entry_lines
{
    public class BatchEntryLinesMethods
    {
        /// <summary>
        /// Returns a new dictionary holding at most one entry, the batch entry lines path, whose
        /// changes all use the "upsert" operation.
        /// </summary>
        public static Dictionary<string, List<CacheChange>> GetCacheChanges(int co, string mth, int batchId, ViewpointSystemConfig systemConfig, ILogger logger)
        {
            var reader = new DataReader(systemConfig, logger, new CacheWriterObjectConfig());
            var entryObjects = reader.GetBatchEntryLines(co, mth, batchId);
            var cacheChanges = new Dictionary<string, List<CacheChange>>();
            AddRegisterBatchEntryLinesCacheChanges(entryObjects, cacheChanges, "upsert");
            return cacheChanges;
        }

        /// <summary>
        /// Adds the changes to the caller's dictionary with Dictionary.Add, so it throws if that
        /// dictionary already holds the batch entry lines path.
        /// </summary>
        public static void AddRegisterBatchEntryLinesCacheChanges(IEnumerable<JObject> entryObjects, Dictionary<string, List<CacheChange>> cacheChanges, string operation)
        {
            // A null sequence adds nothing, leaving the dictionary unchanged; an empty sequence
            // still adds the path with an empty list.
            if (entryObjects != null)
            {
                // Each key joins the five primary key columns with the month reformatted as
                // yyyy-MM-dd; for Co 1, BatchId 5, BatchSeq 2 and ARLine 3 it reads
                // "natural/1/<month>/5/2/3".
                cacheChanges.Add("ar/2/data/batch_entry_lines", 
                    entryObjects
                        .Select(entryObject => new CacheChange
                        {
                            Data = entryObject,
                            //we can assure the format %MTH% conforms to a value that be parsed by DateTime.Parse.
                            //"Co", "Mth", "BatchId", "BatchSeq", "ARLine" compose the primary key of the table, so those business rules are assured by Vista.
                            Key = $"natural/{entryObject["Co"]}/{DateTime.Parse(entryObject["Mth"].ToString()):yyyy-MM-dd}/{entryObject["BatchId"]}/{entryObject["BatchSeq"]}/{entryObject["ARLine"]}",
                            Operation = operation
                        })
                        .ToList());
            }
        }
    }
}
