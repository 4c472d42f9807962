using GnetLogger;
using System;
using System.Threading.Tasks;
using System.Xml.Linq;
using PriviNia.Partners.Sage100Contractor.Models;
using System.Collections.Generic;
using static PriviNia.Partners.Sage100Contractor.Sage100ContractorDownloaderConnector;

namespace PriviNia.Partners.Sage100Contractor.Keys
{
    /// <summary>
    /// Key manager that handles all key reading and writing requirements.
    /// </summary>
    public class KeyManager : IKeyWriter, IKeyReader
    {
        /// <summary>
        /// Gets the logger.
        /// </summary>
        public ILogger Logger { get; }

        /// <summary>
        /// Gets the main key writer.
        /// </summary>
        public IKeyWriter MainKeyWriter { get; }

        /// <summary>
        /// Gets the backup key writer.
        /// </summary>
        public IKeyWriter BackupKeyWriter { get; }

        /// <summary>
        /// Gets the backup key reader.
        /// </summary>
        public IKeyReader BackupKeyReader { get; }

        /// <summary>
        /// Constructor that takes all dependencies as arguments.
        /// </summary>
        /// <param name="logger">Logger.</param>
        /// <param name="mainKeyWriter">Main key writer.</param>
        /// <param name="backupKeyWriter">Backup key writer.</param>
        /// <param name="backupKeyReader">Backup key reader.</param>
        public KeyManager(ILogger logger, IKeyWriter mainKeyWriter, IKeyWriter backupKeyWriter, IKeyReader backupKeyReader)
        {
            this.Logger = logger;
            this.MainKeyWriter = mainKeyWriter;
            this.BackupKeyWriter = backupKeyWriter;
            this.BackupKeyReader = backupKeyReader;
        }

        /// <summary>
        /// Constructor that takes dependencies as arguments and defaults the logger.
        /// </summary>
        /// <param name="mainKeyWriter">Main key writer.</param>
        /// <param name="backupKeyWriter">Backup key writer.</param>
        /// <param name="backupKeyReader">Backup key reader.</param>
        public KeyManager(IKeyWriter mainKeyWriter, IKeyWriter backupKeyWriter, IKeyReader backupKeyReader)
        {
            this.Logger = new Logger(this.GetType());
            this.MainKeyWriter = mainKeyWriter;
            this.BackupKeyWriter = backupKeyWriter;
            this.BackupKeyReader = backupKeyReader;
        }

        /// <summary>
        /// Writes a key using the service database object and original downloader ID.
        /// </summary>
        /// <typeparam name="T">Type of the service database object.</typeparam>
        /// <param name="sage100Object">Service database object.</param>
        /// <param name="id">Original downloader ID.</param>
        public async Task WriteKey<T>(T sage100Object, string id, XElement sdbStatus, XElement sdbError) where T : Sage100ContractorBase
        {
            if (sage100Object == null)
            {
                throw new ArgumentNullException(nameof(sage100Object));
            }

            string typeName = typeof(T).Name;
            int serviceDbId = sage100Object.ServiceDbId;
            try
            {
                // The main writer is tried first; the backup is only written when the main writer
                // throws, so a key normally lands in only one store.
                await this.MainKeyWriter.WriteKey(sage100Object, id, sdbStatus, sdbError);
            }
            catch(Exception ex)
            {
                // The main failure is logged and swallowed. The caller sees it only if the backup
                // also fails, and then only the backup's exception is rethrown.
                this.Logger.Error($"An error occurred when trying to write ID {id} for object {typeName}, service database {serviceDbId}", ex);
                try
                {
                    await this.BackupKeyWriter.WriteKey(sage100Object, id, sdbStatus, sdbError);
                }
                catch(Exception backupKeyException)
                {
                    this.Logger.Error($"An error occurred when trying to write key ID {id} for object {typeName}, service database {serviceDbId} for backup key writer.", backupKeyException);
                    // The rethrow keeps the backup exception's stack, so the main writer's error
                    // survives only in the log.
                    throw;
                }
            }
        }

        /// <summary>
        /// Writes keys using service database response batch items.
        /// </summary>
        /// <typeparam name="T">Downloader object type.</typeparam>
        /// <param name="items">List of items.</param>
        public async Task WriteKeys<T>(IEnumerable<SdbResponseBatchItem<T>> items) where T : Sage100ContractorBase
        {
            // Only null is checked here. An empty batch is passed on to the writers, which may
            // reject it themselves.
            if (items == null)
            {
                throw new ArgumentNullException(nameof(items));
            }

            string typeName = typeof(T).Name;

            try
            {
                // Both writers receive the same sequence, so a lazily built sequence is evaluated
                // again on fallback.
                await this.MainKeyWriter.WriteKeys(items);
            }
            catch (Exception ex)
            {
                this.Logger.Error($"An error occurred when trying to write Sdb Key Batch for object {typeName}.", ex);
                try
                {
                    await this.BackupKeyWriter.WriteKeys(items);
                }
                catch (Exception backupKeyException)
                {
                    this.Logger.Error($"An error occurred when trying to write Sdb Key Batch for object {typeName} for backup key writer.", backupKeyException);
                    throw;
                }
            }

        }

        /// <summary>
        /// Reads keys.
        /// </summary>
        /// <param name="orgId">Organization ID.</param>
        /// <returns>List of keys.</returns>
        public Task<KeyInfo[]> ReadKeys(int orgId)
        {
            // Reads always come from the backup reader, so keys written only by the main writer
            // are not seen here.
            return this.BackupKeyReader.ReadKeys(orgId);
        }

        /// <summary>
        /// Finds a key using the type name and service database ID of an object.
        /// </summary>
        /// <typeparam name="T">Object type.</typeparam>
        /// <param name="sage100Object">Object.</param>
        /// <returns>Key string.</returns>
        public Task<string> FindKey<T>(T sage100Object) where T : Sage100ContractorBase
        {
            return this.BackupKeyReader.FindKey(sage100Object);
        }

    }
}
