using Dapper;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Threading.Tasks;

namespace ChangeAndDeletionTooling
{
    /// <summary>
    /// Same flow as SqliteObjectChangeDetector but stores hashes as strings in the separate table
    /// ObjectHashesV2, so the two keep independent state in one file.
    /// </summary>
    public class SqliteObjectChangeDetectorV2 : IObjectChangeDetector
    {
        private class SqliteChangeDetectionResult : ChangeDetectionResult
        {
            public bool IsTracked { get; }
            public int ChangeDetectorInstanceHash { get; }
            public SqliteChangeDetectionResult(object obj, string uniqueValue, ChangeDetectionResultType type, bool isTracked, int changeDetectorInstanceHash)
                : base(obj, uniqueValue, type)
            {
                IsTracked = isTracked;
                ChangeDetectorInstanceHash = changeDetectorInstanceHash;
            }
        }


        private class UploadHash
        {
            public int Id { get; set; }
            public string TypeName { get; set; }
            public string ObjectIdentifier { get; set; }
            /// <summary>
            /// Compared with the resolver's string using string equality, so differences in case or
            /// formatting count as an update.
            /// </summary>
            public string Hash { get; set; }
            public bool WasChangeDetectedThisRun { get; set; }
            public UploadHash()
            {
            }
        }

        private bool _disposed;

        private const string HashTableName = "ObjectHashesV2";

        /// <summary>
        /// Settable because RunSetupScripts stores the setup connection here, and the constructor
        /// then reuses it for the transaction.
        /// </summary>
        public SQLiteConnection Connection { get; set; }
        public SQLiteTransaction Transaction { get; }
        public SqliteChangeDetectorOptionsV2 Options { get; }


        public SqliteObjectChangeDetectorV2(SqliteChangeDetectorOptionsV2 options)
        {
            Options = options ?? throw new ArgumentNullException(nameof(options));
            // Must run before BeginTransaction, since it is what assigns Connection.
            RunSetupScripts();
            Transaction = Connection.BeginTransaction();
        }

        public IEnumerable<ChangeDetectionResult> DetectChanges(IEnumerable inputObjects)
        {
            var instanceHash = GetHashCode();

            var connection = Connection;
            var transaction = Transaction;


            var typeName = Options.TypeName;

            // Lazily evaluated: records are only looked up and flagged as the caller enumerates.
            foreach (var record in inputObjects)
            {
                // Find out the unique identifier and hash of the record
                var uniqueValue = Options.UniqueValueResolver(record);
                var hash = Options.HashResolver(record);

                // Query for any existing upload record
                var existingHash = connection.QuerySingleOrDefault<UploadHash>("SELECT * FROM ObjectHashesV2 WHERE TypeName = @TypeName AND ObjectIdentifier = @ObjectIdentifier",
                    new { TypeName = typeName, ObjectIdentifier = uniqueValue }, transaction: transaction);

                // If there is no existing record, this is a new record
                if (existingHash == null)
                {
                    yield return new SqliteChangeDetectionResult(record, uniqueValue, ChangeDetectionResultType.Created, false, instanceHash);
                }
                // If there is an existing record, it exists
                else
                {
                    // Update the record to mark it as existing during the latest import, so that it isn't classified as a deletion
                    connection.Execute("UPDATE ObjectHashesV2 SET WasChangeDetectedThisRun = 1 WHERE TypeName = @TypeName AND ObjectIdentifier = @ObjectIdentifier",
                        new { TypeName = typeName, ObjectIdentifier = uniqueValue },
                        transaction: transaction);
                    // If the hashes are different, the object has been updated
                    if (existingHash.Hash != hash)
                    {
                        yield return new SqliteChangeDetectionResult(record, uniqueValue, ChangeDetectionResultType.Updated, true, instanceHash);
                    }
                    // If the hashes are the same, the object is unchanged
                    else
                    {
                        yield return new SqliteChangeDetectionResult(record, uniqueValue, ChangeDetectionResultType.Unchanged, true, instanceHash);
                    }
                }
            }
        }

        /// <summary>
        /// Results must come from this same instance; a foreign result throws partway, after
        /// earlier results have already been written to the transaction.
        /// </summary>
        public Task MarkChangeDetectedResultAsAcceptedAsync(IEnumerable<ChangeDetectionResult> changeDetectionResults)
        {
            if (_disposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            var connection = Connection;
            var transaction = Transaction;
            foreach (var result in changeDetectionResults)
            {
                // Make sure this result is tracked by this instance
                if (!(result is SqliteChangeDetectionResult sqliteResult) || sqliteResult.ChangeDetectorInstanceHash != GetHashCode())
                {
                    throw new InvalidOperationException($"The provided change detection result is not tracked by this instance of {nameof(SqliteObjectChangeDetector)}.");
                }

                var typeName = Options.TypeName;
                if (sqliteResult.IsTracked)
                {
                    if (sqliteResult.Type == ChangeDetectionResultType.Deleted)
                    {
                        connection.Execute("DELETE FROM ObjectHashesV2 WHERE TypeName = @TypeName AND ObjectIdentifier = @ObjectIdentifier",
                            new { TypeName = typeName, ObjectIdentifier = sqliteResult.UniqueValue },
                            transaction: transaction
                        );
                    }
                    // Get the hash of the object and save it
                    else
                    {
                        // The hash is computed again from the object at acceptance time, not taken
                        // from detection.
                        connection.Execute("UPDATE ObjectHashesV2 SET Hash = @Hash WHERE TypeName = @TypeName and ObjectIdentifier = @ObjectIdentifier",
                            new { TypeName = typeName, ObjectIdentifier = result.UniqueValue, Hash = Options.HashResolver(result.Object) },
                            transaction: transaction
                        );
                    }
                }
                else
                {
                    // Create a new object hash object, add it to the database, and set the WasChangeDetectedThisRun to 1
                    connection.Execute("INSERT INTO ObjectHashesV2 (TypeName, ObjectIdentifier, Hash, WasChangeDetectedThisRun) VALUES (@TypeName, @ObjectIdentifier, @Hash, 1)",
                            new { TypeName = typeName, ObjectIdentifier = result.UniqueValue, Hash = Options.HashResolver(result.Object) },
                            transaction: transaction
                        );
                }
            }
            return Task.CompletedTask;
        }

        public async Task CommitAsync()
        {
            // Set WasChangeDetectedThisRun for all records with a TypeName to 0 to mark records as deleted
            await Connection.ExecuteAsync("UPDATE ObjectHashesV2 SET WasChangeDetectedThisRun = 0 WHERE TypeName = @TypeName", new { TypeName = Options.TypeName }, Transaction);

            Transaction.Commit();
        }

        /// <summary>
        /// Call only after DetectChanges has been fully enumerated; otherwise unvisited rows still
        /// have the flag at 0 and are reported as deleted.
        /// </summary>
        public IEnumerable<ChangeDetectionResult> InferDeletedObjectsFromChangeDetectedObjects()
        {
            var instanceHash = GetHashCode();
            var connection = Connection;
            var transaction = Transaction;

            var typeName = Options.TypeName;

            // Get all records where no upload record was found
            foreach (var record in connection.Query<UploadHash>("SELECT * FROM ObjectHashesV2 WHERE TypeName = @TypeName AND WasChangeDetectedThisRun = 0",
                new { TypeName = typeName },
                transaction))
            {
                yield return new SqliteChangeDetectionResult(null, record.ObjectIdentifier, ChangeDetectionResultType.Deleted, true, instanceHash);
            }
        }

        public SQLiteConnection GetOpenConnection()
        {
            // Once setup has assigned Connection, every later call returns that same connection.
            if (Connection != null)
            {
                return Connection;
            }

            var connectionString = $"Data Source={Options.DatabaseFilePath};Version=3;";


            // This is to support locking, particualy on network drives
            if (!string.IsNullOrWhiteSpace(Environment.GetEnvironmentVariable("DIFFYCACHE_JOURNALMODE")))
            {
                connectionString += $"journal mode={Environment.GetEnvironmentVariable("DIFFYCACHE_JOURNALMODE")};";
            }

            var sqliteConnection = new SQLiteConnection(connectionString, parseViaFramework: Options.DatabaseFilePath.StartsWith(@"\\"));
            sqliteConnection.Open();

            return sqliteConnection;
        }

        /// <summary>   
        /// Runs any setup scripts that are necessary to prepare the storage. For a SQLite database, this will create the database file if it doesn't exist and create the necessary tables.
        /// This can be run multiple times safely as long as the script doesn't create duplicate tables or indexes.
        /// </summary>
        public void RunSetupScripts()
        {
            /// Create the SQLite database file if it doesn't exist
            CreateSqliteDatabaseIfNotExists();
            // The setup connection is kept and becomes the one the transaction and all later
            // queries use.
            Connection = GetOpenConnection();

            // Create the ObjectHashes table

            string sql = @"CREATE TABLE IF NOT EXISTS ObjectHashesV2 (Id INTEGER PRIMARY KEY AUTOINCREMENT, TypeName varchar(100), ObjectIdentifier varchar(100), Hash varchar(1000), WasChangeDetectedThisRun bit DEFAULT 0)";
            Connection.Execute(sql);

            // Create a unique index on TypeName and ObjectIdentifier
            sql = "CREATE UNIQUE INDEX IF NOT EXISTS TypeNameKeyIndex ON ObjectHashesV2(TypeName, ObjectIdentifier)";
            Connection.Execute(sql);

            // Create a index for TypeName and WasChangeDetectedThisRun
            sql = "CREATE INDEX IF NOT EXISTS TypeNameDateIndex ON ObjectHashesV2(TypeName, WasChangeDetectedThisRun)";
            Connection.Execute(sql);
        }


        private void CreateSqliteDatabaseIfNotExists()
        {
            if (!File.Exists(Options.DatabaseFilePath))
            {
                var fileInfo = new FileInfo(Options.DatabaseFilePath);
                Directory.CreateDirectory(fileInfo.DirectoryName);
                SQLiteConnection.CreateFile(Options.DatabaseFilePath);
            }
        }

        public void Dispose()
        {
            if (!_disposed)
            {
                try
                {
                    // Disposing without committing discards this run's changes.
                    Transaction.Dispose();
                }
                catch (ObjectDisposedException)
                {
                    // Ignore if the transaction has already been disposed
                }
                try
                {
                    Connection.Dispose();
                }
                catch (ObjectDisposedException)
                {
                    // Ignore if the connection has already been disposed
                }
                _disposed = true;
                // Forces finalizers to run so the database file is released before the method
                // returns.
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }
    }
}
