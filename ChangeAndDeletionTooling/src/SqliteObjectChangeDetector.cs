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
    /// Keeps one open connection and one transaction for the whole run; every read and write below
    /// goes through them, so nothing is stored until CommitAsync commits.
    /// </summary>
    public class SqliteObjectChangeDetector : IObjectChangeDetector
    {
        private class SqliteChangeDetectionResult : ChangeDetectionResult
        {
            public bool IsTracked { get; }
            /// <summary>
            /// Set from GetHashCode of the detector that produced the result, so results can only
            /// be accepted by the same instance.
            /// </summary>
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
            /// Stored as bigint and compared with the resolver's hash by value; a changed resolver
            /// output marks every tracked record as Updated on the next run.
            /// </summary>
            public long Hash { get; set; }
            /// <summary>
            /// Set to 1 when a record is seen or inserted during this run, and reset to 0 for the
            /// whole type just before commit.
            /// </summary>
            public bool WasChangeDetectedThisRun { get; set; }
            public UploadHash()
            {
            }
        }

        private bool _disposed;

        private const string HashTableName = "ObjectHashes";

        public SQLiteConnection Connection { get; }
        public SQLiteTransaction Transaction { get; }
        public SqliteChangeDetectorOptions Options { get; }


        public SqliteObjectChangeDetector(SqliteChangeDetectorOptions options)
        {
            Options = options ?? throw new ArgumentNullException(nameof(options));
            // Setup must run first: it creates the file and table before the shared connection is
            // opened, because Connection is still null here.
            RunSetupScripts();
            Connection = GetOpenConnection();
            Transaction = Connection.BeginTransaction();
        }

        public IEnumerable<ChangeDetectionResult> DetectChanges(IEnumerable inputObjects)
        {
            // Captured once so each yielded result carries the identity of this instance for the
            // check on acceptance.
            var instanceHash = GetHashCode();

            var connection = Connection;
            var transaction = Transaction;


            var typeName = Options.TypeName;

            // Lazily evaluated: nothing is read or flagged until the caller enumerates, and the
            // flags are only set for records actually enumerated.
            foreach (var record in inputObjects)
            {
                // Find out the unique identifier and hash of the record
                var uniqueValue = Options.UniqueValueResolver(record);
                var hash = Options.HashResolver(record);

                // Query for any existing upload record
                var existingHash = connection.QuerySingleOrDefault<UploadHash>("SELECT * FROM ObjectHashes WHERE TypeName = @TypeName AND ObjectIdentifier = @ObjectIdentifier",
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
                    connection.Execute("UPDATE ObjectHashes SET WasChangeDetectedThisRun = 1 WHERE TypeName = @TypeName AND ObjectIdentifier = @ObjectIdentifier",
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
        /// Results must come from DetectChanges or InferDeletedObjectsFromChangeDetectedObjects on
        /// this same instance; any other result makes it throw partway, after earlier results have
        /// already been written to the transaction.
        /// </summary>
        public Task MarkChangeDetectedResultAsAcceptedAsync(IEnumerable<ChangeDetectionResult> changeDetectionResults)
        {
            if(_disposed)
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
                // Created results are untracked and get inserted; Updated, Unchanged and Deleted
                // results already have a row.
                if(sqliteResult.IsTracked)
                {
                    if(sqliteResult.Type == ChangeDetectionResultType.Deleted)
                    {
                        connection.Execute("DELETE FROM ObjectHashes WHERE TypeName = @TypeName AND ObjectIdentifier = @ObjectIdentifier",
                            new { TypeName = typeName, ObjectIdentifier = sqliteResult.UniqueValue },
                            transaction: transaction
                        );
                    }
                    // Get the hash of the object and save it
                    else
                    {
                        // The hash is computed again from the object rather than taken from
                        // detection, so the object is expected to be unchanged since
                        // DetectChanges.
                        connection.Execute("UPDATE ObjectHashes SET Hash = @Hash WHERE TypeName = @TypeName and ObjectIdentifier = @ObjectIdentifier",
                            new { TypeName = typeName, ObjectIdentifier = result.UniqueValue, Hash = Options.HashResolver(result.Object) },
                            transaction: transaction
                        );
                    }
                }
                else
                {
                    // Create a new object hash object, add it to the database, and set the WasChangeDetectedThisRun to 1
                    connection.Execute("INSERT INTO ObjectHashes (TypeName, ObjectIdentifier, Hash, WasChangeDetectedThisRun) VALUES (@TypeName, @ObjectIdentifier, @Hash, 1)",
                            new { TypeName = typeName, ObjectIdentifier = result.UniqueValue, Hash = Options.HashResolver(result.Object) },
                            transaction: transaction
                        );
                }
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Clearing the flags here leaves every row at 0 for the next run, so records not seen in
        /// that run show up as deletions.
        /// </summary>
        public async Task CommitAsync()
        {
            // Set WasChangeDetectedThisRun for all records with a TypeName to 0 to mark records as deleted
            await Connection.ExecuteAsync("UPDATE ObjectHashes SET WasChangeDetectedThisRun = 0 WHERE TypeName = @TypeName", new { TypeName = Options.TypeName }, Transaction);

            Transaction.Commit();
        }

        /// <summary>
        /// Only meaningful after DetectChanges has been fully enumerated in this run; before that
        /// every row for the type still has the flag at 0 and would be reported as deleted.
        /// </summary>
        public IEnumerable<ChangeDetectionResult> InferDeletedObjectsFromChangeDetectedObjects()
        {
            var instanceHash = GetHashCode();
            var connection = Connection;
            var transaction = Transaction;

            var typeName = Options.TypeName;

            // Get all records where no upload record was found
            foreach (var record in connection.Query<UploadHash>("SELECT * FROM ObjectHashes WHERE TypeName = @TypeName AND WasChangeDetectedThisRun = 0",
                new { TypeName = typeName },
                transaction))
            {
                // Deleted results carry no object, only the stored identifier.
                yield return new SqliteChangeDetectionResult(null, record.ObjectIdentifier, ChangeDetectionResultType.Deleted, true, instanceHash);
            }
        }

        public SQLiteConnection GetOpenConnection()
        {
            // Returns the shared connection once it exists; the constructor calls this with
            // Connection still null, so a second connection is opened there.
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

            // Paths starting with two backslashes are parsed through the framework connection
            // string parser.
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
            // This opens a connection only for setup; it is not stored in Connection.
            var connection = GetOpenConnection();

            // Create the ObjectHashes table

            string sql = @"CREATE TABLE IF NOT EXISTS ObjectHashes (Id INTEGER PRIMARY KEY AUTOINCREMENT, TypeName varchar(100), ObjectIdentifier varchar(100), Hash bigint, WasChangeDetectedThisRun bit DEFAULT 0)";
            connection.Execute(sql);

            // Create a unique index on TypeName and ObjectIdentifier
            sql = "CREATE UNIQUE INDEX IF NOT EXISTS TypeNameKeyIndex ON ObjectHashes(TypeName, ObjectIdentifier)";
            connection.Execute(sql);

            // Create a index for TypeName and WasChangeDetectedThisRun
            sql = "CREATE INDEX IF NOT EXISTS TypeNameDateIndex ON ObjectHashes(TypeName, WasChangeDetectedThisRun)";
            connection.Execute(sql);
        }


        private void CreateSqliteDatabaseIfNotExists()
        {
            if (!File.Exists(Options.DatabaseFilePath))
            {
                var fileInfo = new FileInfo(Options.DatabaseFilePath);
                // Creates any missing parent folders before the database file is created.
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
                    // Disposing an uncommitted transaction discards all flag and hash changes made
                    // in this run.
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
                // Forces finalizers to run after disposal so the database file is released before
                // the method returns.
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }
    }
}
