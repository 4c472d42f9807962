/*
 * Decides which records need uploading by keeping a per-organization SQLite table of hashes keyed
 * by a type name and an object identifier. Each FilterOutUnchanged overload opens a connection
 * through GetOpenConnection, loads every stored row for one type, and lazily yields only records
 * whose hash is new or different. While yielding, the overloads collect rows to insert, update or
 * delete, and write them in one pass after the last record. Callers must enumerate the result to
 * the end, or no hash changes are saved and the same records are yielded again next time.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Reflection;
using Dapper;
using Dapper.Contrib.Extensions;
using GnetLogger;
using PriviNia.Core.RecordProcessor;
using PriviNia.Partners.Selrotix.Models;
using MoreLinq;
using Newtonsoft.Json.Linq;

namespace PriviNia.Partners.Selrotix
{
    /// <summary>
    /// The instance holds only paths and the table name, and every filtering call opens and
    /// disposes its own connection.
    /// </summary>
    internal class ViewpointUploadFilter
    {
        private ILogger Logger { get; }
        private string DirectoryName { get; }
        public string DatabaseFileName { get; }
        private string HashTableName { get; }

        public ViewpointUploadFilter(ILogger logger, int organizationId) : this(logger, organizationId, Path.Combine(Environment.GetEnvironmentVariable("SqliteDbLocation") ?? Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"Velrilin\Viewpoint Vista"))
        {
        }

        public ViewpointUploadFilter(ILogger logger, int organizationId, string directoryName)
        {
            if (string.IsNullOrWhiteSpace(directoryName)) throw new ArgumentException("Value cannot be null or whitespace.", nameof(directoryName));
            Logger = logger ?? throw new ArgumentNullException(nameof(logger));
            DirectoryName = directoryName;
            // One database file per organization, so with organizationId 42 the file is
            // Viewpoint_42.sqlite inside DirectoryName.
            DatabaseFileName = Path.Combine(DirectoryName, $"Viewpoint_{organizationId}.sqlite");
            HashTableName = "UploadHashs";
            // TableNameMapper is a process-wide Dapper.Contrib static, so after this runs every
            // type it maps, not only UploadHash, resolves to the UploadHashs table.
            SqlMapperExtensions.TableNameMapper = type => "UploadHashs";
        }

        private void RunSetupScripts(SQLiteConnection conn)
        {
            // Deleted is stored as an int column and mapped back onto the bool property of
            // UploadHash.
            var createUserTableSql = $"CREATE TABLE IF NOT EXISTS {HashTableName} (Id INTEGER PRIMARY KEY AUTOINCREMENT, TypeName varchar(100), ObjectIdentifier varchar(100), Hash bigint, Deleted int)";
            conn.Execute(createUserTableSql);
            // Both filter overloads select by TypeName, which this index serves.
            var createTypeNameIndexSql = $"CREATE INDEX IF NOT EXISTS TypeNameIndex ON {HashTableName}(TypeName)";
            conn.Execute(createTypeNameIndexSql);
        }

        private void CreateSqliteDatabaseIfNotExists()
        {
            // An existing file is left as is, and its schema is ensured later by RunSetupScripts.
            if (File.Exists(DatabaseFileName)) return;
            Directory.CreateDirectory(DirectoryName);
            SQLiteConnection.CreateFile(DatabaseFileName);
        }

        private void DeleteOldSqliteDatabaseIfExists()
        {
            // This fixed-name file has no organization suffix, so it is never the file that
            // DatabaseFileName points to.
            var fileToDelete = Path.Combine(DirectoryName, "Viewpoint.sqlite");
            if (!File.Exists(fileToDelete)) return;

            try
            {
                File.Delete(fileToDelete);
            }
            catch (Exception ex)
            {
                // A failed delete is logged and swallowed, so opening a connection does not fail
                // because of this file.
                Logger.Error("Failed to delete the Viewpoint Diffy Cache at the file path " + fileToDelete, ex);
            }
        }

        /// <summary>
        /// Steps run in order: ensure the file, remove the unsuffixed file, open, then create the
        /// table and index if they are missing. The caller owns the returned connection and must
        /// dispose it.
        /// </summary>
        public SQLiteConnection GetOpenConnection()
        {
            CreateSqliteDatabaseIfNotExists();
            DeleteOldSqliteDatabaseIfExists();
            var conn = new SQLiteConnection($@"Data Source={DatabaseFileName};Version=3;");
            conn.Open();
            RunSetupScripts(conn);
            return conn;
        }

        /// <summary>
        /// Builds the key that ties a record to its stored hash row, so two records giving the same
        /// string share one row.
        /// </summary>
        protected string GetUniqueIdentifier(object obj)
        {
            if (obj == null) throw new ArgumentNullException(nameof(obj));
            // ProjectVendor bypasses the attributes, so JobKeyId 5 and VendorKeyId 9 give
            // "5(::)9".
            if (obj is ProjectVendor pv) return $"{pv.JobKeyId}(::){pv.VendorKeyId}";
            var type = obj.GetType();
            var uniqueProperties = type.GetProperties()
                .Where(p => Attribute.IsDefined(p, typeof(UniqueIdentifierAttribute), true) && p.Name != "OrganizationId").ToArray();
            if (!uniqueProperties.Any()) throw new UploadFilterFailureException($"Object of type {type.FullName} to be uploaded has no UniqueIdentifierAttribute specified on any properties.");

            // Values of the attributed properties, OrganizationId excluded, are joined with
            // "(;;)", so values 12 and "A" give "12(;;)A".
            return string.Join("(;;)", uniqueProperties.Select(p => p.GetValue(obj)));
        }

        /// <summary>
        /// Every object is treated as the runtime type of the first one, and that type's FullName
        /// is the TypeName in every row read or written.
        /// </summary>
        public IEnumerable<object> FilterOutUnchanged(IEnumerable<object> objs)
        {
            // Materializing avoids enumerating the source twice, once for the emptiness check and
            // once for the loop.
            var objsArray = objs as object[] ?? objs.ToArray();
            // An empty input yields nothing and opens no connection.
            if (!objsArray.Any()) yield break;

            var type = objsArray.First().GetType();
            var typeName = type.FullName;

            var uploadHashesToInsert = new List<UploadHash>();
            var uploadHashesToUpdate = new List<UploadHash>();

            using (var conn = GetOpenConnection())
            {
                var sql = $"SELECT * FROM {HashTableName} WHERE TypeName = @typeName";
                // Grouping by identifier exposes identifiers that have more than one stored row.
                var hashFromDb = conn.Query<UploadHash>(sql, new { typeName }).GroupBy(d => d.ObjectIdentifier).ToArray();
                var deleteStatements = new List<CommandDefinition>();
                // For ProjectVendor, stored rows of that type whose identifier is exactly '0(;;)0'
                // are queued for deletion on every run.
                if (type == typeof(ProjectVendor))
                {
                    var deleteSql = $"DELETE FROM {HashTableName} WHERE TypeName = @typeName AND ObjectIdentifier = '0(;;)0'";
                    deleteStatements.Add(new CommandDefinition(deleteSql, new { typeName }, flags: CommandFlags.Buffered));
                }
                // Only identifiers with exactly one row are compared against. Those with several
                // rows fall through to the insert branch below.
                var hashes = hashFromDb.Where(h => h.Count() == 1).ToDictionary(h => h.Key, h => h.Single());
                var withMultipleHashes = hashFromDb.Where(h => h.Count() > 1).Select(h => h.Key).ToList();

                var idList = new List<string>();
                foreach (var obj in objsArray)
                {
                    var currentHash = HashCalculator.CalculateHashFromProperties(obj);

                    var uniqueIdentifier = GetUniqueIdentifier(obj);
                    if (type != typeof(ProjectVendor)) idList.Add(uniqueIdentifier);
                    // The duplicate rows are queued for deletion and the record is inserted fresh,
                    // so the identifier ends with one row after the transaction.
                    if (withMultipleHashes.Contains(uniqueIdentifier))
                    {
                        Logger.Warn("Multiple entries in the hash database were found for an object of type " + typeName + " with unique identifier " + uniqueIdentifier + ". The object will be uploaded.");
                        var deleteSql = $"DELETE FROM {HashTableName} WHERE TypeName = @typeName AND ObjectIdentifier = @uniqueIdentifier";
                        deleteStatements.Add(new CommandDefinition(deleteSql, new { typeName, uniqueIdentifier }, flags: CommandFlags.Buffered));
                    }

                    // A stored hash equal to the current one yields nothing and writes nothing, so
                    // the record stays filtered out.
                    if (hashes.ContainsKey(uniqueIdentifier))
                    {
                        var hashObj = hashes[uniqueIdentifier];
                        if (hashObj.Hash == currentHash)
                        {
                            //has not changed
                        }
                        else
                        {
                            // The loaded row keeps its Id, which the later Update uses to find the
                            // row.
                            hashObj.Hash = currentHash;
                            uploadHashesToUpdate.Add(hashObj);
                            yield return obj;
                        }
                    }
                    else
                    {
                        // An identifier with no single stored row is yielded and recorded for
                        // insert with Deleted false.
                        yield return obj;
                        uploadHashesToInsert.Add(new UploadHash { Deleted = false, Hash = currentHash, ObjectIdentifier = uniqueIdentifier, TypeName = typeName});
                    }
                }

                // Deletes run before inserts, so an identifier that had duplicate rows gets its
                // new row after the old ones are gone.
                using (var trans = conn.BeginTransaction())
                {
                    foreach (var deleteCommand in deleteStatements)
                    {
                        conn.Execute(deleteCommand.CommandText, deleteCommand.Parameters, trans);
                    }

                    // Dapper.Contrib inserts each UploadHash of the list, using the
                    // TableNameMapper set in the constructor.
                    conn.Insert(uploadHashesToInsert, trans);
                    foreach (var updateHash in uploadHashesToUpdate)
                    {
                        ((IDbConnection)conn).Update(updateHash);
                    }
                    trans.Commit();
                }
            }
        }

        /// <summary>
        /// One stored row: the hash last seen for an identifier of a given type, plus a Deleted
        /// flag.
        /// </summary>
        public class UploadHash
        {
            public int Id { get; set; }
            public string TypeName { get; set; }
            public string ObjectIdentifier { get; set; }
            public long Hash { get; set; }
            /// <summary>
            /// Only the second overload sets this to true, for stored identifiers absent from a
            /// run.
            /// </summary>
            public bool Deleted { get; set; }
        }

        /// <summary>
        /// Raised when a record gives no attributed property from which to build an identifier.
        /// </summary>
        public class UploadFilterFailureException : Exception
        {
            public UploadFilterFailureException(string message) : base(message)
            {
            }
        }

        /// <summary>
        /// Property names match case-insensitively, and values are joined with ":" in the JSON's
        /// property order, not the order of propName. With ["id","code"] and {"Code":"X","Id":7}
        /// the result is "X:7".
        /// </summary>
        private string GetUniquePropertyValue(JToken obj, IEnumerable<string> propName)
        {
            var propNameUpperInvar = propName.Select(x => x.ToUpperInvariant()).ToArray();
            var uniqueProps = obj.OfType<JProperty>().Where(p => propNameUpperInvar.Contains(p.Name.ToString().ToUpperInvariant())).ToArray();
            // If no property name matches, the selection is empty, All is true, and the joined
            // identifier is an empty string.
            if (uniqueProps.All(x => x.HasValues))
            {
                var val = uniqueProps.Select(x => x.Value.ToString()).ToArray();
                return string.Join(":", val);
            }
            throw new Exception("Unique Property Value could not be found.");
        }

        /// <summary>
        /// Works like the first overload, but serializes each record to JSON, takes the identifier
        /// from the named properties and stores rows under dataCacheObjectType instead of a type
        /// name.
        /// </summary>
        public IEnumerable<object> FilterOutUnchanged(IEnumerable<object> objs, IEnumerable<string> uniqueProperties, string dataCacheObjectType)
        {
            var objsArray = objs as object[] ?? objs.ToArray();
            if (!objsArray.Any()) yield break;

            // Holds every identifier met in this input, and is used to find stored identifiers
            // missing from it.
            var seenIdentifiers = new HashSet<string>();
            var uploadHashesToInsert = new List<UploadHash>();
            var uploadHashesToUpdate = new List<UploadHash>();

            using (var conn = GetOpenConnection())
            {
                var sql = $"SELECT * FROM {HashTableName} WHERE TypeName = @dataCacheObjectType";
                var hashFromDb = conn.Query<UploadHash>(sql, new { dataCacheObjectType }).GroupBy(d => d.ObjectIdentifier).ToArray();
                var deleteStatements = new List<CommandDefinition>();
                var hashes = hashFromDb.Where(h => h.Count() == 1).ToDictionary(h => h.Key, h => h.Single());
                var withMultipleHashes = hashFromDb.Where(h => h.Count() > 1).Select(h => h.Key).ToList();
                foreach (var obj in objsArray)
                {
                    // Hash and identifier both come from the serialized JSON, so only serialized
                    // properties count toward change detection.
                    var json = JToken.Parse(Newtonsoft.Json.JsonConvert.SerializeObject(obj));
                    var currentHash = HashCalculator.CalculateHashFromJson(json); 
                    var uniqueIdentifier = GetUniquePropertyValue(json, uniqueProperties);
                    seenIdentifiers.Add(uniqueIdentifier);
                    if (withMultipleHashes.Contains(uniqueIdentifier))
                    {
                        Logger.Warn("Multiple entries in the hash database were found for an object of type " + dataCacheObjectType + " with unique identifier " + uniqueIdentifier + ". The object will be uploaded.");
                        var deleteSql = $"DELETE FROM {HashTableName} WHERE TypeName = @typeName AND ObjectIdentifier = @uniqueIdentifier";
                        deleteStatements.Add(new CommandDefinition(deleteSql, new { typeName = dataCacheObjectType, uniqueIdentifier }, flags: CommandFlags.Buffered));
                    }

                    if (hashes.ContainsKey(uniqueIdentifier))
                    {
                        var hashObj = hashes[uniqueIdentifier];
                        if (hashObj.Hash == currentHash)
                        {
                            //has not changed
                        }
                        else
                        {
                            hashObj.Hash = currentHash;
                            uploadHashesToUpdate.Add(hashObj);
                            yield return obj;
                        }
                    }
                    else
                    {
                        yield return obj;
                        uploadHashesToInsert.Add(new UploadHash { Deleted = false, Hash = currentHash, ObjectIdentifier = uniqueIdentifier, TypeName = dataCacheObjectType});
                    }
                }
                //The item hashes that are not in the list above should be marked as deleted

                var itemsExported = hashes
                                        .Where(x => !uploadHashesToUpdate.Select(y => y.ObjectIdentifier).Contains(x.Key))
                                        .Where(x => !uploadHashesToInsert.Select(y => y.ObjectIdentifier).Contains(x.Key))
                                        .Where(x => !seenIdentifiers.Contains(x.Key))
                                        .Select(d => d.Value)
                                        .ToArray();
                // Every stored single-row identifier that was not in this run's records has
                // Deleted set, and is then written by the update loop below.
                itemsExported.ForEach(x =>
                {
                    // Setting the flag on these objects makes the update loop write Deleted true
                    // to their existing rows.
                    x.Deleted = true;
                });
                if (itemsExported.Any())
                {
                    uploadHashesToUpdate.AddRange(itemsExported);
                }
                // As in the first overload, queued deletes run first, then inserts, then updates,
                // and the commit happens only after the caller has consumed every yielded record.
                using (var trans = conn.BeginTransaction())
                {
                    foreach (var deleteCommand in deleteStatements)
                    {
                        conn.Execute(deleteCommand.CommandText, deleteCommand.Parameters, trans);
                    }


                    conn.Insert(uploadHashesToInsert, trans);
                    foreach (var updateHash in uploadHashesToUpdate)
                    {
                        ((IDbConnection)conn).Update(updateHash);
                    }
                    trans.Commit();
                }
            }
        }
    }
}
