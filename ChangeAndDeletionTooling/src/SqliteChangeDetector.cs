/*
 * Tracks which objects of one type name were created, updated, unchanged or deleted between runs,
 * keeping an int hash and a last-checked time per identifier in a SQLite table. The constructor
 * prepares the database, then opens one connection and one transaction that all later calls share,
 * and records a run timestamp. DetectChanges compares each input with its stored hash and stamps
 * its row with that timestamp. InferDeletedObjectsFromChangeDetectedObjects then reports and
 * removes every row of the type that was not stamped. AcceptChangeDetectionResultsAsync commits,
 * and disposing without committing discards the run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Threading.Tasks;
using Dapper;

namespace ChangeAndDeletionTooling
{
	/// <summary>
	/// Use SqliteObjectChangeDetector instead
	/// </summary>
	[Obsolete("Use SqliteObjectChangeDetector instead")]
	public class SqliteChangeDetector : IChangeDetector, IDisposable
	{
		private bool _disposed;
		private const string HashTableName = "ObjectHashes";

		private class UploadHash
		{
			public int Id { get; set; }
			public string TypeName { get; set; }
			public string ObjectIdentifier { get; set; }
			public long Hash { get; set; }
			public DateTime LastDiffCheckUtc { get; set; }
		}

		public SQLiteConnection Connection { get; }

		public SQLiteTransaction Transaction { get; }

		public SqliteChangeDetectorOptions Options { get; }

		public DateTime FilterDateTime { get; }

		/// <summary>
		/// Setup runs while Connection is still null, so GetOpenConnection opens a separate
		/// connection for it; only afterwards is the shared connection and its transaction created.
		/// </summary>
		public SqliteChangeDetector(SqliteChangeDetectorOptions options)
		{
			Options = options ?? throw new ArgumentNullException(nameof(options));
			RunSetupScripts();

			Connection = GetOpenConnection();
			Transaction = Connection.BeginTransaction();
			FilterDateTime = DateTime.UtcNow;
		}

		public IEnumerable<ChangeDetectionResult> DetectChanges(IEnumerable inputObjects)
		{
			var conn = Connection;
			var trans = Transaction;
			var typeName = Options.TypeName;

			// Work happens lazily during enumeration. A repeated identifier within one run finds
			// the row written by its first occurrence in the same transaction and is reported as
			// updated or unchanged.
			foreach (var inputObject in inputObjects)
			{
				var uniqueValue = Options.UniqueValueResolver(inputObject);
				var hashCode = Options.HashResolver(inputObject);
				var item = conn.QuerySingleOrDefault<UploadHash>(
					$"SELECT * FROM {HashTableName} WHERE TypeName = @TypeName AND ObjectIdentifier = @ObjectIdentifier",
					new { TypeName = typeName, ObjectIdentifier = uniqueValue }, trans);
				// An identifier with no stored row is inserted with the run timestamp and reported
				// as created.
				if (item == null)
				{
					conn.Execute($"INSERT INTO {HashTableName} (TypeName, ObjectIdentifier, Hash, LastDiffCheckUtc) VALUES (@TypeName, @ObjectIdentifier, @Hash, @LastDiffCheckUtc)",
						new { TypeName = typeName, ObjectIdentifier = uniqueValue, Hash = hashCode, LastDiffCheckUtc = FilterDateTime }, trans);

					yield return new ChangeDetectionResult(
						inputObject,
						uniqueValue,
						ChangeDetectionResultType.Created);
				}
				else if (item.Hash != hashCode)
				{
					item.Hash = hashCode;
					conn.Execute($"UPDATE {HashTableName} SET Hash = @Hash, LastDiffCheckUtc = @LastDiffCheckUtc WHERE TypeName = @TypeName and ObjectIdentifier = @ObjectIdentifier",
						new { item.TypeName, item.ObjectIdentifier, item.Hash, LastDiffCheckUtc = FilterDateTime }, trans);

					yield return new ChangeDetectionResult(
						inputObject,
						uniqueValue,
						ChangeDetectionResultType.Updated);
				}
				else
				{
					// An unchanged object still gets its row stamped, which is what keeps it from
					// being reported as deleted later in the run.
					conn.Execute($"UPDATE {HashTableName} SET LastDiffCheckUtc = @LastDiffCheckUtc WHERE TypeName = @TypeName and ObjectIdentifier = @ObjectIdentifier",
						new { item.TypeName, item.ObjectIdentifier, LastDiffCheckUtc = FilterDateTime }, trans);

					yield return new ChangeDetectionResult(
						inputObject,
						uniqueValue,
						ChangeDetectionResultType.Unchanged);
				}
			}
		}

		/// <summary>
		/// This must run after DetectChanges has been fully enumerated, since any row of this type
		/// whose timestamp differs from this run's is treated as deleted. The query is buffered, so
		/// the deletes below do not disturb the rows being read.
		/// </summary>
		public IEnumerable<ChangeDetectionResult> InferDeletedObjectsFromChangeDetectedObjects()
		{
			var conn = Connection;
			var trans = Transaction;
			var typeName = Options.TypeName;

			var deletedItems = conn.Query<UploadHash>(
				$"SELECT * FROM {HashTableName} WHERE TypeName = @TypeName AND LastDiffCheckUtc <> @LastDiffCheckUtc",
				new {LastDiffCheckUtc = FilterDateTime, TypeName = typeName}, trans, true);

			foreach (var deleted in deletedItems)
			{
				// Each row is deleted only after its result has been yielded, so rows are removed
				// only as far as the caller enumerates.
				yield return new ChangeDetectionResult(
					null,
					deleted.ObjectIdentifier,
					ChangeDetectionResultType.Deleted);

				conn.Execute(
					$"DELETE FROM {HashTableName} WHERE TypeName = @TypeName AND ObjectIdentifier = @ObjectIdentifier",
					new
					{
						TypeName = typeName,
						ObjectIdentifier = deleted.ObjectIdentifier
					}, trans);
			}
		}

		/// <summary>
		/// Commits every insert, update and delete made through the shared transaction; before
		/// that, nothing from this run is kept.
		/// </summary>
		public Task AcceptChangeDetectionResultsAsync()
		{
			if (_disposed)
			{
				throw new ObjectDisposedException(GetType().Name);
			}

			Transaction.Commit();
			return Task.CompletedTask;
		}

		/// <summary>
		/// Once the constructor has set Connection, this always returns that shared connection.
		/// </summary>
		public SQLiteConnection GetOpenConnection()
		{
			if (Connection != null)
			{
				return Connection;
			}
			var connection = new SQLiteConnection($"Data Source={Options.DatabaseFilePath};Version=3;", Options.DatabaseFilePath.StartsWith(@"\\"));
			connection.Open();
			return connection;
		}

		public void RunSetupScripts()
		{
			CreateSqliteDatabaseIfNotExists();

			var conn = GetOpenConnection();

			// The hash is stored as bigint, although the hash resolver returns int.
			var tableCreationSql = $@"CREATE TABLE IF NOT EXISTS {HashTableName} (Id INTEGER PRIMARY KEY AUTOINCREMENT, TypeName varchar(100), ObjectIdentifier varchar(100), Hash bigint, LastDiffCheckUtc datetime)";
			conn.Execute(tableCreationSql);

			// This index is unique, so each type name and identifier pair can have only one row.
			var typeAndObjectKeyIndexCreationSql = $@"CREATE UNIQUE INDEX IF NOT EXISTS TypeNameKeyIndex ON {HashTableName}(TypeName,ObjectIdentifier)";
			conn.Execute(typeAndObjectKeyIndexCreationSql);

			var typeAndLastDiffCheckUtcIndexCreationSql = $@"CREATE INDEX IF NOT EXISTS TypeNameDateIndex ON {HashTableName}(TypeName,LastDiffCheckUtc)";
			conn.Execute(typeAndLastDiffCheckUtcIndexCreationSql);
		}

		private void CreateSqliteDatabaseIfNotExists()
		{
			if (File.Exists(Options.DatabaseFilePath))
			{
				return;
			}

			var fileInfo = new FileInfo(Options.DatabaseFilePath);
			Directory.CreateDirectory(fileInfo.DirectoryName);
			SQLiteConnection.CreateFile(Options.DatabaseFilePath);
		}

		/// <summary>
		/// The transaction is disposed before the connection, which rolls back anything not yet
		/// committed. Later calls return at once.
		/// </summary>
		public void Dispose()
		{
			if (_disposed)
			{
				return;
			}

			try
			{
				Transaction.Dispose();
			}
			catch (ObjectDisposedException)
			{ 
				//Transaction Probably already disposed
			}

			try
			{
				Connection.Dispose();
			}
			catch (ObjectDisposedException)
			{
				//Connection Probably already disposed
			}

			_disposed = true;

			GC.Collect();
			GC.WaitForPendingFinalizers();
		}
	}

	/// <summary>
	/// Holds the settings the detector needs: where the database file is, which type name scopes
	/// the rows, and how to get each object's int hash and unique identifier.
	/// </summary>
	public class SqliteChangeDetectorOptions
	{
		/// <summary>
		/// The path and type name must not be blank, and both resolvers must be non-null.
		/// </summary>
		public SqliteChangeDetectorOptions(string databaseFilePath, string typeName, Func<object, int> hashResolver, Func<object, string> uniqueValueResolver)
		{
			if (string.IsNullOrWhiteSpace(databaseFilePath))
			{
				throw new ArgumentException("Value cannot be null or whitespace.", nameof(databaseFilePath));
			}
			if (string.IsNullOrWhiteSpace(typeName))
			{
				throw new ArgumentException("Value cannot be null or whitespace.", nameof(typeName));
			}

			DatabaseFilePath = databaseFilePath;
			TypeName = typeName;
			HashResolver = hashResolver ?? throw new ArgumentNullException(nameof(hashResolver));
			UniqueValueResolver = uniqueValueResolver ?? throw new ArgumentNullException(nameof(uniqueValueResolver));
		}

		public string DatabaseFilePath { get; }
		public string TypeName { get; }
		public Func<object, int> HashResolver { get; }
		public Func<object, string> UniqueValueResolver { get; }
	}
}
