/*
 * Decides which records in a batch need uploading by comparing a hash of each record's JSON with
 * the hash kept for it in a local SQLite file, with one table per organization. Both
 * FilterOutUnchanged overloads are lazy iterators: they load the stored rows for one type name,
 * yield new or changed records, collect the rows to insert, update and delete, and write them only
 * after the caller has pulled the last record. GetOpenConnection creates the file, table and index
 * on demand. The first overload keys records by marked properties under the CLR type name, and the
 * second by named JSON properties under a caller-given name.
 */
using Dapper;
using Dapper.Contrib.Extensions;
using GnetLogger;
using PriviNia.Core.RecordProcessor;
using PriviNia.Partners.Sage100Contractor.CacheWriter.CacheModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Reflection;

namespace PriviNia.Partners.Sage100Contractor.CacheWriter
{
    class Sage100ContractorCacheWriterFilter
    {
        #region models
        /// <summary>
        /// A row of the per-organization hash table; Dapper.Contrib treats Id as the key, so Insert
        /// leaves it to AUTOINCREMENT and Update matches on it.
        /// </summary>
        public class UploadHash
        {
            public int Id { get; set; }
            public string TypeName { get; set; }
            public string ObjectIdentifier { get; set; }
            public long Hash { get; set; }
            public bool Deleted { get; set; }
        }

        /// <summary>
        /// Thrown from GetUniqueIdentifier, so it surfaces while FilterOutUnchanged is being
        /// enumerated, not when it is called.
        /// </summary>
        public class UploadFilterFailureException : Exception
        {
            public UploadFilterFailureException(string message)
                : base(message)
            {
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Uses the SqliteDbLocation environment variable as the base directory when it is set,
        /// otherwise the machine-wide common application data folder, and appends a fixed
        /// subfolder.
        /// </summary>
        public Sage100ContractorCacheWriterFilter(ILogger logger, int organizationId)
            : this(logger, organizationId, Path.Combine(Environment.GetEnvironmentVariable("SqliteDbLocation") ?? Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Velrilin\\Sage100Contractor"))
        { }

        /// <summary>
        /// The table name comes from organizationId; for example 42 gives UploadHashs42, so
        /// organizations that share the one database file keep separate hash rows.
        /// </summary>
        public Sage100ContractorCacheWriterFilter(ILogger logger, int organizationId, string directoryName)
        {
            if (String.IsNullOrWhiteSpace(directoryName)) throw new ArgumentException("Value cannot be null or whitespace.", "directoryName");

            this.Logger = logger ?? throw new ArgumentNullException("logger");
            this.DirectoryName = directoryName;
            HashTableName = $"UploadHashs{organizationId}";
            // This mapper is static and global, so each filter sets it again before its own
            // Dapper.Contrib Insert and Update calls.
            SqlMapperExtensions.TableNameMapper = (type) => $"UploadHashs{organizationId}";
        }
        #endregion

        #region Properties
        ILogger Logger { get; }
        string DirectoryName { get; }
        public string DatabaseFileName
        {
            get { return Path.Combine(this.DirectoryName, "Sage100Contractor.sqlite"); }
        }
        public IEnumerable<String> DeletedRecordList { get; set; }

        private string HashTableName { get; }

        #endregion

        #region Utility Functions
        /// <summary>
        /// Both statements use IF NOT EXISTS, so this can run on every new connection without
        /// failing; the TypeName index serves the per-type SELECT in both filters.
        /// </summary>
        void RunSetupScripts(SQLiteConnection conn)
        {
            string createHashTableScript =
                "CREATE TABLE IF NOT EXISTS " + HashTableName + " (Id INTEGER PRIMARY KEY AUTOINCREMENT, TypeName varchar(100), ObjectIdentifier varchar(100), Hash bigint, Deleted int)";

            conn.Execute(createHashTableScript);

            string createIndex =
                "CREATE INDEX IF NOT EXISTS TypeNameIndex ON " + HashTableName + "(TypeName)";

            conn.Execute(createIndex);
        }

        /// <summary>
        /// Creates the directory and an empty database file only on first use and leaves an
        /// existing file untouched.
        /// </summary>
        void CreateSqliteDatabaseIfNotExists()
        {
            if (!File.Exists(this.DatabaseFileName))
            {
                Directory.CreateDirectory(this.DirectoryName);
                SQLiteConnection.CreateFile(this.DatabaseFileName);
            }
        }

        /// <summary>
        /// The caller owns the returned open connection and must dispose it; setup runs on each
        /// call so the table exists before any query.
        /// </summary>
        public SQLiteConnection GetOpenConnection()
        {
            CreateSqliteDatabaseIfNotExists();
            SQLiteConnection conn = new SQLiteConnection("Data Source=" + this.DatabaseFileName + ";Version=3;");
            conn.Open();

            this.RunSetupScripts(conn);

            return conn;
        }
        #endregion

        #region Filter Methods
        /// <summary>
        /// Reads every public property carrying UniqueIdentifierAttribute, inherited ones included,
        /// and joins their values with (;;). Two marked properties holding 7 and AB would give
        /// 7(;;)AB, and for the cache models this is just the _idnum Guid.
        /// </summary>
        protected string GetUniqueIdentifier(Object obj)
        {
            if (obj == null) throw new ArgumentNullException("obj");
            Type type = obj.GetType();

            var uniqueIdentifiers = type.GetProperties().Where(
                p => Attribute.IsDefined(p, typeof(UniqueIdentifierAttribute), true)).ToArray();

            if (!uniqueIdentifiers.Any())
            {
                throw new UploadFilterFailureException("Object of type " + type.FullName + " to be uploaded has no UniqueIdentifierAttribute specified on any properties.");
            }

            return String.Join("(;;)", uniqueIdentifiers.Select(p => p.GetValue(obj)));
        }

        /// <summary>
        /// Nothing here runs until enumeration starts, not even the reset of DeletedRecordList. The
        /// whole batch is read and stored under the first record's CLR full name, so all records
        /// are expected to share one type.
        /// </summary>
        public IEnumerable<Object> FilterOutUnchanged(IEnumerable<Object> objs)
        {
            DeletedRecordList = null;
            var records = objs as object[] ?? objs.ToArray();
            if (!records.Any())
            {
                yield break;
            }

            var type = records.First().GetType();

            var typeName = type.FullName;
            var uploadHashesToInsert = new List<UploadHash>();
            var uploadHashesToUpdate = new List<UploadHash>();

            using (var conn = GetOpenConnection())
            {
                var sql = "SELECT * FROM " + HashTableName + " WHERE TypeName = @typeName";
                // Fully reads all stored rows for this type into memory and groups them by
                // identifier.
                var hashesGrouped = conn.Query<UploadHash>(sql, new { typeName }, buffered: true).GroupBy(d => d.ObjectIdentifier).ToArray();

                var deleteStatements = new List<CommandDefinition>();

                // Identifiers with exactly one stored row form the lookup. Those with more go to
                // withMultipleHashes and are left out of the lookup, so their records fall through
                // to the insert path below.
                var hashes = hashesGrouped.Where(h => h.Count() == 1).ToDictionary(h => h.Key, h => h.Single());
                var withMultipleHashes = hashesGrouped.Where(h => h.Count() > 1).Select(h => h.Key).ToList();
                foreach (var obj in records)
                {
                    var json = JToken.FromObject(obj);

                    var currentHash = HashCalculator.CalculateHashFromJson(json);
                    var uniqueIdentifier = GetUniqueIdentifier(obj);

                    // The duplicate rows are queued for deletion; the record then takes the insert
                    // path and gets one fresh row.
                    if (withMultipleHashes.Contains(uniqueIdentifier))
                    {
                        this.Logger.Warn("Multiple entries in the hash database were found for an object of type " + typeName + " with unique identifier " + uniqueIdentifier + ". The object will be uploaded.");
                        //remove the items with multiple hashes, assume they changed
                        var deleteDuplicateStatement =
                        "DELETE FROM " + HashTableName + " WHERE TypeName = @typeName AND ObjectIdentifier = @uniqueIdentifier";

                        deleteStatements.Add(new CommandDefinition(deleteDuplicateStatement, new { typeName, uniqueIdentifier }, flags: CommandFlags.Buffered));
                    }

                    if (hashes.ContainsKey(uniqueIdentifier))
                    {
                        var hashRow = hashes[uniqueIdentifier];

                        // The int hash is widened to long for the comparison; when the hashes
                        // match, the record is skipped and its row is not written.
                        if (hashRow.Hash != currentHash)
                        {
                            hashRow.Hash = currentHash;
                            uploadHashesToUpdate.Add(hashRow);
                            yield return obj;
                        }
                        else
                        {
                            //its the same hash, dont upload.
                            continue;
                        }
                    }
                    else
                    {
                        // A record with an unknown identifier is always uploaded. Two records with
                        // the same identifier in one batch both take this path, so two rows are
                        // inserted and the next run treats that identifier as duplicated.
                        yield return obj;
                        uploadHashesToInsert.Add(new UploadHash
                        {
                            Deleted = false,
                            Hash = currentHash,
                            ObjectIdentifier = uniqueIdentifier,
                            TypeName = typeName
                        });
                    }
                }

                SqlMapperExtensions.TableNameMapper = (t) => HashTableName;
                // Deletes run before inserts, so the fresh row queued for a duplicated identifier
                // survives as its only row.
                using (var trans = conn.BeginTransaction())
                {
                    foreach (var deleteStatement in deleteStatements)
                    {
                        conn.Execute(deleteStatement.CommandText, deleteStatement.Parameters, trans);
                    }

                    conn.Insert(uploadHashesToInsert, trans);

                    foreach (var update in uploadHashesToUpdate)
                    {
                        SqlMapperExtensions.Update(conn, update);
                    }

                    trans.Commit();
                }
            }
        }

        /// <summary>
        /// Matches the object's top-level property names against propName without regard to case
        /// and joins their values with a colon, in the JSON's property order rather than
        /// propName's. For example, propName jobnum, recnum and the object {"recnum":5,"jobnum":9}
        /// give 5:9.
        /// </summary>
        string GetUniquePropertyValue(JToken obj, IEnumerable<string> propName)
        {
            var propNameUpperInvar = propName.Select(x => x.ToUpperInvariant()).ToArray();
            var propValues = obj.OfType<JProperty>()
                .Where(p => propNameUpperInvar.Contains(p.Name.ToString().ToUpperInvariant()))
                .ToArray();

            if (propValues.All(x => x.HasValues))
            {
                var results = propValues.Select(x => x.Value.ToString()).ToArray();
                return string.Join(":", results);
            }

            throw new Exception("Unique Property Value could not be found.");
        }

        /// <summary>
        /// Uses the same change check as the overload above, but keys records by named JSON
        /// properties and stores rows under dataCacheObjectType. It also flags stored rows whose
        /// identifier is absent from the batch as deleted, and it writes to the table only after
        /// full enumeration.
        /// </summary>
        public IEnumerable<Object> FilterOutUnchanged(IEnumerable<Object> objs, IEnumerable<string> uniqueProperties, string dataCacheObjectType)
        {
            var records = objs as object[] ?? objs.ToArray();
            if (!records.Any())
            {
                yield break;
            }

            var seenIdentifiers = new HashSet<string>();
            var uploadHashesToInsert = new List<UploadHash>();
            var uploadHashesToUpdate = new List<UploadHash>();

            using (var conn = GetOpenConnection())
            {
                var sql = "SELECT * FROM " + HashTableName + " WHERE TypeName = @typeName";
                var hashesGrouped = conn.Query<UploadHash>(sql, new { typeName = dataCacheObjectType }, buffered: true).GroupBy(d => d.ObjectIdentifier).ToArray();

                var deleteStatements = new List<CommandDefinition>();

                var hashes = hashesGrouped.Where(h => h.Count() == 1).ToDictionary(h => h.Key, h => h.Single());
                var withMultipleHashes = hashesGrouped.Where(h => h.Count() > 1).Select(h => h.Key).ToList();
                foreach (var obj in records)
                {
                    // The identifier and the hash are both read from the JsonConvert-serialized
                    // form of the object.
                    var json = JToken.Parse(JsonConvert.SerializeObject(obj));

                    var currentHash = HashCalculator.CalculateHashFromJson(json);
                    var uniqueIdentifier = GetUniquePropertyValue(json, uniqueProperties);
                    // Every identifier in the batch is recorded, whether or not the record
                    // changed, so the deletion pass below spares it.
                    seenIdentifiers.Add(uniqueIdentifier);

                    if (withMultipleHashes.Contains(uniqueIdentifier))
                    {
                        this.Logger.Warn("Multiple entries in the hash database were found for an object of type " + dataCacheObjectType + " with unique identifier " + uniqueIdentifier + ". The object will be uploaded.");
                        //remove the items with multiple hashes, assume they changed
                        var deleteDuplicateStatement =
                        "DELETE FROM " + HashTableName + " WHERE TypeName = @typeName AND ObjectIdentifier = @uniqueIdentifier";

                        deleteStatements.Add(new CommandDefinition(deleteDuplicateStatement, new { typeName = dataCacheObjectType, uniqueIdentifier }, flags: CommandFlags.Buffered));
                    }

                    if (hashes.ContainsKey(uniqueIdentifier))
                    {
                        var hashRow = hashes[uniqueIdentifier];

                        if (hashRow.Hash != currentHash)
                        {
                            hashRow.Hash = currentHash;
                            uploadHashesToUpdate.Add(hashRow);
                            yield return obj;
                        }
                        else
                        {
                            //its the same hash, dont upload.
                            continue;
                        }
                    }
                    else
                    {
                        yield return obj;
                        uploadHashesToInsert.Add(new UploadHash
                        {
                            Deleted = false,
                            Hash = currentHash,
                            ObjectIdentifier = uniqueIdentifier,
                            TypeName = dataCacheObjectType
                        });
                    }
                }

                //delete ones
                var deletes = hashes.Where(x => uploadHashesToUpdate.Select(y => y.ObjectIdentifier).Contains(x.Key) == false
                                                && uploadHashesToInsert.Select(y => y.ObjectIdentifier).Contains(x.Key) == false
                                                && seenIdentifiers.Contains(x.Key) == false).Select(d => d.Value).ToArray();
                // Rows in hashes not seen in this batch get Deleted set and join the updates. For
                // example, stored A, B, C and a batch of A, C flag B. Identifiers with several
                // stored rows are not in hashes, so they are never flagged here.
                foreach (var del in deletes)
                {
                    del.Deleted = true;
                }

                if (deletes.Any())
                {
                    uploadHashesToUpdate.AddRange(deletes);
                }

                SqlMapperExtensions.TableNameMapper = (t) => HashTableName;

                // The order is the same as in the first overload: duplicate deletes, then inserts,
                // then Id-keyed updates, which here also carry the rows just flagged as deleted.
                using (var trans = conn.BeginTransaction())
                {
                    foreach (var deleteStatement in deleteStatements)
                    {
                        conn.Execute(deleteStatement.CommandText, deleteStatement.Parameters, trans);
                    }

                    conn.Insert(uploadHashesToInsert, trans);

                    foreach (var update in uploadHashesToUpdate)
                    {
                        SqlMapperExtensions.Update(conn, update);
                    }

                    trans.Commit();
                }
            }
        }

        #endregion
    }
}
