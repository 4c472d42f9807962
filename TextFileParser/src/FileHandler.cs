/*
 * Finds the uploaded files waiting for one organization and service, parses each one into records
 * of a chosen usage type, and stores them through a context the caller supplies. A private file
 * context tracks each file's status as it moves to "processing" and then to "complete" or "ERROR",
 * and each change is saved at once. Run metadata is written before the search, counted while files
 * are read, and given an end time when the run finishes. ParseConfig turns the JSON field
 * configuration into the list passed to the readers.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using GnetLogger;
using GnetLogger.Models;
using PriviNia.Core;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.Metadata;
using Newtonsoft.Json;
using TextFileParser.models;

namespace TextFileParser
{
    public class FileHandler
    {
        /// <summary>
        /// One context instance serves every call on this handler, so status changes and
        /// configuration lookups share its change tracking.
        /// </summary>
        private readonly FileDbContext fileContext = new FileDbContext();

        /// <summary>
        ///     Reads the configuration and converts it to list of Objects.
        /// </summary>
        /// <param name="cfg">A string from ServiceConfiguration in json format</param>
        /// <returns>List&lt;Fields&gt;.</returns>
        public List<Fields> ParseConfig(string cfg)
        {
            return JsonConvert.DeserializeObject<List<Fields>>(cfg);
        }

        /// <summary>
        ///     This function processes files into specified types.
        /// 
        ///     It resets the ProcessFile TableEntity Status from entered to processing.
        ///     It logs Metdata from this processing.
        ///     It uses the context to add the specified type to the database.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="config">A List of Fields. Configuration used for processing files.</param>
        /// <param name="context">Context to add the type to.</param>
        /// <param name="organizationId">This is the organization that processing is processing for.</param>
        /// <param name="serviceId">This is the service that processing is processing for.</param>
        /// <param name="log">Optional. If not supplied, new Logger entered.</param>
        /// <param name="startingRow">Start processing at specified row</param>
        public void ProcessFilesAsType<T>(List<Fields> config, DbContext context, int organizationId, int serviceId, ILogger log = null, int startingRow = 1, LogContext logContext = null)
            where T : UsageBase
        {
            if (log == null)
            {
                log = new Logger(GetType());
            }

            var serviceConfig = fileContext.ServiceConfiguration.FirstOrDefault(s => s.Service.Id == serviceId);

            var metadataWriter = new VelrilinMetadataWriter(new AccountDbContext(), organizationId, serviceId);
            var rdrMetadata = new VelrilinMetadata("TwiAccount", "UploadFile", GetServiceDBName(serviceId), typeof(T).Name, null, null);
            // The metadata row is written first so its id is known, and the id is copied into the
            // log context so later entries carry it.
            rdrMetadata.Id = metadataWriter.LogMetadata(rdrMetadata);
            if (logContext != null)
            {
                logContext.metadataid = rdrMetadata.Id;
            }

            var fileType = new TabFile();
            var csvFile = new CsvFile();

            log.DebugFormat(logContext, "Searching for unprocessed files belonging to Org {0}, Service {1}.", organizationId, serviceId);

            // Only files whose status is "entered" or unset are taken, so files left at
            // "processing", "complete" or "ERROR" are not picked up again by this query.
            var filesToProcess = fileContext.ProcessFile
                .Where(f => f.Service.Id == serviceId
                            && f.Organization.Id == organizationId
                            && (f.FileStatus == "entered" || f.FileStatus == null)).ToList();

            // Even when there is nothing to do, the metadata gets an end time so the run is
            // recorded as finished.
            if (!filesToProcess.Any())
            {
                log.InfoFormat("Found no unprocessed files for Org {0}, Service {1}. Returning.", organizationId, serviceId);
                rdrMetadata.EndTime = DateTime.UtcNow;
                metadataWriter.UpdateMetadata(rdrMetadata);
                return;
            }

            var unprocessedFiles = filesToProcess.Count;

            log.InfoFormat(logContext, "Found {0} unprocessed files for Org {1}, Service {2}. Attempting to process them into type '{3}'", unprocessedFiles, organizationId, serviceId, typeof(T).Name);

            UploadFileBase uploadFile = null;

            try
            {
                foreach (var file in filesToProcess)
                {
                    uploadFile = file;
                    // Saving "processing" before parsing makes the status visible while the file
                    // is read, and it stays that way if the process stops before reaching the
                    // catch block.
                    file.FileStatus = "processing";
                    fileContext.SaveChanges();

                    List<dynamic> dResultList = null;

                    // The extension selects the reader; any other value leaves the result null, so
                    // the file gets no records but is still counted and marked complete.
                    switch (file.FileType)
                    {
                        case ".tsv":
                            dResultList = (List<dynamic>)fileType.ReadDelimitedFile(typeof(T), file.FileLocation, config, 1);
                            break;
                        case ".csv":
                            dResultList = (List<dynamic>)csvFile.ReadDelimitedFile(typeof(T), file.FileLocation, config, 0, startingRow);
                            break;
                    }

                    if (dResultList != null)
                    {
                        foreach (var dResult in dResultList)
                        {
                            // Each parsed item must be a T; otherwise the cast throws and the
                            // catch block marks the file ERROR.
                            T usage = (T)dResult;
                            usage.UploadFileId = file.Id;
                            usage.CreatedUtc = DateTime.UtcNow;
                            usage.OrganizationId = file.Organization.Id;
                            context.Set<T>().Add(usage);
                            // Saving after every record means rows added before a failure stay
                            // stored even though the file ends as ERROR.
                            context.SaveChanges();
                            rdrMetadata.RecordsInsertedInTarget++;
                        }
                    }
                    // This counter rises once per file, not once per record, so it counts the
                    // files read.
                    rdrMetadata.RecordsReadFromSource++;

                    // File completion status
                    file.FileStatus = "complete";
                    fileContext.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                if (uploadFile != null)
                {
                    uploadFile.FileStatus = "ERROR";
                    fileContext.SaveChanges();

                    throw new Exception("Problem with file: " + uploadFile.FileLocation, ex);
                }
                else
                {
                    // This branch is reached only before any file is taken, so no file has been
                    // counted yet and the failures equal the number of files found: 4 found gives
                    // 4.
                    rdrMetadata.EndTime = DateTime.UtcNow;
                    rdrMetadata.GeneralFailures = unprocessedFiles - rdrMetadata.RecordsReadFromSource;
                    metadataWriter.UpdateMetadata(rdrMetadata);

                    throw new Exception("Problem in FileHandler", ex);
                }
            }

            rdrMetadata.EndTime = DateTime.UtcNow;
            metadataWriter.UpdateMetadata(rdrMetadata);
        }

        /// <summary>
        /// Returns the configured system database name for the service, or "ServiceDB" when there
        /// is no configuration or the name is blank or whitespace.
        /// </summary>
        private string GetServiceDBName(int serviceId)
        {
            var serviceConfig = fileContext.ServiceConfiguration.FirstOrDefault(s => s.Service.Id == serviceId);

            return serviceConfig != null 
                ? string.IsNullOrWhiteSpace(serviceConfig.Service.System.SdbName) ? "ServiceDB" : serviceConfig.Service?.System.SdbName 
                : "ServiceDB";
        }
    }
}
